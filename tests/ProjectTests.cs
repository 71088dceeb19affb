/*
 * Tests the makeproject command end to end and the template classes it builds on. The first test
 * runs makeproject in a temporary Site and checks that files land in both the public module folder
 * under Root and the module folder under Trust, then spot-checks pieces of the generated PHP. The
 * other tests build FileTemplate, ClassTemplate and RequireOnceTemplate objects by hand, render
 * them, and check the line order, the line filter and the path joining. The last test checks that
 * a failed save is reported both by the return value and through the Logger.
 */
using System.IO;
using Xunit;
using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.SourceTemplate;

namespace CubsonTests
{
	public class ProjectTests
	{
		[Fact]
		public void MakeProjectWritesThePublicAndTheTrustTree()
		{
			using(Site site = new Site())
			{
				// Site.Run already asserts that the command succeeded, so this check only catches
				// error text printed during a run that still reports success.
				string output = site.Run("makeproject mymod");
				Assert.DoesNotContain("Couldn't", output);
				// pub ends in a slash, so each relative path below joins onto it directly.
				string pub = site.Root + "/modules/mymod/";
				// The path is passed as the failure message, so a failing run names the missing
				// file.
				foreach(string path in new string[]{ "index.php", "xoops_version.php", "admin/index.php",
					"actions/index.html", "language/japanese/main.php", "language/english/help/help.html", "language/ja_utf8/help/help.html",
					"images/up.gif", "images/down.gif", "images/mymod.png", "preload/AssetPreload.class.php" })
				{
					Assert.True(File.Exists(pub + path), path);
				}
				Assert.Contains("history.go(-1);", File.ReadAllText(pub + "class/handler/index.html"));
				Assert.Contains("XOOPS_TRUST_PATH . '/modules/mymod/language/english/main.php'", File.ReadAllText(pub + "language/english/main.php"));

				foreach(string path in new string[]{ "index.php", "sql/mysql.sql", "class/Module.class.php",
					"class/MymodUtils.class.php", "admin/class/MymodAdminRenderSystem.class.php",
					"admin/class/installer/MymodInstaller.class.php", "admin/class/installer/MymodUninstaller.class.php",
					"admin/class/installer/MymodUpdater.class.php", "language/ja_utf8/modinfo.php", "language/english/admin.php" })
				{
					Assert.True(File.Exists(site.Trust + "/modules/mymod/" + path), path);
				}
				// The generated xoops_version.php in the trust tree must still hold this literal
				// marker.
				Assert.Contains("##[cubson:templates]", site.TrustFile("xoops_version.php"));
				string utils = site.TrustFile("admin/class/installer/MymodInstallUtils.class.php");
				Assert.Contains("class Mymod_InstallUtils extends Legacy_ModuleInstallUtils", utils);
				Assert.Contains("require_once XOOPS_MODULE_PATH . '/legacy/admin/class/ModuleInstallUtils.class.php';", utils);
				string render = site.TrustFile("admin/class/MymodAdminRenderSystem.class.php");
				Assert.Matches(@"'%s/%s/modules/%s/%s',\s*XOOPS_THEME_PATH,", render);
				Assert.Contains("substr($info['path'],0,-16)", render);
				string updater = site.TrustFile("admin/class/installer/MymodUpdater.class.php");
				Assert.Contains("if($tVer > $this->getCurrentVersion())", updater);
				// Together with the assertion above, this pins the updater to a strict
				// greater-than, so a target version equal to the current one does not trigger an
				// update.
				Assert.DoesNotContain("$tVer >= ", updater);
				string asset = site.TrustFile("class/AssetManager.class.php");
				// \s* lets any whitespace or line breaks sit between tokens; the pattern requires
				// the null-className early return to close its blocks before the handler branch
				// starts.
				Assert.Matches(@"if\(\$className == null\)\s*\{\s*return \$instance;\s*\}\s*\}\s*if\(\$type == 'handler'\)", asset);
				Assert.Contains("public static function &getInstance(", asset);
				Assert.Contains("public function &getObject(", asset);
				Assert.Contains("_MI_MYMOD_INSTALL_ERROR_MODULE_UNINSTALLED'", site.TrustFile("language/english/modinfo.php"));
			}
		}

		/// <summary>
		/// Builds one file holding an appended code line and a class that requires a file from
		/// NEWS_TRUST_PATH, renders it through the given filter and returns the output lines; guard
		/// switches the XOOPS_ROOT_PATH exit line on or off.
		/// </summary>
		private static string[] RenderWithClass(bool guard, TemplateRenderFilter filter)
		{
			FileTemplate file = new FileTemplate("news", "Item.class.php");
			file.IsGuard = guard;
			file.AppendCode("define('{dirname}_X', 1);");
			ClassTemplate klass = new ClassTemplate("Item", "{dirname}_Base");
			klass.AddRequireFile("NEWS_TRUST_PATH", "class/Base.class.php");
			file.AddClass(klass);
			file.Render(filter);
			return file.GetResult();
		}

		[Fact]
		public void AFileWritesTheGuardThenTheClassRequiresAtTheTop()
		{
			string[] lines = RenderWithClass(true, null);
			Assert.Equal("<?php", lines[0]);
			Assert.Equal("?>", lines[lines.Length - 1]);
			int guard = System.Array.IndexOf(lines, "if (!defined('XOOPS_ROOT_PATH')) exit();");
			int require = System.Array.IndexOf(lines, "require_once NEWS_TRUST_PATH . '/class/Base.class.php';");
			int code = System.Array.IndexOf(lines, "define('{dirname}_X', 1);");
			int klass = System.Array.IndexOf(lines, "class Item extends {dirname}_Base");
			// IndexOf returns -1 for a missing line, so this chain fails if any of the four lines
			// is absent; 0 < guard also keeps the guard after the opening tag.
			Assert.True(0 < guard && guard < require && require < code && code < klass);
			Assert.DoesNotContain("if (!defined('XOOPS_ROOT_PATH')) exit();", RenderWithClass(false, null));
		}

		[Fact]
		public void TheFilterAppliesToEveryLine()
		{
			// The filter sees each rendered line, so the placeholder is replaced in the appended
			// code and in the class header alike.
			string[] lines = RenderWithClass(false, line => line.Replace("{dirname}", "news"));
			Assert.Contains("define('news_X', 1);", lines);
			Assert.Contains("class Item extends news_Base", lines);
		}

		[Fact]
		public void ARequireJoinsConstantAndFileWithOneSlash()
		{
			// With or without a leading slash, the file must join the constant with exactly one
			// slash.
			foreach(string file in new string[]{ "/core/A.php", "core/A.php" })
			{
				RequireOnceTemplate require = new RequireOnceTemplate("XOOPS_ROOT_PATH", file);
				require.Render();
				Assert.Equal("require_once XOOPS_ROOT_PATH . '/core/A.php';", require.GetResult()[0]);
			}
		}

		[Fact]
		public void SavingIntoAFolderThatCannotBeWrittenLogsAnError()
		{
			Logger logger = new Logger();
			PlaneFileTemplate file = new PlaneFileTemplate("a.sql");
			// The Guid makes the folder name unique, so the folder does not exist and the save
			// cannot succeed.
			Assert.False(file.SaveTo(Path.GetTempPath() + "/no-such-folder-" + System.Guid.NewGuid(), logger));
			Assert.True(logger.IsError);
		}
	}
}
