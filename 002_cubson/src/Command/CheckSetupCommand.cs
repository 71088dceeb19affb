/*
 * Runs a fixed chain of setup checks: the root path, the trust path and its directory,
 * mainfile.php, its XOOPS_DB_PREFIX setting, and finally a database table query. Each check logs
 * an [OK] report or a [FAIL] error, and the first failure ends the run, so every later check can
 * assume the earlier ones passed.
 */
using System;
using System.IO;
using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.CUIFramework;
using ZendeNo.ExtoolsD.Object;

namespace cubson.Command
{
	public class CheckSetupCommand : CUICommand
	{
		public CheckSetupCommand()
		{
			Name = "CheckSetup";
			Version = "1.0.0";
		}

		/// <summary>
		/// A missing root path is the first failing step, so it is logged and the command stops.
		/// </summary>
		public override bool IsPrecondition()
		{
			if (!((MyCUI)mCui).HasXoopsRootPath()) {
				mLogger.AddError("XOOPS_ROOT_PATH ... [FAIL]");
				return false;
			}
			return true;
		}

		protected override bool EnableRunCommand()
		{
			return true;
		}

		protected override void RunCommand()
		{
			// IsPrecondition has already stopped the command when the root path is missing.
			mLogger.AddReport("XOOPS_ROOT_PATH ... [OK]");
			
			if (!((MyCUI)mCui).HasXoopsTrustPath()) {
				mLogger.AddError("XOOPS_TRUST_PATH ... [FAIL]");
				return;
			}
			
			if (!Directory.Exists(((MyCUI)mCui).XoopsTrustPath)) {
				mLogger.AddError("Cannot find XOOPS_TRUST_PATH ... [FAIL]");
				return;
			}
			
			mLogger.AddReport("XOOPS_TRUST_PATH ... [OK]");

			if (!File.Exists(((MyCUI)mCui).XoopsRootPath + "/mainfile.php")) {
				mLogger.AddError("Looking at mainfile.php ... [FAIL]");
				return;
			}
			mLogger.AddReport("Looking at mainfile.php ... [OK]");
			
			// Only a null result counts as a parse failure; the value that is found is not used
			// further here.
			string result = XoopsUtils.ParseMainFile(((MyCUI)mCui).XoopsRootPath + "/mainfile.php", "XOOPS_DB_PREFIX");
			if (result == null) {
				mLogger.AddError("Parsing mainfile.php ... [FAIL]");
				return;
			}
			mLogger.AddReport("Parsing mainfile.php ... [OK]");
			
			// The returned table list is discarded, because the call only needs to reach the
			// database. Failure is detected through the logger's error state, not through a return
			// value.
			MySQLParser.GetTables(XoopsUtils.GetDSN(), mLogger);
			if (mLogger.IsError) {
				mLogger.AddError("Accessing the database ... [FAIL]");
				return;
			}
			mLogger.AddReport("Accessing the database ... [OK]");
			mLogger.AddReport("All checks are green. Enjoy development!");
		}

		protected override string[] GetHelp() {
			string[] help = {
				CubStrings.CheckSetup_Headline,
				"",
				"check-setup",
				" ",
				"Notes:",
				CubStrings.NeedODBC
			};
			return help;
		}

	}
}
