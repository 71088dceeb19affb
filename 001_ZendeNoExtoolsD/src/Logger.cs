using System.Collections.Generic;

namespace ZendeNo.ExtoolsD
{
	/// <summary>
	/// Collects a command's report and error lines in the order they were added.
	/// </summary>
	public class Logger
	{
		private List<string> mMessages = new List<string>();
		private Stack<LoggerMode> mModes = new Stack<LoggerMode>();
		private bool mIsError;

		public bool IsError
		{
			get { return mIsError; }
		}

		public string[] Messages
		{
			get { return mMessages.ToArray(); }
		}

		/// <summary>
		/// While INVISIBLE_ERROR is pushed, errors are not recorded.
		/// </summary>
		public void AddError(string message)
		{
			if(mModes.Count > 0 && mModes.Peek() == LoggerMode.INVISIBLE_ERROR)
			{
				return;
			}
			mIsError = true;
			mMessages.Add(message);
		}

		public void AddReport(string message)
		{
			mMessages.Add(message);
		}

		public void PushMode(LoggerMode mode)
		{
			mModes.Push(mode);
		}

		public void PopMode()
		{
			mModes.Pop();
		}
	}
}
