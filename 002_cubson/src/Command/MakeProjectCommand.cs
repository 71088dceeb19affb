using System;
using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.Generator;
using ZendeNo.ExtoolsD.Object;
using ZendeNo.ExtoolsD.CUIFramework;
using cubson.Generator.Project;
using cubson.Command.Parsing;

namespace cubson.Command
{
	/// <summary>
	/// Scaffolds a new module under both the public root and the trust path, taking the module name
	/// as its only argument.
	/// </summary>
	class MakeProjectCommand : CUICommand
	{
		public MakeProjectCommand ()
		{
			Name	= "MakeProject";
			Version = "0.8.0";
			
			// Set auguments
			SetMinParamNumber (1);
			// Min and max are both 1, so exactly one argument, the module name, is accepted.
			SetMaxParamNumber (1);
		}
		
		override protected string[] GetHelp ()
		{
			string[] help = {
				CubStrings.MakeProject_Headline,
				" ",
				"makeproject [module_name]",
				"\tmodule_name\t" + CubStrings.MakeProject_ArgModulename,
				" ",
				CubStrings.Sample + ":", " cubson makeproject sampleNews"
			};
			
			return help;
		}
		
		override public bool IsPrecondition ()
		{
			// The public tree below is built from XoopsRootPath, so a missing root path is logged
			// here as an error.
			if (! ((MyCUI)mCui).HasXoopsRootPath())
			{
				mLogger.AddError (CubStrings.Error_YouHaveToSetXOOPS_ROOT_PATH);
			}

			return true;
		}
		
		override protected bool EnableRunCommand ()
		{
			return true;
		}
		
		override protected void RunCommand ()
		{
			// The parameter count is fixed at one, so index 0 is always present when this runs.
			string moduleName	= Parameters[0];
			
			// Dirname
			((MyCUI)mCui).Dirname	= moduleName;


			//
			// Generator
			//

			// Make public directory set	
			MakeprojectBatch gen1	= new MakeprojectBatch (((MyCUI)mCui).XoopsRootPath + "/modules/" + moduleName);
			// The false flag marks the module's top-level index; the admin index further down
			// passes true.
			gen1.AddGenerator (new IndexGenerator (false, moduleName));
			// Most public folders use GuardDirectoryGenerator, while the trust tree uses plain
			// DirectoryGenerator for the same paths.
			gen1.AddGenerator (new GuardDirectoryGenerator (".xml"));
			gen1.AddGenerator (new GuardDirectoryGenerator (".xml/data"));
			gen1.AddGenerator (new GuardDirectoryGenerator ("actions"));
			gen1.AddGenerator (new GuardDirectoryGenerator ("blocks"));
			gen1.AddGenerator (new GuardDirectoryGenerator ("forms"));
			gen1.AddGenerator (new GuardDirectoryGenerator ("templates"));
			gen1.AddGenerator (new GuardDirectoryGenerator ("templates/blocks"));
			gen1.AddGenerator (new GuardDirectoryGenerator ("sql"));
			gen1.AddGenerator (new GuardDirectoryGenerator ("preload"));
			gen1.AddGenerator (new AssetPreloadGenerator (moduleName));
			gen1.AddGenerator (new GuardDirectoryGenerator ("language"));
			gen1.AddGenerator (new GuardDirectoryGenerator ("language/english"));
			gen1.AddGenerator (new GuardDirectoryGenerator ("language/english/help"));
			// The parameterless BasicHelpGenerator writes the english help; the other help folders
			// pass their language name.
			gen1.AddGenerator (new BasicHelpGenerator ());
			gen1.AddGenerator (new PublicLanguageGenerator (moduleName, "english", "admin.php"));
			gen1.AddGenerator (new PublicLanguageGenerator (moduleName, "english", "main.php"));
			gen1.AddGenerator (new PublicLanguageGenerator (moduleName, "english", "modinfo.php"));
			gen1.AddGenerator (new GuardDirectoryGenerator ("language"));
			gen1.AddGenerator (new GuardDirectoryGenerator ("language/ja_utf8"));
			gen1.AddGenerator (new GuardDirectoryGenerator ("language/ja_utf8/help"));
			gen1.AddGenerator (new BasicHelpGenerator ("ja_utf8"));
			gen1.AddGenerator (new PublicLanguageGenerator (moduleName, "ja_utf8", "admin.php"));
			gen1.AddGenerator (new PublicLanguageGenerator (moduleName, "ja_utf8", "main.php"));
			gen1.AddGenerator (new PublicLanguageGenerator (moduleName, "ja_utf8", "modinfo.php"));
			gen1.AddGenerator (new GuardDirectoryGenerator ("language/japanese"));
			gen1.AddGenerator (new GuardDirectoryGenerator ("language/japanese/help"));
			gen1.AddGenerator (new BasicHelpGenerator ("japanese"));
			gen1.AddGenerator (new PublicLanguageGenerator (moduleName, "japanese", "admin.php"));
			gen1.AddGenerator (new PublicLanguageGenerator (moduleName, "japanese", "main.php"));
			gen1.AddGenerator (new PublicLanguageGenerator (moduleName, "japanese", "modinfo.php"));
			// Added after the language files for all three languages.
			gen1.AddGenerator (new XoopsVersionGenerator (moduleName));
			gen1.AddGenerator (new GuardDirectoryGenerator ("images"));
			gen1.AddGenerator (new BasicImageGenerator (moduleName));
			gen1.AddGenerator (new GuardDirectoryGenerator ("class"));
			gen1.AddGenerator (new GuardDirectoryGenerator ("class/handler"));
			// admin is created with DirectoryGenerator rather than the guard variant, and its
			// index.php follows right after.
			gen1.AddGenerator (new DirectoryGenerator ("admin"));
			gen1.AddGenerator (new IndexGenerator (true, moduleName));
			gen1.AddGenerator (new GuardDirectoryGenerator ("admin/.xml"));
			gen1.AddGenerator (new GuardDirectoryGenerator ("admin/actions"));
			gen1.AddGenerator (new GuardDirectoryGenerator ("admin/class"));
			gen1.AddGenerator (new GuardDirectoryGenerator ("admin/forms"));
			gen1.AddGenerator (new GuardDirectoryGenerator ("admin/templates"));
			gen1.AddGenerator (new GuardDirectoryGenerator ("admin/preload"));
			// The public batch is fully generated before the trust batch is even built, so its
			// files exist first.
			gen1.Generate (mLogger);			

			
			// Make trust directory set	
			MakeprojectBatch gen2	= new MakeprojectBatch (((MyCUI)mCui).XoopsTrustPath + "/modules/" + moduleName);
			gen2.AddGenerator (new TrustIndexGenerator (false, moduleName));
			gen2.AddGenerator (new DirectoryGenerator (".xml"));
			gen2.AddGenerator (new DirectoryGenerator (".xml/data"));
			gen2.AddGenerator (new DirectoryGenerator ("actions"));
			gen2.AddGenerator (new DirectoryGenerator ("blocks"));
			gen2.AddGenerator (new DirectoryGenerator ("forms"));
			gen2.AddGenerator (new DirectoryGenerator ("templates"));
			gen2.AddGenerator (new DirectoryGenerator ("templates/blocks"));
			gen2.AddGenerator (new DirectoryGenerator ("sql"));
			// Starter SQL is written for mysql only.
			gen2.AddGenerator (new TrustSQLGenerator ("mysql"));
			gen2.AddGenerator (new DirectoryGenerator ("preload"));
			gen2.AddGenerator (new TrustAssetPreloadGenerator (moduleName));
			gen2.AddGenerator (new DirectoryGenerator ("language"));
			gen2.AddGenerator (new DirectoryGenerator ("language/english"));
            gen2.AddGenerator (new DirectoryGenerator ("language/english/help"));
			gen2.AddGenerator (new BasicHelpGenerator ());
			gen2.AddGenerator (new DirectoryGenerator ("language/ja_utf8"));
            gen2.AddGenerator (new DirectoryGenerator ("language/ja_utf8/help"));
            // As in the public batch, every help generator here after english is given its
            // language name.
            gen2.AddGenerator (new BasicHelpGenerator ("ja_utf8"));
			gen2.AddGenerator (new DirectoryGenerator ("language/japanese"));
            gen2.AddGenerator (new DirectoryGenerator ("language/japanese/help"));
            gen2.AddGenerator (new BasicHelpGenerator ("japanese"));
			// This generator takes the trust root itself as well as the module name, not just the
			// batch's base folder.
			gen2.AddGenerator (new BasicMessageGenerator (((MyCUI)mCui).XoopsTrustPath, moduleName));
			gen2.AddGenerator (new TrustXoopsVersionGenerator (moduleName));
			gen2.AddGenerator (new DirectoryGenerator ("class"));
			gen2.AddGenerator (new DirectoryGenerator ("class/handler"));
			gen2.AddGenerator (new ModuleGenerator (moduleName));
			// The abstract action bases (generic, list, edit, delete, view) are added as a group,
			// after the class folders.
			gen2.AddGenerator (new AbstractActionGenerator (moduleName));
            gen2.AddGenerator (new AbstractListActionGenerator (moduleName));
            gen2.AddGenerator (new AbstractEditActionGenerator (moduleName));
            gen2.AddGenerator (new AbstractDeleteActionGenerator (moduleName));
            gen2.AddGenerator (new AbstractViewActionGenerator (moduleName));
			gen2.AddGenerator (new AbstractFilterFormGenerator (moduleName));
			gen2.AddGenerator (new AssetManagerGenerator (moduleName));
			gen2.AddGenerator (new ModuleUtilsGenerator (moduleName));
			gen2.AddGenerator (new DirectoryGenerator ("admin"));
			gen2.AddGenerator (new TrustIndexGenerator (true, moduleName));
			gen2.AddGenerator (new DirectoryGenerator ("admin/.xml"));
			gen2.AddGenerator (new DirectoryGenerator ("admin/actions"));
			gen2.AddGenerator (new DirectoryGenerator ("admin/class"));
			gen2.AddGenerator (new AdminRenderSystemGenerator (moduleName));
			// Installer, uninstaller, updater and their utilities are added right after this
			// folder is created.
			gen2.AddGenerator (new DirectoryGenerator ("admin/class/installer"));
			gen2.AddGenerator (new InstallerGenerator (moduleName));
			gen2.AddGenerator (new UninstallerGenerator ( moduleName));
			gen2.AddGenerator (new UpdaterGenerator (moduleName));
			gen2.AddGenerator (new InstallUtilsGenerator (moduleName));
			gen2.AddGenerator (new DirectoryGenerator ("admin/forms"));
			gen2.AddGenerator (new DirectoryGenerator ("admin/templates"));
			gen2.AddGenerator (new DirectoryGenerator ("admin/preload"));
			gen2.Generate (mLogger);
		}
	}
}
