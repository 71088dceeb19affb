/*
 * Helpers for generated PHP code and its environment: turning underscore names into camel case,
 * building upper-case message names, pulling two define values out of a PHP config file, and
 * picking the ODBC DSN.
 */
using System;
using System.IO;
using System.Collections;

namespace ZendeNo.ExtoolsD{
	public static class XoopsUtils{
		
		/// <summary>
		/// Splits on "_", capitalises each piece and joins them, so "my_news_item" gives
		/// "MyNewsItem" and "a__b" gives "AB". Null or "" gives null.
		/// </summary>
		public static string Ucfirst(this string str){
			string res = null;
			if(str != null && str.Length > 0){
				res = "";
				foreach(string s in str.Split(new char[]{'_'})){
					if(s.Length == 1){
						res += s.ToUpper();
					}else if(s.Length > 1){
						res += s.Substring(0, 1).ToUpper() + s.Substring(1);
					}
				}
			}
			return res;
		}
		
		//上記モジュール名とnameを引数に入れると、メッセージボディを返してくれる
		public static string MessageBodyDefine(string moduleName, string name){
			return moduleName.ToUpper() + "_" + name.ToUpper();
		}
		
		/// <summary>
		/// Scans line by line for the two exact define('NAME', ' texts and takes each value up to
		/// the next single quote. A later match overwrites an earlier one. A file that can't be
		/// opened gives an empty table.
		/// </summary>
		public static Hashtable ParseMainFile(string filepath){
			Hashtable config = new Hashtable();
			
			FileStream fs = null;
			try{
				fs = new FileStream(filepath, FileMode.Open, FileAccess.Read);
			}catch(FileNotFoundException){
				return config;
			}catch(System.Security.SecurityException){
				return config;
			}catch{
				return config;
			}
			
			StreamReader sr = new StreamReader(fs);
			
			try{
				string line;
			
				while((line = sr.ReadLine()) != null){
					int db_prefix_start = line.IndexOf("define('XOOPS_DB_PREFIX', '");
					if(db_prefix_start >= 0){
						string db_prefix = line.Substring(db_prefix_start);
						int db_pre_start = "define('XOOPS_DB_PREFIX', '".Length;
						int db_prefix_end = db_prefix.IndexOf("'", db_pre_start);
						config["XOOPS_DB_PREFIX"] = db_prefix.Substring(db_pre_start, db_prefix_end - db_pre_start);
					}
				
					int trust_path_start = line.IndexOf("define('XOOPS_TRUST_PATH', '");
					if(trust_path_start >= 0){
						string trust_path = line.Substring(trust_path_start);
						int trust_path_def_start = "define('XOOPS_TRUST_PATH', '".Length;
						int trust_path_end = trust_path.IndexOf("'", trust_path_def_start);
						config["XOOPS_TRUST_PATH"] = trust_path.Substring(trust_path_def_start, trust_path_end - trust_path_def_start);
					}
				
				}
			}finally{
				sr.Close();
				fs.Close();
			}
			
			return config;
		}

		/// <summary>
		/// Returns null when the name was not found.
		/// </summary>
		public static string ParseMainFile(string filepath, string name){
			Hashtable config = ParseMainFile(filepath);
			if(config.ContainsKey(name)){
				return (string)config[name];
			}
			return null;
		}

		/// <summary>
		/// Uses the XOOPS_DSN environment variable when it is set, otherwise "xcube".
		/// </summary>
		public static string GetDSN(){
			if(System.Environment.GetEnvironmentVariable("XOOPS_DSN") == null){
				return "xcube";
			}else{
				return System.Environment.GetEnvironmentVariable("XOOPS_DSN");
			}
		}
	}
}
