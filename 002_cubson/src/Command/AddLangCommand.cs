/*
 * Implements the addlang command, which adds one key/value message to one of the module's language
 * catalogs and saves it. The constructor declares the accepted switches and exactly two
 * parameters. EnableRunCommand rejects conflicting switches, and RunCommand picks the catalog and
 * writes the entry.
 */
using System;
using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.CUIFramework;
using ZendeNo.ExtoolsD.Legacy;
using ZendeNo.ExtoolsD.MessageCatalog;
using ZendeNo.ExtoolsD.Object;

namespace cubson.Command
{
	internal class AddLangCommand : CubsonStandardCommand
	{
		public AddLangCommand()
		{
			SetSwitchNames("a,i,b");
			SetMinParamNumber(2);
			SetMaxParamNumber(2);
		}

		/// <summary>
		/// Allows at most one of -a, -i and -b. Any pair of them makes the command refuse to run,
		/// while no switch at all selects the main catalog.
		/// </summary>
		protected override bool EnableRunCommand()
		{
			if (IsSwitch("a")) {
				if (IsSwitch("i") || IsSwitch("b")) {
					return false;
				}
			}
			if (IsSwitch("i") && IsSwitch("b")) {
				return false;
			}
			return true;
		}

		protected override void RunCommand()
		{	
			String key = Parameters[0];
			String val = Parameters[1];
			
			MyCUI cui = (MyCUI)mCui;
			
			// Main is kept when no switch is given. Because EnableRunCommand admits at most one
			// switch, the order of the tests below never has to decide between two of them.
			LegacyMessageCollection.CatalogType type = LegacyMessageCollection.CatalogType.Main;
			if (IsSwitch("a")) {
				type = LegacyMessageCollection.CatalogType.Admin;
			} else if (IsSwitch("b")) {
				type = LegacyMessageCollection.CatalogType.Block;
			} else if (IsSwitch("i")) {
				type = LegacyMessageCollection.CatalogType.Modinfo;
			}
			
			LegacyMessageCollection collection = LegacyMessageCollection.GetCollection(
				cui.XoopsTrustPath,
				cui.Dirname,
				type,
				this.mLogger
			);
			collection.AddMessage(key, val);
			collection.Save(mLogger);
		}

		protected override String[] GetHelp()
		{
			String[] help = {
				CubStrings.AddLangHeadline,
				"",
				"cubson addlang [-a] [-i] [-b] [type] [name]",
				"\t-a\t" + CubStrings.AddlangOptionA,
				"\t-i\t" + CubStrings.AddlangOptionI,
				"\t-b\t" + CubStrings.AddlangOptionB,
				"",
				"\ttype\t" + CubStrings.AddlangArgType,
				"\tname\t" + CubStrings.AddlangArgName,
				"",
				CubStrings.Sample + ":",
				" cubson addlang lang user_name",
				"",
				CubStrings.Hint + ":",
				" " + CubStrings.AddlangHint
			};
			return help;
		}
	}
}
