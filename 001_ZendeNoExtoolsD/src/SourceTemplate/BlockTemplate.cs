/*
 * Holds a run of code lines. Each Render rebuilds the output from the original lines, passing each
 * line through the filter when one is given, so filters never stack. GetResult returns null before
 * the first Render.
 */
using System.Collections.Generic;

namespace ZendeNo.ExtoolsD.SourceTemplate
{
	/*
	 * ブロッククラス
	 * メソッドを書くとき、一定の記述のまとまりを記録しておくもの
	 */
	public class BlockTemplate : ITemplateRenderable
	{
		private List<string> mLine;
		private bool mHasRendered;
		private string[] mRenderedBuffer;

		public BlockTemplate()
		{
			mLine = new List<string>();
		}

		public void AddCode(string code)
		{
			mLine.Add(code);
		}

		public void Render()
		{
			Render(null);
		}

		public void Render(TemplateRenderFilter filter)
		{
			mRenderedBuffer = new string[mLine.Count];
			for(int i=0; i<mLine.Count; i++)
			{
				if(filter != null)
				{
					mRenderedBuffer[i] = filter(mLine[i]);
				}
				else
				{
					mRenderedBuffer[i] = mLine[i];
				}
			}
			mHasRendered = true;
		}

		public string[] GetResult()
		{
			return mRenderedBuffer;
		}
	}

}
