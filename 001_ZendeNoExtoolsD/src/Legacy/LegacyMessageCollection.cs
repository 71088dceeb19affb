/*
 * Reads and writes one kind of PHP language constant file for a module, across all its language
 * folders. GetCollection records each language folder and parses each define line into a Message
 * in the shared mMessages list, one text per language. AddMessage, RemoveMessage and RenameMessage
 * find messages by a key built from the prefix, dirname, type and name. Save then rewrites the
 * file in every language it knows, and also in those GetLanguages reports.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using ZendeNo.ExtoolsD.MessageCatalog;

namespace ZendeNo.ExtoolsD.Legacy{
	/// <summary>
	/// One kind of a module's PHP language file (main.php, admin.php, modinfo.php or block.php) in
	/// every language folder under path/modules/dirname/language.
	/// </summary>
	public class LegacyMessageCollection : MessageCollection{
		public enum CatalogType{
			Main,
			Admin,
			Modinfo,
			Block
		}

		private string mLanguagePath;
		private string mDirname;
		private string mFileName;
		private string mPrefix;
		private List<string> mLanguages = new List<string>();

		private LegacyMessageCollection(string path, string dirname, CatalogType type){
			mLanguagePath = path + "/modules/" + dirname + "/language";
			mDirname = dirname;
			switch(type){
				case CatalogType.Admin:
					mFileName = "admin.php";
					mPrefix = "_AD";
					break;
				case CatalogType.Modinfo:
					mFileName = "modinfo.php";
					mPrefix = "_MI";
					break;
				case CatalogType.Block:
					mFileName = "block.php";
					mPrefix = "_MB";
					break;
				// Main, and any value outside the enum, fall back to main.php with the _MD prefix.
				default:
					mFileName = "main.php";
					mPrefix = "_MD";
					break;
			}
		}

		/// <summary>
		/// Loads the catalog's file from each language folder. A missing file is an empty catalog.
		/// </summary>
		public static LegacyMessageCollection GetCollection(string path, string dirname, CatalogType type, Logger logger){
			LegacyMessageCollection collection = new LegacyMessageCollection(path, dirname, type);
			if(!Directory.Exists(collection.mLanguagePath)){
				return collection;
			}
			foreach(string dir in Directory.GetDirectories(collection.mLanguagePath)){
				string lang = Path.GetFileName(dir);
				// The folder is recorded before the file check, so a language without the file
				// still gets one on Save and a text from AddMessage.
				collection.mLanguages.Add(lang);
				string file = dir + "/" + collection.mFileName;
				if(!File.Exists(file)){
					continue;
				}
				// A failing file is logged and loading goes on with the next language; defines
				// read before the failure stay loaded.
				try{
					foreach(string line in File.ReadAllLines(file, GetEncoding(lang))){
						// Trimming lets indented define lines match the StartsWith check in
						// LoadDefine.
						collection.LoadDefine(lang, line.Trim());
					}
				}catch(Exception e){
					logger.AddError(file + ": " + e.Message);
				}
			}
			return collection;
		}

		/// <summary>
		/// japanese is EUC-JP, as XoopsLanguageFile writes it; every other language is UTF-8.
		/// </summary>
		private static Encoding GetEncoding(string lang){
			if(lang == "japanese"){
				return Encoding.GetEncoding("EUC-JP");
			}
			return new UTF8Encoding(false);
		}

		private void LoadDefine(string lang, string line){
			if(!line.StartsWith("define(")){
				return;
			}
			int pos = "define(".Length;
			string key = ReadLiteral(line, ref pos);
			// ReadLiteral skips only spaces, so this also steps over the comma: define('_MD_X',
			// 'Hi'); gives key _MD_X and text Hi.
			while(pos < line.Length && (line[pos] == ' ' || line[pos] == ',')){
				pos++;
			}
			string text = ReadLiteral(line, ref pos);
			// A value that is not a quoted literal, such as a number or a constant, leaves the
			// line unloaded.
			if(key == null || text == null){
				return;
			}
			Message msg = FindMessage(key);
			if(msg == null){
				string head = GetKeyHead();
				// The name drops the key head, e.g. with the _MD prefix and dirname mymod, key
				// _MD_MYMOD_HELLO gives name HELLO, with a null type.
				msg = new Message(null, key.StartsWith(head) ? key.Substring(head.Length) : key, key);
				mMessages.Add(msg);
			}
			msg.AddTranslation(lang, text);
		}

		/// <summary>
		/// Reads a quoted PHP string at pos and moves pos past it; null if none is there.
		/// </summary>
		private static string ReadLiteral(string line, ref int pos){
			while(pos < line.Length && line[pos] == ' '){
				pos++;
			}
			if(pos >= line.Length || (line[pos] != '\'' && line[pos] != '"')){
				return null;
			}
			char quote = line[pos];
			StringBuilder sb = new StringBuilder();
			for(pos++; pos < line.Length; pos++){
				if(line[pos] == quote){
					pos++;
					return sb.ToString();
				}
				// A backslash escapes only the same quote or another backslash: 'it\'s' reads as
				// it's, while \n stays as its two characters.
				if(line[pos] == '\\' && pos + 1 < line.Length && (line[pos + 1] == quote || line[pos + 1] == '\\')){
					pos++;
				}
				sb.Append(line[pos]);
			}
			// A string with no closing quote gives null.
			return null;
		}

		private string GetKeyHead(){
			return mPrefix + "_" + mDirname.ToUpper() + "_";
		}

		private string GetKey(string type, string name){
			// The whole key is uppercased: Main, dirname mymod, type Block and name title give
			// _MD_MYMOD_BLOCK_TITLE. FindMessage compares case-sensitively, so a loaded key
			// written in lower case is not matched.
			return (GetKeyHead() + (type != null ? type + "_" : "") + name).ToUpper();
		}

		private Message FindMessage(string key){
			foreach(Message msg in mMessages){
				if(msg.Key == key){
					return msg;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the message already there, or a new one whose text in each language is the name
		/// with "_" as a space.
		/// </summary>
		public override Message AddMessage(string type, string name){
			Message msg = FindMessage(GetKey(type, name));
			if(msg != null){
				return msg;
			}
			msg = new Message(type, name, GetKey(type, name));
			foreach(string lang in mLanguages){
				// Each known language starts with a readable text, e.g. name new_item becomes new
				// item.
				msg.AddTranslation(lang, name.Replace("_", " "));
			}
			mMessages.Add(msg);
			return msg;
		}

		public override Message AddMessage(string name){
			return AddMessage(null, name);
		}

		public override void RemoveMessage(string type, string name){
			Message msg = FindMessage(GetKey(type, name));
			if(msg != null){
				mMessages.Remove(msg);
			}
		}

		public override void RemoveMessage(string name){
			RemoveMessage(null, name);
		}

		public void RenameMessage(string oldType, string oldName, string newType, string newName){
			Message msg = FindMessage(GetKey(oldType, oldName));
			if(msg != null){
				msg.Type = newType;
				msg.Name = newName;
				// The key is rebuilt so that Save writes the constant under its new name.
				msg.Key = GetKey(newType, newName);
			}
		}

		/// <summary>
		/// Writes the catalog's file in each language; a file that can't be written is an error.
		/// </summary>
		public void Save(Logger logger){
			foreach(string lang in GetLanguages()){
				if(!mLanguages.Contains(lang)){
					mLanguages.Add(lang);
				}
			}
			foreach(string lang in mLanguages){
				List<string> lines = new List<string>();
				lines.Add("<?php");
				foreach(Message msg in mMessages){
					string text = msg.GetTranslation(lang);
					// A language with no text for a message leaves that define out of its file.
					if(text != null){
						lines.Add("define('" + Quote(msg.Key) + "', '" + Quote(text) + "');");
					}
				}
				lines.Add("?>");
				string file = mLanguagePath + "/" + lang + "/" + mFileName;
				try{
					Directory.CreateDirectory(mLanguagePath + "/" + lang);
					File.WriteAllLines(file, lines.ToArray(), GetEncoding(lang));
					logger.AddReport("Save " + file);
				}catch(Exception e){
					logger.AddError("Couldn't write " + file + ": " + e.Message);
				}
			}
		}

		private static string Quote(string text){
			// Backslashes are doubled before quotes are escaped, so the backslash added before a
			// quote is not doubled; ReadLiteral reads the result back unchanged.
			return text.Replace("\\", "\\\\").Replace("'", "\\'");
		}
	}
}
