/*
 * Configures the command shell: version text, name and prompt, and at start-up the site root,
 * trust path and module name from the environment, plus the command factory. The module name is
 * kept in step with the MODULE_NAME variable. GetXoopsVersionPath joins these settings into the
 * path of the module's xoops_version.php and throws when the root path or module name is missing.
 */
using System;
using ZendeNo.ExtoolsD.CUIFramework;

namespace cubson
{
	public class MyCUI : CUI
	{
		private const string versionPrefix = "1.00 Alpha (0.98.2) Build ";

		public MyCUI()
			: base()
		{
			// The build part is the deployment's version when the application is network deployed,
			// and otherwise the executing assembly's version.
			Version = versionPrefix + (
			   (System.Deployment.Application.ApplicationDeployment.IsNetworkDeployed)
			   ? System.Deployment.Application.ApplicationDeployment.CurrentDeployment.CurrentVersion.ToString()
			   : System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString()
			);

			Name = "tubson";
			Prompt = "tubson> ";
		}

		#region Initialize

		private string mXoopsRootPath;
		private string mXoopsTrustPath;
		private string mDirname;

		public string XoopsRootPath
		{
			get { return mXoopsRootPath; }
		}

		public string XoopsTrustPath
		{
			get { return mXoopsTrustPath; }
		}

		public string Dirname
		{
			get { return mDirname; }
			set
			{
				// Also written to MODULE_NAME, the variable Initialize reads the module name from.
				System.Environment.SetEnvironmentVariable("MODULE_NAME", value);
				mDirname = value;
			}
		}

		protected override void Initialize()
		{
			mXoopsRootPath = Environment.GetEnvironmentVariable("XOOPS_ROOT_PATH");
			// The trust path is looked up in the root's mainfile.php, so it depends on
			// XOOPS_ROOT_PATH having been read first.
			mXoopsTrustPath = ZendeNo.ExtoolsD.XoopsUtils.ParseMainFile(mXoopsRootPath + "/mainfile.php", "XOOPS_TRUST_PATH");
			// Assigned to the field, not the property, because the value already came from
			// MODULE_NAME.
			mDirname = Environment.GetEnvironmentVariable("MODULE_NAME");

			RegisterFactory(new MyFactory());
		}

		#endregion

		protected override string[] GetHelp()
		{
			string[] help = {   Name + " " + Version,
								"",
								"\tchecksetup, makeproject, modulename",
								"\taddlang, rmlang, renamelang",
								"\tmakeobject, makeobjectxml",
								"\tmakeaction, makefilter, makeformxml, makeform",
								"\tmaketemplate, optimize-templatelist",
								"\twizard",
								"\texportlang, importlang, parselang",
								"\textractobject, checkcatalog, checkactivecatalog",
								"\tcode-snippet, updateprofile"
							};
			return help;
		}

		public bool HasXoopsRootPath()
		{
			if (this.mXoopsRootPath == null)
			{
				return false;
			}
			else
			{
				return this.mXoopsRootPath.Length > 0;
			}
		}

		public bool HasXoopsTrustPath()
		{
			if (this.mXoopsTrustPath == null)
			{
				return false;
			}
			else
			{
				return this.mXoopsTrustPath.Length > 0;
			}
		}


		public bool HasDirname()
		{
			if (this.Dirname == null)
			{
				return false;
			}
			else
			{
				return this.Dirname.Length > 0;
			}
		}


		public string GetXoopsVersionPath()
		{
			if (!HasXoopsRootPath()) { throw new Exception("The XoopsRootPath is not set"); }
			if (!HasDirname()) { throw new Exception("The modulename is not set"); }
			// The trust path wins when set: root /r, trust /t and module mymod give
			// /t/modules/mymod/xoops_version.php; without a trust path the result is
			// /r/modules/mymod/xoops_version.php.
			return (( HasXoopsTrustPath() )? mXoopsTrustPath: mXoopsRootPath )
			 + "/modules/" + mDirname 
			 + "/xoops_version.php";
		}
	}
}
