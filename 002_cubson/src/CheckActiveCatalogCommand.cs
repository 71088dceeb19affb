/*
 * Counts how often each message key in a module's English language catalogs is referenced in the
 * module's source tree, and writes the counts to a CSV file. main collects the keys from the main,
 * admin, block and modinfo catalogs into mKeyNames and mKeys. It then walks the module directory
 * through doDirectory and doFile, which raise the counters, and writes "<module>_count.csv" to the
 * working directory. Both key collections must be filled before the walk, because doFile only
 * looks for names already in mKeyNames.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZendeNo.ExtoolsD.Language;
namespace cubson
{
	class CheckActiveCatalogCommand : CubsonCommand
	{
		/// <summary>
		/// Keys in the order they were first read; doFile iterates this list.
		/// </summary>
		private List<string> mKeyNames;
		/// <summary>
		/// Usage count per key, starting at 0; every name in mKeyNames has an entry here.
		/// </summary>
		private Dictionary<string, int> mKeys;

		public CheckActiveCatalogCommand()
			:base()
		{
			mKeyNames = new List<string>();
			mKeys = new Dictionary<string, int>();
		}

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

			//モジュール名がなければエラー
			if (mModuleName == null)
			{
				mLog.Add(new CommandErrorMessage(CubStrings.NeedModuleNameVariable));
				return false;
			}

			XoopsLanguageFile[] langFiles = new XoopsLanguageFile[]{
				new XoopsMainLanguageFile(mModuleName, "english"),
				new XoopsAdminLanguageFile(mModuleName, "english"), 
				new XoopsBlockLanguageFile(mModuleName, "english"), 
				new XoopsModinfoLanguageFile(mModuleName, "english")
			};

			foreach (XoopsLanguageFile langFile in langFiles)
			{
				langFile.AutoLoad(mXoopsRootPath);
				foreach (Message message in langFile.Catalog.Messages)
				{
					// A key found in more than one catalog is registered only once, which also
					// keeps Dictionary.Add from throwing on a duplicate.
					if (!mKeyNames.Contains(message.Key))
					{
						mKeyNames.Add(message.Key);
						mKeys.Add(message.Key, 0);
					}
				}
			}

			string moduleDir = mXoopsRootPath + @"\modules\" + mModuleName;
			if (!Directory.Exists(moduleDir))
			{
				mLog.AddError(moduleDir + " ... " + CubStrings.NotFound);
				return false;
			}
			doDirectory(moduleDir);

			FileStream file;
			try
			{
				file = new FileStream(mModuleName + "_count.csv", FileMode.Create);
			}
			catch (Exception e)
			{
				mLog.Add(new CommandErrorMessage(e.Message));

				return false;
			}

			StreamWriter writer = new StreamWriter(file);

			// One quoted line per key; a key K found on 3 lines gives "K","3".
			foreach (KeyValuePair<string, int> check in mKeys)
			{
				writer.WriteLine(string.Format("\"{0}\",\"{1}\"", check.Key, check.Value));
			}

			writer.Close();
			file.Close();

			return true;
		}

		private void doDirectory(string path)
		{
			foreach (string dir in Directory.GetDirectories(path))
			{
				// Any directory whose path ends in "language" is skipped together with all of its
				// subdirectories.
				if (!dir.EndsWith("language"))
				{
					doDirectory(dir);
				}
			}

			foreach (string file in Directory.GetFiles(path))
			{
				doFile(file);
			}
		}

		/// <summary>
		/// Counts lines, not occurrences: a line naming a key twice adds 1. A key that is a
		/// substring of a longer key on the same line is counted as well. Files are read whatever
		/// their extension.
		/// </summary>
		private void doFile(string path)
		{
			FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read);
			StreamReader reader = new StreamReader(stream);

			while (!reader.EndOfStream)
			{
				string line = reader.ReadLine();
				
				foreach (string name in mKeyNames)
				{
					if (line.Contains(name))
					{
						mKeys[name]++;
					}
				}
			}

			reader.Close();
			stream.Close();
		}
	}
}
