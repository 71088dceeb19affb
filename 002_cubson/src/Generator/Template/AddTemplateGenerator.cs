/*
 * Adds one template entry to the module's xoops_version.php under the XOOPS root. It loads the
 * file, builds an entry whose name and description come from the given name and action, requests a
 * matching language string through an addlang command, appends the entry and saves.
 */
using System;
using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.Object;
using ZendeNo.ExtoolsD.SourceTemplate;
using ZendeNo.ExtoolsD.Generator;
using cubson.XoopsVersion;

namespace cubson.Generator.Template
{
	class AddTemplateGenerator : IProjectGenerator
	{
		private string mXoopsRootPath;
		private string mDirname;
		private string mName;
		private string mAction;

		public AddTemplateGenerator(string xoopsRootPath, string dirname, string name, string action)
		{
			mXoopsRootPath = xoopsRootPath;
			mDirname = dirname;
			mName = name;
			mAction = action;
		}

		public string GetDirectory()
		{
			return "";
		}

		public void Generate(string basePath, Logger logger)
		{
			string xoopsVersionPath = mXoopsRootPath + "/modules/" + mDirname + "/xoops_version.php";
			XoopsVersionManager versionMan = new XoopsVersionManager();
			versionMan.Load(xoopsVersionPath);

			TemplateFile templateFile = versionMan.CreateTemplateFile();
			// For example, name "Item" and action "Edit" give "{dirname}_item_edit.html", with the
			// placeholder kept as text.
			templateFile.Name = "{dirname}_" + mName.ToLower() + "_" + mAction.ToLower() + ".html";
			templateFile.Description = "_MI_" + mDirname.ToUpper() + "_TPL_" + mName.ToUpper() + "_" + mAction.ToUpper();
			Cubson.Run("addlang -i tpl " + mName + "_" + mAction );
			versionMan.AppendTemplate(templateFile);
			versionMan.Save(xoopsVersionPath);
		}
	}
}
