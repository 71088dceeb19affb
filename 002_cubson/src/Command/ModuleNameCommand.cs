/*
 * Takes a single dirname argument and stores it as Dirname on the MyCUI object; the precondition
 * check only logs an error when no XOOPS root path is set.
 */
namespace cubson.Command {
	using System;
	using ZendeNo.ExtoolsD;
	using ZendeNo.ExtoolsD.CUIFramework;

	class ModuleNameCommand : CUICommand {
		public ModuleNameCommand() {
			this.Name = "ModuleName";
			this.Version = "1.0.0";
			
			SetMinParamNumber(1);
			SetMaxParamNumber(1);
		}
		
		protected override string[] GetHelp()
		{
			string[] help = {
				this.Name + " " + this.Version,
				" ",
				"modulename [dirname]",
				"\tdirname\tYour dirname"
			};

			return help;
		}

		public override bool IsPrecondition()
		{
			// A missing root path goes to the logger as an error, and the method returns true in
			// both cases.
			if(!((MyCUI)mCui).HasXoopsRootPath()) {
				mLogger.AddError(CubStrings.Error_YouHaveToSetXOOPS_ROOT_PATH);
			}

			return true;
		}

		/**
		 * @see CUICommand::EnableRunCommand()
		 */
		protected override bool EnableRunCommand()
		{
			return true;
		}
		
		/**
		 * @brief Running main part of this command.
		 */
		protected override void RunCommand()
		{
			((MyCUI)mCui).Dirname = this.Parameters[0];
		}
	}
}
