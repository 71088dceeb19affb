/*
 * Runs a fixed sequence of other cubson commands for one table: object, filter, then list, edit,
 * delete and view actions with their templates and forms. The object step is the only one whose
 * result is checked, and if it fails nothing else runs. The -a and -s switches reach most steps
 * through a shared suffix string.
 */
using System;
using ZendeNo.ExtoolsD.CUIFramework;

namespace cubson.Command
{
	public class WizardCommand : CubsonStandardCommand
	{
		public WizardCommand()
			: base()
		{
			Name = "Wizard";
			Version = "0.8.0";
			SetSwitchNames("a,s");
			SetMinParamNumber(1);
			SetMaxParamNumber(1);
		}

		protected override bool EnableRunCommand()
		{
			return true;
		}

		protected override void RunCommand()
		{
			string table = Parameters[0];
			// For example, -a and -s with table "item" give " -a -s item", which is appended
			// directly after each subcommand name.
			string suffix = " ";
			if (IsSwitch("a")) suffix += "-a ";
			if (IsSwitch("s")) suffix += "-s ";
			suffix += table;

			bool result;

			// makeobject receives only -s, never -a.
			if (IsSwitch("s"))
			{
				result = Cubson.Run("makeobject -s " + table);
			}
			else
			{
				result = Cubson.Run("makeobject " + table);
			}

			if (!result)
			{
				mLogger.AddError("[Wizard] Could not create object: " + table);
				return;
			}

			// Results from here on are ignored, so a failing step does not stop the later ones.
			Cubson.Run("make-filter" + suffix);

			//Representation
			Cubson.Run("make-action list" + suffix);
			Cubson.Run("make-template list" + suffix);

			//Edit
			Cubson.Run("make-form-xml edit" + suffix);

			// make-form gets "<table>_edit" as its file name, which MakeFormCommand reads from
			// ".xml" (or "admin/.xml" with -a). That is why the form XML step comes first here.
			// The switches are written out instead of using suffix, because the parameter is the
			// form name, not the table.
			if (IsSwitch("a"))
			{
				Cubson.Run("make-form -a -l -u " + table + "_edit");
			}
			else
			{
				Cubson.Run("make-form -l -u " + table + "_edit");
			}

			Cubson.Run("makeaction edit" + suffix);
			Cubson.Run("maketemplate edit" + suffix);

			//Delete
			Cubson.Run("makeformxml delete" + suffix);

			if (IsSwitch("a"))
			{
				Cubson.Run("makeform -a -l -u " + table + "_delete");
			}
			else
			{
				Cubson.Run("makeform -l -u " + table + "_delete");
			}

			Cubson.Run("makeaction delete" + suffix);
			Cubson.Run("maketemplate delete" + suffix);

			//View
			Cubson.Run("makeaction view" + suffix);
			Cubson.Run("maketemplate view" + suffix);
		}

		protected override string[] GetHelp()
		{
			string[] res ={
							  CubStrings.Wizard_Headline,
							  "",
				              "wizard [-s] [-a] [table]",
							  "\t-s\t"+CubStrings.MakeAction_OptionS,
							  "\t-a\t"+CubStrings.MakeAction_OptionA,
							  "\ttable\t"+CubStrings.MakeAction_ArgTable,
							  "",
							  CubStrings.Note+":",
							  CubStrings.NeedODBC,
			              };

			return res;
		}
	}
}
