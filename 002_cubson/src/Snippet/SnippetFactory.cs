/*
 * Finds a snippet class by reflection from an underscore-separated operation name.
 */
using System;

namespace cubson.Snippet{
	class SnippetFactory
	{
		public static AbstractSnippet getInstance(string name,string[] param){
			AbstractSnippet instance = null;
			char[] separators = {'_'};
			// html_options splits into html and options. Each token goes through Ucfirst, and the
			// pieces are joined to form the class name looked up in cubson.Snippet.
			string[] splited_name = name.Split(separators);
			string class_name = "";
			foreach(string each_token in splited_name){
				class_name += ZendeNo.ExtoolsD.XoopsUtils.Ucfirst(each_token);
			}

			Type snippetType = null;

			try{
				snippetType = Type.GetType("cubson.Snippet."+class_name);
			}catch(TypeLoadException){
				return instance;
			}

			// An unknown name gives null. A found type is created through its parameterless
			// constructor and then given the operation name and the parameters.
			if(snippetType==null){
				return instance;
			}

			instance = (AbstractSnippet)Activator.CreateInstance(snippetType);
			instance.setOperation(name);
			instance.setParam(param);

			return instance;
		}
	}
}
