/*
 * Emits the PHP source of a module's edit action for one model. GenerateFile adds a class that
 * extends the module's abstract edit action. It fills methods that read the id from the request,
 * fetch the handler and action form, choose the edit template, and route success, error and cancel
 * back to the model's list action. DoSuccess acts in admin mode only. It adds a menu entry for
 * creating a new item to xoops_version.php and runs addlang for the matching text entries.
 */
using System;
using ZendeNo.ExtoolsD.SourceTemplate;
using ZendeNo.ExtoolsD.Generator;
using ZendeNo.ExtoolsD.Object;

namespace cubson.Generator.Action
{
	/// <summary>
	/// EditActionGenerator の概要の説明です。
	/// </summary>
	public class EditActionGenerator : ParsingActionGenerator
	{
		/// <summary>
		/// Used only by DoSuccess to locate modules/&lt;dirname&gt;/xoops_version.php under this
		/// root.
		/// </summary>
		private string mXoopsRootPath;

		public EditActionGenerator( DatabaseDataModel model, string dirname, bool isAdmin, string xoopsRootPath) : base (model, dirname, isAdmin)
		{
			mXoopsRootPath = xoopsRootPath;
		}

		protected override string GetSuffix()
		{
			return "edit";
		}

		protected override void GenerateFile( ZendeNo.ExtoolsD.Logger logger )
		{
			// The parent class is the module's abstract edit action. For dirname news it is
			// News_AbstractEditAction, and the require line loads it relative to the
			// NEWS_TRUST_PATH constant.
			ClassTemplate classTemplate = new ClassTemplate( GetClassPrefix() + "EditAction" , ucfirst( mDirname)+ "_AbstractEditAction" );
			classTemplate.Namespace = mDirname;
			classTemplate.AddRequireFile( mDirname.ToUpper() + "_TRUST_PATH" , "/class/AbstractEditAction.class.php" );
			mFile.AddClass( classTemplate );

			MethodTemplate methodTemplate;

			methodTemplate = new MethodTemplate( classTemplate , AccessLevel.PRIVATE , false , "_getId" , paramVoid , "int" );
			// The request key is the first primary key as the templates send it, so a model with a
			// composite key is fetched by its first column only.
			methodTemplate.AppendCode( "return $this->mRoot->mContext->mRequest->getRequest('" + mModel.PrimaryKeys[0] + "');" );

			// The return type is built the same way. Dirname news and model entry give
			// News_EntryHandler. {Name} stays as a placeholder in the emitted text.
			methodTemplate = new MethodTemplate( classTemplate , AccessLevel.PRIVATE , true , "_getHandler" , paramVoid , ucfirst( mDirname ) + "_" + ucfirst( mModel.Name)+ "Handler" );
			methodTemplate.AppendCode( "$handler =& $this->mAsset->getObject('handler', '{Name}');" );
			methodTemplate.AppendCode( "return $handler;" );

			methodTemplate = new MethodTemplate( classTemplate , AccessLevel.PRIVATE , false , "_setupActionForm" , paramVoid , "void" );
			// The form is requested with the admin flag written as a PHP literal plus the 'edit'
			// mode, and prepared before use.
			methodTemplate.AppendCode( "$this->mActionForm =& $this->mAsset->getObject('form', '{Name}'," + (IsAdmin ? "true" : "false") +",'edit');" );
			methodTemplate.AppendCode( "$this->mActionForm->prepare();" );

			methodTemplate = new MethodTemplate( classTemplate , AccessLevel.PROTECTED , false , "executeViewInput" , paramView , "void" );
			// An admin template is named {_name_}_edit.html as is. A public one is prefixed at PHP
			// run time with $this->mAsset->mDirname and an underscore.
			methodTemplate.AppendCode( "$render->setTemplateName(" + (IsAdmin ? "'" : "$this->mAsset->mDirname . '_") +  "{_name_}"+ "_edit.html');");
			methodTemplate.AppendCode( "$render->setAttribute('actionForm', $this->mActionForm);" );
			methodTemplate.AppendCode( "#cubson::lazy_load('{name}', $this->mObject);");
			methodTemplate.AppendCode( "$render->setAttribute('object', $this->mObject);" );


			// Each many-to-one property adds a blank line and one entity_assign line naming its
			// entity, so a model with two such properties gets two of these lines.
			foreach ( Property prop in mModel.Properties)
			{
				if ( prop.Type == PropertyType.MANY_TO_ONE )
				{
					methodTemplate.AppendBreak();
					methodTemplate.AppendCode( "#cubson::entity_assign('"+ prop.EntityName+ "')" );
				}
			}

			methodTemplate = new MethodTemplate( classTemplate , AccessLevel.PROTECTED , false , "executeViewSuccess" , paramView , "void" );
			methodTemplate.AppendCode( "$this->mRoot->mController->executeForward('./index.php?action={Name}List');" );

			methodTemplate = new MethodTemplate( classTemplate , AccessLevel.PROTECTED , false , "executeViewError" , paramView , "void" );
			// Only the error path redirects with a message, the DB-update-failed constant. Success
			// and cancel forward to the same list action without one.
			methodTemplate.AppendCode( "$this->mRoot->mController->executeRedirect('./index.php?action={Name}List', 1, _MD_{DIRNAME}_ERROR_DBUPDATE_FAILED);" );

			methodTemplate = new MethodTemplate( classTemplate , AccessLevel.PROTECTED , false , "executeViewCancel" , paramView , "void" );
			methodTemplate.AppendCode( "$this->mRoot->mController->executeForward('./index.php?action={Name}List');" );

		}

		protected override void DoSuccess(ZendeNo.ExtoolsD.Logger logger)
		{
			if ( IsAdmin )
			{
				// If Load fails, nothing is saved and no addlang runs.
				string path = mXoopsRootPath + "/modules/"+ mDirname+ "/xoops_version.php";

				cubson.XoopsVersion.XoopsVersionManager xversion = new cubson.XoopsVersion.XoopsVersionManager();
				if ( xversion.Load( path ) )
				{
					cubson.XoopsVersion.AdminMenu adminMenu = xversion.CreateAdminMenu();
					// For dirname news and model entry, this gives title
					// _MI_NEWS_LANG_ADD_A_NEW_ENTRY, link 'admin/index.php?action=EntryEdit' with
					// its quotes kept as a PHP string, and keywords _MI_NEWS_KEYWORD_ENTRY_CREATE.
					adminMenu.Title = "_MI_" +mDirname.ToUpper()+ "_LANG_ADD_A_NEW_"+ mModel.Name.ToUpper();
					adminMenu.Link = "'admin/index.php?action="+ ucfirst( mModel.Name)+ "Edit'";
					adminMenu.Keywords = "_MI_"+ mDirname.ToUpper() + "_KEYWORD_" + mModel.Name.ToUpper() + "_CREATE";
					xversion.AppendAdminMenu( adminMenu );

					xversion.Save( path );

					// Both runs pass -i and name entries after the constants set above, such as
					// Add_a_new_entry and Entry_create for model entry.
					Cubson.Run("addlang -i lang Add_a_new_"+ mModel.Name.ToLower() );
					Cubson.Run("addlang -i keyword "+ ucfirst(mModel.Name)+"_create");
				}
			}
		}


	}
}
