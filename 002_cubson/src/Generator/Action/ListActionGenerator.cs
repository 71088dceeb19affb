/*
 * Generates the PHP list action class for one data model, extending the module's
 * AbstractListAction. GenerateFile adds _getHandler and _getFilterForm, which fetch the handler
 * and filter form from the asset. It also adds _getBaseUrl, and executeViewIndex, which sets the
 * list template and passes the objects and page navigation to the render. Placeholders such as
 * {Name} stay in the code text. DoSuccess runs afterwards and, for admin lists only, adds an admin
 * menu entry to xoops_version.php and registers its modinfo constants through addlang.
 */
using System;
using System.Collections.Generic;
using ZendeNo.ExtoolsD.Object;
using ZendeNo.ExtoolsD.SourceTemplate;
using cubson.XoopsVersion;
using ZendeNo.ExtoolsD;

namespace cubson.Generator.Action
{
	/// <summary>
	/// データオブジェクトのアクションクラス(List)を生成するクラスです
	/// </summary>
	class ListActionGenerator : ParsingActionGenerator
	{
		/// <summary>
		/// This field is used only by DoSuccess, to locate xoops_version.php.
		/// </summary>
		private string mXoopsRootPath;

		#region Construct & Destruct

		/// <summary>
		/// ModelのListアクションのGeneratorです
		/// </summary>
		public ListActionGenerator(DatabaseDataModel model, string dirname,
			bool isAdmin, string xoopsRootPath)
			: base(model, dirname, isAdmin )
		{ mXoopsRootPath = xoopsRootPath; }

		#endregion

		protected override string GetSuffix() { return "list"; }

		protected override void GenerateFile( ZendeNo.ExtoolsD.Logger logger)
		{
			mFile.AddRequireFile(mDirname.ToUpper() + "_TRUST_PATH",
				"/class/AbstractListAction.class.php");

			// クラスの定義
			ClassTemplate clazz = new ClassTemplate(GetClassPrefix() + "ListAction",
				ucfirst(mDirname) + "_AbstractListAction");
			clazz.Namespace = mDirname;
			mFile.AddClass(clazz);

			// _getHandler メソッド
			MethodTemplate getHandler;
			getHandler = new MethodTemplate(clazz, AccessLevel.PROTECTED, true, "_getHandler",
				paramVoid, ucfirst( mDirname )+"_"+ucfirst(mModel.Name ) + "Handler");

			getHandler.AppendCode("$handler =& $this->mAsset->getObject('handler', '{Name}');");
			getHandler.AppendCode("return $handler;");

			// _getFilterForm メソッド
			MethodTemplate getFilterForm;
			string filterFormClass=ucfirst( mDirname );
			// Admin lists insert _Admin between the dirname part and the model part of the
			// filter-form class name.
			if( IsAdmin ){ filterFormClass+= "_Admin"; }
			filterFormClass += "_" + ucfirst(mModel.Name) + "FilterForm";
			getFilterForm = new MethodTemplate(clazz, AccessLevel.PROTECTED,
				true, "_getFilterForm", paramVoid, filterFormClass );

			// The third getObject argument passes the same admin flag, written as PHP true or
			// false.
			getFilterForm.AppendCode("$filter =& $this->mAsset->getObject('filter', '{Name}',"
									 + ((IsAdmin) ? "true" : "false") + ");");
			getFilterForm.AppendCode("$filter->prepare($this->_getPageNavi(), $this->_getHandler());");
			getFilterForm.AppendCode("return $filter;");

			// _getBaseUrl メソッド
			MethodTemplate getBaseUrl;
			getBaseUrl = new MethodTemplate(clazz, AccessLevel.PROTECTED, false, "_getBaseUrl",
				paramVoid, "string");
			getBaseUrl.AppendCode("return './index.php?action={Name}List';");


			// executeViewIndex メソッド
			MethodTemplate executeViewIndex;
			executeViewIndex = new MethodTemplate(clazz, AccessLevel.PUBLIC, false,
				"executeViewIndex", paramView, "void");

			// Admin templates are named {_name_}_list.html, while public ones get the module
			// dirname as a prefix at runtime.
			executeViewIndex.AppendCode("$render->setTemplateName("
					+ ((IsAdmin) ? "'" : "$this->mAsset->mDirname . '_")
					+ "{_name_}_list.html');");

			executeViewIndex.AppendCode("#cubson::lazy_load_array('{name}', $this->mObjects);");
			executeViewIndex.AppendCode("$render->setAttribute('objects', $this->mObjects);");
			executeViewIndex.AppendCode("$render->setAttribute('pageNavi', $this->mFilter->mNavi);");
		}

		//処理が完了したあとの追加処理(xoops_version.phpなど)
		protected override void DoSuccess( ZendeNo.ExtoolsD.Logger logger)
		{
			// 管理ページであるなら管理メニューを作る
			if (this.IsAdmin)
			{
				string path = mXoopsRootPath + "/modules/" + mDirname + "/xoops_version.php";
				XoopsVersionManager xoopsVersion = new XoopsVersionManager();

				// If xoops_version.php fails to load, nothing is changed, and no language
				// constants are added either.
				if (xoopsVersion.Load(path))
				{
					AdminMenu adminMenu = xoopsVersion.CreateAdminMenu();
					// For dirname foo and model Bar, the title is _MI_FOO_LANG_BAR_LIST and the
					// keywords are _MI_FOO_KEYWORD_BAR_LIST.
					adminMenu.Title = "_MI_" + mDirname.ToUpper() + "_LANG_" + mModel.Name.ToUpper() + "_LIST";
					adminMenu.Link = "'admin/index.php?action=" + ucfirst(mModel.Name) + "List'";
					adminMenu.Keywords = "_MI_" + mDirname.ToUpper() + "_KEYWORD_" + mModel.Name.ToUpper() + "_LIST";

					xoopsVersion.AppendAdminMenu(adminMenu);
					xoopsVersion.Save(path);

					// The -i switch selects the modinfo catalog, which matches the _MI_ names
					// above; the lang and keyword types match the LANG and KEYWORD parts.
					Cubson.Run( @"addlang -i lang " + ucfirst( mModel.Name ) + @"_list" );
					Cubson.Run( @"addlang -i keyword " + ucfirst(mModel.Name) + @"_list" );
				}
			}
		}
	}
}
