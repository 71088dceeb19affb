/*
 * Checks the older language, object, catalog, snippet and profile commands end to end. Each test
 * writes small PHP, template or project files into a temporary module, runs a command through the
 * site and checks the files or output it leaves. Write builds the inputs, and RunInRoot is used
 * where a command writes its report to the working folder.
 */
using System;
using System.IO;
using Xunit;

namespace CubsonTests
{
	/// <summary>
	/// The commands on the older base class, each run through MyCUI on files written under the
	/// temporary site's modules/mymod.
	/// </summary>
	public class LegacyCommandTests
	{
		/// <summary>
		/// Writes a file under modules/mymod (a one-define language file when text is a key) and
		/// returns the module folder.
		/// </summary>
		private static string Write(Site site, string path, string text)
		{
			string module = site.Root + "/modules/mymod/";
			Directory.CreateDirectory(Path.GetDirectoryName(module + path));
			// A text starting with an underscore is KEY=value. Each = becomes ', ', so
			// _MD_MYMOD_TITLE=Title turns into define('_MD_MYMOD_TITLE', 'Title'); inside PHP
			// tags.
			if(text.StartsWith("_"))
			{
				text = "<?php\ndefine('" + text.Replace("=", "', '") + "');\n?>\n";
			}
			File.WriteAllText(module + path, text);
			return module;
		}

		/// <summary>
		/// Runs a command in the site root as working folder and returns the file it wrote there.
		/// </summary>
		private static string RunInRoot(Site site, string line, string file)
		{
			string old = Directory.GetCurrentDirectory();
			// The current directory is process-wide, so the finally block puts the old one back
			// even when the command or the read throws.
			Directory.SetCurrentDirectory(site.Root);
			try
			{
				site.Run(line);
				// The file name is relative, so it is also read from the site root.
				return File.ReadAllText(file);
			}
			finally
			{
				Directory.SetCurrentDirectory(old);
			}
		}

		[Fact]
		public void ExportlangWritesTheCatalogXml()
		{
			using(Site site = new Site())
			{
				// The english file splits one define over two lines and has no closing tag.
				Write(site, "language/english/main.php", "<?php\ndefine(\n'_MD_MYMOD_SPLIT', 'x');\ndefine('_MD_MYMOD_TITLE', 'Title');\n");
				string module = Write(site, "language/japanese/main.php", "_MD_MYMOD_TITLE=Daimei");
				site.Run("exportlang");
				string xml = File.ReadAllText(module + "language/language.xml");
				Assert.Contains("<key>_MD_MYMOD_TITLE</key>", xml);
				Assert.Contains("<trans lang=\"japanese\">Daimei</trans>", xml);
				bool ok;
				Assert.Contains("cubson exportlang", site.Run("exportlang x", out ok));
				Assert.False(ok);
			}
		}

		[Fact]
		public void ImportlangMergesAnEditedCopyAfterEmptyCatalogs()
		{
			using(Site site = new Site())
			{
				Write(site, "language/english/admin.php", "_AD_MYMOD_TITLE=Title");
				string module = Write(site, "language/japanese/admin.php", "_AD_MYMOD_TITLE=Title");
				site.Run("exportlang");
				// Each Title text in the exported XML becomes Heading.
				File.WriteAllText(site.Root + "/edited.xml", File.ReadAllText(module + "language/language.xml").Replace(">Title<", ">Heading<"));
				site.Run("importlang " + site.Root + "/edited.xml");
				Assert.Contains("define('_AD_MYMOD_TITLE', \"Heading\");", File.ReadAllText(module + "language/english/admin.php"));
				bool ok;
				Assert.Contains("/nosuch.xml ... Not found", site.Run("importlang " + site.Root + "/nosuch.xml", out ok));
				Assert.False(ok);
			}
		}

		[Fact]
		public void ParselangAddsTheMissingConstantsOfOneFile()
		{
			using(Site site = new Site())
			{
				Write(site, "language/english/main.php", "_MD_MYMOD_TITLE=Title");
				Write(site, "language/japanese/main.php", "_MD_MYMOD_TITLE=Say \"hi\" $a it\\'s");
				// The source uses a known key, a new _MD_ key, an _AD_ key and a key of another
				// module.
				string module = Write(site, "actions/a.php", "<?php echo _MD_MYMOD_TITLE . _MD_MYMOD_NEW_KEY . _AD_MYMOD_SAVE . _MD_OTHER_X;");
				Assert.Contains("japanese / _AD_MYMOD_SAVE ... Added", site.Run("parselang actions/a.php"));
				string main = File.ReadAllText(module + "language/english/main.php");
				Assert.Contains("define('_MD_MYMOD_TITLE', \"Title\");", main);
				// A new key gets a text made from the key after _MD_: Mymod new key.
				Assert.Contains("define('_MD_MYMOD_NEW_KEY', \"Mymod new key\");", main);
				// _MD_OTHER_X belongs to another module and is not added.
				Assert.DoesNotContain("OTHER", main);
				// The _AD_ key goes to admin.php; the japanese one is checked here.
				Assert.Contains("_AD_MYMOD_SAVE", File.ReadAllText(module + "language/japanese/admin.php"));
				// Rewriting escapes the double quotes and the dollar sign for a double-quoted
				// string, and drops the backslash before the single quote.
				Assert.Contains("define('_MD_MYMOD_TITLE', \"Say \\\"hi\\\" \\$a it's\");", File.ReadAllText(module + "language/japanese/main.php"));
			}
		}

		[Fact]
		public void ExtractobjectRecordsTheTable()
		{
			using(Site site = new Site())
			{
				string module = Write(site, ".xml/index.html", "");
				site.Run("extractobject item");
				Assert.Contains("<entity table=\"item\" />", File.ReadAllText(module + ".xml/abstract_object.cbs.xml"));
			}
		}

		[Fact]
		public void CheckcatalogComparesAdminAndMainTexts()
		{
			using(Site site = new Site())
			{
				Write(site, "language/english/main.php", "_MD_MYMOD_TITLE=Title");
				Write(site, "language/english/admin.php", "_AD_MYMOD_TITLE=Heading");
				// The same suffix MYMOD_TITLE with different texts in admin and main gives a
				// Difference row in mymod.csv.
				Assert.Contains("\"MYMOD_TITLE\",\"english\",\"Heading\",\"Title\",\"Difference\"", RunInRoot(site, "checkcatalog", "mymod.csv"));
			}
		}

		[Fact]
		public void CheckactivecatalogCountsTheUses()
		{
			using(Site site = new Site())
			{
				Write(site, "language/english/main.php", "_MD_MYMOD_TITLE=Title");
				Write(site, "actions/a.php", "<?php\necho _MD_MYMOD_TITLE;\necho _MD_MYMOD_TITLE;\n");
				// Two uses of the constant in a.php give a count of 2 in mymod_count.csv.
				Assert.Contains("\"_MD_MYMOD_TITLE\",\"2\"", RunInRoot(site, "checkactivecatalog", "mymod_count.csv"));
				// MODULE_NAME is the variable MyCUI.Initialize reads the module name from, and an
				// unknown module is reported as not found.
				Environment.SetEnvironmentVariable("MODULE_NAME", "nosuch");
				bool ok;
				Assert.Contains("nosuch ... Not found", site.Run("checkactivecatalog", out ok));
				Assert.False(ok);
			}
		}

		[Fact]
		public void CodeSnippetExpandsDirectivesFromTheModuleTables()
		{
			using(Site site = new Site())
			{
				Write(site, "class/index.html", "");
				Write(site, "actions/a.php", "<?php\n\t#cubson::entity_assign('cat')\n\t#cubson::lazy_load('item', $obj);\n\t#cubson::lazy_load('nosuch', $obj);\n");
				string module = Write(site, "templates/t.html", "  #cubson::html_options('cat', $catArr)\n");
				site.Run("code-snippet");
				// The directive becomes a comment, followed by an options list labelled by cat's
				// cat_name and valued by cat_id, and its indentation is kept.
				Assert.Equal("  <!--- cubson::html_options('cat', $catArr) --->\n  <{xoops_optionsArray from=$catArr label=cat_name value=cat_id}>\n", File.ReadAllText(module + "templates/t.html"));
				string action = File.ReadAllText(module + "actions/a.php");
				Assert.Contains("\t// cubson::entity_assign('cat')\n\t$catHandler =& xoops_getmodulehandler('cat');", action);
				// Neither lazy_load line is expanded, neither the one for the known table item nor
				// the one for the unknown nosuch.
				Assert.Contains("\n\t#cubson::lazy_load('item', $obj);\n\t#cubson::lazy_load('nosuch', $obj);\n", action);
				Assert.DoesNotContain("// cubson::lazy_load", action);

				Write(site, "templates/c.html", "#cubson::html_checkbox_array(cats, 'cat', $catArr)\n#cubson::html_checkbox_array(cats, 'cat', $catArr, $sel)\n");
				site.Run("code-snippet");
				string checkboxes = File.ReadAllText(module + "templates/c.html");
				Assert.Contains("\t<{xoops_input type=checkbox name=cats key=$child->get('cat_id')}><{$child->getShow('cat_name')}>\n", checkboxes);
				// The fourth argument becomes the default of each checkbox.
				Assert.Contains("\t<{xoops_input type=checkbox name=cats key=$child->get('cat_id') default=$sel}><{$child->getShow('cat_name')}>\n", checkboxes);
			}
		}

		[Fact]
		public void UpdateprofileRewritesFilesAndReferences()
		{
			using(Site site = new Site())
			{
				Write(site, "actions/a.php", "");
				// A project file with an old file entry and a user reference, plus a site project
				// with an empty Files block.
				string module = Write(site, "mymod.phpproj", "\"Files\"\n{\n    \"old.php\"\n}\n\"References\"\n{\n\"UserReference\" = \"x.php\"\n}\n\"End\"\n");
				File.WriteAllText(site.Root + "/site.vsp", "\"Files\"\n{\n}\n");
				site.Run("updateprofile vp2003 mymod.phpproj");
				string project = File.ReadAllText(module + "mymod.phpproj");
				Assert.Contains("\"UserReference\" = \"..\\\\..\\\\mainfile.php\"", project);
				// The project file lists itself with ProjRelPath T, and lists the module's files
				// with doubled backslashes; stale entries and the site project are dropped.
				Assert.Contains("\n    \"mymod.phpproj\"\n    {\n    \"ProjRelPath\" = \"T\"", project);
				Assert.Contains("\n    \"actions\\\\a.php\"\n", project);
				Assert.DoesNotContain("old.php", project);
				Assert.DoesNotContain("site.vsp", project);
				Assert.EndsWith("}\n\"End\"\n", project);
				site.Run("updateprofile -r vp2003 site.vsp");
				Assert.Contains("\n    \"modules\\\\mymod\\\\actions\\\\a.php\"\n", File.ReadAllText(site.Root + "/site.vsp"));
				bool ok;
				Assert.Contains("cubson updateprofile", site.Run("updateprofile vp2003", out ok));
				Assert.False(ok);
			}
		}
	}
}
