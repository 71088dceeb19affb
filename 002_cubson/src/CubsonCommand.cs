/*
 * Base class for the tool's console commands. It holds the positional arguments, option values and
 * single-letter switches that a subclass declares, and it drives one command run. SetCUI and
 * SetLogger store the shell objects. Run calls run, which requires the XOOPS_ROOT_PATH environment
 * variable, calls the overridable main, and decides the result from the log returned by
 * CommandLog.getSingleton(). parseArguments fills mArgs, mOptions and mBoolFlag, and isBoolFlag,
 * isOptionFlag and getOptionFlagValue read them afterwards.
 */
using System;
using System.Collections.Generic;

namespace cubson
{
	/// <summary>
	/// コマンドラインの基底クラス
	/// </summary>
	class CubsonCommand : ZendeNo.ExtoolsD.CUIFramework.ICommand
	{
		/// <summary>
		/// コマンドラインの引数
		/// </summary>
		protected List<string> mArgs;

		/// <summary>
		/// ログ
		/// </summary>
		protected CommandLog mLog;

		/// <summary>
		/// コマンド行オプション
		/// </summary>
		protected List<CommandOption> mOptions;
		
		/// <summary>
		/// モジュールディレクトリ名
		/// </summary>
		protected string mModuleName;
		
		/// <summary>
		/// モジュールディレクトリ名を取得します
		/// </summary>
		/// <return>モジュールディレクトリ名</return>
		public string ModuleName {
			get { return mModuleName; }
		}
		
		/// <summary>
		/// XOOPSのルートディレクトリ名
		/// </summary>
		protected string mXoopsRootPath;

		/// <summary>
		/// XOOPSのルートディレクトリ名を返す
		/// </summary>
		public string XoopsRootPath {
			get { return mXoopsRootPath; }
		}
		
		/// <summary>
		/// bool型のコマンドラインスイッチを保持する
		/// </summary>
		protected string mBoolFlag = "";

		/// <summary>
		/// シェルとそのログ
		/// </summary>
		protected ZendeNo.ExtoolsD.CUIFramework.CUI mCui;
		protected ZendeNo.ExtoolsD.Logger mLogger;

		public CubsonCommand()
		{
			// Stays null until run reads the environment, so XoopsRootPath returns null before the
			// first run.
			mXoopsRootPath = null;
			mOptions = new List<CommandOption>();
			// Each instance takes its log from CommandLog.getSingleton(). run decides success from
			// hasError on that log.
			mLog     = CommandLog.getSingleton();
			mArgs    = new List<string>();
		}

		public void SetCUI(ZendeNo.ExtoolsD.CUIFramework.CUI cui) {
			mCui = cui;
		}

		public void SetLogger(ZendeNo.ExtoolsD.Logger logger) {
			mLogger = logger;
		}

		/// <summary>
		/// XOOPS_ROOT_PATH は run が調べる
		/// </summary>
		public bool IsPrecondition() {
			return true;
		}

		/// <summary>
		/// シェルからの実行。失敗はシェルのログにも残す
		/// </summary>
		public void Run(string[] args) {
			// run has already displayed its own messages by this point. mLogger must have been set
			// with SetLogger beforehand, because a failing run adds the error to it.
			if (!run(args)) {
				mLogger.AddError(CubStrings.Error);
			}
		}

		/// <summary>
		/// モジュールディレクトリ名を取得する
		/// </summary>
		protected string getModuleNameConfig() {
			// Returns null when MODULE_NAME is not set. ModuleNameError adds the matching error to
			// the log.
			return Environment.GetEnvironmentVariable("MODULE_NAME");
		}

		/// <summary>
		/// bool型のコマンドライン引数
		/// </summary>
		protected virtual string getBoolFlagParams() {
			return "";
		}

		/// <summary>
		/// bool型のコマンドラインスイッチか調べる
		/// </summary>
		protected bool isBoolFlag(string flag) {
			// This is a substring test on the letters that parseArguments collected. With
			// mBoolFlag "vq", isBoolFlag("v") is true and isBoolFlag("x") is false.
			return mBoolFlag.Contains(flag);
		}

		/// <summary>
		/// オプション指定するコマンドライン引数
		/// </summary>
		protected virtual string getOptionFlagParams() {
			return "";
		}

		/// <summary>
		/// オプション指定のコマンドラインスイッチか調べる
		/// </summary>
		protected bool isOptionFlag(string flag) {
			// Linear search. If the same option letter was given twice, both entries are stored
			// and the first one wins, both here and in getOptionFlagValue.
			foreach (CommandOption option in mOptions) {
				if (option.Name == flag) {
					return true;
				}
			}
			
			return false;
		}

		/// <summary>
		/// オプション指定のコマンドラインスイッチから値を取り出す
		/// </summary>
		protected string getOptionFlagValue(string flag) {
			foreach (CommandOption option in mOptions) {
				if (option.Name == flag) {
					return option.Value;
				}
			}

			// null means the option was not given, or was given as the last word with no value
			// after it.
			return null;
		}

		
		/// <summary>
		/// コマンドラインスイッチ以外の引数のうち最低数を返す
		/// </summary>
		protected virtual int getMinArgCount() {
			// Both bounds default to 0, so parseArguments asks for help on any positional argument
			// unless a subclass raises getMaxArgCount.
			return 0;
		}

		/// <summary>
		/// コマンドラインスイッチ以外の引数のうち最大数を返す
		/// </summary>
		protected virtual int getMaxArgCount() {
			return 0;
		}

		/// <summary>
		/// モジュールディレクトリ名も必要なコマンドかチェックする
		/// </summary>
		protected virtual bool isModule() {
			return false;
		}

		/// <summary>
		/// ヘルプを表示する
		/// </summary>
		public virtual void Help() {
		}

		/// <summary>
		/// サブクラスでオーバーライドされるメインエントリポイント
		/// </summary>
		public virtual bool main(string[] args) {
			return true;
		}

		/// <summary>
		/// メイン
		/// </summary>
		public bool run(string args) {
			// Splits on single spaces only, with no quoting, so the text a "b c" becomes three
			// arguments.
			return this.run(args.Split(' '));
		}
		
		/// <summary>
		/// メイン
		/// </summary>
		public bool run(string[] args) {
			mXoopsRootPath = Environment.GetEnvironmentVariable("XOOPS_ROOT_PATH");
			// An unset or empty XOOPS_ROOT_PATH stops the run here and returns false before main
			// is called.
			if (mXoopsRootPath == null || mXoopsRootPath.Length <= 0) {
				mLog.Add(new CommandErrorMessage(CubStrings.Error_YouHaveToSetXOOPS_ROOT_PATH));
				mLog.displayError();
				return false;
			}
			
			bool ret = this.main(args);
			// Errors logged during main make run return false even when main returned true.
			// Reports are shown only when there was no error.
			if (mLog.hasError()) {
				mLog.displayError();
				return false;
			}
			if (mLog.hasReport()) {
				mLog.displayReport();
			}
			return ret;
		}

		/// <summary>
		/// コマンドライン引数をパーサーする
		/// </summary>
		protected bool parseArguments(string[] args)
		{
			getOptionFlagParams();
			getBoolFlagParams();
			bool isHelp = false;

			if (args != null) {
				string optionKey = null;
				// Example with bool letters "v" and option letters "o": the arguments -v -o out
				// name give mBoolFlag "v", option (o, out) and mArgs ["name"]. Any switch that is
				// not exactly two characters, such as --v, asks for help, and so does -h.
				foreach (string arg in args) {
					if (arg.StartsWith("-")) {
						// A new switch drops any pending option key, so -o -v leaves option o
						// without a value.
						optionKey = null;
						if (arg.Length != 2) {
							isHelp = true;
						} else {
							string argFlag = arg.Substring(1,1);
							if (argFlag == "h") {
								isHelp = true;
							} else if (getBoolFlagParams().Contains(argFlag)) {
								mBoolFlag += argFlag;
								optionKey = null;
							} else if (getOptionFlagParams().Contains(argFlag)) {
								if (getOptionFlagParams().Contains(argFlag)) {
									optionKey = argFlag;
								} else {
									isHelp = true;
								}
							}
						}
					} else if (optionKey != null) {
						// The word right after an option switch is taken as its value whatever it
						// is. The key is then cleared so that later words go to mArgs.
						CommandOption option = new CommandOption(optionKey, arg);
						mOptions.Add(option);
						optionKey = null;
					} else {
						mArgs.Add(arg);
					}
				}
			}
			
			// 引数の個数が不正な場合, ヘルプメッセージ
			if (mArgs.Count < getMinArgCount() || mArgs.Count > getMaxArgCount()) {
				isHelp = true;
			}
			
			// false means help was requested, a switch was malformed, or the positional count fell
			// outside getMinArgCount..getMaxArgCount.
			if (!isHelp) {
				return true;
			} else {
				return false;
			}
		}

		protected void ModuleNameError()
		{
			mLog.Add(new CommandErrorMessage(CubStrings.Error_YouHaveToSetMODULE_NAME));
		}

	}
}
