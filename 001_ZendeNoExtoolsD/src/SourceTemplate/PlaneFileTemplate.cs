/*
 * Keeps file lines as given. Render with a filter rewrites them in place once, and later calls do
 * nothing. The parameterless Render leaves the lines unfiltered and unmarked. GetResult returns
 * the lines whether or not they were rendered.
 */
using System.Collections.Generic;

namespace ZendeNo.ExtoolsD.SourceTemplate
{
	public class PlaneFileTemplate : AbstractFileTemplate
	{
		private bool mHasRendered;
		private List<string> mBuf;

		public PlaneFileTemplate(string filename)
		{
			this.Filename = filename;
			mBuf = new List<string>();
		}

		public void AppendCode(string line)
		{
			mBuf.Add(line);
		}

		public void AppendBreak()
		{
			mBuf.Add("");
		}

		public override void Render()
		{
			// none
		}

		public override void Render(TemplateRenderFilter filter)
		{
			if(mHasRendered)
			{
				return;
			}
			for(int i=0; i<mBuf.Count; i++)
			{
				mBuf[i] = filter(mBuf[i]);
			}
			mHasRendered = true;
		}

		public override string[] GetResult()
		{
			return mBuf.ToArray();
		}

		public override bool IsRendered()
		{
			return mHasRendered;
		}
	}
}
