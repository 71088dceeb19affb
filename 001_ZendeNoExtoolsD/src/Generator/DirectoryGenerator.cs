using ZendeNo.ExtoolsD.SourceTemplate;

namespace ZendeNo.ExtoolsD.Generator{
	/// <summary>
	/// Only names a directory; MakeprojectBatch creates it.
	/// </summary>
	public class DirectoryGenerator : IProjectGenerator{
		protected string mDirectory;

		public DirectoryGenerator(string dir){
			mDirectory = dir;
		}

		public string GetDirectory(){
			return mDirectory;
		}

		public virtual void Generate(string basePath, Logger logger){
		}
	}

	/// <summary>
	/// A public directory with an index.html that sends the browser back, so it lists nothing.
	/// </summary>
	public class GuardDirectoryGenerator : DirectoryGenerator{
		public GuardDirectoryGenerator(string dir) : base(dir){
		}

		public override void Generate(string basePath, Logger logger){
			PlaneFileTemplate file = new PlaneFileTemplate("index.html");
			file.AppendCode("<script>history.go(-1);</script>");
			file.SaveTo(basePath + "/" + GetDirectory(), logger);
		}
	}
}
