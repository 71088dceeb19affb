/**
 * @file
 * @brief コンソールからエラーメッセージを追加する
 */

using ZendeNo.ExtoolsD.Legacy;
using ZendeNo.ExtoolsD.Generator;
using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.MessageCatalog;

namespace cubson.Generator.Project {
	/// <summary>
	/// コンソールからエラーメッセージを追加する
	/// </summary>
	public class BasicMessageGenerator : IProjectGenerator {
		
		/// <summary>
		/// XOOPS root passed to every LegacyMessageCollection.GetCollection call in Generate.
		/// </summary>
		private string mXoopsRootPath;
		/// <summary>
		/// Module directory name. Together with the root, it selects which module's catalogs are
		/// loaded and saved.
		/// </summary>
		private string mDirname;
		
		/// <summary>
		/// Only stores the two values. Nothing is read or written until Generate.
		/// </summary>
		public BasicMessageGenerator(string xoopsRootPath, string dirname) {
			mXoopsRootPath = xoopsRootPath;
			mDirname = dirname;
		}
		
		/// <summary>
		/// Empty, because this generator writes into message catalogs located through
		/// mXoopsRootPath and mDirname, not into a subdirectory of its own.
		/// </summary>
		public string GetDirectory() {
			return "";
		}
		/// <summary>
		/// Loads three catalogs in turn (Main, Modinfo, Admin), adds messages to the first two, and
		/// saves each one before the next is loaded. Each message is keyed by a group and a name
		/// and gets one text per language key: english, ja_utf8 and japanese. The two Japanese keys
		/// carry the same text in every entry here.
		/// </summary>
		public void Generate(string basePath, Logger logger) {
			// Declared up front and assigned only as each catalog is loaded.
			LegacyMessageCollection validation = null;
			LegacyMessageCollection install    = null;
			LegacyMessageCollection message    = null;
			
			// The INVISIBLE_ERROR mode stays pushed over all three GetCollection calls and the
			// first two saves. PopMode runs before the Admin save, so that save logs in whatever
			// mode was active when Generate began.
			logger.PushMode(LoggerMode.INVISIBLE_ERROR);
			// Main catalog of the module. The validation errors and the delete confirmation go
			// here.
			validation = LegacyMessageCollection.GetCollection(mXoopsRootPath, mDirname, LegacyMessageCollection.CatalogType.Main, logger);

			///////////////////////
			/// エラーメッセージ
			///////////////////////
			Message error_message_required = validation.AddMessage("error", "REQUIRED");                    
			// REQUIRED has one placeholder, so a caller passing Title gets 'Title is required.' in
			// english.
			error_message_required.AddTranslation("english",  "{0} is required.");
			error_message_required.AddTranslation("ja_utf8",  "{0}は必ず入力して下さい");
			error_message_required.AddTranslation("japanese", "{0}は必ず入力して下さい");

			Message error_message_minlength = validation.AddMessage("error", "MINLENGTH");
			// MINLENGTH takes two arguments. With Title and 8, the english text reads 'Input Title
			// with 8 or more characters.'
			error_message_minlength.AddTranslation("english",  "Input {0} with {1} or more characters.");
			error_message_minlength.AddTranslation("ja_utf8",  "{0}は半角{1}文字以上にして下さい");
			error_message_minlength.AddTranslation("japanese", "{0}は半角{1}文字以上にして下さい");

			Message error_message_maxlength = validation.AddMessage("error", "MAXLENGTH");
			// Uses the same two-argument order as MINLENGTH. Both Japanese texts speak of
			// half-width characters.
			error_message_maxlength.AddTranslation("english",  "Input {0} with {1} or less characters.");
			error_message_maxlength.AddTranslation("ja_utf8",  "{0}は半角{1}文字以内で入力して下さい");
			error_message_maxlength.AddTranslation("japanese", "{0}は半角{1}文字以内で入力して下さい");

			Message error_message_extension = validation.AddMessage("error", "EXTENSION");                  
			// EXTENSION and DBUPDATE_FAILED are the two errors in this group without a
			// placeholder.
			error_message_extension.AddTranslation("english",  "Uploaded file's extension does not match any entry in the allowed list.");
			error_message_extension.AddTranslation("ja_utf8",  "アップロードされたファイルは許可された拡張子と一致しません");
			error_message_extension.AddTranslation("japanese", "アップロードされたファイルは許可された拡張子と一致しません");

			Message error_message_intrange = validation.AddMessage("error", "INTRANGE");                    
			// INTRANGE and OBJECTEXIST below have identical texts in all three languages, so the
			// shown text does not tell them apart.
			error_message_intrange.AddTranslation("english",  "Incorrect input on {0}.");
			error_message_intrange.AddTranslation("ja_utf8",  "{0}の入力値が不正です");
			error_message_intrange.AddTranslation("japanese", "{0}の入力値が不正です");

			Message error_message_min = validation.AddMessage("error", "MIN");
			// MIN and MAX keep the {0}-then-{1} order of MINLENGTH and MAXLENGTH but speak of
			// numeric values. With Price and 0, the english MIN text reads 'Input Price with 0 or
			// more numeric value.'
			error_message_min.AddTranslation("english",  "Input {0} with {1} or more numeric value.");
			error_message_min.AddTranslation("ja_utf8",  "{0}は{1}以上の数値を指定して下さい");
			error_message_min.AddTranslation("japanese", "{0}は{1}以上の数値を指定して下さい");

			Message error_message_max = validation.AddMessage("error", "MAX");
			error_message_max.AddTranslation("english",  "Input {0} with {1} or less numeric value.");
			error_message_max.AddTranslation("ja_utf8",  "{0}は{1}以下の数値を指定して下さい");
			error_message_max.AddTranslation("japanese", "{0}は{1}以下の数値を指定して下さい");

			Message error_message_objectexist = validation.AddMessage("error", "OBJECTEXIST");               
			error_message_objectexist.AddTranslation("english",  "Incorrect input on {0}.");
			error_message_objectexist.AddTranslation("ja_utf8",  "{0}の入力値が不正です");
			error_message_objectexist.AddTranslation("japanese", "{0}の入力値が不正です");

			Message error_message_updatefailed = validation.AddMessage("error", "DBUPDATE_FAILED");        
			// No placeholder, so the same text appears whatever update failed.
			error_message_updatefailed.AddTranslation("english",  "Failed updating database.");
			error_message_updatefailed.AddTranslation("ja_utf8",  "データベースの更新に失敗しました");
			error_message_updatefailed.AddTranslation("japanese", "データベースの更新に失敗しました");

			Message error_message_email = validation.AddMessage("error", "EMAIL");                          
			// One placeholder. Passing abc gives 'abc is an incorrect email address.'
			error_message_email.AddTranslation("english",  "{0} is an incorrect email address.");
			error_message_email.AddTranslation("ja_utf8",  "{0}は不正なメールアドレスです");
			error_message_email.AddTranslation("japanese", "{0}は不正なメールアドレスです");

			///////////////////////
			/// メッセージ
			///////////////////////
			Message message_confirm_delete = validation.AddMessage("message", "CONFIRM_DELETE");              
			// The only entry in the 'message' group of this catalog, saved together with the
			// errors above.
			message_confirm_delete.AddTranslation("english", "Are you sure to delete?");
			message_confirm_delete.AddTranslation("ja_utf8", "以下のデータを本当に削除しますか？");
			message_confirm_delete.AddTranslation("japanese","以下のデータを本当に削除しますか？");

			// Main is saved before Modinfo is loaded, so anything this save logs comes ahead of
			// anything from the install catalog.
			validation.Save(logger);

			// Modinfo catalog. Every entry from here to install.Save is in the 'install' group.
			install = LegacyMessageCollection.GetCollection(mXoopsRootPath, mDirname, LegacyMessageCollection.CatalogType.Modinfo, logger);
			
			///////////////////////
			/// インストール時のエラー
			///////////////////////
			Message error_message_module_installed = install.AddMessage("install", "ERROR_MODULE_NOT_INSTALLED");                    
			// ERROR_MODULE_NOT_INSTALLED has no placeholder, unlike ERROR_MODULE_INSTALLED further
			// down, which takes {0}.
			error_message_module_installed.AddTranslation("english",  "Module not installed.");
			error_message_module_installed.AddTranslation("ja_utf8",  "もじゅーるのいんすとーるができませんでした。");
			error_message_module_installed.AddTranslation("japanese", "もじゅーるのいんすとーるができませんでした。");
			
			Message error_message_perm_admin_set = install.AddMessage("install", "ERROR_PERM_ADMIN_SET");                    
			// ERROR_PERM_ADMIN_SET and ERROR_PERM_READ_SET take no arguments, while the block
			// permission errors later take the block in {0}.
			error_message_perm_admin_set.AddTranslation("english",  "Module admin permission could not set.");
			error_message_perm_admin_set.AddTranslation("ja_utf8",  "もじゅーるの管理権限を付加できませんでした。");
			error_message_perm_admin_set.AddTranslation("japanese", "もじゅーるの管理権限を付加できませんでした。");

			Message error_message_perm_read_set = install.AddMessage("install", "ERROR_PERM_READ_SET");                    
			error_message_perm_read_set.AddTranslation("english",  "Module read permission could not set.");
			error_message_perm_read_set.AddTranslation("ja_utf8",  "もじゅーるのあくせす権限を付加できませんでした。");
			error_message_perm_read_set.AddTranslation("japanese", "もじゅーるのあくせす権限を付加できませんでした。");

			Message message_module_installed = install.AddMessage("install", "MSG_MODULE_INSTALLED");                    
			// Pairs with ERROR_MODULE_INSTALLED below. Both put the module in {0}, so they can be
			// formatted with the same argument.
			message_module_installed.AddTranslation("english",  "Module '{0}' has installed.");
			message_module_installed.AddTranslation("ja_utf8",  "もじゅーる『{0}』をいんすとーるしました。");
			message_module_installed.AddTranslation("japanese", "もじゅーる『{0}』をいんすとーるしました。");

			// This second message reuses the variable under its own key.
			error_message_module_installed = install.AddMessage("install", "ERROR_MODULE_INSTALLED");                    
			error_message_module_installed.AddTranslation("english",  "Module '{0}' could not installed.");
			error_message_module_installed.AddTranslation("ja_utf8",  "もじゅーる『{0}』のいんすとーるができませんでした。");
			error_message_module_installed.AddTranslation("japanese", "もじゅーる『{0}』のいんすとーるができませんでした。");

			Message error_message_sql_file_not_Found = install.AddMessage("install", "ERROR_SQL_FILE_NOT_FOUND");                    
			// The Japanese texts wrap {0} in 『』 where the english text uses single quotes. The
			// placeholder itself is the same in all three.
			error_message_sql_file_not_Found.AddTranslation("english",  "SQL file '{0}' is not found.");
			error_message_sql_file_not_Found.AddTranslation("ja_utf8",  "SQLふぁいる『{0}』が見つかりませんでした。");
			error_message_sql_file_not_Found.AddTranslation("japanese", "SQLふぁいる『{0}』が見つかりませんでした。");

			Message message_db_setup_finished = install.AddMessage("install", "MSG_DB_SETUP_FINISHED");                    
			// No placeholder in any language.
			message_db_setup_finished.AddTranslation("english",  "Database setup is finished.");
			message_db_setup_finished.AddTranslation("ja_utf8",  "でーたべーすのせっとあっぷが完了しました。");
			message_db_setup_finished.AddTranslation("japanese", "でーたべーすのせっとあっぷが完了しました。");

			Message message_sql_success = install.AddMessage("install", "MSG_SQL_SUCCESS");                    
			// MSG_SQL_SUCCESS and MSG_SQL_ERROR use the english wording for all three language
			// keys, so only {0} changes between calls.
			message_sql_success.AddTranslation("english",  "SQL success : {0}");
			message_sql_success.AddTranslation("ja_utf8",  "SQL success : {0}");
			message_sql_success.AddTranslation("japanese", "SQL success : {0}");

			Message message_sql_error = install.AddMessage("install", "MSG_SQL_ERROR");                    
			message_sql_error.AddTranslation("english",  "SQL error : {0}");
			message_sql_error.AddTranslation("ja_utf8",  "SQL error : {0}");
			message_sql_error.AddTranslation("japanese", "SQL error : {0}");

			Message message_tpl_installed = install.AddMessage("install", "MSG_TPL_INSTALLED");                    
			// Template entries come as MSG_TPL_INSTALLED for success plus ERROR_TPL_INSTALLED and
			// ERROR_TPL_UNINSTALLED for the two failures, each with the template in {0}.
			message_tpl_installed.AddTranslation("english",  "Template '{0}' is installed.");
			message_tpl_installed.AddTranslation("ja_utf8",  "てんぷれ『{0}』をいんすとーるしました。");
			message_tpl_installed.AddTranslation("japanese", "てんぷれ『{0}』をいんすとーるしました。");

			Message error_message_tpl_installed = install.AddMessage("install", "ERROR_TPL_INSTALLED");                    
			error_message_tpl_installed.AddTranslation("english",  "Template '{0}' could not installed.");
			error_message_tpl_installed.AddTranslation("ja_utf8",  "てんぷれ『{0}』のいんすとーるができませんでした。");
			error_message_tpl_installed.AddTranslation("japanese", "てんぷれ『{0}』のいんすとーるができませんでした。");

			Message error_message_tpl_uninstalled = install.AddMessage("install", "ERROR_TPL_UNINSTALLED");                    
			error_message_tpl_uninstalled.AddTranslation("english",  "Template '{0}' could not uninstalled.");
			error_message_tpl_uninstalled.AddTranslation("ja_utf8",  "てんぷれ『{0}』のあんいんすとーるができませんでした。");
			error_message_tpl_uninstalled.AddTranslation("japanese", "てんぷれ『{0}』のあんいんすとーるができませんでした。");

			Message message_block_installed = install.AddMessage("install", "MSG_BLOCK_INSTALLED");                    
			// Block entries follow a MSG_/ERROR_ pattern for install, update and uninstall, each
			// taking the block in {0}.
			message_block_installed.AddTranslation("english",  "Block '{0}' is installed.");
			message_block_installed.AddTranslation("ja_utf8",  "ぶろっく『{0}』をいんすとーるしました。");
			message_block_installed.AddTranslation("japanese", "ぶろっく『{0}』をいんすとーるしました。");

			Message error_message_block_could_not_link = install.AddMessage("install", "ERROR_BLOCK_COULD_NOT_LINK");                    
			error_message_block_could_not_link.AddTranslation("english",  "Block '{0}' could not link to module.");
			error_message_block_could_not_link.AddTranslation("ja_utf8",  "ぶろっく『{0}』をもじゅーると関連付けできませんでした。");
			error_message_block_could_not_link.AddTranslation("japanese", "ぶろっく『{0}』をもじゅーると関連付けできませんでした。");

			Message error_message_perm_could_not_set = install.AddMessage("install", "ERROR_PERM_COULD_NOT_SET");                    
			// ERROR_PERM_COULD_NOT_SET and ERROR_BLOCK_PERM_SET below carry identical texts in
			// every language, so either key produces the same output.
			error_message_perm_could_not_set.AddTranslation("english",  "Block permission of '{0}' could not set.");
			error_message_perm_could_not_set.AddTranslation("ja_utf8",  "ぶろっく『{0}』に権限を付加できませんでした。");
			error_message_perm_could_not_set.AddTranslation("japanese", "ぶろっく『{0}』に権限を付加できませんでした。");

			Message error_message_block_perm_set = install.AddMessage("install", "ERROR_BLOCK_PERM_SET");                    
			error_message_block_perm_set.AddTranslation("english",  "Block permission of '{0}' could not set.");
			error_message_block_perm_set.AddTranslation("ja_utf8",  "ぶろっく『{0}』に権限を付加できませんでした。");
			error_message_block_perm_set.AddTranslation("japanese", "ぶろっく『{0}』に権限を付加できませんでした。");

			Message message_block_tpl_installed = install.AddMessage("install", "MSG_BLOCK_TPL_INSTALLED");                    
			// Block template success and failure for install. The uninstall success is
			// MSG_BLOCK_TPL_UNINSTALLED and the deletion failure is ERROR_BLOCK_TPL_DELETED, both
			// further down.
			message_block_tpl_installed.AddTranslation("english",  "Block template '{0}' is installed.");
			message_block_tpl_installed.AddTranslation("ja_utf8",  "ぶろっくてんぷれ『{0}』をいんすとーるしました。");
			message_block_tpl_installed.AddTranslation("japanese", "ぶろっくてんぷれ『{0}』をいんすとーるしました。");

			Message error_message_block_tpl_installed = install.AddMessage("install", "ERROR_BLOCK_TPL_INSTALLED");                    
			error_message_block_tpl_installed.AddTranslation("english",  "Block template '{0}' could not installed.");
			error_message_block_tpl_installed.AddTranslation("ja_utf8",  "ぶろっくてんぷれ『{0}』がいんすとーるできませんでした。");
			error_message_block_tpl_installed.AddTranslation("japanese", "ぶろっくてんぷれ『{0}』がいんすとーるできませんでした。");

			Message message_block_uninstalled = install.AddMessage("install", "MSG_BLOCK_UNINSTALLED");                    
			message_block_uninstalled.AddTranslation("english",  "Block '{0}' is uninstalled.");
			message_block_uninstalled.AddTranslation("ja_utf8",  "ぶろっく『{0}』をあんいんすとーるしました。");
			message_block_uninstalled.AddTranslation("japanese", "ぶろっく『{0}』をあんいんすとーるしました。");

			Message error_message_block_uninstalled = install.AddMessage("install", "ERROR_BLOCK_UNINSTALLED");                    
			error_message_block_uninstalled.AddTranslation("english",  "Block '{0}' could not uninstalled.");
			error_message_block_uninstalled.AddTranslation("ja_utf8",  "ぶろっく『{0}』があんいんすとーるできませんでした。");
			error_message_block_uninstalled.AddTranslation("japanese", "ぶろっく『{0}』があんいんすとーるできませんでした。");

			Message error_message_block_perm_delete = install.AddMessage("install", "ERROR_BLOCK_PERM_DELETE");                    
			// Only the failure for deleting a block permission is defined in this catalog, with no
			// matching MSG_ entry.
			error_message_block_perm_delete.AddTranslation("english",  "Block permission of '{0}' could not deleted.");
			error_message_block_perm_delete.AddTranslation("ja_utf8",  "ぶろっく『{0}』の権限を削除できませんでした。");
			error_message_block_perm_delete.AddTranslation("japanese", "ぶろっく『{0}』の権限を削除できませんでした。");

			Message message_block_updated = install.AddMessage("install", "MSG_BLOCK_UPDATED");                    
			message_block_updated.AddTranslation("english",  "Block '{0}' is updated.");
			message_block_updated.AddTranslation("ja_utf8",  "ぶろっく『{0}』をあっぷでーとしました。");
			message_block_updated.AddTranslation("japanese", "ぶろっく『{0}』をあっぷでーとしました。");

			Message error_message_block_updated = install.AddMessage("install", "ERROR_BLOCK_UPDATED");                    
			error_message_block_updated.AddTranslation("english",  "Block '{0}' could not updated.");
			error_message_block_updated.AddTranslation("ja_utf8",  "ぶろっく『{0}』があっぷでーとできませんでした。");
			error_message_block_updated.AddTranslation("japanese", "ぶろっく『{0}』があっぷでーとできませんでした。");

			Message error_message_block_installed = install.AddMessage("install", "ERROR_BLOCK_INSTALLED");                    
			// ERROR_BLOCK_INSTALLED is defined apart from MSG_BLOCK_INSTALLED but takes the same
			// single argument.
			error_message_block_installed.AddTranslation("english",  "Block '{0}' could not installed.");
			error_message_block_installed.AddTranslation("ja_utf8",  "ぶろっく『{0}』がいんすとーるできませんでした。");
			error_message_block_installed.AddTranslation("japanese", "ぶろっく『{0}』がいんすとーるできませんでした。");

			Message message_block_tpl_uninstalled = install.AddMessage("install", "MSG_BLOCK_TPL_UNINSTALLED");                    
			message_block_tpl_uninstalled.AddTranslation("english",  "Block template '{0}' is uninstalled.");
			message_block_tpl_uninstalled.AddTranslation("ja_utf8",  "ぶろっくてんぷれ『{0}』をあんいんすとーるしました。");
			message_block_tpl_uninstalled.AddTranslation("japanese", "ぶろっくてんぷれ『{0}』をあんいんすとーるしました。");
			
			Message message_config_added = install.AddMessage("install", "MSG_CONFIG_ADDED");                    
			// Config entries cover add, delete and update, each as a MSG_/ERROR_ pair with the
			// config in {0}. ERROR_CONFIG_NOT_FOUND after them takes no argument.
			message_config_added.AddTranslation("english",  "Config '{0}' is added.");
			message_config_added.AddTranslation("ja_utf8",  "一般設定『{0}』を追加しました。");
			message_config_added.AddTranslation("japanese", "一般設定『{0}』を追加しました。");

			Message error_message_config_added = install.AddMessage("install", "ERROR_CONFIG_ADDED");                    
			error_message_config_added.AddTranslation("english",  "Config '{0}' could not added.");
			error_message_config_added.AddTranslation("ja_utf8",  "一般設定『{0}』が追加できませんでした。");
			error_message_config_added.AddTranslation("japanese", "一般設定『{0}』が追加できませんでした。");

			Message message_config_deleted = install.AddMessage("install", "MSG_CONFIG_DELETED");                    
			message_config_deleted.AddTranslation("english",  "Config '{0}' is deleted.");
			message_config_deleted.AddTranslation("ja_utf8",  "一般設定『{0}』を削除しました。");
			message_config_deleted.AddTranslation("japanese", "一般設定『{0}』を削除しました。");

			Message error_message_config_deleted = install.AddMessage("install", "ERROR_CONFIG_DELETED");                    
			error_message_config_deleted.AddTranslation("english",  "Config '{0}' could not deleted.");
			error_message_config_deleted.AddTranslation("ja_utf8",  "一般設定『{0}』が削除できませんでした。");
			error_message_config_deleted.AddTranslation("japanese", "一般設定『{0}』が削除できませんでした。");

			Message message_config_updated = install.AddMessage("install", "MSG_CONFIG_UPDATED");                    
			message_config_updated.AddTranslation("english",  "Config '{0}' is updated.");
			message_config_updated.AddTranslation("ja_utf8",  "一般設定『{0}』をあっぷでーとしました。");
			message_config_updated.AddTranslation("japanese", "一般設定『{0}』をあっぷでーとしました。");

			Message error_message_config_updated = install.AddMessage("install", "ERROR_CONFIG_UPDATED");                    
			error_message_config_updated.AddTranslation("english",  "Config '{0}' could not updated.");
			error_message_config_updated.AddTranslation("ja_utf8",  "一般設定『{0}』があっぷでーとできませんでした。");
			error_message_config_updated.AddTranslation("japanese", "一般設定『{0}』があっぷでーとできませんでした。");

			Message error_message_config_not_found = install.AddMessage("install", "ERROR_CONFIG_NOT_FOUND");                    
			error_message_config_not_found.AddTranslation("english",  "Config is not found.");
			error_message_config_not_found.AddTranslation("ja_utf8",  "一般設定が見つかりません。");
			error_message_config_not_found.AddTranslation("japanese", "一般設定が見つかりません。");
			
			Message message_module_information_deleted = install.AddMessage("install", "MSG_MODULE_INFORMATION_DELETED");                    
			// Neither the success nor the failure text for module information has a placeholder.
			message_module_information_deleted.AddTranslation("english",  "Module information is deleted.");
			message_module_information_deleted.AddTranslation("ja_utf8",  "もじゅーる情報を削除しました。");
			message_module_information_deleted.AddTranslation("japanese", "もじゅーる情報を削除しました。");

			Message error_message_module_information_deleted = install.AddMessage("install", "ERROR_MODULE_INFORMATION_DELETED");                    
			error_message_module_information_deleted.AddTranslation("english",  "Module information could not deleted.");
			error_message_module_information_deleted.AddTranslation("ja_utf8",  "もじゅーる情報が削除できませんでした。");
			error_message_module_information_deleted.AddTranslation("japanese", "もじゅーる情報が削除できませんでした。");

			Message message_table_doropped = install.AddMessage("install", "MSG_TABLE_DOROPPED");                    
			// Both table messages take the table in {0}.
			message_table_doropped.AddTranslation("english",  "Table '{0}' is doropped.");
			message_table_doropped.AddTranslation("ja_utf8",  "てーぶる『{0}』を削除しました。");
			message_table_doropped.AddTranslation("japanese", "てーぶる『{0}』を削除しました。");

			Message error_message_table_doropped = install.AddMessage("install", "ERROR_TABLE_DOROPPED");                    
			error_message_table_doropped.AddTranslation("english",  "Table '{0}' could not doropped.");
			error_message_table_doropped.AddTranslation("ja_utf8",  "てーぶる『{0}』が削除できませんでした。");
			error_message_table_doropped.AddTranslation("japanese", "てーぶる『{0}』が削除できませんでした。");

			Message error_message_block_tpl_deleted = install.AddMessage("install", "ERROR_BLOCK_TPL_DELETED");                    
			// Unlike the other texts, this one embeds an HTML <br /> before {0}. Where the text is
			// shown as HTML, {0} starts on a new line.
			error_message_block_tpl_deleted.AddTranslation("english",  "Block template could not deleted.<br />{0}");
			error_message_block_tpl_deleted.AddTranslation("ja_utf8",  "ぶろっくてんぷれが削除できませんでした。<br />{0}");
			error_message_block_tpl_deleted.AddTranslation("japanese", "ぶろっくてんぷれが削除できませんでした。<br />{0}");

			Message message_module_uninstalled = install.AddMessage("install", "MSG_MODULE_UNINSTALLED");                    
			// Uninstall pair for the module, both naming it in {0}. The key string is what gets
			// stored, not the variable name.
			message_module_uninstalled.AddTranslation("english",  "Module '{0}' is uninstalled.");
			message_module_uninstalled.AddTranslation("ja_utf8",  "もじゅーる『{0}』をあんいんすとーるしました。");
			message_module_uninstalled.AddTranslation("japanese", "もじゅーる『{0}』をあんいんすとーるしました。");

			Message error_message_modulo_uninstalled = install.AddMessage("install", "ERROR_MODULE_UNINSTALLED");                    
			error_message_modulo_uninstalled.AddTranslation("english",  "Module '{0}' could not uninstalled.");
			error_message_modulo_uninstalled.AddTranslation("ja_utf8",  "もじゅーる『{0}』があんいんすとーるできませんでした。");
			error_message_modulo_uninstalled.AddTranslation("japanese", "もじゅーる『{0}』があんいんすとーるできませんでした。");

			Message message_update_started = install.AddMessage("install", "MSG_UPDATE_STARTED");                    
			// MSG_UPDATE_STARTED and MSG_UPDATE_FINISHED have no argument. MSG_MODULE_UPDATED and
			// ERROR_MODULE_UPDATED below put the module in {0}.
			message_update_started.AddTranslation("english",  "Module update started.");
			message_update_started.AddTranslation("ja_utf8",  "もじゅーるのあっぷでーとを開始します。");
			message_update_started.AddTranslation("japanese", "もじゅーるのあっぷでーとを開始します。");

			Message message_update_finished = install.AddMessage("install", "MSG_UPDATE_FINISHED");                    
			message_update_finished.AddTranslation("english",  "Module update is finished.");
			message_update_finished.AddTranslation("ja_utf8",  "もじゅーるのあっぷでーとが終了しました。");
			message_update_finished.AddTranslation("japanese", "もじゅーるのあっぷでーとが終了しました。");

			Message error_message_update_finished = install.AddMessage("install", "ERROR_UPDATE_FINISHED");                    
			// ERROR_UPDATE_FINISHED is the failure counterpart of MSG_UPDATE_FINISHED and also has
			// no argument.
			error_message_update_finished.AddTranslation("english",  "Module could not updated.");
			error_message_update_finished.AddTranslation("ja_utf8",  "もじゅーるのあっぷでーとに失敗しました。");
			error_message_update_finished.AddTranslation("japanese", "もじゅーるのあっぷでーとに失敗しました。");

			Message message_module_updated = install.AddMessage("install", "MSG_MODULE_UPDATED");                    
			message_module_updated.AddTranslation("english",  "Module '{0}' is updated.");
			message_module_updated.AddTranslation("ja_utf8",  "もじゅーる『{0}』をあっぷでーとしました。");
			message_module_updated.AddTranslation("japanese", "もじゅーる『{0}』をあっぷでーとしました。");

			Message error_message_module_updated = install.AddMessage("install", "ERROR_MODULE_UPDATED");
			error_message_module_updated.AddTranslation("english",  "Module '{0}' could not updated.");
			error_message_module_updated.AddTranslation("ja_utf8",  "もじゅーる『{0}』があっぷでーとできませんでした。");
			error_message_module_updated.AddTranslation("japanese", "もじゅーる『{0}』があっぷでーとできませんでした。");

			// Modinfo is saved while INVISIBLE_ERROR is still pushed, like the Main save above.
			install.Save(logger);

			// The Admin catalog is loaded and saved with no messages added to it here.
			message = LegacyMessageCollection.GetCollection(mXoopsRootPath, mDirname, LegacyMessageCollection.CatalogType.Admin, logger);
			// Matches the single PushMode at the start, so when no exception occurs the logger
			// leaves Generate in the mode it entered with.
			logger.PopMode();
			message.Save(logger);
		}
	}
}
