/*
 * Turns one database table into generated module code. The constructor fixes the s and a switches
 * and allows one or two arguments. RunCommand splits those arguments into a pattern and a table,
 * loads the table's data model through CubsonUtils and passes both to the subclass's GenerateFile.
 * Subclasses set mNameOnHelp and mHeadlineOnHelp in their constructors so that GetHelp can print
 * them.
 */
namespace cubson.Command
{
	using ZendeNo.ExtoolsD;
	using ZendeNo.ExtoolsD.Object;
	using ZendeNo.ExtoolsD.Language;
	using ZendeNo.ExtoolsD.Generator;

	public abstract class CubsonParsingCommand : CubsonStandardCommand
	{
		/**
		 * @var string
		 */
		protected string mNameOnHelp;

		/**
		 * @var string
		 */
		protected string mHeadlineOnHelp;

		public CubsonParsingCommand()
		{
			mNameOnHelp = "";
			mHeadlineOnHelp = "";

			this.SetSwitchNames("s,a");
			base.SetMinParamNumber(1);
			base.SetMaxParamNumber(2);
		}

		/**
		 * @see CUICommand::EnableRunCommand()
		 */
		protected override bool EnableRunCommand()
		{
			return true;
		}

		protected override string[] GetHelp()
		{
			string[] help = {
				this.mHeadlineOnHelp,
				" ",
				this.mNameOnHelp + " [-s] [-a] [type] [table]",
				"\t-s\t" + CubStrings.MakeObjectOptionS,
				"\t-a\t" + CubStrings.MakeAction_OptionA,
				"\ttype\t" + CubStrings.MakeAction_ArgType,
				"\ttable\t" + CubStrings.MakeObjectArgumentTable,
				" ",
				"Notes:",
				CubStrings.NeedODBC
			};

			return help;
		}

		protected override void RunCommand()
		{
			string type;
			string table;

			// Two arguments are pattern then table, as in "edit mytable" giving type "edit"; a
			// single argument is taken as the table and the pattern becomes empty.
			if(Parameters.Length == 2) {
				type = Parameters[0];
				table = Parameters[1];
			} else {
				type = "";
				table = Parameters[0];
			}

			DatabaseDataModel model = cubson.CubsonUtils.GetDataModel(
				this.GetCUI().XoopsRootPath,
				this.GetCUI().Dirname,
				table,
				this.mLogger
			);

			// A missing model or any error the logger already holds ends the command before a
			// generator is chosen.
			if(model == null || this.mLogger.IsError) return;

			GenerateFile(type, table, model);
		}

		protected abstract void GenerateFile(string pattern, string table, DatabaseDataModel model);
	}
}
