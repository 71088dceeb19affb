/*
 * Builds and saves a PHP file that declares AbstractViewAction, a subclass of the module's
 * AbstractAction, for the class directory. The generated prepare loads one object through
 * _setupObject, which uses _getId and _getHandler. getDefaultView and execute then pick the error
 * or success view depending on whether that object was found.
 */
namespace cubson.Generator.Project {
	using ZendeNo.ExtoolsD;
	using ZendeNo.ExtoolsD.Object;
	using ZendeNo.ExtoolsD.Language;
	using ZendeNo.ExtoolsD.Generator;
	using ZendeNo.ExtoolsD.SourceTemplate;

	public class AbstractViewActionGenerator : CubsonNormalGenerator {
		public AbstractViewActionGenerator(string dirname) : base(dirname) {}

		public override string GetDirectory() {
			return "class";
		}

		public override void Generate(string basePath, Logger logger) {
			string ucdirname = XoopsUtils.Ucfirst(this.mDirname);

			// A one-entry parameter list typed void, passed to each generated method that takes no
			// arguments.
			ParamType[] voidParams = new ParamType[1];
			voidParams[0].type = "void";

			FileTemplate file = new FileTemplate(this.mDirname, "AbstractViewAction.class.php");
			file.IsGuard = true;

			ClassTemplate cls = new ClassTemplate(true, "AbstractViewAction", ucdirname + "_AbstractAction");
			cls.Namespace = mDirname;
			file.AddClass(cls);

			// properties
			cls.AddProperty(new PropertyTemplate("mObject", "null", "XoopsSimpleObject"));
			cls.AddProperty(new PropertyTemplate("mObjectHandler", "null", "XoopsObjectGenericHandler"));

			// _getId and _getHandler get no appended code; _setupObject below relies on them for
			// the id and the handler.
			cls.AddMethod(new MethodTemplate(AccessLevel.PROTECTED, false, "_getId", voidParams, "int"));
			cls.AddMethod(new MethodTemplate(AccessLevel.PROTECTED, true, "_getHandler", voidParams, "&XoopsObjectGenericHandler"));

			// _setupObject
			MethodTemplate method = new MethodTemplate(cls, AccessLevel.PROTECTED, false, "_setupObject", voidParams, "void");
			method.AppendCode("$id = $this->_getId();");
			method.AppendBreak();

			method.AppendCode("$this->mObjectHandler =& $this->_getHandler();");
			method.AppendBreak();

			method.AppendCode("$this->mObject =& $this->mObjectHandler->get($id);");

			// prepare
			method = new MethodTemplate(cls, AccessLevel.PUBLIC, false, "prepare", voidParams, "bool");
			method.AppendCode("$this->_setupObject();");
			method.AppendCode("return is_object($this->mObject);");

			// getDefaultView
			method = new MethodTemplate(cls, AccessLevel.PUBLIC, false, "getDefaultView", voidParams, "Enum");
			// {DIRNAME} is a placeholder, not PHP; it is left for the filter handed to
			// file.Render.
			method.AppendCode("if($this->mObject == null)");
			method.AppendCode("{");
			method.AppendCode("    return {DIRNAME}_FRAME_VIEW_ERROR;");
			method.AppendCode("}");
			method.AppendBreak();

			method.AppendCode("return {DIRNAME}_FRAME_VIEW_SUCCESS;");

			// execute
			method = new MethodTemplate(cls, AccessLevel.PUBLIC, false, "execute", voidParams, "Enum");
			method.AppendCode("return $this->getDefaultView();");

			file.Render(new TemplateRenderFilter(filter));

			file.SaveTo(this.GetSavePath(basePath), logger);
		}
	}
}
