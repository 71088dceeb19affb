/*
 * Brings the template list in the module's xoops_version file into line with the .html files in
 * its templates directory under the trust path. Listed templates with no file are removed, and
 * files with no entry are appended, with each change reported. The file is saved either way, and a
 * closing message says whether anything changed.
 */
using System;
using System.IO;
using System.Collections.Generic;
using cubson.XoopsVersion;

namespace cubson.Command
{
	class OptimizeTemplateList : CubsonStandardCommand
	{
		public OptimizeTemplateList()
		{
		}

		protected override bool EnableRunCommand()
		{
			return true;
		}

		protected override void RunCommand ()
		{
			MyCUI cui = (MyCUI) mCui;
			bool isChanged = false;

			List<string> fileNames = new List<string>();
			// index.html is left out whatever its case, so it never becomes a template entry.
			foreach (string filePath in Directory.GetFiles(cui.XoopsTrustPath + "/modules/" + cui.Dirname + "/templates/", "*.html")) {
				string fileName = CubsonUtils.GetFileNameFromPath(filePath);
				if (fileName.ToLower() != "index.html") {
					fileNames.Add(CubsonUtils.GetFileNameFromPath(filePath));
				}
			}
			XoopsVersionManager versionMan = new XoopsVersionManager();
			versionMan.Load(cui.GetXoopsVersionPath());
			TemplateFile[] templateFiles = versionMan.GetTemplates();
			foreach(TemplateFile template in templateFiles) {
				bool bFind = false;
				foreach(string fileName in fileNames) {
					if (template.Name == fileName) {
						bFind = true;
						break;
					}
				}
				if (!bFind) {
					versionMan.RemoveTemplate(template.Name);
					mLogger.AddReport(CubStrings.Removed + " ... " + template.Name);
					isChanged = true;
				} else {
					// Matched names leave the list, so the second pass sees only files without an
					// entry. A second entry with the same name then finds no match and is removed.
					fileNames.Remove(template.Name);
				}
			}
			// The list is read again after the removals so the second pass checks against the
			// current entries.
			templateFiles = versionMan.GetTemplates();
			foreach (string fileName in fileNames) {
				bool bFind = false;
				foreach (TemplateFile template in templateFiles) {
					if (fileName == template.Name) {
						bFind = true;
						break;
					}
				}
				if (!bFind) {
					TemplateFile newTemplate = versionMan.CreateTemplateFile();
					newTemplate.Name = fileName;
					versionMan.AppendTemplate( newTemplate );
					mLogger.AddReport(CubStrings.Added + " ... " + newTemplate.Name);
					isChanged = true;
				}
			}
			versionMan.Save(cui.GetXoopsVersionPath());
			if (isChanged) {
				mLogger.AddReport(CubStrings.Optimize_TemplateList_Completed);
			} else {
				mLogger.AddReport(CubStrings.Dont_Need_Optimize_TemplateList);
			}
		}

		protected override string[] GetHelp ()
		{
			System.Collections.Generic.List<string> messages = new System.Collections.Generic.List<string>();
			messages.Add( CubStrings.OptimizeTemplateListHeadline );
			messages.Add( "" );
			messages.Add( "cubson optimize-template-list" );
			messages.Add( "" );
			return messages.ToArray();
		}

	}
}
