/*
 * Writes XML form files for one table. It reuses the parsing base's argument handling but requires
 * both pattern and table, maps the pattern to an edit or delete form generator and writes under
 * the module's directory in the trust path.
 */
namespace cubson.Command {
	using System;
	using System.Collections.Generic;
	using ZendeNo.ExtoolsD;
	using ZendeNo.ExtoolsD.Object;
	using ZendeNo.ExtoolsD.Language;
	using ZendeNo.ExtoolsD.Generator;

	public class MakeFormXMLCommand : CubsonParsingCommand {
		/**
		 * Constructor
		 */
		public MakeFormXMLCommand()
		{
			this.Name = "MakeForm";
			this.Version = "0.8.0";
			this.mNameOnHelp = "makeform";
			this.mHeadlineOnHelp = CubStrings.MakeFormXML_Headline;

			this.SetSwitchNames("s,a");
			// Setting the minimum to two replaces the base's one-to-two range, so the pattern
			// can't be left out here.
			base.SetMinParamNumber(2);
			base.SetMaxParamNumber(2);
		}

		protected override string[] GetHelp()
		{
			List<string> help = new List<string>();

			foreach(string line in base.GetHelp()) {
				help.Add(line);
			}

			help.Add("");
			help.Add(CubStrings.Hint + ":");
			help.Add(CubStrings.MakeFom_Hint);

			return help.ToArray();
		}

		protected override void GenerateFile(string pattern, string table, DatabaseDataModel model) {
			IProjectGenerator generator = this.createGenerator(
				pattern,
				model,
				this.IsSwitch("a")
			);

			if(generator == null) {
				this.mLogger.AddError("The pattern you specified is a wrong. See the help.");
				return;
			}

			// With trust path "/trust" and dirname "news" the base path is "/trust/modules/news".
			generator.Generate(
				this.GetCUI().XoopsTrustPath + @"/modules/" + this.GetCUI().Dirname,
				this.mLogger
			);
		}

		private IProjectGenerator createGenerator(string pattern, DatabaseDataModel model, bool isAdmin) {
			// Lowercasing lets "Edit" or "DELETE" match; any other pattern gives null, which
			// GenerateFile logs as an error.
			switch(pattern.ToLower()) {
				case "edit":
					return new cubson.Generator.XMLForm.EditFormGenerator(
						model, 
						this.GetCUI().Dirname,
						isAdmin
					);
				case "delete":
					return new cubson.Generator.XMLForm.DeleteFormGenerator(
						model,
						this.GetCUI().Dirname,
						isAdmin
					);
				default:
					return null;
			}
		}
	}
}
