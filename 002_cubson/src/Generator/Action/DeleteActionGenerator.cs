/*
 * Emits the PHP source of a model's delete action: a require of the module's abstract delete
 * action, a class extending it, and methods that read the id, fetch the model handler, set up the
 * delete form and pick the template or redirect for each view outcome. Placeholders such as {Name}
 * and {DIRNAME} stay in the emitted code and are replaced by the base class's Filter when the file
 * is rendered.
 */
using System;
using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.SourceTemplate;
using ZendeNo.ExtoolsD.Object;

namespace cubson.Generator.Action
{
	internal class DeleteActionGenerator : ParsingActionGenerator
	{
		public DeleteActionGenerator(DatabaseDataModel model, string dirname, bool isAdmin) : base(model, dirname, isAdmin)
		{
		}

		protected override string GetSuffix ()
		{
			return "delete";
		}

		protected override void GenerateFile(Logger logger)
		{
			// The require path is relative to a constant named from the upper-cased dirname; for
			// example, dirname "news" gives NEWS_TRUST_PATH.
			mFile.AddRequireFile(mDirname.ToUpper() + "_TRUST_PATH", "/class/AbstractDeleteAction.class.php");

			ClassTemplate classTemplate = new ClassTemplate( this.GetClassPrefix() + "DeleteAction", ucfirst(mDirname) + "_AbstractDeleteAction" );
			classTemplate.Namespace = mDirname;
			mFile.AddClass(classTemplate);

			MethodTemplate methodGetId = new MethodTemplate(classTemplate, AccessLevel.PRIVATE, false , "_getId", paramVoid, "int");
			// Only the first primary key is read from the request; a model without primary keys
			// throws here, and compound keys are not passed on.
			methodGetId.AppendCode("return $this->mRoot->mContext->mRequest->getRequest('" + mModel.PrimaryKeys[0] + "');");

			MethodTemplate methodGetHandler = new MethodTemplate(classTemplate, AccessLevel.PRIVATE, true, "_getHandler", paramVoid, ucfirst(mDirname) + "_" + ucfirst(mModel.Name) + "Handler");
			methodGetHandler.AppendCode("$handler =& $this->mAsset->getObject('handler', '{Name}');");
			methodGetHandler.AppendCode("return $handler;");
			
			MethodTemplate methodSetup = new MethodTemplate(classTemplate, AccessLevel.PRIVATE, false, "_setupActionForm", paramVoid, "void");
			// The form is fetched with the admin flag and the 'delete' mode, and is prepared
			// before use.
			methodSetup.AppendCode("$this->mActionForm =& $this->mAsset->getObject('form', '{Name}'," + (IsAdmin ? "true" : "false") + ",'delete');");
			methodSetup.AppendCode("$this->mActionForm->prepare();");

			MethodTemplate method_executeViewInput = new MethodTemplate(classTemplate, AccessLevel.PROTECTED, false, "executeViewInput", paramView, "void");
			// Admin pages use the bare name, for example item_delete.html for model "Item". Public
			// pages prefix it at run time with the asset's dirname and an underscore.
			method_executeViewInput.AppendCode("$render->setTemplateName(" + (IsAdmin ? "'" : "$this->mAsset->mDirname . '_") + "{_name_}_delete.html');");
			method_executeViewInput.AppendCode("$render->setAttribute('actionForm', $this->mActionForm);");
			method_executeViewInput.AppendCode("#cubson::lazy_load('{name}', $this->mObject);");
			method_executeViewInput.AppendCode("$render->setAttribute('object', $this->mObject);");

			MethodTemplate method_executeViewSuccess = new MethodTemplate(classTemplate, AccessLevel.PROTECTED, false, "executeViewSuccess", paramView, "void");
			// Success and cancel both forward to the list action; only the error case redirects
			// with a message.
			method_executeViewSuccess.AppendCode("$this->mRoot->mController->executeForward('./index.php?action={Name}List');");

			MethodTemplate method_executeViewError = new MethodTemplate(classTemplate, AccessLevel.PROTECTED, false, "executeViewError", paramView, "void");
			method_executeViewError.AppendCode("$this->mRoot->mController->executeRedirect('./index.php?action={Name}List', 1, _MD_{DIRNAME}_ERROR_DBUPDATE_FAILED);");

			MethodTemplate method_executeViewCancel = new MethodTemplate(classTemplate, AccessLevel.PROTECTED, false, "executeViewCancel", paramView, "void");
			method_executeViewCancel.AppendCode("$this->mRoot->mController->executeForward('./index.php?action={Name}List');");
		}
	}
}
