/*
 * Builds the PHP Module.class.php file for a module directory, as a class extending
 * Legacy_ModuleAdapter, and saves it under basePath/class. Generate first appends define() lines
 * for frame result and view-name constants, then a ClassTemplate with properties and thirteen
 * method templates whose bodies are appended as PHP source line by line. Those lines carry
 * placeholders such as {DIRNAME}, {Dirname}, {dirname}, {_dirname_} and <dirname>, which filter
 * turns into forms of mDirname when the file template is rendered. The generated class expects
 * startup to run before execute: startup fills mAssetManager and registers execute with the
 * controller, and the error methods read mAssetManager->mDirname.
 */
using System;
using ZendeNo.ExtoolsD.Generator;
using ZendeNo.ExtoolsD.Object;
using ZendeNo.ExtoolsD.SourceTemplate;
using ZendeNo.ExtoolsD;

namespace cubson.Generator.Project
{
    /// <summary>
    /// ModuleディレクトリのClassファイルを生成する
    /// </summary>
    class ModuleGenerator : IProjectGenerator
    {
        /// <summary>
        /// Module directory name; filter derives every placeholder form from it, and it is the
        /// first FileTemplate argument.
        /// </summary>
        private string mDirname;

        public ModuleGenerator(string dirname)
        {
            mDirname = dirname;
        }

        public string GetDirectory()
        {
            // Relative output folder; Generate appends it to basePath, so with basePath 'out' the
            // file goes to 'out/class'.
            return @"class";
        }

        public void Generate(string basePath, Logger logger)
        {
            // Used only in the PHP type hints of two properties; placeholder text inside code
            // lines is handled by filter instead.
            string ucdirname = mDirname.Ucfirst();
            // One list feeds both the FRAME_VIEW constant definitions and the _mAllowViewNames
            // entries, so the two stay matched; adding a name here also lets execute dispatch to
            // executeView plus its ucfirst form, e.g. 'preview' to executeViewPreview.
            string[] viewnames = new string[]{"none","success","error","index","input","preview","cancel"};


            // One-element parameter list typed 'void' with no name, reused as the argument list of
            // every generated method that takes no parameters.
            ParamType[] voidArg = new ParamType[1];
            voidArg[0].type = "void";



            //ファイルテンプレートを生成
            FileTemplate ft = new FileTemplate(mDirname, "Module.class.php");
            ft.IsGuard = true;
            // Emits global PHP constants; with dirname 'mymod' the first becomes
            // MYMOD_FRAME_PERFORM_SUCCESS with value 1.
            ft.AppendCode("define('{DIRNAME}_FRAME_PERFORM_SUCCESS', 1);");
            ft.AppendCode("define('{DIRNAME}_FRAME_PERFORM_FAIL', 2);");
            ft.AppendCode("define('{DIRNAME}_FRAME_INIT_SUCCESS', 3);");
            ft.AppendBreak();
            foreach(string viewname in viewnames)
            {
                // Each constant maps to the lower-case view string, e.g. 'success' gives
                // {DIRNAME}_FRAME_VIEW_SUCCESS = 'success'; these are the strings execute compares
                // an action's view status against.
                ft.AppendCode("define('{DIRNAME}_FRAME_VIEW_" + viewname.ToUpper() + "','" + viewname + "');");
            }


            //クラス定義を生成
            ClassTemplate ct = new ClassTemplate("Module", "Legacy_ModuleAdapter");
            ct.Namespace = mDirname;
            // The generated file loads AbstractAction.class.php relative to the
            // {DIRNAME}_TRUST_PATH constant; the instanceof check in _createAction names
            // {Dirname}_AbstractAction.
            ct.AddRequireFile(mDirname.ToUpper() + "_TRUST_PATH", "/class/AbstractAction.class.php");
            // A null mActionName means no action chosen yet: _createAction then reads the request
            // or the default, while setActionName can preset it.
            ct.AddProperty(
                    new PropertyTemplate("mActionName","null","string"));
            ct.AddProperty(
                    new PropertyTemplate("mAction","null",ucdirname + "_AbstractAction"));
            ct.AddProperty(
                    new PropertyTemplate("mAdminFlag","false","bool"));
            ct.AddProperty(
                    new PropertyTemplate("mAssetManager","null",ucdirname + "_AssetManager"));
            // These two URL caches use three states: null means not computed, false means the
            // module has none, and a string is the URL; getAdminMenu skips an entry when its
            // getter returns false.
            ct.AddProperty(
                    new PropertyTemplate("_mPreferenceEditUrl","null","string",AccessLevel.PROTECTED));
            ct.AddProperty(
                    new PropertyTemplate("_mHelpViewUrl","null","string",AccessLevel.PROTECTED));

            ArrayListPropertyTemplate viewNamesProperty =
                        new ArrayListPropertyTemplate("_mAllowViewNames","Enum[]",AccessLevel.PROTECTED);
            ct.AddProperty(viewNamesProperty);
            foreach(string viewname in viewnames)
            {
                // Entries are constant names rather than quoted strings, so in PHP the array
                // evaluates to the view strings that execute checks with in_array.
                viewNamesProperty.Add("{DIRNAME}_FRAME_VIEW_" + viewname.ToUpper());
            }

            ft.AddClass(ct);


            //startup() 開始
            MethodTemplate mt0 =
                new MethodTemplate(ct,
                    AccessLevel.PUBLIC,
                    false,
                    "startup",
                    voidArg,
                    "void");
            mt0.AppendCode("parent::startup();");
            mt0.AppendBreak();
            // A listener on the GetAssetManager delegate receives an XCube_Ref to mAssetManager
            // and can assign it by reference; the delegate name uses the lower-case dirname
            // through {_dirname_}.
            mt0.AppendCode("XCube_DelegateUtils::call('Module.{_dirname_}.Global.Event.GetAssetManager',new XCube_Ref($this->mAssetManager),$this->mXoopsModule->get('dirname'));");
            mt0.AppendBreak();
            mt0.AppendCode("$root =& XCube_Root::getSingleton();");
            // Registers execute as a callback on the controller's mExecute delegate, so execute
            // runs later with the controller argument instead of being called from startup.
            mt0.AppendCode("$root->mController->mExecute->add(array(&$this, 'execute'));");
            mt0.AppendBreak();
            mt0.AppendCode("//");
            mt0.AppendCode("// TODO/Insert your initialization code.");
            mt0.AppendCode("//");

            ParamType[] boolArg = new ParamType[1];
            boolArg[0].type = "bool";
            boolArg[0].name = "$flag";

            MethodTemplate mt1 =
                new MethodTemplate(ct,
                    AccessLevel.PUBLIC,
                    false,
                    "setAdminMode",
                    boolArg,
                    "void");
            // Admin mode switches _createAction to the /admin/actions path and the Admin_ class
            // prefix, and getRenderSystemName to the admin render system.
            mt1.AppendCode("$this->mAdminFlag = $flag;");


            MethodTemplate mt2 =
                new MethodTemplate(ct,
                    AccessLevel.PRIVATE,
                    false,
                    "_getDefaultActionName",
                    voidArg,
                    "string");
            mt2.AppendCode("// TODO insert your default action name");
            // Fallback action for _createAction when neither setActionName nor the 'action'
            // request parameter supplied a name.
            mt2.AppendCode("return 'index';");



            ParamType[] stringArg = new ParamType[1];
            stringArg[0].type = "string";
            stringArg[0].name = "$name";

            MethodTemplate mt3 =
                new MethodTemplate(ct,
                    AccessLevel.PUBLIC,
                    false,
                    "setActionName",
                    stringArg,
                    "void");
            // Takes effect only if called before execute, because _createAction reads the request
            // only while mActionName is still null.
            mt3.AppendCode("$this->mActionName = $name;");


            MethodTemplate mt4 =
                new MethodTemplate(ct,
                    AccessLevel.PUBLIC,
                    false,
                    "getRenderSystemName",
                    voidArg,
                    "string");
            // Outside admin mode the parent's render system is used unchanged.
            mt4.AppendCode("if(!$this->mAdminFlag)");
            mt4.AppendCode("{");
            mt4.AppendCode("    return parent::getRenderSystemName();");
            mt4.AppendCode("}");
            mt4.AppendBreak();
            mt4.AppendCode("// TODO will be use site config");
            // The define works as a once-per-request flag, so the site-config override registering
            // {Dirname}_AdminRenderSystem is applied on the first admin call only; later calls
            // just return the name.
            mt4.AppendCode("if(!defined('{DIRNAME}_ADMIN_RENDER_REGISTED'))");
            mt4.AppendCode("{");
            mt4.AppendCode("    define('{DIRNAME}_ADMIN_RENDER_REGISTED',true);");
            mt4.AppendCode("    $root =& XCube_Root::getSingleton();");
            mt4.AppendCode("    $root->overrideSiteConfig(");
            mt4.AppendCode("        array(");
            mt4.AppendCode("            'RenderSystems' => array(");
            mt4.AppendCode("                '{Dirname}_AdminRenderSystem' => '{Dirname}_AdminRenderSystem'");
            mt4.AppendCode("            ),");
            mt4.AppendCode("            '{Dirname}_AdminRenderSystem' => array(");
            // The render system class is loaded from the trust path, from
            // admin/class/{Dirname}AdminRenderSystem.class.php, with no underscore between dirname
            // and AdminRenderSystem in the file name.
            mt4.AppendCode("                'root' => {DIRNAME}_TRUST_PATH,");
            mt4.AppendCode("                'path' => '/admin/class/{Dirname}AdminRenderSystem.class.php',");
            mt4.AppendCode("                'class' => '{Dirname}_AdminRenderSystem'");
            mt4.AppendCode("            )");
            mt4.AppendCode("        )");
            mt4.AppendCode("    );");
            mt4.AppendCode("}");
            mt4.AppendBreak();
            mt4.AppendCode("return '{Dirname}_AdminRenderSystem';");

            // The return type string only documents the keys each menu entry may carry.
            MethodTemplate mt5 =
                new MethodTemplate(ct,
                    AccessLevel.PUBLIC,
                    false,
                    "getAdminMenu",
                    voidArg,
                    "{string 'title',string 'link',string 'keywords',bool 'show',bool 'absolute'}[]");
            // mAdminMenu doubles as a cache: once built, later calls return it without reading
            // module info again.
            mt5.AppendCode("if(is_array($this->mAdminMenu))");
            mt5.AppendCode("{");
            mt5.AppendCode("    return $this->mAdminMenu;");
            mt5.AppendCode("}");
            mt5.AppendBreak();
            mt5.AppendCode("$root =& XCube_Root::getSingleton();");
            mt5.AppendBreak();
            mt5.AppendCode("// load admin menu");
            mt5.AppendCode("$adminMenu = $this->mXoopsModule->getInfo('adminmenu');");
            // A missing or non-array adminmenu entry becomes an empty list, so preference and help
            // entries can still be added.
            mt5.AppendCode("if(!is_array($adminMenu))");
            mt5.AppendCode("{");
            mt5.AppendCode("    $adminMenu = array();");
            mt5.AppendCode("}");
            mt5.AppendBreak();
            mt5.AppendCode("// add preference menu");
            // Assignment inside the condition: a false or empty URL from the getter skips the
            // entry; these entries are marked absolute so their links are kept as returned.
            mt5.AppendCode("if($url = $this->getPreferenceEditUrl())");
            mt5.AppendCode("{");
            mt5.AppendCode("    $adminMenu[] = array(");
            mt5.AppendCode("        'title'    => _PREFERENCES,");
            mt5.AppendCode("        'link'     => $url,");
            mt5.AppendCode("        'absolute' => true");
            mt5.AppendCode("    );");
            mt5.AppendCode("}");
            mt5.AppendBreak();
            mt5.AppendCode("// add help menu");
            mt5.AppendCode("if($url = $this->getHelpViewUrl())");
            mt5.AppendCode("{");
            mt5.AppendCode("    $adminMenu[] = array(");
            mt5.AppendCode("        'title'    => _HELP,");
            mt5.AppendCode("        'link'     => $url,");
            mt5.AppendCode("        'absolute' => true");
            mt5.AppendCode("    );");
            mt5.AppendCode("}");
            mt5.AppendBreak();
            // Resetting mAdminMenu before the loop means the cache only ever holds links already
            // made absolute.
            mt5.AppendCode("$this->mAdminMenu = array();");
            mt5.AppendCode("foreach($adminMenu as $menu)");
            mt5.AppendCode("{");
            // Relative links are prefixed with the module URL; e.g. link 'admin/index.php' in
            // module dirname 'mymod' becomes XOOPS_MODULE_URL . '/mymod/admin/index.php', while
            // entries with absolute set true keep their link.
            mt5.AppendCode("    if(!(isset($menu['absolute']) && $menu['absolute']))");
            mt5.AppendCode("    {");
            mt5.AppendCode("        $menu['link'] = XOOPS_MODULE_URL . '/' . $this->mXoopsModule->get('dirname') . '/' . $menu['link'];");
            mt5.AppendCode("    }");
            mt5.AppendCode("    $this->mAdminMenu[] = $menu;");
            mt5.AppendCode("}");
            mt5.AppendBreak();
            mt5.AppendCode("return $this->mAdminMenu;");


            MethodTemplate mt6 =
                new MethodTemplate(ct,
                    AccessLevel.PUBLIC,
                    false,
                    "getPreferenceEditUrl",
                    voidArg,
                    "string");
            // Computed on the first call only; a module with no config items, or a non-array
            // config, caches false so the check is not repeated.
            mt6.AppendCode("if($this->_mPreferenceEditUrl === null)");
            mt6.AppendCode("{");
            mt6.AppendCode("    if(is_array($this->mXoopsModule->getInfo('config')) && count($this->mXoopsModule->getInfo('config')) > 0)");
            mt6.AppendCode("    {");
            mt6.AppendCode("        $root =& XCube_Root::getSingleton();");
            mt6.AppendCode("        $this->_mPreferenceEditUrl = $root->mController->getPreferenceEditUrl($this->mXoopsModule);");
            mt6.AppendCode("    }");
            mt6.AppendCode("    else");
            mt6.AppendCode("    {");
            mt6.AppendCode("        $this->_mPreferenceEditUrl = false;");
            mt6.AppendCode("    }");
            mt6.AppendCode("}");
            mt6.AppendBreak();
            mt6.AppendCode("return $this->_mPreferenceEditUrl;");

            MethodTemplate mt7 =
                new MethodTemplate(ct,
                    AccessLevel.PUBLIC,
                    false ,
                    "getHelpViewUrl",
                    voidArg,"string");
            // Same null/false caching as getPreferenceEditUrl, decided by hasHelp instead of
            // config items.
            mt7.AppendCode("if($this->_mHelpViewUrl === null)");
            mt7.AppendCode("{");
            mt7.AppendCode("    if($this->mXoopsModule->hasHelp())");
            mt7.AppendCode("    {");
            mt7.AppendCode("        $root =& XCube_Root::getSingleton();");
            mt7.AppendCode("        $this->_mHelpViewUrl = $root->mController->getHelpViewUrl($this->mXoopsModule);");
            mt7.AppendCode("    }");
            mt7.AppendCode("    else");
            mt7.AppendCode("    {");
            mt7.AppendCode("        $this->_mHelpViewUrl = false;");
            mt7.AppendCode("    }");
            mt7.AppendCode("}");
            mt7.AppendBreak();
            mt7.AppendCode("return $this->_mHelpViewUrl;");

            ParamType[] controllerArg = new ParamType[1];
            controllerArg[0].type = "XCube_Controller";
            // The '&' is part of the parameter name, so the generated PHP receives the controller
            // by reference.
            controllerArg[0].name = "&$controller";

            MethodTemplate mt8 =
                new MethodTemplate(ct,
                    AccessLevel.PUBLIC,
                    false,
                    "execute",
                    controllerArg,
                    "void");

            // Steps run in a fixed order and each failure calls its error method and then die(),
            // so later steps can rely on mAction existing, being prepared and being permitted.
            mt8.AppendCode("if($this->_createAction() === false)");
            mt8.AppendCode("{");
            mt8.AppendCode("    $this->doActionNotFoundError();");
            mt8.AppendCode("    die();");
            mt8.AppendCode("}");
            mt8.AppendBreak();
            mt8.AppendCode("if($this->mAction->prepare() === false)");
            mt8.AppendCode("{");
            mt8.AppendCode("    $this->doPreparationError();");
            mt8.AppendCode("    die();");
            mt8.AppendCode("}");
            mt8.AppendBreak();
            mt8.AppendCode("if($this->mAction->hasPermission() === false)");
            mt8.AppendCode("{");
            mt8.AppendCode("    $this->doPermissionError();");
            mt8.AppendCode("    die();");
            mt8.AppendCode("}");
            mt8.AppendBreak();
            // POST requests run the action's execute(); any other method only asks for its default
            // view, so form handling happens on POST alone.
            mt8.AppendCode("$viewStatus = ({Dirname}_Utils::getEnv(" + "'REQUEST_METHOD') == 'POST') ?");
            mt8.AppendCode("    $this->mAction->execute() :");
            mt8.AppendCode("    $this->mAction->getDefaultView();");
            mt8.AppendBreak();
            // Only statuses matching a FRAME_VIEW value are rendered: status 'input' calls
            // executeViewInput with the render target, and an unknown status or a missing method
            // renders nothing.
            mt8.AppendCode("if(in_array($viewStatus,$this->_mAllowViewNames))");
            mt8.AppendCode("{");
            mt8.AppendCode("    $methodName = " +
                            "'executeView' . ucfirst(" +
                            "$viewStatus);");
            mt8.AppendCode("    if(is_callable(array($this->mAction,$methodName)))");
            mt8.AppendCode("    {");
            mt8.AppendCode("        $this->mAction->$methodName($this->getRenderTarget());");
            mt8.AppendCode("    }");
            mt8.AppendCode("}");



            MethodTemplate mt9 =
                new MethodTemplate(ct,
                    AccessLevel.PRIVATE,
                    false,
                    "_createAction",
                    voidArg,
                    "bool");
            mt9.AppendCode("$root =& XCube_Root::getSingleton();");
            mt9.AppendBreak();
            // Action name resolution order: a value set through setActionName, then the 'action'
            // request parameter, then _getDefaultActionName; the loose == null also treats an
            // empty string as missing.
            mt9.AppendCode("if($this->mActionName == null)");
            mt9.AppendCode("{");
            mt9.AppendCode("    $this->mActionName = $root->mContext->mRequest->getRequest('action');");
            mt9.AppendCode("    if($this->mActionName == null)");
            mt9.AppendCode("    {");
            mt9.AppendCode("        $this->mActionName = $this->_getDefaultActionName();");
            mt9.AppendCode("    }");
            mt9.AppendCode("}");
            mt9.AppendBreak();
            // Only letters and digits pass, so no path separators or dots reach the file path
            // built next; a name like 'edit_item' is rejected.
            mt9.AppendCode("if(!ctype_alnum($this->mActionName))");
            mt9.AppendCode("{");
            mt9.AppendCode("    return false;");
            mt9.AppendCode("}");
            mt9.AppendBreak();
            // With admin mode on and action 'edit' this gives
            // '/admin/actions/EditAction.class.php'; without it, '/actions/EditAction.class.php'.
            mt9.AppendCode("$fileName = (" +
                            "$this->mAdminFlag ? '/admin' : '')");
            mt9.AppendCode("    . '/actions/' . ucfirst(" +
                            "$this->mActionName) . 'Action.class.php';");
            // switch(true) tries the cases in order: the module's own directory under
            // XOOPS_MODULE_PATH wins over the trust path, and each file_exists call assigns $path
            // so it holds whichever path matched; if neither exists the action counts as not
            // found.
            mt9.AppendCode("switch(true)");
            mt9.AppendCode("{");
            mt9.AppendCode("    case file_exists(");
            mt9.AppendCode("        $path = XOOPS_MODULE_PATH . '/' . $this->mXoopsModule->get('dirname') . $fileName");
            mt9.AppendCode("    ):");
            mt9.AppendCode("        break;");
            mt9.AppendCode("    case file_exists(");
            mt9.AppendCode("        $path = {DIRNAME}_TRUST_PATH . '/' . $fileName");
            mt9.AppendCode("    ):");
            mt9.AppendCode("        break;");
            mt9.AppendCode("    default:");
            mt9.AppendCode("        return false;");
            mt9.AppendCode("}");
            mt9.AppendBreak();
            mt9.AppendCode("require_once $path;");
            mt9.AppendBreak();
            // The class name follows the same admin switch, e.g. {Dirname}_Admin_EditAction or
            // {Dirname}_EditAction.
            mt9.AppendCode("$className = '{Dirname}_' . (" +
                            "$this->mAdminFlag ? 'Admin_' : '')");
            mt9.AppendCode("    . ucfirst($this->mActionName) . 'Action';");
            mt9.AppendCode("if(class_exists($className))");
            mt9.AppendCode("{");
            mt9.AppendCode("    $this->mAction = new $className();");
            mt9.AppendCode("}");
            // If the class does not exist mAction keeps its previous value, so this check also
            // returns false for an absent class as well as one not derived from
            // {Dirname}_AbstractAction.
            mt9.AppendCode("if(!$this->mAction instanceof {Dirname}_AbstractAction)");
            mt9.AppendCode("{");
            mt9.AppendCode("    return false;");
            mt9.AppendCode("}");
            mt9.AppendBreak();
            mt9.AppendCode("return true;");


            MethodTemplate mt10 =
                new MethodTemplate(ct,
                    AccessLevel.PRIVATE,
                    false,
                    "doActionNotFoundError",
                    voidArg,
                    "void");
            // Each error method fires a global delegate with the dirname from mAssetManager, then
            // a module-specific delegate, then forwards to XOOPS_URL; mAssetManager must therefore
            // have been set in startup.
            mt10.AppendCode("/**");
            mt10.AppendCode(" * Module.{dirname}.Global.Event.Exception.ActionNotFound");
            mt10.AppendCode(" * ");
            mt10.AppendCode(" * @param   string  $dirname");
            mt10.AppendCode(" * ");
            mt10.AppendCode(" * @return  void");
            mt10.AppendCode("**/");
            mt10.AppendCode("XCube_DelegateUtils::call('Module.{dirname}.Global.Event.Exception.ActionNotFound',$this->mAssetManager->mDirname);");
            mt10.AppendCode("/**");
            // filter rewrites <dirname> to a literal '{dirname}' in the output doc block, since
            // the real name in the next call is read from mXoopsModule at run time.
            mt10.AppendCode(" * Module.<dirname>.Event.Exception.ActionNotFound");
            mt10.AppendCode(" * ");
            mt10.AppendCode(" * @param   void");
            mt10.AppendCode(" * ");
            mt10.AppendCode(" * @return  void");
            mt10.AppendCode("**/");
            // The module-specific delegate name is concatenated at run time, so it follows the
            // installed directory name rather than the generator's dirname.
            mt10.AppendCode("XCube_DelegateUtils::call('Module.' . $this->mXoopsModule->get('dirname') . '.Event.Exception.ActionNotFound');");
            mt10.AppendCode("$root =& XCube_Root::getSingleton();");
            mt10.AppendCode("$root->mController->executeForward(XOOPS_URL);");

            MethodTemplate mt11 = 
                new MethodTemplate(ct,
                    AccessLevel.PRIVATE,
                    false,
                    "doPreparationError",
                    voidArg,
                    "void");
            mt11.AppendCode("/**");
            mt11.AppendCode(" * Module.{dirname}.Global.Event.Exception.Preparation");
            mt11.AppendCode(" * ");
            mt11.AppendCode(" * @param   string  $dirname");
            mt11.AppendCode(" * ");
            mt11.AppendCode(" * @return  void");
            mt11.AppendCode("**/");
            // Same sequence as doActionNotFoundError, here for a prepare() failure in execute.
            mt11.AppendCode("XCube_DelegateUtils::call('Module.{dirname}.Global.Event.Exception.Preparation',$this->mAssetManager->mDirname);");
            mt11.AppendCode("/**");
            mt11.AppendCode(" * Module.<dirname>.Event.Exception.Preparation");
            mt11.AppendCode(" * ");
            mt11.AppendCode(" * @param   void");
            mt11.AppendCode(" * ");
            mt11.AppendCode(" * @return  void");
            mt11.AppendCode("**/");
            mt11.AppendCode("XCube_DelegateUtils::call('Module.' . $this->mXoopsModule->get('dirname') . '.Event.Exception.Preparation');");
            mt11.AppendCode("$root =& XCube_Root::getSingleton();");
            mt11.AppendCode("$root->mController->executeForward(XOOPS_URL);");
            
            MethodTemplate mt12 =
                new MethodTemplate(ct,
                    AccessLevel.PRIVATE,
                    false,
                    "doPermissionError",
                    voidArg,"void");
            mt12.AppendCode("/**");
            mt12.AppendCode(" * Module.{dirname}.Global.Event.Exception.Permission");
            mt12.AppendCode(" * ");
            mt12.AppendCode(" * @param   string  $dirname");
            mt12.AppendCode(" * ");
            mt12.AppendCode(" * @return  void");
            mt12.AppendCode("**/");
            // Same sequence again, for a hasPermission() failure.
            mt12.AppendCode("XCube_DelegateUtils::call('Module.{dirname}.Global.Event.Exception.Permission',$this->mAssetManager->mDirname);");
            mt12.AppendCode("/**");
            mt12.AppendCode(" * Module.<dirname>.Event.Exception.Permission");
            mt12.AppendCode(" * ");
            mt12.AppendCode(" * @param   void");
            mt12.AppendCode(" * ");
            mt12.AppendCode(" * @return  void");
            mt12.AppendCode("**/");
            mt12.AppendCode("XCube_DelegateUtils::call('Module.' . $this->mXoopsModule->get('dirname') . '.Event.Exception.Permission');");
            mt12.AppendCode("$root =& XCube_Root::getSingleton();");
            mt12.AppendCode("$root->mController->executeForward(XOOPS_URL);");

            // filter is wrapped as a TemplateRenderFilter delegate and handed to Render, so the
            // placeholders in all lines appended above are substituted at this point.
            ft.Render(new TemplateRenderFilter(filter));
            ft.SaveTo(basePath + @"/" + GetDirectory(),logger);
        }


        /// <summary>
        /// Replacements are case-sensitive and run in order; for dirname 'myMod', {DIRNAME} gives
        /// 'MYMOD', {_dirname_} gives 'mymod', {dirname} gives 'myMod' and {Dirname} gives its
        /// Ucfirst form.
        /// </summary>
        private string filter(string line)
        {
            line = line.Replace("{DIRNAME}",mDirname.ToUpper());
            line = line.Replace("{Dirname}",mDirname.Ucfirst());
            line = line.Replace("{dirname}",mDirname);
            line = line.Replace("{_dirname_}",mDirname.ToLower());
            // Must stay last: turning <dirname> into {dirname} after {dirname} has been replaced
            // leaves that text literal in the output, whereas running it earlier would replace it
            // with the dirname too.
            line = line.Replace("<dirname>","{dirname}");
            return line;
        }
    }
}
