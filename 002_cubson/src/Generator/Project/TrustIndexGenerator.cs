/**
 * @file
 * @brief 信頼するディレクトリのindex.phpを生成
 */

using ZendeNo.ExtoolsD.Generator;
using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.SourceTemplate;

namespace cubson.Generator.Project
{
	/// <summary>
	/// 信頼するディレクトリのindex.phpを生成するクラス
	/// </summary>
	/// 
	class TrustIndexGenerator : IProjectGenerator
	{
		/// <summary>
		/// 管理用ファイルか
		/// </summary>
		bool mIsAdmin;
		/// <summary>
		/// 信頼されたディレクトリ名
		/// </summary>
		string mDirname;
		
		/// <summary>
		/// ファイルのセットアップ
		/// </summary>
		/// <exclude />
		public TrustIndexGenerator(bool isAdmin, string dirname) {
			mIsAdmin = isAdmin;
			mDirname = dirname;
		}
		
		/// <summary>
		/// Returns "admin" for the admin copy and "" otherwise. Generate appends this to basePath,
		/// so the file lands in basePath + "/admin" or basePath + "/".
		/// </summary>
		public string GetDirectory() {
			if (!mIsAdmin) {
				return "";
			}
			else {
				return "admin";
			}
		}
		
		/// <summary>
		/// Emits a PHP index.php that loads header.php, fetches the XCube_Root singleton, runs its
		/// controller and loads footer.php, in that order.
		/// </summary>
		public void Generate(string basePath, Logger logger) 
		{
			FileTemplate file = new FileTemplate(mDirname, "index.php");
			file.Brief = "The page controller in the directory";

			// require
			file.AppendCode("require_once XOOPS_ROOT_PATH . '/header.php';");
			file.AppendBreak();

			// execute
			file.AppendCode("$root =& XCube_Root::getSingleton();");
			file.AppendBreak();
			// Only the admin copy switches the module into admin mode. The line is emitted before
			// execute(), so the mode is set when the controller runs.
			if (mIsAdmin) {
				file.AppendCode("$root->mContext->mModule->setAdminMode(true);");
			}
			file.AppendCode("$root->mController->execute();");
			file.AppendBreak();
			
			// Footer
			file.AppendCode("require_once XOOPS_ROOT_PATH . '/footer.php';");

			file.Render();
			file.SaveTo(basePath + "/" + GetDirectory(), logger);
		}
	}
}
