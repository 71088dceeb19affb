/*
 * Finds message-constant names in a module's source and adds the missing ones to its English and
 * Japanese language files. main either scans the whole module directory after a y/n prompt or
 * scans one named file. doDirectory and doFile collect unique matches into mKeys. execute then
 * walks the four catalog kinds for each language, adds every key whose prefix matches the file,
 * and saves only the files that changed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using ZendeNo.ExtoolsD.Language;

namespace cubson
{
	class ParseLangCommand : CubsonCommand
	{
		/// <summary>
		/// 見つかったメッセージ定数 (見つけた順)
		/// </summary>
		private List<string> mKeys = new List<string>();

		protected override int getMinArgCount()
		{
			return 0;
		}

		protected override int getMaxArgCount()
		{
			return 1;
		}

		public override bool main(string[] args)
		{
			mModuleName = getModuleNameConfig();

			if(!parseArguments(args))
			{
				Help();
				return false;
			}

			if(mModuleName == null)
			{
				ModuleNameError();
				return false;
			}
			
			string path = mXoopsRootPath + "/modules/" + mModuleName;

			// With no argument the whole module is scanned. With one, the argument is a path
			// relative to the module directory, such as "admin/index.php".
			if(mArgs.Count == 0)
			{
				Console.WriteLine("モジュール " + mModuleName + " 以下の全ファイルを走査します");
				ConsoleKeyInfo key;

				// Loops until Y or N is pressed; any other key asks again. ReadKey echoes the key,
				// hence the WriteLine after the loop.
				do{
					Console.Write("本当に実行しますか？ [y/n] :");
					key = Console.ReadKey();
				}while(key.Key != ConsoleKey.Y && key.Key != ConsoleKey.N);
				Console.WriteLine();

				// N does nothing and still returns true.
				if(key.Key == ConsoleKey.N)
				{
					return true;
				}
				doDirectory(path);
			}
			else
			{
				doFile(path + "/" + mArgs[0]);
			}

			// execute runs even if doFile could not read the file; with mKeys empty, nothing is
			// added and nothing is saved.
			execute();
			return true;
		}

		/// <summary>
		/// language ディレクトリを除いて .php と .xml を走査する (CheckActiveCatalogCommand と同じ)
		/// </summary>
		private void doDirectory(string path)
		{
			foreach(string dir in Directory.GetDirectories(path))
			{
				// Matching is on the end of the path, so a directory such as ".../mylanguage" is
				// skipped too.
				if(!dir.EndsWith("language"))
				{
					doDirectory(dir);
				}
			}

			foreach(string file in Directory.GetFiles(path))
			{
				// The extension check is case-sensitive, so ".PHP" files are not scanned.
				if(file.EndsWith(".php") || file.EndsWith(".xml"))
				{
					doFile(file);
				}
			}
		}

		/// <summary>
		/// _MD_, _AD_, _MI_, _MB_ にモジュール名 (大文字) と _ が続く定数を集める
		/// </summary>
		private void doFile(string path)
		{
			string text;
			try
			{
				text = File.ReadAllText(path);
			}
			catch
			{
				mLog.AddError(path + " ... " + CubStrings.NotFound);
				return;
			}

			// The leading \b requires the underscore to follow a non-word character or the start
			// of the text. So "X_MD_MYMOD_A" yields no match, while "(_MD_MYMOD_A)" yields
			// "_MD_MYMOD_A". The module name is upper-cased and escaped, and \w+ stops at the
			// first non-word character.
			Regex regex = new Regex(@"\b_(MD|AD|MI|MB)_" + Regex.Escape(mModuleName.ToUpper()) + @"_\w+");
			foreach(Match match in regex.Matches(text))
			{
				// Duplicates are dropped and first-seen order is kept.
				if(!mKeys.Contains(match.Value))
				{
					mKeys.Add(match.Value);
				}
			}
		}

		/// <summary>
		/// 足りない定数を english と japanese の同じ種類のランゲージファイルに追加して保存する
		/// </summary>
		private void execute()
		{
			foreach(string lang in new string[]{ "english", "japanese" })
			{
				XoopsLanguageFile[] langFiles = new XoopsLanguageFile[]{
					new XoopsMainLanguageFile(mModuleName, lang),
					new XoopsAdminLanguageFile(mModuleName, lang),
					new XoopsModinfoLanguageFile(mModuleName, lang),
					new XoopsBlockLanguageFile(mModuleName, lang)
				};

				foreach(XoopsLanguageFile langFile in langFiles)
				{
					langFile.AutoLoad(mXoopsRootPath);
					bool added = false;
					foreach(string key in mKeys)
					{
						// A key goes only into the file whose Prefix it starts with, and only if
						// that catalog lacks it, so a rerun leaves existing entries untouched.
						if(key.StartsWith(langFile.Prefix + "_") && langFile.Catalog.Item(key) == null)
						{
							// 未翻訳の場合はキー名から表示用の文字列を作る (ExportlangCommand と同じ)
							string value = key.Replace(langFile.Prefix + "_", "");
							langFile.Add(key, ZendeNo.ExtoolsD.XoopsUtils.Ucfirst(value.Replace("_", " ").ToLower()));
							mLog.AddReport(lang + " / " + key + " ... " + CubStrings.Added);
							added = true;
						}
					}

					// Files that received no additions are not written.
					if(added && !langFile.AutoSave(mXoopsRootPath))
					{
						mLog.AddError(lang + " / " + langFile.Prefix + " ... " + CubStrings.CouldNotOpenWriteFile);
					}
				}
			}
		}

		public override void Help()
		{
			Console.WriteLine("モジュール以下のファイルを走査し、メッセージ定数と思われるものをランゲージファイルに登録します");
			Console.WriteLine("");
			Console.WriteLine("cubson parselang <file>");
			Console.WriteLine("\tfile\tモジュールディレクトリ以下の相対指定で解析するファイルを指定する");
			Console.WriteLine("");
			Console.WriteLine("Hint:");
			Console.WriteLine(" ファイル名を省略すると、 language ディレクトリを除くすべてのファイルを走査する");
			Console.WriteLine(" 対象となる拡張子は、 .php .xml");
		}
	}
}
