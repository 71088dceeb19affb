using System;
using System.IO;
using System.Text;

namespace ZendeNo.ExtoolsD.SourceTemplate
{
	/// <summary>
	/// A file built from rendered lines, saved under its Filename.
	/// </summary>
	public abstract class AbstractFileTemplate : ITemplateRenderable
	{
		public string Filename;

		public abstract void Render();

		public abstract void Render(TemplateRenderFilter filter);

		public abstract string[] GetResult();

		public abstract bool IsRendered();

		/// <summary>
		/// Renders first when nothing was rendered yet, then writes dir/Filename as UTF-8 without a
		/// byte-order mark. A failure is logged and gives false.
		/// </summary>
		public bool SaveTo(string dir, Logger logger)
		{
			if(!IsRendered())
			{
				Render();
			}
			string path = dir + "/" + Filename;
			try
			{
				File.WriteAllLines(path, GetResult(), new UTF8Encoding(false));
			}
			catch(Exception e)
			{
				logger.AddError("Couldn't write file:" + path + " (" + e.Message + ")");
				return false;
			}
			logger.AddReport("Create file:" + path);
			return true;
		}
	}
}
