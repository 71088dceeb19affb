/*
 * Writes the three stock images of a new module into its images directory: up.gif, down.gif and a
 * module icon named after the directory name, for example images/news.png when the dirname is
 * news.
 */
using ZendeNo.ExtoolsD.Generator;
using ZendeNo.ExtoolsD;

namespace cubson.Generator.Project
{
	class BasicImageGenerator : IProjectGenerator
	{
		private string mDirname;

		#region constructor
		public BasicImageGenerator (string dirname)
		{
			mDirname = dirname;
		}
		#endregion

		public string GetDirectory ()
		{
			return "images";
		}

		public void Generate (string basePath, Logger logger)
		{
			CubStrings.Image_Up.Save (basePath + "/" + GetDirectory () + "/up.gif");
			CubStrings.Image_Down.Save (basePath + "/" + GetDirectory () + "/down.gif");
			CubStrings.Image_EmptyIcon.Save (basePath + "/" + GetDirectory () + "/" + mDirname + ".png");
		}
	}
}
