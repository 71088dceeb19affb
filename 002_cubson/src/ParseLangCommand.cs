using System;
using ZendeNo.ExtoolsD.Language;

namespace cubson
{
	/// <summary>
	/// Takes at most one argument, a file path relative to the module directory.
	/// </summary>
	class ParseLangCommand : CubsonCommand
	{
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
			// Read before parsing arguments so the name check can come after a possible help
			// display.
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
			
			// With no file given, the whole module is scanned, so the user is asked until they
			// press Y or N.
			if(mArgs.Count == 0)
			{
				Console.WriteLine("モジュール " + mModuleName + " 以下の全ファイルを走査します");
				ConsoleKeyInfo key;

				do{
					Console.Write("本当に実行しますか？ [y/n] :");
					key = Console.ReadKey();
				}while(key.Key != ConsoleKey.Y && key.Key != ConsoleKey.N);
			}

			// Returns true whichever key was pressed.
			return true;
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
