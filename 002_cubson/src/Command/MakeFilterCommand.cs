/*
 * Turns the model of one database table into a filter form. GenerateFile receives that model and
 * hands it, with the module dirname and the -a flag, to ActionFilterFormGenerator, which writes
 * into the module's directory under the trust path.
 */
using System;
using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.Object;
using ZendeNo.ExtoolsD.Generator;
using ZendeNo.ExtoolsD.SourceTemplate;

namespace cubson.Command
{
	/// <summary>
	/// MakeFilterCommand の概要の説明です。
	/// </summary>
	internal class MakeFilterCommand : CubsonParsingCommand
	{
		public MakeFilterCommand()
		{
			Name="MakeFilter";
			Version="0.8.0";

			// Exactly one positional argument, the table, is accepted, since the minimum and
			// maximum are both 1.
			SetMinParamNumber( 1 );
			SetMaxParamNumber( 1 );
		}

		protected override string[] GetHelp()
		{
			string[] help = {CubStrings.MakeFilter_Headline,
								   " ",
								   "cubson makefilter [-s] [-a] [table]",
								   "\t-s\t"+ CubStrings.MakeAction_OptionS,
								   "\t-a\t"+ CubStrings.MakeAction_OptionA,
								   "\ttable\t"+ CubStrings.MakeAction_ArgTable,
								   " ",
								   "Notes:",
								   CubStrings.NeedODBC
			};

			return help;
		}


		/// <summary>
		/// Always true, so no combination of switches is refused before the command runs.
		/// </summary>
		protected override bool EnableRunCommand()
		{
			return true;
		}

		protected override void GenerateFile( string pattern, string table , DatabaseDataModel model)
		{
			// The -a switch becomes the generator's admin flag. The output root is XoopsTrustPath
			// + "/modules/" + Dirname, so a trust path of /t and a dirname of foo give
			// /t/modules/foo.
			cubson.Generator.ActionFilterFormGenerator generator = new cubson.Generator.ActionFilterFormGenerator( model , GetCUI().Dirname , IsSwitch("a") );
			generator.Generate( GetCUI().XoopsTrustPath + "/modules/"+ GetCUI().Dirname , mLogger );
		}
	}
}
