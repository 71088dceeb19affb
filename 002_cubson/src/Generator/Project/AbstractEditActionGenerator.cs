/*
 * Generates the PHP base class AbstractEditAction for a module, saved as
 * AbstractEditAction.class.php in its class directory and extending the module's _AbstractAction
 * class. In the generated code, prepare sets up the object and then the action form, and
 * getDefaultView loads the form from the object. execute loads, fetches and validates the form,
 * copies it into the object and hands over to _doExecute, which inserts the object. Each step
 * returns a view constant whose {DIRNAME} placeholder is filled with the upper-case dirname when
 * the file is rendered.
 */
using System;
using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.Object;
using ZendeNo.ExtoolsD.SourceTemplate;

namespace cubson.Generator.Project{
	class AbstractEditActionGenerator : CubsonNormalGenerator
	{
		public AbstractEditActionGenerator(string dirname) : base(dirname)
		{
		}

		public override string GetDirectory()
		{
			return "class";
		}

		public override void Generate(string basePath,Logger logger)
		{
			string ucdirname = XoopsUtils.Ucfirst(mDirname);

			// One shared parameter list of type void, used by every method template in the class.
			ParamType[] voidParams = new ParamType[1];
			voidParams[0].type = "void";
			
			FileTemplate file = new FileTemplate(mDirname,"AbstractEditAction.class.php");

			file.IsGuard = true;

			ClassTemplate cls = new ClassTemplate(true,"AbstractEditAction",ucdirname+"_AbstractAction");
			cls.Namespace = mDirname;
			file.AddClass(cls);

			cls.AddProperty(new PropertyTemplate("mObject","null","XoopsSimpleObject"));
			cls.AddProperty(new PropertyTemplate("mObjectHandler","null","XoopsObjectGenericHandler"));
			cls.AddProperty(new PropertyTemplate("mActionForm","null","XCube_ActionForm"));

			// These three templates get no code appended. The generated methods below call them to
			// get the id and the handler and to set up the form.
			cls.AddMethod(new MethodTemplate(AccessLevel.PROTECTED,false,"_getId",voidParams,"int"));
			cls.AddMethod(new MethodTemplate(AccessLevel.PROTECTED,true,"_getHandler",voidParams,"XoopsObjectGenericHandler"));
			cls.AddMethod(new MethodTemplate(AccessLevel.PROTECTED,false,"_setupActionForm",voidParams,"void"));

			// Unlike the three above, the remaining templates receive cls in their constructor
			// instead of being passed to AddMethod. When the handler finds no object for the id, a
			// new one is created only if _isEnableCreate returns true, which the generated default
			// always does.
			MethodTemplate _setupObject = new MethodTemplate(cls,AccessLevel.PROTECTED,false,"_setupObject",voidParams,"void");
			_setupObject.AppendCode("$id = $this->_getId();");
			_setupObject.AppendBreak();
			_setupObject.AppendCode("$this->mObjectHandler =& $this->_getHandler();");
			_setupObject.AppendBreak();
			_setupObject.AppendCode("$this->mObject =& $this->mObjectHandler->get($id);");
			_setupObject.AppendBreak();
			_setupObject.AppendCode("if($this->mObject == null && $this->_isEnableCreate())");
			_setupObject.AppendCode("{");
			_setupObject.AppendCode("    $this->mObject =& $this->mObjectHandler->create();");
			_setupObject.AppendCode("}");
			
			MethodTemplate _isEnableCreate = new MethodTemplate(cls,AccessLevel.PROTECTED,false,"_isEnableCreate",voidParams,"bool");
			_isEnableCreate.AppendCode("return true;");
			
			MethodTemplate prepare = new MethodTemplate(cls,AccessLevel.PUBLIC,false,"prepare",voidParams,"bool");
			// The object is set up before the form, so getDefaultView and execute can later load
			// the form from it.
			prepare.AppendCode("$this->_setupObject();");
			prepare.AppendCode("$this->_setupActionForm();");
			prepare.AppendBreak();
			prepare.AppendCode("return true;");
			
			MethodTemplate getDefaultView = new MethodTemplate(cls,AccessLevel.PUBLIC,false,"getDefaultView",voidParams,"Enum");
			getDefaultView.AppendCode("if($this->mObject == null)");
			getDefaultView.AppendCode("{");
			getDefaultView.AppendCode("    return {DIRNAME}_FRAME_VIEW_ERROR;");
			getDefaultView.AppendCode("}");
			getDefaultView.AppendBreak();
			getDefaultView.AppendCode("$this->mActionForm->load($this->mObject);");
			getDefaultView.AppendBreak();
			getDefaultView.AppendCode("return {DIRNAME}_FRAME_VIEW_INPUT;");

			MethodTemplate execute = new MethodTemplate(cls,AccessLevel.PUBLIC,false,"execute",voidParams,"Enum");
			execute.AppendCode("if ($this->mObject == null)");
			execute.AppendCode("{");
			execute.AppendCode("    return {DIRNAME}_FRAME_VIEW_ERROR;");
			execute.AppendCode("}");
			execute.AppendBreak();
			// A request carrying _form_control_cancel ends with the cancel view before the form is
			// touched, so nothing is copied into the object.
			execute.AppendCode("if ($this->mRoot->mContext->mRequest->getRequest('_form_control_cancel') != null)");
			execute.AppendCode("{");
			execute.AppendCode("    return {DIRNAME}_FRAME_VIEW_CANCEL;");
			execute.AppendCode("}");
			execute.AppendBreak();
			execute.AppendCode("$this->mActionForm->load($this->mObject);");
			execute.AppendBreak();
			execute.AppendCode("$this->mActionForm->fetch();");
			execute.AppendCode("$this->mActionForm->validate();");
			execute.AppendBreak();
			// Validation errors send the user back to the input view, and the object is updated
			// only after the form passes.
			execute.AppendCode("if ($this->mActionForm->hasError())");
			execute.AppendCode("{");
			execute.AppendCode("    return {DIRNAME}_FRAME_VIEW_INPUT;");
			execute.AppendCode("}");
			execute.AppendBreak();
			execute.AppendCode("$this->mActionForm->update($this->mObject);");
			execute.AppendBreak();
			execute.AppendCode("return $this->_doExecute();");

			MethodTemplate _doExecute = new MethodTemplate(cls,AccessLevel.PROTECTED,false,"_doExecute",voidParams,"Enum");
			// The result of the insert picks the view: true gives the success view and false gives
			// the error view.
			_doExecute.AppendCode("if($this->mObjectHandler->insert($this->mObject))");
			_doExecute.AppendCode("{");
			_doExecute.AppendCode("    return {DIRNAME}_FRAME_VIEW_SUCCESS;");
			_doExecute.AppendCode("}");
			_doExecute.AppendBreak();
			_doExecute.AppendCode("return {DIRNAME}_FRAME_VIEW_ERROR;");

			// filter is handed to Render ahead of SaveTo, which writes the file to basePath/class.
			file.Render(filter);
			file.SaveTo(GetSavePath(basePath),logger);
		}
	}
}
