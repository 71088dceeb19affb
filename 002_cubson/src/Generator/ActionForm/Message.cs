/*
 * Holds one named message key read from an XML node. It renders the key for PHP output: a key
 * starting with "const." is emitted bare, and any other key is quoted.
 */
using System;
using System.Xml;

namespace cubson.Generator.ActionForm
{
	/// <summary>
	/// Message の概要の説明です。
	/// </summary>
	internal class Message
	{
		public string Name;
		public string Key;

		public Message( string name , string key )
		{
			Name = name;
			Key = key;
		}

		public string renderKey()
		{
			// For example, "const._MD_X" gives _MD_X, while a bare "const." of length 6 falls
			// through and is quoted.
			if ( Key.StartsWith("const.") && Key.Length > 6 ) { return Key.Substring(6); }
			return "'" + Key +"'";
		}

		public static Message parseMessage( XmlNode node )
		{
			string name = null;
			string key = null;

			for ( int i=0; i<node.Attributes.Count; i++ )
			{
				if ( node.Attributes.Item(i).Name == "name" )
				{
					name = node.Attributes.Item(i).Value;
				}
				else if ( node.Attributes.Item(i).Name == "key" )
				{
					key = node.Attributes.Item(i).Value;
				}
			}

			// A node lacking either attribute yields null, and for a repeated attribute the last
			// value wins.
			if ( name != null && key != null ) 
			{
				return new Message( name, key );
			}

			return null;

		}
	}
}
