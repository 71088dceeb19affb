/*
 * Scaffolds a new module from one argument, the module name. RunCommand stores that name as the
 * CUI's Dirname. It then fills two MakeprojectBatch objects with generators: one rooted at the
 * XOOPS root path's modules folder and one at the trust path's modules folder, each under a
 * subfolder named after the module. The public batch is mostly guard directories plus language,
 * version, image and index files, while the trust batch creates plain directories and the module's
 * PHP class skeletons. Both batches generate into mLogger, public first, then trust.
 */
using System;
using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.Generator;
using ZendeNo.ExtoolsD.Object;
using ZendeNo.ExtoolsD.CUIFramework;
using cubson.Generator.Project;
using cubson.Command.Parsing;

namespace cubson.Command
{
	class MakeProjectCommand : CUICommand
	{
		public MakeProjectCommand ()
		{
			Name	= "MakeProject";
			Version = "0.8.0";
			
			// Set auguments
			SetMinParamNumber (1);
			// Both limits are 1, so the command takes exactly one argument, the module name that
			// RunCommand reads as Parameters[0].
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
			// The result is true in every case; a missing XOOPS root path is only recorded as an
			// error on mLogger.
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
			// For the help sample "cubson makeproject sampleNews" this is sampleNews, which
			// becomes the Dirname and the last path segment of both batch roots.
			string moduleName	= Parameters[0];
			
			// Dirname
			((MyCUI)mCui).Dirname	= moduleName;


			//
			// Generator
			//

			// Make public directory set	
			MakeprojectBatch publicBatch	= new MakeprojectBatch (((MyCUI)mCui).XoopsRootPath + "/modules/" + moduleName);
			// With XoopsRootPath /var/www and module sampleNews, the batch root is
			// /var/www/modules/sampleNews. IndexGenerator is used twice, with false here at the
			// root and with true right after the admin directory.
			publicBatch.AddGenerator (new IndexGenerator (false, moduleName));
			publicBatch.AddGenerator (new GuardDirectoryGenerator (".xml"));
			publicBatch.AddGenerator (new GuardDirectoryGenerator (".xml/data"));
			publicBatch.AddGenerator (new GuardDirectoryGenerator ("actions"));
			publicBatch.AddGenerator (new GuardDirectoryGenerator ("blocks"));
			publicBatch.AddGenerator (new GuardDirectoryGenerator ("forms"));
			publicBatch.AddGenerator (new GuardDirectoryGenerator ("templates"));
			publicBatch.AddGenerator (new GuardDirectoryGenerator ("templates/blocks"));
			publicBatch.AddGenerator (new GuardDirectoryGenerator ("sql"));
			publicBatch.AddGenerator (new GuardDirectoryGenerator ("preload"));
			publicBatch.AddGenerator (new AssetPreloadGenerator (moduleName));
			publicBatch.AddGenerator (new GuardDirectoryGenerator ("language"));
			publicBatch.AddGenerator (new GuardDirectoryGenerator ("language/english"));
			publicBatch.AddGenerator (new GuardDirectoryGenerator ("language/english/help"));
			// The parameterless BasicHelpGenerator writes the english help; the other help folders
			// pass their language name.
			publicBatch.AddGenerator (new BasicHelpGenerator ());
			// Each language folder gets the same three entries, admin.php, main.php and
			// modinfo.php, and each PublicLanguageGenerator receives the module name, the language
			// and the file name.
			publicBatch.AddGenerator (new PublicLanguageGenerator (moduleName, "english", "admin.php"));
			publicBatch.AddGenerator (new PublicLanguageGenerator (moduleName, "english", "main.php"));
			publicBatch.AddGenerator (new PublicLanguageGenerator (moduleName, "english", "modinfo.php"));
			publicBatch.AddGenerator (new GuardDirectoryGenerator ("language"));
			publicBatch.AddGenerator (new GuardDirectoryGenerator ("language/ja_utf8"));
			publicBatch.AddGenerator (new GuardDirectoryGenerator ("language/ja_utf8/help"));
			publicBatch.AddGenerator (new BasicHelpGenerator ("ja_utf8"));
			publicBatch.AddGenerator (new PublicLanguageGenerator (moduleName, "ja_utf8", "admin.php"));
			publicBatch.AddGenerator (new PublicLanguageGenerator (moduleName, "ja_utf8", "main.php"));
			publicBatch.AddGenerator (new PublicLanguageGenerator (moduleName, "ja_utf8", "modinfo.php"));
			publicBatch.AddGenerator (new GuardDirectoryGenerator ("language/japanese"));
			publicBatch.AddGenerator (new GuardDirectoryGenerator ("language/japanese/help"));
			publicBatch.AddGenerator (new BasicHelpGenerator ("japanese"));
			publicBatch.AddGenerator (new PublicLanguageGenerator (moduleName, "japanese", "admin.php"));
			publicBatch.AddGenerator (new PublicLanguageGenerator (moduleName, "japanese", "main.php"));
			publicBatch.AddGenerator (new PublicLanguageGenerator (moduleName, "japanese", "modinfo.php"));
			publicBatch.AddGenerator (new XoopsVersionGenerator (moduleName));
			publicBatch.AddGenerator (new GuardDirectoryGenerator ("images"));
			publicBatch.AddGenerator (new BasicImageGenerator (moduleName));
			publicBatch.AddGenerator (new GuardDirectoryGenerator ("class"));
			publicBatch.AddGenerator (new GuardDirectoryGenerator ("class/handler"));
			// Unlike the other public folders, admin is created with a plain DirectoryGenerator
			// rather than a GuardDirectoryGenerator, which is how the trust batch creates all of
			// its folders.
			publicBatch.AddGenerator (new DirectoryGenerator ("admin"));
			publicBatch.AddGenerator (new IndexGenerator (true, moduleName));
			publicBatch.AddGenerator (new GuardDirectoryGenerator ("admin/.xml"));
			publicBatch.AddGenerator (new GuardDirectoryGenerator ("admin/actions"));
			publicBatch.AddGenerator (new GuardDirectoryGenerator ("admin/class"));
			publicBatch.AddGenerator (new GuardDirectoryGenerator ("admin/forms"));
			publicBatch.AddGenerator (new GuardDirectoryGenerator ("admin/templates"));
			publicBatch.AddGenerator (new GuardDirectoryGenerator ("admin/preload"));
			// Nothing checks the outcome of the public batch before the trust batch is built and
			// generated, and both report to the same mLogger.
			publicBatch.Generate (mLogger);			

			
			// Make trust directory set	
			MakeprojectBatch trustBatch	= new MakeprojectBatch (((MyCUI)mCui).XoopsTrustPath + "/modules/" + moduleName);
			// The trust batch root follows the same pattern under XoopsTrustPath, for example
			// <trust path>/modules/sampleNews, and its index generators are the Trust variants
			// with the same false/true flags.
			trustBatch.AddGenerator (new TrustIndexGenerator (false, moduleName));
			trustBatch.AddGenerator (new DirectoryGenerator (".xml"));
			trustBatch.AddGenerator (new DirectoryGenerator (".xml/data"));
			trustBatch.AddGenerator (new DirectoryGenerator ("actions"));
			trustBatch.AddGenerator (new DirectoryGenerator ("blocks"));
			trustBatch.AddGenerator (new DirectoryGenerator ("forms"));
			trustBatch.AddGenerator (new DirectoryGenerator ("templates"));
			trustBatch.AddGenerator (new DirectoryGenerator ("templates/blocks"));
			trustBatch.AddGenerator (new DirectoryGenerator ("sql"));
			// The SQL generator is queued right after the sql directory and receives the name
			// mysql.
			trustBatch.AddGenerator (new TrustSQLGenerator ("mysql"));
			trustBatch.AddGenerator (new DirectoryGenerator ("preload"));
			trustBatch.AddGenerator (new TrustAssetPreloadGenerator (moduleName));
			trustBatch.AddGenerator (new DirectoryGenerator ("language"));
			trustBatch.AddGenerator (new DirectoryGenerator ("language/english"));
            trustBatch.AddGenerator (new DirectoryGenerator ("language/english/help"));
			trustBatch.AddGenerator (new BasicHelpGenerator ());
			trustBatch.AddGenerator (new DirectoryGenerator ("language/ja_utf8"));
            trustBatch.AddGenerator (new DirectoryGenerator ("language/ja_utf8/help"));
            // As in the public batch, every help generator here after english is given its
            // language name.
            trustBatch.AddGenerator (new BasicHelpGenerator ("ja_utf8"));
			trustBatch.AddGenerator (new DirectoryGenerator ("language/japanese"));
            trustBatch.AddGenerator (new DirectoryGenerator ("language/japanese/help"));
            trustBatch.AddGenerator (new BasicHelpGenerator ("japanese"));
			// This is the only generator in either batch that is given the trust path itself in
			// addition to the module name.
			trustBatch.AddGenerator (new BasicMessageGenerator (((MyCUI)mCui).XoopsTrustPath, moduleName));
			trustBatch.AddGenerator (new TrustXoopsVersionGenerator (moduleName));
			trustBatch.AddGenerator (new DirectoryGenerator ("class"));
			trustBatch.AddGenerator (new DirectoryGenerator ("class/handler"));
			// The module, abstract action, filter form, asset manager and module utilities
			// generators are all queued after the class and class/handler directories.
			trustBatch.AddGenerator (new ModuleGenerator (moduleName));
			trustBatch.AddGenerator (new AbstractActionGenerator (moduleName));
            trustBatch.AddGenerator (new AbstractListActionGenerator (moduleName));
            trustBatch.AddGenerator (new AbstractEditActionGenerator (moduleName));
            trustBatch.AddGenerator (new AbstractDeleteActionGenerator (moduleName));
            trustBatch.AddGenerator (new AbstractViewActionGenerator (moduleName));
			trustBatch.AddGenerator (new AbstractFilterFormGenerator (moduleName));
			trustBatch.AddGenerator (new AssetManagerGenerator (moduleName));
			trustBatch.AddGenerator (new ModuleUtilsGenerator (moduleName));
			trustBatch.AddGenerator (new DirectoryGenerator ("admin"));
			trustBatch.AddGenerator (new TrustIndexGenerator (true, moduleName));
			trustBatch.AddGenerator (new DirectoryGenerator ("admin/.xml"));
			trustBatch.AddGenerator (new DirectoryGenerator ("admin/actions"));
			trustBatch.AddGenerator (new DirectoryGenerator ("admin/class"));
			trustBatch.AddGenerator (new AdminRenderSystemGenerator (moduleName));
			// The installer directory is queued ahead of the installer, uninstaller, updater and
			// install-utils generators listed after it.
			trustBatch.AddGenerator (new DirectoryGenerator ("admin/class/installer"));
			trustBatch.AddGenerator (new InstallerGenerator (moduleName));
			trustBatch.AddGenerator (new UninstallerGenerator ( moduleName));
			trustBatch.AddGenerator (new UpdaterGenerator (moduleName));
			trustBatch.AddGenerator (new InstallUtilsGenerator (moduleName));
			trustBatch.AddGenerator (new DirectoryGenerator ("admin/forms"));
			trustBatch.AddGenerator (new DirectoryGenerator ("admin/templates"));
			trustBatch.AddGenerator (new DirectoryGenerator ("admin/preload"));
			trustBatch.Generate (mLogger);
		}
	}
}
