/*
 * Assembles a PHP source file as a list of lines and keeps the last rendering for GetResult and
 * SaveTo. Callers add requires, code lines and classes; Render then rebuilds everything from those
 * lists. A file changed after rendering must be rendered again, because SaveTo renders only a file
 * that has never been rendered.
 */
using System.Collections.Generic;

namespace ZendeNo.ExtoolsD.SourceTemplate
{
	/// <summary>
	/// One PHP file of a module: a header comment, an optional guard, the require_once lines of the
	/// file and of its classes, the appended code, then the classes.
	/// </summary>
	public class FileTemplate : AbstractFileTemplate
	{
		public bool IsGuard;
		public string Brief = "";

		private string mDirname;
		private List<ITemplateRenderable> mRequires = new List<ITemplateRenderable>();
		private List<string> mCode = new List<string>();
		private List<ClassTemplate> mClasses = new List<ClassTemplate>();
		private bool mHasRendered;
		private string[] mRenderedBuffer = new string[0];

		public FileTemplate(string dirname, string filename)
		{
			mDirname = dirname;
			this.Filename = filename;
		}

		public void AppendCode(string line)
		{
			mCode.Add(line);
		}

		public void AppendBreak()
		{
			mCode.Add("");
		}

		public void AddRequireFile(string constPath, string file)
		{
			mRequires.Add(new RequireOnceTemplate(constPath, file));
		}

		public void AddClass(ClassTemplate klass)
		{
			mClasses.Add(klass);
		}

		public override void Render()
		{
			Render(null);
		}

		/// <summary>
		/// The filter, when given, applies to every line.
		/// </summary>
		public override void Render(TemplateRenderFilter filter)
		{
			List<string> buf = new List<string>();
			buf.Add("<?php");
			buf.Add("/**");
			buf.Add(" * @file " + Filename);
			buf.Add(" * @brief " + Brief);
			buf.Add(" * @package " + mDirname);
			buf.Add(" */");
			buf.Add("");
			if(IsGuard)
			{
				buf.Add("if (!defined('XOOPS_ROOT_PATH')) exit();");
				buf.Add("");
			}

			// Copied, so the class headers added below do not pile up in mRequires when Render
			// runs more than once.
			List<ITemplateRenderable> requires = new List<ITemplateRenderable>(mRequires);
			foreach(ClassTemplate klass in mClasses)
			{
				requires.AddRange(klass.Header);
			}
			foreach(ITemplateRenderable require in requires)
			{
				// Requires are rendered without the filter here; the loop at the end filters them
				// along with every other line.
				require.Render();
				buf.AddRange(require.GetResult());
			}
			// One blank line closes the require block, and only when there is such a block.
			if(requires.Count > 0)
			{
				buf.Add("");
			}

			if(mCode.Count > 0)
			{
				buf.AddRange(mCode);
				buf.Add("");
			}

			foreach(ClassTemplate klass in mClasses)
			{
				klass.Render();
				buf.AddRange(klass.GetResult());
				buf.Add("");
			}
			buf.Add("?>");

			// Filtering comes last, so it also sees the header comment, the guard line and the
			// closing ?>.
			if(filter != null)
			{
				for(int i=0; i<buf.Count; i++)
				{
					buf[i] = filter(buf[i]);
				}
			}
			mRenderedBuffer = buf.ToArray();
			mHasRendered = true;
		}

		public override string[] GetResult()
		{
			return mRenderedBuffer;
		}

		public override bool IsRendered()
		{
			return mHasRendered;
		}
	}
}
