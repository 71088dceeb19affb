/*
 * Generates a XOOPS object class for one database table of the configured module. The constructor
 * declares an -s switch and exactly one parameter, which is the table name. RunCommand reads that
 * table's data model through CubsonUtils.GetDataModel and passes it to an XoopsObjectGenerator
 * inside a MakeprojectBatch rooted at the module's trust-path directory.
 */
using System;
using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.Generator;
using ZendeNo.ExtoolsD.Object;

namespace cubson.Command.Parsing
{
	class MakeObjectCommand : CubsonStandardCommand
	{
		public MakeObjectCommand ()
		{
			Name = "MakeObject";
			Version = "0.8.0";
			SetSwitchNames ("s");
			SetMinParamNumber (1);
			SetMaxParamNumber (1);
		}

		#region *Command Method

		// HelpCommand
		protected override string[] GetHelp ()
		{
			string[] msgs = {
				CubStrings.MakeObjectDescription,
				" ",
				"cubson makeobject [-s] [table]",
				"\t-s\t" + CubStrings.MakeObjectOptionS,
				"\ttable\t" + CubStrings.MakeObjectArgumentTable,
				" ",
				"Notes:",
				CubStrings.NeedODBC
			};
			return msgs;
		}

		protected override bool EnableRunCommand ()
		{
			return true;
		}

		string GetBasePath ()
		{
			return GetCUI ().XoopsTrustPath + "/modules/" + GetCUI ().Dirname;
		}

		// RunCommand
		protected override void RunCommand ()
		{
			string tableName = Parameters [0];
			DatabaseDataModel dataModel = CubsonUtils.GetDataModel (GetCUI ().XoopsRootPath, GetCUI ().Dirname, tableName,
																	mLogger);
			// A missing model, or any error the lookup has already logged, ends the command before
			// anything is written.
			if (dataModel == null || mLogger.IsError) {
				return;
			}

			MakeprojectBatch makeproject = new MakeprojectBatch (GetCUI ().XoopsTrustPath + "/modules/" +
																 GetCUI ().Dirname);
			makeproject.AddGenerator (new Generator.XoopsObjectGenerator (dataModel, GetCUI ().Dirname));
			makeproject.Generate (mLogger);
		}
		#endregion
	}
}
