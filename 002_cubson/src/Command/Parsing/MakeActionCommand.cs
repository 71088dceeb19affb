/*
 * Generates action classes for one table. The parsing base supplies the pattern and table, and
 * createGenerator picks an edit, list, delete or view action generator, whose output goes under
 * the module's directory in the trust path.
 */
namespace cubson.Command.Parsing {
	using System;
	using ZendeNo.ExtoolsD;
	using ZendeNo.ExtoolsD.Object;
	using ZendeNo.ExtoolsD.Language;
	using ZendeNo.ExtoolsD.Generator;

	public class MakeActionCommand : CubsonParsingCommand {
		/**
		 * Constructor
		 */
		public MakeActionCommand()
		{
			this.Name = "MakeAction";
			this.Version = "0.8.0";
			this.mHeadlineOnHelp = CubStrings.MakeAction_Headline;
			this.mNameOnHelp = "make-action";
		}

		protected override void GenerateFile(string pattern, string table, DatabaseDataModel model) {
			// Called with only a table, the pattern is empty, matches no case below and ends in
			// the logged error.
			IProjectGenerator generator = createGenerator(
				pattern,
				model,
				this.IsSwitch("a")
			);

			if(generator == null) {
				this.mLogger.AddError("The pattern you specified is a wrong. See the help.");
				return;
			}

			generator.Generate(
				this.GetCUI().XoopsTrustPath + @"/modules/" + this.GetCUI().Dirname,
				this.mLogger
			);
		}

		private IProjectGenerator createGenerator(string pattern, DatabaseDataModel model, bool isAdmin) {
			switch(pattern.ToLower()) {
				// Edit and list generators also get the trust path; delete and view get only the
				// model, the dirname and the admin flag taken from the -a switch.
				case "edit":
					return new cubson.Generator.Action.EditActionGenerator(
						model, 
						this.GetCUI().Dirname,
						isAdmin,
						this.GetCUI().XoopsTrustPath
					);
				case "list":
					return new cubson.Generator.Action.ListActionGenerator(
						model,
						this.GetCUI().Dirname,
						isAdmin,
						this.GetCUI().XoopsTrustPath
					);
				case "delete":
					return new cubson.Generator.Action.DeleteActionGenerator(
						model,
						this.GetCUI().Dirname,
						isAdmin
					);
				case "view":
					return new cubson.Generator.Action.ViewActionGenerator(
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
