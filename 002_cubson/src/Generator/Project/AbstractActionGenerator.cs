/*
 * Writes the module's AbstractAction.class.php into the class directory; CreateActionClass builds
 * the single PHP base class in that file. In its constructor, the class wires up the XCube root,
 * the current module and that module's asset manager. It gives prepare and hasPermission
 * permissive defaults and has getDefaultView and execute return a no-view result. It also declares
 * empty view hooks. When the file is rendered, filter fills in the dirname placeholders.
 */
using System;
using cubson.Config;
using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.Generator;
using ZendeNo.ExtoolsD.Object;
using ZendeNo.ExtoolsD.SourceTemplate;

namespace cubson.Generator.Project
{
	public class AbstractActionGenerator : IProjectGenerator
	{
		private string mDirname;
		
		public AbstractActionGenerator(string dirname)
		{
			this.mDirname = dirname;
		}
		
		public string GetDirectory()
		{
			return "/class";
		}
		
		public void Generate(string basePath, Logger logger)
		{
			FileTemplate file = new FileTemplate(mDirname, "AbstractAction.class.php");
			file.IsGuard = true;
			
			file.AddClass(CreateActionClass());
			
			file.Render(new TemplateRenderFilter(this.filter));
			file.SaveTo(basePath + "/" + GetDirectory(), logger);
		}
		
		private ClassTemplate CreateActionClass()
		{
			string ucdirname = XoopsUtils.Ucfirst(this.mDirname);
			
			ParamType[] emptyParams = new ParamType[1];
			// A single parameter typed void stands for an empty parameter list and is shared by
			// every no-argument method below.
			emptyParams[0].type = "void";
			
			ClassTemplate cls = new ClassTemplate(true, "AbstractAction");
			cls.Namespace = mDirname;
			
			cls.AddProperty(new PropertyTemplate("mRoot", "null", "XCube_Root"));
			cls.AddProperty(new PropertyTemplate("mModule", "null", ucdirname + "_Module"));
			cls.AddProperty(new PropertyTemplate("mAsset", "null", ucdirname + "_AssetManager"));
			
			// The constructor takes the class name itself rather than __construct.
			MethodTemplate constructor = new MethodTemplate(cls, AccessLevel.PUBLIC,false, cls.GetClassName(), emptyParams, "void");
			constructor.AppendCode("$this->mRoot =& XCube_Root::getSingleton();");
			// These assignments depend on order: each one reads the reference set by the line
			// before it.
			constructor.AppendCode("$this->mModule =& $this->mRoot->mContext->mModule;");
			constructor.AppendCode("$this->mAsset =& $this->mModule->mAssetManager;");
			
			MethodTemplate prepare = new MethodTemplate(cls, AccessLevel.PUBLIC, false, "prepare", emptyParams, "bool");
			// prepare and hasPermission both always report success in the generated base.
			prepare.AppendCode("return true;");
			
			MethodTemplate privilege = new MethodTemplate(cls, AccessLevel.PUBLIC, false, "hasPermission", emptyParams, "bool");
			privilege.AppendCode("return true;");
			
			MethodTemplate getDefaultView = new MethodTemplate(cls, AccessLevel.PUBLIC, false, "getDefaultView", emptyParams, "Enum");
			getDefaultView.AppendCode("return {DIRNAME}_FRAME_VIEW_NONE;");
			MethodTemplate execute = new MethodTemplate(cls, AccessLevel.PUBLIC, false, "execute", emptyParams, "Enum");
			execute.AppendCode("return {DIRNAME}_FRAME_VIEW_NONE;");
			
			ParamType[] viewExecParam = new ParamType[1];
			viewExecParam[0].type = "XCube_RenderTarget";
			// The name carries the by-reference marker, so each view hook receives the render
			// target as a reference.
			viewExecParam[0].name = "&$render";
			cls.AddMethod(new MethodTemplate(AccessLevel.PUBLIC, false, "executeViewSuccess", viewExecParam, "void"));
			cls.AddMethod(new MethodTemplate(AccessLevel.PUBLIC, false, "executeViewError", viewExecParam, "void"));
			cls.AddMethod(new MethodTemplate(AccessLevel.PUBLIC, false, "executeViewIndex", viewExecParam, "void"));
			cls.AddMethod(new MethodTemplate(AccessLevel.PUBLIC, false, "executeViewInput", viewExecParam, "void"));
			cls.AddMethod(new MethodTemplate(AccessLevel.PUBLIC, false, "executeViewPreview", viewExecParam, "void"));
			cls.AddMethod(new MethodTemplate(AccessLevel.PUBLIC, false, "executeViewCancel", viewExecParam, "void"));
			
			return cls;
		}
		
		private string filter(string line)
		{
			// Replace is case-sensitive, so the three placeholders never collide; dirname foo
			// gives foo, Foo and FOO.
			line = line.Replace("{dirname}", mDirname);
			line = line.Replace("{Dirname}", XoopsUtils.Ucfirst(mDirname));
			line = line.Replace("{DIRNAME}", mDirname.ToUpper());
			return line;
		}
	}
}
