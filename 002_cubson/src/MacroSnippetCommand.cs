/*
 * Command that runs the action and the template snippet managers for the configured module with
 * the same flags: -a sets Admin and -r sets Remove on each. It takes no positional arguments.
 * Arguments are parsed before the module name is read, and a parsing failure prints help.
 */
using System;

using ZendeNo;
using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.Object;
using ZendeNo.ExtoolsD.SourceTemplate;

using cubson.XoopsVersion;
using cubson.Generator;
using cubson.Generator.ActionForm;

namespace cubson{
	class MacroSnippetCommand : CubsonCommand
	{
		public MacroSnippetCommand()
		{
			mModuleName = null;
		}

		protected override int getMinArgCount()
		{
			return 0;
		}

		protected override int getMaxArgCount()
		{
			return 0;
		}

		protected override string getBoolFlagParams()
		{
			return "ar";
		}

		public override bool main(string[] args)
		{
		
			if ( ! this.parseArguments(args) ) {
				this.Help();
				return false;
			}
			
			mModuleName = this.getModuleNameConfig();

			if(mModuleName==null){
				mLog.Add(new CommandErrorMessage(CubStrings.NeedModuleNameVariable));
				return false;
			}

			execute();

			return true;
		}

		private void execute()
		{
			// Both managers get the same root path, module name and flags, and the action manager
			// executes first.
			Snippet.ActionSnippetManager asm = new Snippet.ActionSnippetManager(mXoopsRootPath,mModuleName);
			asm.Admin = isBoolFlag("a");
			asm.Remove = isBoolFlag("r");
			asm.execute();

			Snippet.TemplateSnippetManager tsm = new Snippet.TemplateSnippetManager(mXoopsRootPath,mModuleName);
			tsm.Admin = isBoolFlag("a");
			tsm.Remove = isBoolFlag("r");
			tsm.execute();
		}

		public override void Help()
		{
			Console.WriteLine("Command-line code-snippet of extoolsD");
			Console.WriteLine("");
			Console.WriteLine("code-snippet [-a][-r]");
			Console.WriteLine("");
		}
	}
}
