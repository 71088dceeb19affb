/*
 * Abstract base for generators that write one HTML template per data model. A subclass supplies a
 * name suffix through GetSuffix and fills mFile in GenerateTemplate. Generate builds the file
 * name, creates mFile, calls GenerateTemplate, then renders each line through filter and saves
 * into templates or admin/templates. Rendering and saving are skipped when the logger reports an
 * error.
 */
using System;
using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.Object;
using ZendeNo.ExtoolsD.SourceTemplate;

namespace cubson.Generator.Template {
	/// <summary>
	/// データモデルからテンプレートファイルを作成する生成器
	/// </summary>
	public abstract class ParsingTemplateGenerator : ModelParsingGenerator {
		
		/// <summary>
		/// 管理者用のテンプレートかどうか
		/// </summary>
		private bool mIsAdmin;
		
		/// <summary>
		/// テンプレートファイルの内容
		/// </summary>
		protected PlaneFileTemplate mFile;
		
		/// <summary>
		/// ファイル名に追加されるサフィックスを返します
		/// </summary>
		/// <returns>サフィックス</returns>
		protected abstract string GetSuffix();
		
		/// <summary>
		/// テンプレートファイルの内容を作成します
		/// </summary>
		protected abstract void GenerateTemplate(Logger logger);
		
		/// <summary>
		/// 管理者用のテンプレートファイルかどうか
		/// </summary>
		/// <returns>管理者用のテンプレートならtrue</returns>
		protected bool IsAdmin {
			get { return mIsAdmin; }
		}
		
		public ParsingTemplateGenerator(DatabaseDataModel model, string dirname, bool isAdmin)
			:base(model, dirname) {
			mIsAdmin = isAdmin;
		}
		
		public override string GetDirectory() {
			if (!IsAdmin) {
				return "templates";
			}
			else {
				return "admin/templates";
			}
		}
		
		/// <summary>
		/// ファイルを生成します
		/// </summary>
		/// <param name="basePath">ファイルを生成するフォルダ</param>
		public override void Generate(string basePath, Logger logger) {
			string filename = null;
			if (IsAdmin) {
				// Admin names omit the directory prefix. Model Item with suffix List gives
				// item_list.html, while the public name for dirname MyMod is mymod_item_list.html.
				filename = mModel.Name.ToLower() + "_" + GetSuffix().ToLower() + ".html";
			}
			else {
				filename = mDirname.ToLower() + "_" + mModel.Name.ToLower() + "_" + GetSuffix().ToLower() + ".html"; 
			}
			mFile = new PlaneFileTemplate(filename);
			// mFile must exist before this call, because the subclass fills it here.
			GenerateTemplate(logger);
			if (!logger.IsError) {
				mFile.Render(filter);
				mFile.SaveTo(basePath + "/" + GetDirectory(), logger);
			}
		}
		
		protected string filter(string line)
		{
			// Each token is matched case-sensitively, so the four spellings stay distinct. With
			// dirname MyMod, {DIRNAME} becomes MYMOD, {dirname} becomes MyMod and {_dirname_}
			// becomes mymod, while {Dirname} takes XoopsUtils.Ucfirst of it. The model-name tokens
			// below follow the same scheme.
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
	}
}
