using System;
using System.Collections.Generic;

namespace ZendeNo.ExtoolsD.MessageCatalog{
	/// <summary>
	/// One language constant: a type and a name, with one text per language. Key is the constant's
	/// name, which the collection sets.
	/// </summary>
	public class Message{
		public string Type;
		public string Name;
		public string Key;
		private List<string> mLanguages = new List<string>();
		private Dictionary<string, string> mTranslations = new Dictionary<string, string>();

		public Message(string type, string name, string key){
			Type = type;
			Name = name;
			Key = key;
		}

		public string[] Languages{
			get{ return mLanguages.ToArray(); }
		}

		/// <summary>
		/// A second text for the same language replaces the first.
		/// </summary>
		public void AddTranslation(string lang, string text){
			if(!mLanguages.Contains(lang)){
				mLanguages.Add(lang);
			}
			mTranslations[lang] = text;
		}

		/// <summary>
		/// Null when there is no text for the language.
		/// </summary>
		public string GetTranslation(string lang){
			string text;
			return mTranslations.TryGetValue(lang, out text) ? text : null;
		}
	}
}
