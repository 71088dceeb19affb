/*
 * Writes a CSV report, named after the module, of the message constants that appear in both the
 * admin and the main language files of the module, for English and Japanese. For each language it
 * loads both files from the XOOPS root path and walks the admin file's message names. It writes
 * one row for each name that has a value in both files, and marks the values as repeated when they
 * are equal or as different when they are not.
 */
using System;
using System.IO;

using ZendeNo;
using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.Object;
using ZendeNo.ExtoolsD.Language;

using cubson.XoopsVersion;

namespace cubson{
	internal class CheckCatalogCommand : CubsonCommand
	{
		protected override int getMinArgCount()
		{
			return 0;
		}

		protected override int getMaxArgCount()
		{
			return 0;
		}

		public override bool main(string[] args)
		{
			mModuleName = getModuleNameConfig();

			if(mModuleName==null){
				mLog.Add(new CommandErrorMessage(CubStrings.NeedModuleNameVariable));
				return false;
			}

			FileStream fs = null;
			
			// FileMode.Create truncates an existing report. If the file cannot be opened, the
			// failure is logged and the command ends before any language file is read.
			try{
				fs = new FileStream(mModuleName+".csv",FileMode.Create);
			}catch(Exception ex){
				mLog.Add(new CommandErrorMessage(ex.Message));
				return false;
			}

			StreamWriter writer = new StreamWriter(fs);
	
			string[] langs = {"english","japanese"};

			foreach(string lang in langs){
				XoopsMainLanguageFile maindict = new XoopsMainLanguageFile(mModuleName,lang);
				maindict.AutoLoad(mXoopsRootPath);
				XoopsAdminLanguageFile admindict = new XoopsAdminLanguageFile(mModuleName,lang);
				admindict.AutoLoad(mXoopsRootPath);

				// Only names listed by the admin file are checked, so a name that exists only in
				// the main file gives no row.
				foreach(string name in admindict.getMessageNameList()){
					string admin_value = admindict.getMessageValue(name);

					if(admin_value==null){
						continue;
					}

					string main_value = maindict.getMessageValue(name);
					
					if(main_value==null){
						continue;
					}

					if(admin_value==main_value){
						// The columns are name, language, admin value, main value and marker. The
						// main value column stays empty when the two values match, and a double
						// quote inside a value is written as a backslash followed by a quote.
						writer.WriteLine(string.Format("\"{0}\",\"{1}\",\"{2}\",\"\",\"{3}\"",name,lang,admin_value.Replace("\"","\\\""),CubStrings.Repetition));
					}else{
						writer.WriteLine(string.Format("\"{0}\",\"{1}\",\"{2}\",\"{3}\",\"{4}\"",name,lang,admin_value.Replace("\"","\\\""),main_value.Replace("\"","\\\""),CubStrings.Difference));
					}
				}
			}

			writer.Close();

			fs.Close();

			return true;
		}
	}
}
