/*
 * Tests the checksetup and modulename commands, option parsing and unknown commands. Site creates
 * a temporary root and trust folder and sets XOOPS_ROOT_PATH and MODULE_NAME. The tests that
 * expect failure use the Run overload with an out flag, because the one-argument Run asserts
 * success. OptionCommand drives a CUICommand directly with an argument array.
 */
using System;
using System.IO;
using Xunit;

namespace CubsonTests
{
	public class SetupTests
	{
		[Fact]
		public void CheckSetupReportsEveryStepWithTheDatabaseRunning()
		{
			using(Site site = new Site())
			{
				string output = site.Run("checksetup");
				Assert.Contains("XOOPS_TRUST_PATH ... [OK]", output);
				Assert.Contains("Parsing mainfile.php ... [OK]", output);
				Assert.Contains("Accessing the database ... [OK]", output);
				Assert.Contains("All checks are green.", output);
			}
		}

		[Fact]
		public void CheckSetupStopsAtTheFirstFailingStep()
		{
			// mainfile.php still names the trust folder, but the folder is never created, so the
			// first check fails.
			using(Site site = new Site(makeTrust: false))
			{
				bool ok;
				string output = site.Run("checksetup", out ok);
				Assert.False(ok);
				Assert.Contains("Cannot find XOOPS_TRUST_PATH ... [FAIL]", output);
				// The absence of any mainfile.php text shows that later steps never ran.
				Assert.DoesNotContain("mainfile.php", output);
			}
		}

		[Fact]
		public void ModuleNameSetsTheModule()
		{
			// Passing null clears MODULE_NAME, so the assertion sees only the value the command
			// set.
			using(Site site = new Site(module: null))
			{
				site.Run("modulename news");
				Assert.Equal("news", Environment.GetEnvironmentVariable("MODULE_NAME"));
			}
		}

		private class OptionCommand : ZendeNo.ExtoolsD.CUIFramework.CUICommand
		{
			public string Value;
			public OptionCommand() { SetOptionNames("o"); }
			public override bool IsPrecondition() { return true; }
			protected override bool EnableRunCommand() { return true; }
			protected override string[] GetHelp() { return new string[0]; }
			protected override void RunCommand() { Value = GetOptionValue("o"); }
		}

		[Fact]
		public void ANamedOptionGivenTwiceKeepsItsLastValue()
		{
			OptionCommand command = new OptionCommand();
			// The same option is given twice, with "a" and then "b".
			command.Run(new string[]{ "-o", "a", "-o", "b" });
			Assert.Equal("b", command.Value);
		}

		[Fact]
		public void AnUnknownCommandFails()
		{
			using(Site site = new Site())
			{
				bool ok;
				site.Run("nosuchcommand", out ok);
				Assert.False(ok);
			}
		}
	}
}
