/*
 * Reads and writes PHP language files made of define('KEY', "value") lines, holding the pairs in a
 * MessageCatalog. Load parses a file into the catalog and Save writes the catalog back out. The
 * subclasses choose the key prefix and file name. AddMessage builds keys as prefix, optional
 * upper-cased module name, type and value, joined by underscores. getMessageNameList and
 * getMessageValue hide that prefix from callers. AutoLoad and AutoSave find the file under a root
 * path, laid out by module and language.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace ZendeNo.ExtoolsD.Language{
	public abstract class XoopsLanguageFile{
		private MessageCatalog mMessages = new MessageCatalog();
		protected string mFileName = "";
		private string mModuleName = "";
		private string mLangName;
		/// <summary>
		/// Each subclass constructor sets this prefix, and key building and lookups depend on it.
		/// </summary>
		protected string mPrefix;

		public string Lang{
			get{ return mLangName; }
		}

		public string Prefix{
			get{ return mPrefix; }
		}

		public MessageCatalog Catalog{
			get{ return mMessages; }
		}

		public XoopsLanguageFile(string lang){
			mModuleName = "";
			mLangName = lang;
		}

		public XoopsLanguageFile(string module, string lang){
			mModuleName = module;
			mLangName = lang;
		}

		/// <summary>
		/// Only define('KEY', 'value') lines are taken, one per line; a define that goes on to the
		/// next line is skipped. A missing or unopenable file returns false and the catalog is left
		/// untouched. A single-quoted value is stored in the double-quoted form that Save writes.
		/// </summary>
		public bool Load(string filename){

			FileStream fs = null;

			try{
				fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
			}catch{
				return false;
			}

			// Load and Save use the same EUC-JP encoding, so text round-trips unchanged.
			System.Text.Encoding encoding = Encoding.GetEncoding("EUC-JP");
			StreamReader sr = new StreamReader(fs, encoding);

			try{
				string line;
				while((line = sr.ReadLine()) != null){
					line = trim(line);
					if(line.StartsWith("define")){
						line = trim(line.Substring("define".Length));
						if(line.StartsWith("(") && line.Length > 1){

							line = trim(line.Substring(1));

							string messageKey = getStringLiteral(line);
							int messageEnd = line.IndexOf(messageKey);
							// messageEnd points at the key text just after its opening quote, so
							// adding the key length plus 1 steps past the closing quote to reach
							// the comma.
							line = trim(line.Substring(messageEnd + messageKey.Length + 1));
							if(line.StartsWith(",") && line.Length > 1){

								line = line.Substring(1);

								string messageBody = getStringLiteral(line);
								if(trim(line).StartsWith("'")){
									// Undoes PHP single-quote escapes and then re-escapes for a
									// double-quoted string. For example, 'It\'s $5' becomes It's
									// \$5. Double-quoted values are kept exactly as written.
									messageBody = Regex.Replace(messageBody, @"\\([\\'])", "$1").Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("$", "\\$");
								}
								mMessages.Add(new Message(messageKey, messageBody));
							}
						}
					}
				}
			}finally{
				sr.Close();
				fs.Close();
			}

			return true;
		}

		public bool AutoLoad(string xoopsRootPath){
			return Load(getFileName(xoopsRootPath));
		}

		/// <summary>
		/// With module "news", prefix "_MD", type "label" and value "post_date", the key is
		/// "_MD_NEWS_LABEL_POST_DATE" and the stored text is "post date". Returns whatever the
		/// catalog's Add returns.
		/// </summary>
		public bool AddMessage(string type, string value){
			string key;
			if(mModuleName.Length > 0){
				key = mPrefix + "_" + mModuleName.ToUpper() + "_"
					+ type.ToUpper() + "_" + value.ToUpper();
			}else{
				key = mPrefix + "_"+ type.ToUpper() + "_"+ value.ToUpper();
			}
			return mMessages.Add(new Message(key, value.Replace("_"," ")));
		}

		public bool Add(string key, string value){
			return mMessages.Add(new Message(key, value));
		}

		public bool RemoveMessage(string type, string value){
			string key =  mPrefix + "_" + (mModuleName.Length > 0 ? mModuleName.ToUpper() + "_" : "")
				+ type.ToUpper() + "_" + value.ToUpper();
			value.Replace("_", " ");
			return mMessages.Remove(new Message(key, value));
		}

		public bool RenameMessage(string oldName, string newName){
			return mMessages.Rename(oldName, newName);
		}

		/// <summary>
		/// Returns only keys that start with the prefix plus "_", with that part removed. For
		/// example, "_MD_NEWS_TITLE" becomes "NEWS_TITLE". getMessageValue adds the prefix back.
		/// </summary>
		public string[] getMessageNameList(){
			List<string> list = new List<string>();
			foreach(Message mess in mMessages.getMessages()){
				if(mess.Key.StartsWith(mPrefix + "_")){
					list.Add(mess.Key.Substring(mPrefix.Length + 1));
				}
			}
			return list.ToArray();
		}

		public string getMessageValue(string key){
			Message msg = mMessages.getMessage(mPrefix + "_" + key);
			if(msg != null){
				return msg.Value;
			}
			return null;
		}

		/// <summary>
		/// Expects a non-empty string whose first character is the quote. A backslash skips the
		/// next character, so \' does not end the literal. The text between the quotes is returned
		/// still escaped. For example, 'A\'B', x gives A\'B, and a missing closing quote gives "".
		/// </summary>
		private string getStringLiteral(string str){
			string res = "";
			str = trim(str);
			string q = str.Substring(0, 1);
			int lit_end = -1;
			for(int i = 1; i < str.Length; i++){
				if(str[i] == '\\'){
					i++;
				}else if(str[i] == q[0]){
					lit_end = i;
					break;
				}
			}
			if(lit_end != -1){
				res = str.Substring(1, lit_end - 1);
			}
			return res;
		}

		/// <summary>
		/// Strips only leading spaces and tabs. A string made only of those comes back unchanged.
		/// </summary>
		private string trim(string str){
			for(int i = 0; i < str.Length; i++){
				if((str.Substring(i, 1) != " ") && (str.Substring(i, 1) != "\t")){
					return str.Substring(i);
				}
			}
			return str;
		}

		/// <summary>
		/// FileMode.Create overwrites any existing file. Keys go inside single quotes and values
		/// inside double quotes, written verbatim, so values must already be escaped for PHP, as
		/// Load leaves them.
		/// </summary>
		public bool Save(string filename){

			FileStream fs = null;
			try{
				fs = new FileStream(filename, FileMode.Create);
			}catch{
				return false;
			}

			Message[] msg = mMessages.Messages;

			System.Text.Encoding encoding = Encoding.GetEncoding("EUC-JP");
			StreamWriter sw = new StreamWriter(fs, encoding);
			sw.WriteLine("<?php");
			sw.WriteLine("");
			foreach(Message message in msg){
				sw.WriteLine("define('" + message.Key + "', \"" + message.Value + "\");");
			}
			sw.WriteLine("");
			sw.WriteLine("?>");
			sw.Close();
			fs.Close();

			return true;
		}

		public bool AutoSave(string xoopsRootPath){
			return Save(getFileName(xoopsRootPath));
		}

		/// <summary>
		/// Root "/www", module "news", language "english" and main.php give
		/// "/www/modules/news/language/english/main.php".
		/// </summary>
		protected string getFileName(string root){
			return root + "/modules/" + mModuleName + "/language/" + mLangName + "/" + mFileName;
		}
	}

	public class XoopsMainLanguageFile : XoopsLanguageFile{
		public XoopsMainLanguageFile(string module, string lang) : base(module, lang) {
			mPrefix = "_MD";
			mFileName = "main.php";
		}
		
		public XoopsMainLanguageFile(string lang) : base(lang) {
			mPrefix = "_MD";
			mFileName = "main.php";
		}
		
	}

	public class XoopsAdminLanguageFile : XoopsLanguageFile{
		public XoopsAdminLanguageFile(string module, string lang) : base(module, lang) {
			mPrefix = "_AD";
			mFileName = "admin.php";
		}
		
		public XoopsAdminLanguageFile(string lang) : base(lang) {
			mPrefix = "_AD";
			mFileName = "admin.php";
		}
		
	}

	public class XoopsModinfoLanguageFile : XoopsLanguageFile{
		public XoopsModinfoLanguageFile(string module, string lang) : base(module, lang) {
			mPrefix = "_MI";
			mFileName = "modinfo.php";
		}
		
		public XoopsModinfoLanguageFile(string lang) : base(lang) {
			mPrefix = "_MI";
			mFileName = "modinfo.php";
		}
		
	}

	public class XoopsBlockLanguageFile : XoopsLanguageFile{
		public XoopsBlockLanguageFile(string module, string lang) : base(module, lang) {
			mPrefix = "_MB";
			mFileName = "block.php";
		}
		
		public XoopsBlockLanguageFile(string lang) : base(lang) {
			mPrefix = "_MB";
			mFileName = "block.php";
		}
		
	}

	/// <summary>
	/// A single key/value pair in the catalog.
	/// </summary>
	public class Message{
		public string Key;
		public string Value;

		/// <summary>
		/// The getter escapes the value. The setter stores its input as is, while setXMLValue is
		/// the one that unescapes.
		/// </summary>
		public string XMLValue{
			get{ return getXMLValue(); }
			set{ Value = value; }
		}

		public Message(){
			this.Key = "";
			this.Value = "";
		}

		public Message(string key, string value){
			this.Key = key;
			this.Value = value;
		}

		public string getXMLValue(){
			string res = Value;
			// & is replaced first, so the entities added next are not escaped twice.
			res = res.Replace("&", "&amp;");
			res = res.Replace("<", "&lt;");
			res = res.Replace(">", "&gt;");
			return res;
		}

		public void setXMLValue(string value){
			value = value.Replace("&gt;", ">");
			value = value.Replace("&lt;", "<");
			// &amp; is undone last, so "&amp;lt;" becomes "&lt;" and not "<".
			value = value.Replace("&amp;", "&");
			Value = value;
		}

	}

}
