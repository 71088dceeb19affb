/*
 * Base for generators that write one file under a directory the subclass picks, tied to a module
 * dirname. GetSavePath joins the base path and that directory with a slash. filter replaces the
 * {dirname}, {Dirname} and {DIRNAME} placeholders, so with dirname "news", {DIRNAME} becomes NEWS.
 */
using System;

using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.Generator;
using ZendeNo.ExtoolsD.Object;
using ZendeNo.ExtoolsD.SourceTemplate;

namespace cubson.Generator{
	public abstract class CubsonNormalGenerator : IProjectGenerator
	{
		protected string mDirname;
		
		public abstract string GetDirectory();
		public abstract void Generate(string basePath,Logger logger);

		protected CubsonNormalGenerator(string dirname)
		{
			mDirname = dirname;
		}
		
		protected string GetSavePath(string basePath)
		{
			return basePath+"/"+GetDirectory();
		}

		protected string filter(string line)
		{
			line = line.Replace("{dirname}",mDirname);
			line = line.Replace("{Dirname}",XoopsUtils.Ucfirst(mDirname));
			line = line.Replace("{DIRNAME}",mDirname.ToUpper());

			return line;
		}
	}
}
