/*
 * Defines a command that takes exactly one table name, reads the table prefix from the XOOPS
 * mainfile and runs one object-XML generator for that table in a batch rooted at the module
 * directory. The constructor fixes the command's name, version, switch and parameter count;
 * GetHelp gives the usage text, and RunCommand does the work.
 */
using System;
using cubson.Generator;
using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.Generator;

namespace cubson.Command
{
	internal class MakeObjectXMLCommand : CubsonStandardCommand
	{
		public MakeObjectXMLCommand()
		{
			Name = "MakeObjectXML";
			Version = "0.8.0";
			SetSwitchNames("s");
			SetMinParamNumber(1);
			SetMaxParamNumber(1);
		}

		protected override string[] GetHelp()
		{
			string[] messages = { CubStrings.MakeObjectXML_Headline,
			                      " ",
			                      "cubson makeobject [-s] [table]",
			                      "\t-s\t" + CubStrings.MakeObjectOptionS,
			                      "\ttable\t" + CubStrings.MakeObjectArgumentTable,
			                      " ",
			                      "Notes:",
			                      CubStrings.NeedODBC };
			return messages;
		}

		protected override bool EnableRunCommand()
		{
			return true;
		}

		protected override void RunCommand()
		{
			string table = Parameters[0];
			// The prefix is also written to the report log.
			string tablePrefix = XoopsUtils.ParseMainFile(GetCUI().XoopsRootPath + "/mainfile.php", "XOOPS_DB_PREFIX");
			mLogger.AddReport(tablePrefix);
			MakeprojectBatch batch = new MakeprojectBatch( GetCUI().XoopsRootPath + "/modules/" + GetCUI().Dirname);
			batch.AddGenerator(new XoopsObjectXMLGenerator(tablePrefix, GetCUI().Dirname, table));
			batch.Generate(mLogger);
		}
	}
}
