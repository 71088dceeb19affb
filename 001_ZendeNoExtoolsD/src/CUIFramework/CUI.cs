/*
 * Drives a command-line interface. A subclass fills in help and whatever else it sets up in
 * Initialize. Run then either loops on a prompt that reads standard input, or runs one command
 * from the given arguments. RunCommand asks each factory in registration order for a command by
 * its first word. It gives that command this CUI and a fresh Logger, checks its precondition,
 * passes it the remaining words and prints the logger's messages. The words "help" or "?" print
 * the help text instead, and "quit" or "exit" end the prompt loop.
 */
using System;
using System.Collections.Generic;

namespace ZendeNo.ExtoolsD.CUIFramework
{
	public interface ICommand
	{
		void SetCUI(CUI cui);
		
		void SetLogger(Logger logger);

		bool IsPrecondition();

		void Run(string[] args);
	}

	public interface ICommandFactory
	{
		ICommand CreateInstance(string command_name);
	}

	public abstract class CUI
	{
		protected string Name = "";
		protected string Prompt = "";
		protected string Version = "";

		/// <summary>
		/// Factories are kept in registration order, and the first one that returns a command for a
		/// name handles it.
		/// </summary>
		private List<ICommandFactory> mFactories;

		/// <summary>
		/// コンストラクタ
		/// </summary>

		protected CUI()
		{
			mFactories = new List<ICommandFactory>();
		}

		protected void RegisterFactory(ICommandFactory factory)
		{
			mFactories.Add(factory);
		}

		protected abstract void Initialize();

		public bool Run()
		{
			Initialize();

			do
			{
				// prompt loop
			}while(RunPrompt());

			return true;
		}

		public bool Run(string[] args)
		{
			if(args.Length == 0)
			{
				return Run();		// モードはprompt実行モードになる
			}

			Initialize();

			return RunCommand(args);
		}

		/**
		 * CUIモードでの実行
		 *
		 * @param args
		 * @return
		 */
		public bool Run(string line)
		{
			// Splitting on single spaces keeps empty words, so "make  x" yields "make", "", "x".
			// An empty line yields one empty word, so it runs a command with an empty name rather
			// than entering prompt mode.
			return Run(line.Split(' '));
		}

		/**
		 * コマンドライン入力実装メソッド
		 *
		 * @return bool
		 */
		protected bool RunPrompt()
		{
			// 標準入力に対して待ち受けプロンプトを表示します
			Console.Write(Prompt);
			string buf = Console.ReadLine();
			// ReadLine returns null at end of input, which ends the loop the same way an exit
			// command does.
			if(buf == null)
			{
				return false;
			}
			
			// 入力された文字を解析して配列を作ります
			string[] args = buf.Split(' ');
			string cmd_name;
			if(args.Length > 0)
			{
				cmd_name = args[0];
				// exitなら終了
				if(IsExitCommand(cmd_name))
				{
					return false;
				}
				// 実行
				RunCommand(args);
			}
			return true;
		}

		protected bool RunCommand(string[] args)
		{
			if(args.Length == 0)
			{
				return false;
			}

			string cmd_name = args[0];

			// 先頭のオプション引数が '?' の場合はhelpを表示した上で終了する
			if(IsHelpCommand(cmd_name))
			{
				DisplayHelp();

				return false;
			}

			foreach(ICommandFactory f in mFactories)
			{
				ICommand inst = f.CreateInstance(cmd_name);
				if(inst == null)
				{
					// ありゃつくれませんでした
					continue;
				}
				inst.SetCUI(this);
				Logger logger = new Logger();
				inst.SetLogger(logger);
				// The logger is printed even when the precondition fails, so whatever the command
				// logged during the check is shown.
				if(!inst.IsPrecondition())
				{
					// エラーログ出力をして失敗扱い
					DisplayLog(logger);
					return false;
				}
				
				if(args.Length > 1)
				{
					// 2つ以上の引数がある場合
					// 先頭引数を除いたものをRunに渡す
					string[] tmp = new string[args.Length - 1];
					for(int i=1; i<args.Length; i++)
					{
						tmp[i-1] = args[i];
					}
					inst.Run(tmp);
				}
				else
				{
					// 引数なし
					string[] tmp = new string[0];
					inst.Run(tmp);
				}
				DisplayLog(logger);
				return !logger.IsError;
			}
			return false;
		}

		protected bool IsExitCommand(string command)
		{
			return command == "quit" || command == "exit";
		}

		protected bool IsHelpCommand(string command)
		{
			return command == "help" || command == "?";
		}

		protected void DisplayHelp()
		{
			string[] help = GetHelp();
			foreach(string line in help)
			{
				Console.WriteLine(line);
			}
		}

		protected void DisplayLog(Logger logger)
		{
			foreach(string line in logger.Messages)
			{
				Console.WriteLine(line);
			}
		}

		protected abstract string[] GetHelp();
	} 
}
