/*
 * Runs the language commands against a temporary site and reads back the catalogs they write, then
 * drives the catalog classes directly. The tests check constant names built from module and type,
 * the text derived from a name, renaming and removal in place, and the encodings of the Japanese
 * catalogs. They also check that a saved catalog reads back unchanged.
 */
using System.IO;
using System.Text;
using Xunit;
using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.Legacy;
using ZendeNo.ExtoolsD.MessageCatalog;

namespace CubsonTests
{
	public class LanguageTests
	{
		[Fact]
		public void AddLangAddsTheConstantToEachLanguage()
		{
			using(Site site = Site.WithProject())
			{
				site.Run("addlang lang user_name");
				foreach(string lang in new string[]{ "english", "ja_utf8", "japanese" })
				{
					// The constant is _MD_ followed by the upper-case module, type and name; the
					// text is the name with underscores as spaces, so user_name gives 'user name'.
					Assert.Contains("define('_MD_MYMOD_LANG_USER_NAME', 'user name');", site.TrustFile("language/" + lang + "/main.php"));
				}
				// With -i the constant goes to modinfo.php with the _MI_ prefix instead.
				site.Run("addlang -i tpl item_list");
				Assert.Contains("define('_MI_MYMOD_TPL_ITEM_LIST', 'item list');", site.TrustFile("language/english/modinfo.php"));
			}
		}

		[Fact]
		public void RenameLangRenamesInPlace()
		{
			using(Site site = Site.WithProject())
			{
				site.Run("addlang lang user_name");
				site.Run("renamelang lang user_name lang family_name");
				string main = site.TrustFile("language/english/main.php");
				// The text stays with the renamed constant.
				Assert.Contains("define('_MD_MYMOD_LANG_FAMILY_NAME', 'user name');", main);
				Assert.DoesNotContain("USER_NAME", main);
				// The root-side language file must keep its require_once line after the rename.
				Assert.Contains("require_once", File.ReadAllText(site.Root + "/modules/mymod/language/english/main.php"));
			}
		}

		[Fact]
		public void RmLangRemovesAndTwoSwitchesChangeNothing()
		{
			using(Site site = Site.WithProject())
			{
				site.Run("addlang lang user_name");
				string before = site.TrustFile("language/english/admin.php");
				// Giving -a and -i together prints the usage and must leave admin.php exactly as
				// it was.
				string output = site.Run("addlang -a -i lang x");
				Assert.Contains("cubson addlang [-a] [-i] [-b] [type] [name]", output);
				Assert.Equal(before, site.TrustFile("language/english/admin.php"));
				site.Run("rmlang lang user_name");
				Assert.DoesNotContain("USER_NAME", site.TrustFile("language/english/main.php"));
			}
		}

		[Fact]
		public void ALanguageFileWithoutAModuleRemovesWhatItAdded()
		{
			ZendeNo.ExtoolsD.Language.XoopsMainLanguageFile file = new ZendeNo.ExtoolsD.Language.XoopsMainLanguageFile("english");
			file.AddMessage("lang", "title");
			Assert.True(file.RemoveMessage("lang", "title"));
			Assert.Equal(0, file.Catalog.Count);
		}

		[Fact]
		public void MakeProjectWritesTheJapaneseCatalogsInTheirEncodings()
		{
			using(Site site = Site.WithProject())
			{
				string dir = site.Trust + "/modules/mymod/language/";
				byte[] utf8 = File.ReadAllBytes(dir + "ja_utf8/main.php");
				// No byte-order mark; a UTF-8 BOM would start with 0xEF.
				Assert.NotEqual(0xEF, utf8[0]);
				Assert.Contains("は必ず入力して下さい", Encoding.UTF8.GetString(utf8));
				// The japanese folder holds the same text in EUC-JP.
				Assert.Contains("は必ず入力して下さい", File.ReadAllText(dir + "japanese/main.php", Encoding.GetEncoding("EUC-JP")));
				Assert.Contains("_MI_MYMOD_INSTALL_MSG_MODULE_INSTALLED", File.ReadAllText(dir + "english/modinfo.php"));
			}
		}

		[Fact]
		public void ACatalogReadsBackWhatItSavedAndKeepsOtherDefines()
		{
			using(Site site = new Site())
			{
				string dir = site.Trust + "/modules/mymod/language/";
				Directory.CreateDirectory(dir + "japanese");
				Directory.CreateDirectory(dir + "ja_utf8");
				// A define written with double quotes, which the save must keep as a single-quoted
				// define.
				File.WriteAllText(dir + "ja_utf8/main.php", "<?php\ndefine('_MD_OTHER', \"kept\");\n?>\n");
				Logger logger = new Logger();
				LegacyMessageCollection collection = LegacyMessageCollection.GetCollection(site.Trust, "mymod", LegacyMessageCollection.CatalogType.Main, logger);
				Message msg = collection.AddMessage("lang", "title");
				msg.AddTranslation("japanese", "題名 'a' \\ \"b\"");
				msg.AddTranslation("ja_utf8", "題名 'a' \\ \"b\"");
				// Adding an existing type and name returns the same Message rather than a new one.
				Assert.Same(msg, collection.AddMessage("lang", "title"));
				collection.Save(logger);

				// Reading and saving a second time must not log an error or duplicate the
				// constant, and quotes and backslashes must come back as written.
				collection = LegacyMessageCollection.GetCollection(site.Trust, "mymod", LegacyMessageCollection.CatalogType.Main, logger);
				collection.Save(logger);
				Assert.False(logger.IsError);
				string utf8 = File.ReadAllText(dir + "ja_utf8/main.php");
				Assert.Contains("define('_MD_OTHER', 'kept');", utf8);
				Assert.Single(System.Text.RegularExpressions.Regex.Matches(utf8, "_MD_MYMOD_LANG_TITLE"));
				Assert.Equal("題名 'a' \\ \"b\"", collection.AddMessage("lang", "title").GetTranslation("ja_utf8"));
				Assert.Equal("題名 'a' \\ \"b\"", collection.AddMessage("lang", "title").GetTranslation("japanese"));
			}
		}
	}
}
