namespace ZendeNo.ExtoolsD.SourceTemplate
{
	/// <summary>
	/// One require_once line, of a path or of a file under a path constant.
	/// </summary>
	public class RequireOnceTemplate : ITemplateRenderable
	{
		private string mLine;
		private string[] mRenderedBuffer = new string[0];

		public RequireOnceTemplate(string filepath)
		{
			mLine = "require_once '" + filepath + "';";
		}

		/// <summary>
		/// Exactly one slash joins the constant and the file, e.g. ("XOOPS_ROOT_PATH", "/header.php")
		/// and ("XOOPS_ROOT_PATH", "header.php") both give XOOPS_ROOT_PATH . '/header.php'.
		/// </summary>
		public RequireOnceTemplate(string constPath, string file)
		{
			mLine = "require_once " + constPath + " . '/" + file.TrimStart('/') + "';";
		}

		public void Render()
		{
			Render(null);
		}

		public void Render(TemplateRenderFilter filter)
		{
			mRenderedBuffer = new string[]{ filter != null ? filter(mLine) : mLine };
		}

		public string[] GetResult()
		{
			return mRenderedBuffer;
		}
	}
}
