/*
 * Emits the PHP source of a model's view action in the same shape as the other action generators:
 * a require of the abstract view action, a class extending it, and methods for the id, the handler
 * and the success and error views. Success chooses the template and hands the object to the
 * renderer; error redirects to the list with a not-found message.
 */
using System;
using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.SourceTemplate;
using ZendeNo.ExtoolsD.Object;

namespace cubson.Generator.Action
{
	public class ViewActionGenerator : ParsingActionGenerator
	{
		public ViewActionGenerator(DatabaseDataModel model, string dirname, bool isAdmin) : base(model, dirname, isAdmin)
		{
		}

		protected override string GetSuffix ()
		{
			return "view";
		}

		protected override void GenerateFile(Logger logger)
		{
			mFile.AddRequireFile(mDirname.ToUpper() + "_TRUST_PATH", "/class/AbstractViewAction.class.php");

			// The class name is the prefix from GetClassPrefix plus ViewAction, so admin classes
			// start with Admin_.
			ClassTemplate classTemplate = new ClassTemplate( GetClassPrefix() + "ViewAction", XoopsUtils.Ucfirst(mDirname) + "_AbstractViewAction" );
			classTemplate.Namespace = mDirname;
			mFile.AddClass(classTemplate);

			MethodTemplate methodGetId = new MethodTemplate(classTemplate, AccessLevel.PRIVATE, false , "_getId", "");
			// Only the first primary key identifies the record; an empty key list throws.
			methodGetId.AppendCode("return $this->mRoot->mContext->mRequest->getRequest('" + mModel.PrimaryKeys[0] + "');");

			MethodTemplate methodGetHandler = new MethodTemplate(classTemplate, AccessLevel.PRIVATE, true, "_getHandler", paramVoid, ucfirst(mDirname) + "_" + ucfirst(mModel.Name) + "Handler");
			methodGetHandler.AppendCode("$handler =& $this->mAsset->getObject('handler', '{Name}');");
			methodGetHandler.AppendCode("return $handler;");

			MethodTemplate methodExecuteViewSuccess = new MethodTemplate(classTemplate, AccessLevel.PROTECTED, false, "executeViewSuccess", paramView, "void");
			// As with delete, admin pages use the bare {_name_}_view.html, and public pages prefix
			// it with the dirname at run time.
			methodExecuteViewSuccess.AppendCode("$render->setTemplateName(" + (IsAdmin ? "'" : "$this->mAsset->mDirname . '_") + "{_name_}_view.html');");
			methodExecuteViewSuccess.AppendCode("#cubson::lazy_load('{_name_}', $this->mObject);");
			methodExecuteViewSuccess.AppendCode("$render->setAttribute('object', $this->mObject);");

			MethodTemplate methodExecuteViewError = new MethodTemplate(classTemplate, AccessLevel.PROTECTED, false, "executeViewError", paramView, "void");
			// The missing-content message constant is used here, so the addlang call below
			// registers it.
			methodExecuteViewError.AppendCode("$this->mRoot->mController->executeRedirect('./index.php?action={Name}List', 1, _MD_{DIRNAME}_ERROR_CONTENT_IS_NOT_FOUND);");

			// Runs at generation time, once for every file generated.
			Cubson.Run("addlang error Content_is_not_found");
		}
	}
}
