/*
 * Generates class/AbstractDeleteAction.class.php, a guarded PHP class that extends the module's
 * AbstractEditAction. It turns off creation and makes prepare succeed only when the parent prepare
 * succeeds and an object was loaded. Its _doExecute deletes that object through the handler and
 * returns the module's success or error view constant. The file is rendered through this.filter,
 * which fills placeholders such as {DIRNAME}, and is then saved under GetSavePath(basePath).
 */
using System;
using ZendeNo.ExtoolsD.Object;
using ZendeNo.ExtoolsD.SourceTemplate;

namespace cubson.Generator.Project
{
	/// <summary>
	/// AbstractDeleteAction.class.phpを生成するクラスです
	/// </summary>
	public class AbstractDeleteActionGenerator : CubsonNormalGenerator
	{
		#region Construct & Destruct

		public AbstractDeleteActionGenerator(string dirname) : base(dirname)
		{ }

		#endregion

		public override string GetDirectory() { return "class"; }

		public override void Generate(string basePath, ZendeNo.ExtoolsD.Logger logger)
		{
			string moduleClassName = ZendeNo.ExtoolsD.XoopsUtils.Ucfirst(mDirname);

			// paramVoid is a one-element array of type "void" and serves as the parameter list for
			// all three generated methods.
			ParamType[] paramVoid = new ParamType[1];
			paramVoid[0].type = "void";

			FileTemplate file = new FileTemplate(mDirname, "AbstractDeleteAction.class.php");
			file.IsGuard = true;
			file.AddRequireFile(mDirname.ToUpper() + "_TRUST_PATH", "class/AbstractEditAction.class.php");

			//クラス定義
			ClassTemplate clazz = new ClassTemplate(true, "AbstractDeleteAction", moduleClassName + "_AbstractEditAction");
			clazz.Namespace = mDirname;
			file.AddClass(clazz);

			//メソッド定義
			MethodTemplate method;

			method = new MethodTemplate(clazz, AccessLevel.PROTECTED, false,
				"_isEnableCreate", paramVoid, "bool");
			method.AppendCode("return false;");

			method = new MethodTemplate(clazz, AccessLevel.PUBLIC, false,
				"prepare", paramVoid, "bool");
			method.AppendCode("return parent::prepare() && is_object($this->mObject);");


			method = new MethodTemplate(clazz, AccessLevel.PROTECTED, false,
				"_doExecute", paramVoid, "Enum");
			method.AppendCode("if($this->mObjectHandler->delete($this->mObject))");
			method.AppendCode("{");
			method.AppendCode("    return {DIRNAME}_FRAME_VIEW_SUCCESS;");
			method.AppendCode("}");
			method.AppendBreak();
			method.AppendCode("return {DIRNAME}_FRAME_VIEW_ERROR;");


			file.Render(new TemplateRenderFilter(this.filter));
			file.SaveTo(GetSavePath(basePath), logger);
		}
	}
}
