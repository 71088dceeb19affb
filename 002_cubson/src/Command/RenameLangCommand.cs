/*
 * Renames a language constant's mapping from an old type and name to a new type and name. The
 * constructor declares the a, i and b switches and requires exactly four parameters.
 * EnableRunCommand refuses any two switches set together. RunCommand picks the catalog from the
 * switch, loads the legacy message collection for the module's trust path and dirname, renames the
 * entry and saves it through mLogger.
 */
namespace cubson.Command
{
	/// <summary>
	/// 言語定数のマッピング名をリネームするコマンドです
	/// </summary>
	internal class RenameLangCommand : CubsonStandardCommand
	{
		#region Construct & Destruct

		public RenameLangCommand()
			: base()
		{
			// BOOLスイッチを定義する
			SetSwitchNames("a,i,b");
			// パラメータ数を定義する(旧タイプ/旧名前/新タイプ/新名前)
			SetMinParamNumber(4);
			SetMaxParamNumber(4);
		}

		#endregion

		protected override bool EnableRunCommand()
		{
			// BOOLスイッチが引き合わないときは実行しない
			if (IsSwitch("a"))
			{
				if (IsSwitch("i") || IsSwitch("b"))
				{
					return false;
				}
			}
			if (IsSwitch("i") && IsSwitch("b"))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// コマンドを実行します
		/// </summary>
		protected override void RunCommand()
		{
			string oldType = Parameters[0];
			string oldName = Parameters[1];
			string newType = Parameters[2];
			string newName = Parameters[3];

			// With no switch, the main catalog is used.
			ZendeNo.ExtoolsD.Legacy.LegacyMessageCollection.CatalogType catalogType = ZendeNo.ExtoolsD.Legacy.LegacyMessageCollection.CatalogType.Main;

			if (IsSwitch( "a" ))
			{
				catalogType = ZendeNo.ExtoolsD.Legacy.LegacyMessageCollection.CatalogType.Admin;
			}
			else if(IsSwitch("b"))
			{
				catalogType = ZendeNo.ExtoolsD.Legacy.LegacyMessageCollection.CatalogType.Block;
			}
			else if(IsSwitch("i"))
			{
				catalogType = ZendeNo.ExtoolsD.Legacy.LegacyMessageCollection.CatalogType.Modinfo;
			}

			ZendeNo.ExtoolsD.Legacy.LegacyMessageCollection collection = ZendeNo.ExtoolsD.Legacy.LegacyMessageCollection.GetCollection(
				GetCUI().XoopsTrustPath, GetCUI().Dirname, catalogType, mLogger );
			collection.RenameMessage(oldType,oldName,newType,newName);
			collection.Save(mLogger);
		}

		protected override string[] GetHelp()
		{
			// The help text reuses the addlang option and argument texts for the switches and for
			// type and name.
			return new string[]{
				CubStrings.RenameLangDescription,
				"",
				"cubson rename-lang [-a] [-i] [-b] [old-type] [old-name] [new-type] [new-name]",
				"\t-a\t" + CubStrings.AddlangOptionA,
				"\t-i\t" + CubStrings.AddlangOptionI,
				"\t-b\t" + CubStrings.AddlangOptionB,
				"",
				"\ttype\t" + CubStrings.AddlangArgType,
				"\tname\t" + CubStrings.AddlangArgName,
				"",
				CubStrings.Sample + ":",
				" cubson rename-lang lang user_name message user_family_name"
			};
		}
	}
}
