/*
 * Command that takes exactly one argument and records it in the module's abstract config. It
 * checks for a module name, prints a notice, then loads the config manager for the module and root
 * path, adds the argument and saves.
 */
using System;

using ZendeNo;
using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.Object;
using ZendeNo.ExtoolsD.Language;

using cubson.XoopsVersion;

namespace cubson{
	internal class ExtractObjectCommand : CubsonCommand
	{
		public ExtractObjectCommand()
		{
		}

		protected override int getMinArgCount()
		{
			return 1;
		}

		protected override int getMaxArgCount()
		{
			return 1;
		}

		public override bool main(string[] args)
		{
			mModuleName = getModuleNameConfig();
		
			// A wrong argument count shows help and fails before the module name is checked.
			if ( ! parseArguments(args) ) {
				Help();
				return false;
			}

			if(mModuleName==null){
				mLog.Add(new CommandErrorMessage(CubStrings.Error_YouHaveToSetMODULE_NAME));
				return false;
			}
			
			Console.WriteLine(string.Format(CubStrings.ExtractObject_Message_AbstractTheObject,args[0]));

			cubson.Config.AbstractConfigManager dm = new cubson.Config.AbstractConfigManager();
			dm.ModuleName = mModuleName;
			dm.XoopsRootPath = mXoopsRootPath;
			dm.Load();
			dm.Add(args[0]);
			dm.Save();

			return true;
		}
	}
}
