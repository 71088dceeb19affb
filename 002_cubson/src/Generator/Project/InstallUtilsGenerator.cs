namespace cubson.Generator.Project {
	using ZendeNo.ExtoolsD;
	using ZendeNo.ExtoolsD.Generator;
	using ZendeNo.ExtoolsD.SourceTemplate;

	/// <summary>
	/// Writes the module's InstallUtils class into admin/class/installer: the platform's
	/// Legacy_ModuleInstallUtils, whose static functions the installer, uninstaller and updater call.
	/// </summary>
	internal class InstallUtilsGenerator : IProjectGenerator {
		private string mDirname;

		public InstallUtilsGenerator(string dirname) {
			this.mDirname = dirname;
		}

		public string GetDirectory() {
			return "admin/class/installer";
		}

		public void Generate(string basePath, Logger logger) {
			FileTemplate file = new FileTemplate(this.mDirname, XoopsUtils.Ucfirst(this.mDirname) + "InstallUtils.class.php");
			file.IsGuard = true;
			file.AddRequireFile("XOOPS_MODULE_PATH", "/legacy/admin/class/ModuleInstallUtils.class.php");

			ClassTemplate cls = new ClassTemplate("InstallUtils", "Legacy_ModuleInstallUtils");
			cls.Namespace = this.mDirname;
			file.AddClass(cls);

			file.Render();
			file.SaveTo(basePath + "/" + GetDirectory(), logger);
		}
	}
}
