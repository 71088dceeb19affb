/*
 * Holds one argument key read from form XML and turns it into PHP source. Keys that start with
 * "const." become bare constant names, other keys become quoted strings, and "${var:...}" keys
 * name a variable.
 */
using System;
using System.Xml;

namespace cubson.Generator.ActionForm{
	class FieldArgument
	{
		public string Key;
		
		private string mName;
		public string Name{
			get{return mName;}
		}

		public FieldArgument(string key)
		{
			Key = key;
		}

		public bool isVar(){
			return Key.StartsWith("${var:");
		}

		public string fetchVarKey(){
			// Expects isVar to be true. "${var:maxlength}" loses its six-character prefix and its
			// closing brace, which gives "maxlength".
			string tmp = Key.Substring(6);
			
			return tmp.Substring(0,tmp.Length-1);
		}

		public void parse(XmlAttributeCollection attributes)
		{
			for(int i=0;i<attributes.Count;i++){
				if(attributes.Item(i).Name=="name"){
					mName = attributes.Item(i).Value;
				}
			}
		}

		public string renderKey(){
			// "const._MD_X" renders as _MD_X and "abc" renders as 'abc'. A key of just "const." is
			// quoted like any other key.
			if(Key.StartsWith("const.") && Key.Length>6){
				return Key.Substring(6);
			}else{
				return "'"+Key+"'";
			}
		}

		public static string parseKey(XmlAttributeCollection attributes){
			for(int i=0;i<attributes.Count;i++){
				if(attributes.Item(i).Name=="key"){
					return attributes.Item(i).Value;
				}
			}
			return null;
		}
	}
}
