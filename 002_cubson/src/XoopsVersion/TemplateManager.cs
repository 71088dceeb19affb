/*
 * Keeps the template list of a module version file. Parse reads the entries between the
 * ##[cubson:templates] and ##[/cubson:templates] marker lines. getCodes writes them back in the
 * same array syntax, and Add and the remove methods change the list in between.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace cubson.XoopsVersion
{
	class TemplateManager
	{
		List<TemplateFile> mTemplates;

		internal TemplateManager ()
		{
			mTemplates = new List<TemplateFile> ();
		}

		/// <summary>
		/// Add refuses a file whose name is already listed and returns false.
		/// </summary>
		internal bool Add (TemplateFile file)
		{
			foreach (TemplateFile v in mTemplates) {
				if (v.Name == file.Name) {
					return false;
				}
			}

			mTemplates.Add (file);
			return true;
		}

		internal void Parse (string[] lines)
		{
			bool flagStart = false;

			foreach (string line in lines) {
				if (flagStart) {
					if (line.Trim ().StartsWith ("##[/cubson:templates]")) {
						break;
					}
					// For array('file' => 'foo_index.html','description' => _MI_FOO_DESC), the
					// name is foo_index.html and the description is _MI_FOO_DESC. Without a
					// description part the description is empty, and a line lacking the closing ),
					// is skipped.
					Regex regex = new Regex ("array\\('file' => '(?<filename>[^']+?)'(,'description' => (?<desc>\\w+?))?\\),");
					Match match = regex.Match (line);
					if (match.Success) {
						TemplateFile newFile = new TemplateFile ();
						newFile.Name = match.Groups ["filename"].Value;
						newFile.Description = match.Groups ["desc"].Value;
						mTemplates.Add (newFile);
					}
				} else if (line.Trim ().StartsWith ("##[cubson:templates]")) {
					flagStart = true;
				}
			}
		}

		internal string[] getCodes ()
		{
			string[] lines = new string[mTemplates.Count];

			int idx = 0;
			foreach (TemplateFile file in mTemplates) {
				if (file.Description == "") {
					lines [idx] = "    array('file' => '" + file.Name + "'),";
				} else {
					lines [idx] = "    array('file' => '" + file.Name + "','description' => " + file.Description + "),";
				}
				idx++;
			}
			return lines;
		}

		internal void remove (TemplateFile file)
		{
			mTemplates.Remove (file);
		}

		internal void remove (string fileName)
		{
			TemplateFile file = null;
			foreach (TemplateFile f in mTemplates) {
				if (f.Name == fileName) {
					file = f;
					break;
				}
			}

			if (file != null) {
				remove (file);
			}
		}

		internal TemplateFile[] getList ()
		{
			return mTemplates.ToArray ();
		}
	}
}
