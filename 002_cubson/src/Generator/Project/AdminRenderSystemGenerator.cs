/*
 * Builds the PHP admin render-system class for a module and saves it under admin/class as
 * <Dirname>AdminRenderSystem.class.php, extending Legacy_AdminRenderSystem. Generate fills a
 * FileTemplate with constants and one ClassTemplate, attaches each method body in turn through a
 * single reused MethodTemplate variable, then renders the text through filter and writes it. The
 * emitted methods share the render state: prepare creates the Smarty object and registers the
 * 'theme' modifier and 'stylesheet' function, which route to modifierTheme and functionStylesheet.
 * renderMain, renderTheme and both of those callbacks find their template or asset through
 * getOverrideFileInfo.
 */
using System;

using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.Generator;
using ZendeNo.ExtoolsD.SourceTemplate;

namespace cubson.Generator.Project
{
	/// <summary>
	/// Generator for `/trust_path/class/AdminRenderSystem.class.php`
	/// </summary>
	class AdminRenderSystemGenerator : IProjectGenerator
	{
		/// <summary>
		/// Raw module directory name; filter derives the upper-case, Ucfirst and lower-case
		/// placeholder values from it.
		/// </summary>
		private string	mDirname;

		public AdminRenderSystemGenerator(string dirname)
		{
			mDirname = dirname;
		}

		public string GetDirectory()
		{
			return "admin/class";
		}

		public void Generate(string basePath,Logger logger)
		{
			// Computed once here for the output file name; the code lines use the {Dirname}
			// placeholder instead, and filter resolves it at render time.
			string ucdirname = XoopsUtils.Ucfirst(mDirname);

			ParamType[] ppt1;
			ParamType[] ppt2;
			ParamType[] ppt4;
			ParamType[] ppt5;
			ParamType[] ppt6;

			// ParamType is filled slot by slot without constructing elements, so it must be a
			// value type; a reference type would leave the slots null.
			ppt1 = new ParamType[1];
			ppt1[0].type = "XCube_Controller";
			ppt1[0].name = "&$controller";

			ppt2 = new ParamType[1];
			ppt2[0].type = "XCube_RenderTarget";
			ppt2[0].name = "&$target";

			FileTemplate file = new FileTemplate(
				mDirname,
				ucdirname + "AdminRenderSystem.class.php"
			);

			file.IsGuard = true;

			// These three constants are emitted with the {DIRNAME} prefix so that several
			// generated modules can define them side by side; the fallback path and URL are used
			// whenever no theme or module copy of a file exists.
			file.AppendCode("define('{DIRNAME}_ADMIN_RENDER_TEMPLATE_DIRNAME','templates');");
			file.AppendCode("define('{DIRNAME}_ADMIN_RENDER_FALLBACK_PATH',XOOPS_MODULE_PATH . '/legacy/admin/theme');    // TODO will be use other path");
			file.AppendCode("define('{DIRNAME}_ADMIN_RENDER_FALLBACK_URL',XOOPS_MODULE_URL . '/legacy/admin/theme');    // TODO will be use other url");

			ClassTemplate cls = new ClassTemplate(
				"AdminRenderSystem",
				"Legacy_AdminRenderSystem"
			);

			cls.Namespace = mDirname;

			file.AddClass(cls);

			MethodTemplate method = new MethodTemplate(
				cls,
				AccessLevel.PROTECTED,
				false,
				"prepare",
				ppt1,
				"void"
			);

			// In the emitted prepare, the controller is stored first because renderTheme later
			// reads the current module and the context through it.
			method.AppendCode("$this->mController =& $controller;");
			method.AppendBreak();

			method.AppendCode("$this->mSmarty = new Legacy_AdminSmarty();    // TODO will be use other class?");
			method.AppendCode("$this->mSmarty->register_modifier('theme',array($this,'modifierTheme'));");
			method.AppendCode("$this->mSmarty->register_function('stylesheet',array($this,'functionStylesheet'));");
			method.AppendBreak();

			method.AppendCode("$this->mSmarty->assign(");
			method.AppendCode("    array(");
			method.AppendCode("        'xoops_url'        => XOOPS_URL,");
			method.AppendCode("        'xoops_rootpath'   => XOOPS_ROOT_PATH,");
			method.AppendCode("        'xoops_langcode'   => _LANGCODE,");
			method.AppendCode("        'xoops_charset'    => _CHARSET,");
			method.AppendCode("        'xoops_version'    => XOOPS_VERSION,");
			method.AppendCode("        'xoops_upload_url' => XOOPS_UPLOAD_URL");
			method.AppendCode("    )");
			method.AppendCode(");");
			method.AppendBreak();

			method.AppendCode("// TODO event name is this?");
			method.AppendCode("XCube_DelegateUtils::call('Legacy_RenderSystem.SetupXoopsTpl',new XCube_Ref($this->mSmarty));");
			method.AppendBreak();

			// Templates are recompiled on every request when either the site's
			// ThemeDevelopmentMode flag or the 'theme_fromfile' setting is true.
			method.AppendCode("$this->mSmarty->force_compile = (");
			method.AppendCode("    $controller->mRoot->mSiteConfig['Legacy_AdminRenderSystem']['ThemeDevelopmentMode'] ||");
			method.AppendCode("    $controller->mRoot->mContext->getXoopsConfig('theme_fromfile')");
			method.AppendCode(");");

			method = new MethodTemplate(
				cls,
				AccessLevel.PROTECTED,
				false,
				"renderBlock",
				ppt2,
				"void"
			);

			method.AppendCode("parent::renderBlock($target);    // TODO will be use other method");

			method = new MethodTemplate(
				cls,
				AccessLevel.PROTECTED,
				false,
				"renderTheme",
				ppt2,
				"void"
			);

			// The emitted renderTheme assigns the target's attributes plus the stdout text that
			// renderMain accumulated, so page output only reaches the theme if renderMain ran
			// first.
			method.AppendCode("$module =& $this->mController->getVirtualCurrentModule();");
			method.AppendCode("$context =& $this->mController->mRoot->getContext();");
			method.AppendCode("$this->mSmarty->assign($target->getAttributes());");
			method.AppendCode("$this->mSmarty->assign(");
			method.AppendCode("    array(");
			method.AppendCode("        'stdout_buffer'    => $this->_mStdoutBuffer,");
			method.AppendCode("        'currentModule'       => $module,");
			method.AppendCode("        'legacy_sitename'  => $context->getAttribute('legacy_sitename'),");
			method.AppendCode("        'legacy_pagetitle' => $context->getAttribute('legacy_pagetitle'),");
			method.AppendCode("        'legacy_slogan'    => $context->getAttribute('legacy_slogan')");
			method.AppendCode("    )");
			method.AppendCode(");");
			method.AppendBreak();

			// Blocks of the first group in legacy_BlockContents are re-keyed by block name; two
			// blocks with the same name leave only the later one.
			method.AppendCode("$blocks = array();");
			method.AppendCode("foreach($context->mAttributes['legacy_BlockContents'][0] as $block)");
			method.AppendCode("{");
			method.AppendCode("    $blocks[$block['name']] = $block;");
			method.AppendCode("}");
			method.AppendCode("$this->mSmarty->assign('xoops_lblocks',$blocks);");
			method.AppendBreak();

			// 'admin_theme.html' is 16 characters, so substr(path,0,-16) strips the file name and
			// keeps the directory with its trailing slash; with no match, file is null and the
			// fallback theme directory is used.
			method.AppendCode("$info = {Dirname}_AdminRenderSystem::getOverrideFileInfo('admin_theme.html');");
			method.AppendCode("$this->mSmarty->template_dir = ($info['file'] != null) ?");
			method.AppendCode("    substr($info['path'],0,-16) :");
			method.AppendCode("    {DIRNAME}_ADMIN_RENDER_FALLBACK_PATH;");
			method.AppendCode("$this->mSmarty->setModulePrefix('');");
			method.AppendBreak();

			method.AppendCode("$target->setResult($this->mSmarty->fetch('file:admin_theme.html'));");

			method = new MethodTemplate(
				cls,
				AccessLevel.PROTECTED,
				false,
				"renderMain",
				ppt2,
				"void"
			);

			// Unlike renderTheme, the directory is cut by the file's own length: path
			// '.../foo/admin/templates/list.html' with file 'list.html' leaves
			// '.../foo/admin/templates/'. compile_id takes the trust dirname, or null when the
			// template was not found under the trust module paths.
			method.AppendCode("$info = {Dirname}_AdminRenderSystem::getOverrideFileInfo($target->getTemplateName());");
			method.AppendCode("$this->mSmarty->compile_id = $info['dirname'];");
			method.AppendCode("$this->mSmarty->assign($target->getAttributes());");
			method.AppendCode("$this->mSmarty->template_dir = substr($info['path'],0,-strlen($info['file']));");
			method.AppendBreak();

			method.AppendCode("$res = $this->mSmarty->fetch('file:' . $info['file']);");
			method.AppendCode("$target->setResult($res);");
			method.AppendCode("$this->_mStdoutBuffer .= $target->getAttribute('stdout_buffer');");
			method.AppendBreak();

			// Every attribute assigned for this target is cleared after fetching, so its values do
			// not carry over into the next render through the shared Smarty object.
			method.AppendCode("foreach($target->getAttributes() as $key => $val)");
			method.AppendCode("{");
			method.AppendCode("    $this->mSmarty->clear_assign($key);");
			method.AppendCode("}");

			// Emitted signature: $prefix defaults to null (plain file name) and $isSpDirName to
			// false (use the current module).
			ppt4 = new ParamType[3];
			ppt4[0].type = "string";
			ppt4[0].name = "$file";
			ppt4[1].type = "string";
			ppt4[1].name = "$prefix";
			ppt4[1].defaultValue = "null";
			ppt4[2].type = "bool";
			ppt4[2].name = "$isSpDirName";
			ppt4[2].defaultValue = "false";

			method = new MethodTemplate(
				cls,
				AccessLevel.PUBLIC,
				false,
				"getOverrideFileInfo",
				ppt4,
				"{string 'theme',string 'file',string 'dirname'}"
			);

			// Every key starts null, so an early return yields an array with url, path, theme,
			// dirname and file all null.
			method.AppendCode("$ret = array(");
			method.AppendCode("    'url'     => null,");
			method.AppendCode("    'path'    => null,");
			method.AppendCode("    'theme'   => null,");
			method.AppendCode("    'dirname' => null,");
			method.AppendCode("    'file'    => null");
			method.AppendCode(");");
			method.AppendCode("if(strpos($file,'..') !== false || strpos($prefix,'..' !== false))");
			method.AppendCode("{");
			method.AppendCode("    return $ret;");
			method.AppendCode("}");
			method.AppendCode("$root =& XCube_Root::getSingleton();");
			method.AppendBreak();

			method.AppendCode("$module =& $root->mContext->mXoopsModule;");
			method.AppendCode("$dirName = $root->mContext->mRequest->getRequest('dirname');");
			// With $isSpDirName true and a request 'dirname' of word characters only, the module
			// is looked up by that name instead of using the current one; the '\\w' here becomes
			// '\w' in the PHP source.
			method.AppendCode("if($isSpDirName && preg_match('/^\\w+$/',$dirName))");
			method.AppendCode("{");
			method.AppendCode("    $handler =& {Dirname}_Utils::getXoopsHandler('module');");
			method.AppendCode("    $module =& $handler->getByDirname($dirName);");
			method.AppendCode("}");
			method.AppendBreak();

			method.AppendCode("$isModule = is_object($module);");
			method.AppendCode("$theme = $root->mSiteConfig['Legacy']['Theme'];");
			method.AppendCode("$ret['theme'] = $theme;");
			method.AppendCode("$dirName = $isModule ? $module->get('dirname') : null;");
			method.AppendCode("$trustDirName = $isModule ? $module->getInfo('trust_dirname') : null;");
			// 'file' keeps the name without the prefix, while 'path' below includes it;
			// functionStylesheet relies on this to pass only the bare name to css.php.
			method.AppendCode("$ret['file']  = $file;");
			method.AppendBreak();

			// The prefix is joined only for the lookups; a null prefix concatenates as an empty
			// string in PHP.
			method.AppendCode("$file = $prefix . $file;");
			method.AppendBreak();

			// switch(true) runs the cases in order and returns at the first existing file: theme
			// module dir by dirname, trust theme by trust dirname, theme root, trust theme root,
			// module admin/templates, trust module admin/templates, then the fallback path.
			// Matches under the trust path set no url, since that tree is not served by URL.
			method.AppendCode("switch(true)");
			method.AppendCode("{");
			method.AppendCode("    case $isModule && file_exists(");
			method.AppendCode("        $path = sprintf(");
			method.AppendCode("            '%s/%s/modules/%s/%s',");
			method.AppendCode("            XOOPS_THEME_PATH,$theme,$dirName,$file");
			method.AppendCode("        )");
			method.AppendCode("    ):");
			method.AppendCode("        $ret['url'] = sprintf(");
			method.AppendCode("            '%s/%s/modules/%s/%s',");
			method.AppendCode("            XOOPS_THEME_URL,$theme,$dirName,$file");
			method.AppendCode("        );");
			method.AppendCode("        $ret['path'] = $path;");
			method.AppendCode("        return $ret;");
			method.AppendCode("    case $isModule && file_exists(");
			method.AppendCode("        $path = sprintf(");
			method.AppendCode("            '%s/themes/%s/modules/%s/%s',");
			method.AppendCode("            XOOPS_TRUST_PATH,$theme,$trustDirName,$file");
			method.AppendCode("        )");
			method.AppendCode("    ):");
			method.AppendCode("        $ret['path'] = $path;");
			method.AppendCode("        $ret['dirname'] = $trustDirName;");
			method.AppendCode("        return $ret;");
			method.AppendCode("    case file_exists(");
			method.AppendCode("        $path = sprintf(");
			method.AppendCode("            '%s/%s/%s',");
			method.AppendCode("            XOOPS_THEME_PATH,$theme,$file");
			method.AppendCode("        )");
			method.AppendCode("    ):");
			method.AppendCode("        $ret['url'] = sprintf(");
			method.AppendCode("            '%s/%s/%s',");
			method.AppendCode("            XOOPS_THEME_URL,$theme,$file");
			method.AppendCode("        );");
			method.AppendCode("        $ret['path'] = $path;");
			method.AppendCode("        $ret['dirname'] = null;");
			method.AppendCode("        return $ret;");
			method.AppendCode("    case file_exists(");
			method.AppendCode("        $path = sprintf(");
			method.AppendCode("            '%s/themes/%s/%s',");
			method.AppendCode("            XOOPS_TRUST_PATH,$theme,$file");
			method.AppendCode("        )");
			method.AppendCode("    ):");
			method.AppendCode("        $ret['path'] = $path;");
			method.AppendCode("        $ret['dirname'] = null;");
			method.AppendCode("        return $ret;");
			method.AppendCode("    case $isModule && file_exists(");
			method.AppendCode("        $path = sprintf(");
			method.AppendCode("            '%s/%s/admin/templates/%s',");
			method.AppendCode("            XOOPS_MODULE_PATH,$dirName,$file");
			method.AppendCode("        )");
			method.AppendCode("    ):");
			method.AppendCode("        $ret['url'] = sprintf(");
			method.AppendCode("            '%s/%s/admin/templates/%s',");
			method.AppendCode("            XOOPS_MODULE_URL,$dirName,$file");
			method.AppendCode("        );");
			method.AppendCode("        $ret['path'] = $path;");
			method.AppendCode("        $ret['theme'] = null;");
			method.AppendCode("        return $ret;");
			method.AppendCode("    case $isModule && file_exists(");
			method.AppendCode("        $path = sprintf(");
			method.AppendCode("            '%s/modules/%s/admin/templates/%s',");
			method.AppendCode("            XOOPS_TRUST_PATH,$trustDirName,$file");
			method.AppendCode("        )");
			method.AppendCode("    ):");
			method.AppendCode("        $ret['path'] = $path;");
			method.AppendCode("        $ret['theme'] = null;");
			method.AppendCode("        $ret['dirname'] = $trustDirName;");
			method.AppendCode("        return $ret;");
			method.AppendCode("    case file_exists($path = {DIRNAME}_ADMIN_RENDER_FALLBACK_PATH . '/' .$file):");
			method.AppendCode("        $ret['url'] = {DIRNAME}_ADMIN_RENDER_FALLBACK_URL . '/' . $file;");
			method.AppendCode("        $ret['path'] = $path;");
			method.AppendCode("        $ret['theme'] = null;");
			method.AppendCode("        $ret['dirname'] = null;");
			method.AppendCode("        return $ret;");
			// Nothing found: theme, dirname and file are all null, which is what renderTheme and
			// functionStylesheet test to detect a miss.
			method.AppendCode("    default:");
			method.AppendCode("        $ret['theme'] = null;");
			method.AppendCode("        $ret['dirname'] = null;");
			method.AppendCode("        $ret['file'] = null;");
			method.AppendCode("        return $ret;");
			method.AppendCode("}");

			ppt5 = new ParamType[1];
			ppt5[0].type = "string";
			ppt5[0].name = "$str";

			method = new MethodTemplate(
				cls,
				AccessLevel.PUBLIC,
				false,
				"modifierTheme",
				ppt5,
				"string"
			);

			// Served as the 'theme' modifier: returns the URL of the first public match, and
			// otherwise the fallback URL even when no such file exists there, including for
			// trust-path-only matches.
			method.AppendCode("$info = {Dirname}_AdminRenderSystem::getOverrideFileInfo($str);");
			method.AppendCode("if($info['url'] != null)");
			method.AppendCode("{");
			method.AppendCode("    return $info['url'];");
			method.AppendCode("}");
			method.AppendCode("return {DIRNAME}_ADMIN_RENDER_FALLBACK_URL . '/' . $str;");

			ppt6 = new ParamType[2];
			ppt6[0].type = "{string 'file',string 'media'}";
			ppt6[0].name = "$params";
			ppt6[1].type = "Smarty";
			ppt6[1].name = "&$smarty";

			method = new MethodTemplate(
				cls,
				AccessLevel.PUBLIC,
				false,
				"functionStylesheet",
				ppt6,
				"void"
			);

			// Names containing '..' or missing entirely produce no output at all.
			method.AppendCode("if(!isset($params['file']) || strpos($params['file'],'..') !== false)");
			method.AppendCode("{");
			method.AppendCode("    return;");
			method.AppendCode("}");
			method.AppendBreak();

			// Lookup is done with the 'stylesheets/' prefix, so 'style.css' is searched as
			// 'stylesheets/style.css' in every location.
			method.AppendCode("$info = {Dirname}_AdminRenderSystem::getOverrideFileInfo($params['file'],'stylesheets/');");
			method.AppendCode("if($info['file'] == null)");
			method.AppendCode("{");
			method.AppendCode("    return;");
			method.AppendCode("}");
			method.AppendBreak();

			method.AppendCode("// TODO will be use other method");
			// Rather than linking the file directly, the tag points at legacy/admin/css.php with
			// the bare name, adding dirname and theme parameters only when the lookup set them;
			// media defaults to 'all'.
			method.AppendCode("printf(");
			method.AppendCode("    '<link rel=\"stylesheet\" typw=\"text/css\" media=\"%s\" href=\"%s/legacy/admin/css.php?file=%s%s%s\" />',");
			method.AppendCode("    (isset($params['media']) ? $params['media'] : 'all'),");
			method.AppendCode("    XOOPS_MODULE_URL,");
			method.AppendCode("    $info['file'],");
			method.AppendCode("    ($info['dirname'] != null ? '&amp;dirname=' . $info['dirname'] : ''),");
			method.AppendCode("    ($info['theme'] != null ? '&amp;theme=' . $info['theme'] : '')");
			method.AppendCode(");");

			// All method bodies must be appended before Render, since filter is applied to the
			// collected lines at that point.
			file.Render(new TemplateRenderFilter(filter));
			file.SaveTo(
				basePath + "/" + GetDirectory(),
				logger
			);
		}

		// implement filter
		private string filter(string line)
		{
			// With mDirname 'myMod', {DIRNAME} becomes 'MYMOD', {dirname} stays 'myMod' and
			// {_dirname_} becomes 'mymod'.
			line = line.Replace("{DIRNAME}",mDirname.ToUpper());
			line = line.Replace("{Dirname}",XoopsUtils.Ucfirst(mDirname));
			line = line.Replace("{dirname}",mDirname);
			line = line.Replace("{_dirname_}",mDirname.ToLower());
			return line;
		}
	}
}
