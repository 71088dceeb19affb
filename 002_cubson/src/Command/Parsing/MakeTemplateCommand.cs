/*
 * Generates one template for a model, chosen by a pattern name. GenerateFile asks createGenerator
 * for the matching generator and queues it in a MakeprojectBatch rooted at the module's directory
 * under the trust path. Unless -a is set, it also queues an AddTemplateGenerator for the same
 * model and pattern, then runs the batch with the shared logger. An unknown pattern logs an error
 * and returns before the batch runs, so nothing is generated.
 */
using System;
using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.Object;
using ZendeNo.ExtoolsD.Generator;
using cubson.Generator.Template;

namespace cubson.Command.Parsing
{
	/// <summary>
	/// MakeTemplateCommand の概要の説明です。
	/// </summary>
	public class MakeTemplateCommand : CubsonParsingCommand
	{
		public MakeTemplateCommand()
		{
			Name="MakeTemplate";
			Version="0.8.0";

			mNameOnHelp = "maketemplate";
			mHeadlineOnHelp = CubStrings.MakeTemplate_Headline;
		}

		protected override void GenerateFile( string pattern , string table , DatabaseDataModel model)
		{
			string xoopsTrustPath = ((MyCUI)mCui).XoopsTrustPath;
			string dirname = ((MyCUI)mCui).Dirname;
			// The batch root is XoopsTrustPath/modules/Dirname, the same root the other parsing
			// commands write under.
			MakeprojectBatch makeBatch = new MakeprojectBatch(xoopsTrustPath+ "/modules/"+dirname);

			IProjectGenerator generator = createGenerator( pattern , model , IsSwitch("a") );
			if ( generator == null )
			{
				mLogger.AddError("The pattern you specified is a wrong. See the help.");
				return;
			}
			makeBatch.AddGenerator( generator );

			if ( ! IsSwitch("a") )
			{//管理画面モードのときはAddTemplateはしない。
				makeBatch.AddGenerator( new cubson.Generator.Template.AddTemplateGenerator( xoopsTrustPath , dirname , model.Name , pattern ) );
			}
			makeBatch.Generate( mLogger );
		}
		

		private IProjectGenerator createGenerator( string pattern , DatabaseDataModel model , bool isAdmin )
		{
			// Matching is case-insensitive through ToLower, so "Edit" and "EDIT" both pick the
			// edit generator. Any other value returns null, which GenerateFile reports as a wrong
			// pattern.
			switch ( pattern.ToLower() )
			{
				case "edit":
					return ( new cubson.Generator.Template.EditTemplateGenerator( model , GetCUI().Dirname , isAdmin ) );

				case "list":
					return ( new cubson.Generator.Template.ListTemplateGenerator( model , GetCUI().Dirname , isAdmin ) );

				case "delete":
					return ( new cubson.Generator.Template.DeleteTemplateGenerator( model , GetCUI().Dirname , isAdmin ) );

				case "view":
					return ( new cubson.Generator.Template.ViewTemplateGenerator( model , GetCUI().Dirname , isAdmin ) );

				default:
					return null;
			}
		}
	}
}
