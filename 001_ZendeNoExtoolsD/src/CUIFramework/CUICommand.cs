/*
 * Base for commands run through the CUI framework. Run sorts the argument words into switches,
 * named options with values, and plain parameters. It then checks the parameter count against the
 * configured bounds and checks EnableRunCommand, and only after both pass does it call RunCommand.
 * A subclass declares its switch names, option names and bounds before Run is called. A failed
 * check sends the help text to the logger instead of running the command.
 */
using System;
using System.Collections.Generic;

namespace ZendeNo.ExtoolsD.CUIFramework
{
	public abstract class CUICommand : ICommand
	{
		protected CUI mCui;
		protected Logger mLogger;

		/// <summary>
		/// A word is tried as an option only if it starts with one of these prefixes and is longer
		/// than the prefix, so a lone "-" counts as a plain parameter.
		/// </summary>
		private string[] mOptionPrefixes;

		private string[] mSwitchNames;
		private List<string> mSwitches;

		private string[] mOptionNames;
		private Dictionary<string, string> mOptions;

		protected string Name = "";
		protected string Version = "";

		protected string[] Parameters
		{
			get
			{
				return mParameter.ToArray();
			}
		}
		private List<string> mParameter;

		/// <summary>
		/// 必要最少のパラメータ数
		/// </summary>
		private uint mMinParamNumber;

		/// <summary>
		/// 必要最大のパラメータ数
		/// </summary>
		private uint mMaxParamNumber;

		protected CUICommand()
		{
			mSwitches = new List<string>();
			mOptions = new Dictionary<string, string>();
			mParameter = new List<string>();
			mMinParamNumber = 0;
			// While the maximum stays at 0, any plain parameter makes Run show help instead of
			// running.
			mMaxParamNumber = 0;

			mOptionPrefixes = new string[]{
				"-", "/"
			};

			mSwitchNames = new string[0];
			mOptionNames = new string[0];
		}

		public void SetCUI(CUI cui)
		{
			mCui = cui;
		}

		public void SetLogger(Logger logger)
		{
			mLogger = logger;
		}

		public abstract bool IsPrecondition();

		protected void SetMinParamNumber(uint min)
		{
			mMinParamNumber = min;
		}

		protected void SetMaxParamNumber(uint max)
		{
			mMaxParamNumber = max;
		}

		protected void SetSwitchNames(string names)
		{
			// Switch names are comma-separated, so "v,f" allows -v, /v, -f and /f.
			mSwitchNames = names.Split(',');
		}

		/**
		 * コマンドスイッチの確認
		 *
		 * @param string switch_mark
		 * @return bool
		 */
		protected bool IsSwitch(string switch_mark)
		{
			foreach(string mark in mSwitches)
			{
				if(mark == switch_mark)
				{
					return true;
				}
			}

			return false;
		}

		protected void SetOptionNames(string names)
		{
			// Option names are separated by underscores, so "o_n" declares the options o and n.
			mOptionNames = names.Split('_');
		}

		protected bool IsOption(string option_prefix)
		{
			return mOptions.ContainsKey(option_prefix);
		}

		protected string GetOptionValue(string option_prefix)
		{
			if(IsOption(option_prefix))
			{
				return mOptions[option_prefix];
			}
			// An absent option reads as an empty string, the same as an option given with an empty
			// value.
			return "";
		}

		protected void DisplayHelp()
		{
			foreach(string line in GetHelp())
			{
				mLogger.AddReport(line);
			}
		}

		public void Run(string[] args)
		{
			// 引数処理開始
			bool argument_name_expect = false;		// 次の引数が引数値部分であるかどうかを判断するフラグ
			string argument_name = "";

			for(int i=0; i<args.Length; i++)
			{
				string arg = args[i];
				// オプション引数の処理
				bool is_option = false;
				foreach(string pfx in mOptionPrefixes)
				{
					if(arg.Length > pfx.Length && arg.StartsWith(pfx))
					{
						// A flag that matches neither a switch nor an option name is still counted
						// as an option word, and it is dropped.
						is_option = true;

						// 引数の認知
						bool is_switch;
						// 引数名期待数リセット
						if(argument_name_expect)
						{
							// A new flag cancels a pending option, so in "-o -v" the option o gets
							// no value and stays unset.
							argument_name_expect = false;
						}

						// スイッチ引数の確認
						is_switch = false;
						foreach(string name in mSwitchNames)
						{
							if(arg == pfx + name)
							{
								mSwitches.Add(name);
								is_switch = true;
								break;
							}
						}

						if(!is_switch)
						{
							// オプション引数の確認
							foreach(string name in mOptionNames)
							{
								if(arg == pfx + name)
								{
									argument_name_expect = true;
									argument_name = name;
									break;
								}
							}
						}
					}
				}
				// オプションではない引数の場合
				if(!is_option)
				{
					if(argument_name_expect)
					{
						// The same option given twice keeps its last value.
						mOptions[argument_name] = arg;
						argument_name_expect = false;
					}
					else
					{
						// 通常引数
						mParameter.Add(arg);
					}
				}

			}
			// 引数処理終了

			// パラメータ必要数と実際の引数の数が一致するかどうかを比較
			if(Parameters.Length < mMinParamNumber || Parameters.Length > mMaxParamNumber)
			{
				// 引数の数が合わないのでヘルプを表示
				foreach(string line in GetHelp())
				{
					mLogger.AddReport(line);
				}
				return;
			}

			if(!EnableRunCommand())
			{
				// 実行失敗の場合もヘルプを表示
				foreach(string line in GetHelp())
				{
					mLogger.AddReport(line);
				}
				return;
			}
			
			// メインの起動
			RunCommand();
		}
		
		protected abstract bool EnableRunCommand();
		protected abstract string[] GetHelp();
		protected abstract void RunCommand();
	}
}
