/*
 * Base for generators that write one PHP action class per model. Generate names the file from the
 * model name and suffix, creates a guarded FileTemplate in mFile, lets the subclass fill it
 * through GenerateFile, renders it through Filter and saves it under the admin or public actions
 * directory. DoSuccess runs only when saving reports success.
 */
using System;
using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.SourceTemplate;
using ZendeNo.ExtoolsD.Object;

namespace cubson.Generator.Action
{
	public abstract class ParsingActionGenerator : ModelParsingGenerator
	{
		protected abstract string GetSuffix();
		protected abstract void GenerateFile(Logger logger);
		private bool mIsAdmin;
		protected bool IsAdmin
		{
			get { return mIsAdmin; }
		}
		protected FileTemplate mFile;
		protected ParamType[] paramVoid = new ParamType[1];
		protected ParamType[] paramView = new ParamType[1];

		public ParsingActionGenerator(DatabaseDataModel model, string dirname, bool isAdmin) : base(model, dirname)
		{
			mIsAdmin = isAdmin;

			paramVoid[0].type = "void";
			paramView[0].type = "XCube_RenderTarget";
			paramView[0].name = "&$render";
		}

		public override string GetDirectory()
		{
			if(! IsAdmin) {
				return "actions";
			} else {
				return "admin/actions";
			}
		}

		public override void Generate(string basePath, Logger logger)
		{
			string fileName = XoopsUtils.Ucfirst(mModel.Name) + ucfirst(GetSuffix()) + "Action.class.php";
			mFile = new FileTemplate(mDirname, fileName);
			mFile.IsGuard = true;
			GenerateFile(logger);
			mFile.Render(new TemplateRenderFilter(Filter));
			if(mFile.SaveTo(basePath + "/" + GetDirectory(), logger)) {
				DoSuccess(logger);
			}
		}

		/// <summary>
		/// Admin classes carry an extra Admin_ prefix before the model name.
		/// </summary>
		protected string GetClassPrefix() {
			if(!IsAdmin) {
				return XoopsUtils.Ucfirst(mModel.Name);
			} else {
				return "Admin_" + XoopsUtils.Ucfirst(mModel.Name);
			}
		}

		/// <summary>
		/// Tokens are case-sensitive, and each picks its own form. For dirname "myMod", {DIRNAME}
		/// gives MYMOD, {dirname} gives myMod and {_dirname_} gives mymod; the model-name tokens
		/// work the same way.
		/// </summary>
		protected string Filter(string line)
		{
			line = line.Replace("{DIRNAME}", mDirname.ToUpper());
			line = line.Replace("{Dirname}", XoopsUtils.Ucfirst(mDirname));
			line = line.Replace("{dirname}", mDirname);
			line = line.Replace("{_dirname_}", mDirname.ToLower());
			line = line.Replace("{NAME}", mModel.Name.ToUpper());
			line = line.Replace("{Name}", XoopsUtils.Ucfirst(mModel.Name));
			line = line.Replace("{name}", mModel.Name);
			line = line.Replace("{_name_}", mModel.Name.ToLower());
			return line;
		}

		protected virtual void DoSuccess(ZendeNo.ExtoolsD.Logger logger)
		{
		}
	}
}
