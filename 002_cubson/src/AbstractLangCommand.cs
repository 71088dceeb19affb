/*
 * Base class for commands that act on one language constant. main reads the module name from the
 * MODULE_NAME environment variable, parses exactly two positional arguments plus the a, b and i
 * flags, and maps the flags to a LanguageType. It passes that type and both arguments to execute,
 * which subclasses override. createLanguageFile builds the language-file object for the module and
 * a language, so it depends on main having set mModuleName first.
 */
using System;
using ZendeNo.ExtoolsD.Language;

namespace cubson
{
	/// <summary>
	/// 文字列管理
	/// </summary>
	abstract class AbstractLangCommand : CubsonCommand
	{
		/// <summary>
		/// BOOLオプションです。
		/// iは表示名定数をつかう場合
		/// aは管理者定義をつかう場合
		/// bはブロック定数をつかう場合
		/// </summary>
		protected override string getBoolFlagParams(){ return "abi";}

		/// <summary>
		/// 最低引数数
		/// </summary>
		protected override int getMinArgCount(){return 2;}

		/// <summary>
		/// 最大引数数
		/// </summary>
		protected override int getMaxArgCount(){return 2;}

		public AbstractLangCommand()
			: base()
		{
			mModuleName = null;
		}

		/// <summary>
		/// コマンドを実行するメソッドです。
		/// </summary>
		/// <param name="args">コマンドライン引数(暫定 string)</param>
		public override bool main(string[] args)
		{
			// The variable is read before parsing but checked only after a successful parse, so
			// bad arguments print help instead of the missing-variable error.
			mModuleName = System.Environment.GetEnvironmentVariable("MODULE_NAME");
			
			LanguageType langType = LanguageType.Main;

			if (!parseArguments(args)){
				Help();
				return false;
			}


			if(mModuleName == null)
			{
				this.mLog.Add(new CommandErrorMessage(CubStrings.NeedModuleNameVariable));
				return false;
			}
			

			// Flags are checked in a, b, i order and the first one set wins: -a -i gives Admin,
			// and -b -i gives Block.
			if (this.isBoolFlag("a"))
			{
				langType = LanguageType.Admin;
			}
			else if (this.isBoolFlag("b"))
			{
				langType = LanguageType.Block;
			}
			else if (this.isBoolFlag("i"))
			{
				langType = LanguageType.Modinfo;
			}
			else
			{
				langType = LanguageType.Main;
			}

			execute(langType, mArgs[0], mArgs[1]);
			return true;
		}

		protected virtual void execute(LanguageType langType, string type, string name) { }

		protected XoopsLanguageFile createLanguageFile(LanguageType langType,string lang)
		{

			XoopsLanguageFile lf = null;
			switch (langType)
			{
				case LanguageType.Main:
					lf = new XoopsMainLanguageFile(this.mModuleName, lang);
					break;
				case LanguageType.Admin:
					lf = new XoopsAdminLanguageFile(this.mModuleName, lang);
					break;
				case LanguageType.Modinfo:
					lf = new XoopsModinfoLanguageFile(this.mModuleName, lang);
					break;
				case LanguageType.Block:
					lf = new XoopsBlockLanguageFile(this.mModuleName, lang);
					break;
			}
			return lf;
		}
	}
}
