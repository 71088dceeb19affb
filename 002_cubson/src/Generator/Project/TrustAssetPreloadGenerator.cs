/*
 * Builds the trust-path AssetPreloadBase class that each module copy's preload calls. prepare
 * registers one instance of it as a controller action filter, guarded so this happens once per
 * request. When the controller later calls preBlockFilter, it adds three delegates: getManager for
 * asset managers, getModule for module objects, and getBlock for block procedures. getModule and
 * getBlock act only when the module's trust_dirname equals this module's dirname.
 */
using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.Generator;
using ZendeNo.ExtoolsD.SourceTemplate;

namespace cubson.Generator.Project
{
	/// <summary>
	/// Generator for `/trust_path/modules/dirname/preload/AssetPreload.class.php`
	/// </summary>
	class TrustAssetPreloadGenerator : CubsonNormalGenerator
	{
		public TrustAssetPreloadGenerator(string dirname) : base(dirname)
		{
		}

		public override string GetDirectory()
		{
			return "preload";
		}

		public override void Generate(string basePath,Logger logger)
		{
			FileTemplate file = new FileTemplate(
				mDirname,
				"AssetPreload.class.php"
			);

			file.IsGuard = true;
			// A single entry typed 'void' is how an empty parameter list is described to
			// MethodTemplate.
			ParamType[] noParam = new ParamType[1];
			noParam[0].type = "void";

			// Defining the constant only when it is missing lets a page include this file after
			// the constant was already set without a redefinition notice.
			file.AppendCode("if(!defined('{DIRNAME}_TRUST_PATH'))");
			file.AppendCode("{");
			file.AppendCode("    define('{DIRNAME}_TRUST_PATH',XOOPS_TRUST_PATH . '/modules/{dirname}');");
			file.AppendCode("}");
			file.AppendBreak();

			file.AppendCode("require_once {DIRNAME}_TRUST_PATH . '/class/{Dirname}Utils.class.php';");
			file.AppendBreak();

			// create class
			ClassTemplate cls = new ClassTemplate("AssetPreloadBase","XCube_ActionFilter");
			cls.Namespace = mDirname;
			file.AddClass(cls);

			ParamType[] pt = new ParamType[1];
			pt[0].type = "string";
			pt[0].name = "$dirname";

			MethodTemplate method = new MethodTemplate(
				cls,
				AccessLevel.PUBLIC,
				false,
				"prepare",
				pt,
				"void"
			);

			// The PHP static persists for the request, so when several installed copies call
			// prepare, only the first one runs _setup and adds a filter.
			method.AppendCode("static $setupCompleted = false;");
			method.AppendCode("if(!$setupCompleted)");
			method.AppendCode("{");
			method.AppendCode("    $setupCompleted = self::_setup();");
			method.AppendCode("}");

			method = new MethodTemplate(
				cls,
				AccessLevel.PUBLIC,
				false,
				"_setup",
				noParam,
				"bool"
			);

			method.AppendCode("$root =& XCube_Root::getSingleton();");
			// The filter instance is built on the root controller and registered with it;
			// returning true marks setup as done for the static guard in prepare.
			method.AppendCode("$instance = new self($root->mController);");
			method.AppendCode("$root->mController->addActionFilter($instance);");
			method.AppendCode("return true;");

			method = new MethodTemplate(
				cls,
				AccessLevel.PROTECTED,
				false,
				"preBlockFilter",
				noParam,
				"void"
			);

			// Asset-manager requests are matched by this module's own event name, while module and
			// block creation are shared Legacy delegates; the handlers below filter those by
			// trust_dirname.
			method.AppendCode("$this->mRoot->mDelegateManager->add('Module.{dirname}.Global.Event.GetAssetManager','{Dirname}_AssetPreloadBase::getManager');");
			method.AppendCode("$this->mRoot->mDelegateManager->add('Legacy_Utils.CreateModule','{Dirname}_AssetPreloadBase::getModule');");
			method.AppendCode("$this->mRoot->mDelegateManager->add('Legacy_Utils.CreateBlockProcedure','{Dirname}_AssetPreloadBase::getBlock');");

			pt = new ParamType[2];
			// The parameter type is built here with Ucfirst directly instead of through a
			// placeholder.
			pt[0].type = string.Format("{0}_AssetManager",XoopsUtils.Ucfirst(mDirname));
			pt[0].name = "&$obj";
			pt[1].type = "string";
			pt[1].name = "$dirname";

			method = new MethodTemplate(
				cls,
				AccessLevel.PUBLIC,
				false,
				"getManager",
				pt,
				"void"
			);

			method.AppendCode("require_once {DIRNAME}_TRUST_PATH . '/class/AssetManager.class.php';");
			method.AppendCode("$obj = {Dirname}_AssetManager::getInstance($dirname);");

			pt = new ParamType[2];
			pt[0].type = "Legacy_AbstractModule";
			pt[0].name = "&$obj";
			pt[1].type = "XoopsModule";
			pt[1].name = "$module";

			method = new MethodTemplate(
				cls,
				AccessLevel.PUBLIC,
				false,
				"getModule",
				pt,
				"void"
			);

			// Modules from other trust directories are left untouched, so another handler on the
			// same delegate can supply their object.
			method.AppendCode("if($module->getInfo('trust_dirname') == '{dirname}')");
			method.AppendCode("{");
			method.AppendCode("    require_once {DIRNAME}_TRUST_PATH . '/class/Module.class.php';");
			method.AppendCode("    $obj = new {Dirname}_Module($module);");
			method.AppendCode("}");

			pt = new ParamType[2];
			pt[0].type = "Legacy_AbstractBlockProcedure";
			pt[0].name = "&$obj";
			pt[1].type = "XoopsBlock";
			pt[1].name = "$block";

			method = new MethodTemplate(
				cls,
				AccessLevel.PUBLIC,
				false,
				"getBlock",
				pt,
				"void"
			);

			method.AppendCode("$moduleHandler =& {Dirname}_Utils::getXoopsHandler('module');");
			// The block's 'mid' gives its owning module; a missing module fails is_object and the
			// block is skipped.
			method.AppendCode("$module =& $moduleHandler->get($block->get('mid'));");
			method.AppendCode("if(is_object($module) && $module->getInfo('trust_dirname') == '{dirname}')");
			method.AppendCode("{");
			method.AppendCode("    require_once {DIRNAME}_TRUST_PATH . '/blocks/' . $block->get('func_file');");
			// substr(...,4) drops the first four characters of show_func, so 'abcdList' becomes
			// the class '{Dirname}_List', loaded from the block's func_file under the trust blocks
			// directory.
			method.AppendCode("    $className = '{Dirname}_' . substr($block->get('show_func'), 4);");
			method.AppendCode("    $obj = new $className($block);");
			method.AppendCode("}");

			file.Render(new TemplateRenderFilter(filter));
			file.SaveTo(GetSavePath(basePath),logger);
		}
	}
}
