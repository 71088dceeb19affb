/*
 * Collects error and report messages in one shared CommandLog reached through getSingleton, which
 * builds the instance on its first call. Messages stay queued until displayError or displayReport
 * prints them to the console under a heading and then empties that list, so each message is
 * printed once.
 */
using System;
using System.Collections.Generic;

namespace cubson
{
	class CommandLog
	{
		List<CommandErrorMessage> mErrors;
		List<CommandReportMessage> mReports;
		public static CommandLog instance;

		public static CommandLog getSingleton ()
		{
			if (instance == null) {
				instance = new CommandLog ();
			}
			return instance;
		}

		CommandLog ()
		{
			mErrors = new List<CommandErrorMessage> ();
			mReports = new List<CommandReportMessage> ();
		}

		public void Add (CommandErrorMessage mes)
		{
			mErrors.Add (mes);
		}

		/// <summary>
		/// CommandReportMessage derives from CommandErrorMessage, so the overload is picked by the
		/// static type: a report message held in a CommandErrorMessage variable lands in the error
		/// list.
		/// </summary>
		public void Add (CommandReportMessage mes)
		{
			mReports.Add (mes);
		}

		public void AddError (string mes)
		{
			Add (new CommandErrorMessage (mes));
		}

		public void AddReport (string mes)
		{
			Add (new CommandReportMessage (mes));
		}

		public bool hasError ()
		{
			if (mErrors.Count > 0) {
				return true;
			}
			return false;
		}

		public void displayError ()
		{
			Console.WriteLine (CubStrings.Error + ":");
			foreach (CommandErrorMessage mes in mErrors) {
				Console.WriteLine (mes.getMessage ());
			}
			mErrors.Clear ();
		}

		public bool hasReport ()
		{
			if (mReports.Count > 0) {
				return true;
			}
			return false;
		}

		public void displayReport ()
		{
			Console.WriteLine (CubStrings.Report + ":");
			foreach (CommandReportMessage mes in mReports) {
				Console.WriteLine (mes.getMessage ());
			}
			mReports.Clear ();
		}
	}

	class CommandErrorMessage
	{
		string mMessage = "";

		public CommandErrorMessage (string message)
		{
			mMessage = message;
		}

		public string getMessage ()
		{
			return mMessage;
		}
	}

	class CommandReportMessage : CommandErrorMessage
	{
		public CommandReportMessage (string message) : base(message)
		{
		}
	}
}
