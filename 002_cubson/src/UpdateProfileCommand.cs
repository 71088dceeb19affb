/*
 * Rewrites an IDE project profile for the XOOPS installation from two arguments, the IDE type and
 * the profile file name. main parses the arguments, picks a profile manager by type, and points it
 * at the whole root with -r or otherwise at the configured module. It then loads and saves the
 * profile; each failure is either logged or shown as help, and returns false.
 */
using System;
using cubson.UpdateProfile;

namespace cubson
{
	class UpdateProfileCommand : CubsonCommand 
	{
		protected override int getMinArgCount ()
		{
			return 2;
		}

		protected override int getMaxArgCount ()
		{
			return 2;
		}

		protected override String getBoolFlagParams ()
		{
			return "r";
		}

		public UpdateProfileCommand ()
		{
		}

		public override bool main (string[] args)
		{
			if ((args.Length == 0) || !parseArguments (args)) {
				Help ();
				return false;
			}

			AbstractProfileManager manager = createManager (mArgs [0], mArgs [1]);
			if (manager == null) {
				Help ();
				return false;
			}

			if (isBoolFlag ("r")) {
				manager.RootMode = true;
			} else {
				manager.setModuleName (getModuleNameConfig ());
			}

			// An exception thrown by Load becomes a logged error carrying its message.
			try {
				manager.Load ();
			}
			catch(Exception ex) {
				mLog.AddError (ex.Message);
				return false;
			}

			if (!manager.Save ()) {
				mLog.AddError (CubStrings.CouldNotOpenWriteFile);
				return false;
			}

			return true;
		}

		public override void Help ()
		{
			Console.WriteLine (CubStrings.UpdateProfleDescription);
			Console.WriteLine ("");
			Console.WriteLine ("cubson updateprofile [-r] [ide_type] [filename]");
			Console.WriteLine ("\t-r\t" + CubStrings.UpdateProfileOptionR);
			Console.WriteLine ("\tide_type\t" + CubStrings.UpdateProfileArgumentIDEType);
			Console.WriteLine ("\tfile_name\t" + CubStrings.UpdateProfileArgumentFilename);
		}

		/// <summary>
		/// Only vp2003 and vp2005 are recognised; any other type yields null, which main answers
		/// with the help text.
		/// </summary>
		AbstractProfileManager createManager (string type, string profile_filename)
		{
			AbstractProfileManager manager = null;
			switch (type) {
				case "vp2003":
					manager = new VSPHP2003ProfileManager (mXoopsRootPath, profile_filename);
					break;
				case "vp2005":
					manager = new VSPHP2003ProfileManager (mXoopsRootPath, profile_filename);
					break;
				default:
					break;
			}
			return manager;
		}
	}
}
