/*
 * Generate builds the installer class as PHP text line by line, then renders it through filter to
 * fill the dirname placeholders and saves it under basePath plus GetDirectory. The emitted class
 * keeps three properties: the install log, the force flag and the module object.
 * setCurrentXoopsModule must supply the module before executeInstall, since each install step
 * reads it. executeInstall decides the outcome from the log, not from the steps' return values.
 */
namespace cubson.Generator.Project {
	using ZendeNo.ExtoolsD;
	using ZendeNo.ExtoolsD.Object;
	using ZendeNo.ExtoolsD.Language;
	using ZendeNo.ExtoolsD.Generator;
	using ZendeNo.ExtoolsD.SourceTemplate;

	/// <summary>
	/// Writes the module's PHP installer class into admin/class/installer; the emitted code runs
	/// tables, module record, templates, blocks and preferences in that order.
	/// </summary>
	internal class InstallerGenerator : IProjectGenerator {
		/// <summary>
		/// Module directory name as given; filter derives the upper-case, capitalised and
		/// lower-case forms from it.
		/// </summary>
		private string mDirname;

		public InstallerGenerator(string dirname) {
			this.mDirname = dirname;
		}

		public string GetDirectory() {
			return "admin/class/installer";
		}

		public void Generate(string basePath, Logger logger) {
			string ucdirname = XoopsUtils.Ucfirst(mDirname);

			// Single void entry reused as the parameter list of every generated method without
			// arguments.
			ParamType[] params0 = new ParamType[1];
			params0[0].type = "void";

			// The file name starts with the capitalised dirname, and the require line uses the
			// constant named from the upper-case dirname plus _TRUST_PATH, so "news" gives
			// NEWS_TRUST_PATH.
			FileTemplate file = new FileTemplate(this.mDirname, ucdirname + "Installer.class.php");
			file.IsGuard = true;
			file.AddRequireFile(this.mDirname.ToUpper() + "_TRUST_PATH", "/admin/class/installer/" + ucdirname + "InstallUtils.class.php");

			ClassTemplate cls = new ClassTemplate("Installer");
			cls.Namespace = this.mDirname;
			file.AddClass(cls);

			cls.AddProperty(new PropertyTemplate("mLog", "null", "Legacy_ModuleInstallLog"));
			// When true, the emitted executeInstall carries on past steps that logged errors.
			cls.AddProperty(new PropertyTemplate("_mForceMode", "false", "bool", AccessLevel.PRIVATE));
			cls.AddProperty(new PropertyTemplate("_mXoopsModule", "null", "XoopsModule", AccessLevel.PRIVATE));

			MethodTemplate method;

			// Given the class's own name, this method is the PHP constructor; it creates the log
			// that every later step writes to.
			method = new MethodTemplate(cls, AccessLevel.PUBLIC, false, cls.GetClassName(), params0, "void");
			method.AppendCode("$this->mLog = new Legacy_ModuleInstallLog();");

			ParamType[] params1 = new ParamType[1];
			params1[0].type = "XoopsModule";
			// The & in the name makes PHP pass the module by reference, so the installer works on
			// the caller's object.
			params1[0].name = "&$xoopsModule";

			method = new MethodTemplate(cls, AccessLevel.PUBLIC, false, "setCurrentXoopsModule", params1, "void");
			method.AppendCode("$this->_mXoopsModule =& $xoopsModule;");

			ParamType[] params2 = new ParamType[1];

			params2[0].type = "bool";
			params2[0].name = "$isForceMode";

			method = new MethodTemplate(cls, AccessLevel.PUBLIC, false, "setForceMode", params2, "void");
			method.AppendCode("$this->_mForceMode = $isForceMode;");

			// table
			method = new MethodTemplate(cls, AccessLevel.PRIVATE, false, "_installTables", params0, "bool");
			// Returns the utility's result, but executeInstall ignores it and checks the log
			// instead.
			method.AppendCode("return {Dirname}_InstallUtils::installSQLAutomatically(");
			method.AppendCode("    $this->_mXoopsModule,");
			method.AppendCode("    $this->mLog");
			method.AppendCode(");");

			// module
			method = new MethodTemplate(cls, AccessLevel.PRIVATE, false, "_installModule", params0, "bool");
			// The module record is inserted first; only that failure returns false, while failed
			// permission inserts are logged and the method still returns true.
			method.AppendCode("$moduleHandler =& {Dirname}_Utils::getXoopsHandler('module');");
			method.AppendCode("if(!$moduleHandler->insert($this->_mXoopsModule))");
			method.AppendCode("{");
			method.AppendCode("    $this->mLog->addError(_MI_{DIRNAME}_INSTALL_ERROR_MODULE_NOT_INSTALLED);");
			method.AppendCode("    return false;");
			method.AppendCode("}");
			method.AppendBreak();
			method.AppendCode("$gpermHandler =& {Dirname}_Utils::getXoopsHandler('groupperm');");
			method.AppendBreak();
			// Admin permission is given to the admin group only when the module info reports
			// hasAdmin.
			method.AppendCode("if($this->_mXoopsModule->getInfo('hasAdmin'))");
			method.AppendCode("{");
			method.AppendCode("    $adminPerm =& $this->_createPermission(XOOPS_GROUP_ADMIN);");
			method.AppendCode("    $adminPerm->setVar('gperm_name','module_admin');");
			method.AppendCode("    if(!$gpermHandler->insert($adminPerm))");
			method.AppendCode("    {");
			method.AppendCode("        $this->mLog->addError(_MI_{DIRNAME}_INSTALL_ERROR_PERM_ADMIN_SET);");
			method.AppendCode("    }");
			method.AppendCode("}");
			method.AppendBreak();
			method.AppendCode("if($this->_mXoopsModule->getInfo('hasMain'))");
			method.AppendCode("{");
			// With read_any, every group from the member handler gets read permission; otherwise
			// only the admin and users groups do.
			method.AppendCode("    if($this->_mXoopsModule->getInfo('read_any'))");
			method.AppendCode("    {");
			method.AppendCode("        $memberHandler =& {Dirname}_Utils::getXoopsHandler('member');");
			method.AppendCode("        $groupObjects =& $memberHandler->getGroups();");
			method.AppendCode("        foreach($groupObjects as $group)");
			method.AppendCode("        {");
			method.AppendCode("            $readPerm =& $this->_createPermission($group->getVar('groupid'));");
			method.AppendCode("            $readPerm->setVar('gperm_name','module_read');");
			method.AppendCode("            if(!$gpermHandler->insert($readPerm))");
			method.AppendCode("            {");
			method.AppendCode("                $this->mLog->addError(_MI_{DIRNAME}_INSTALL_ERROR_PERM_READ_SET);");
			method.AppendCode("            }");
			method.AppendCode("        }");
			method.AppendCode("    }");
			method.AppendCode("    else");
			method.AppendCode("    {");
			method.AppendCode("        foreach(array(XOOPS_GROUP_ADMIN,XOOPS_GROUP_USERS) as $group)");
			method.AppendCode("        {");
			method.AppendCode("            $readPerm =& $this->_createPermission($group);");
			method.AppendCode("            $readPerm->setVar('gperm_name','module_read');");
			method.AppendCode("            if(!$gpermHandler->insert($readPerm))");
			method.AppendCode("            {");
			method.AppendCode("                $this->mLog->addError(_MI_{DIRNAME}_INSTALL_ERROR_PERM_READ_SET);");
			method.AppendCode("            }");
			method.AppendCode("        }");
			method.AppendCode("    }");
			method.AppendCode("}");
			method.AppendBreak();

			method.AppendCode("return true;");

			ParamType[] params3 = new ParamType[1];
			params3[0].type = "int";
			params3[0].name = "$group";

			// Builds an unsaved permission for the given group with the module's mid as its item
			// id; the caller sets gperm_name and inserts it.
			method = new MethodTemplate(cls, AccessLevel.PRIVATE, true, "_createPermission", params3, "XoopsGroupPerm");
			method.AppendCode("$gpermHandler =& {Dirname}_Utils::getXoopsHandler('groupperm');");
			method.AppendCode("$perm =& $gpermHandler->create();");
			method.AppendCode("$perm->setVar('gperm_groupid',$group);");
			method.AppendCode("$perm->setVar('gperm_itemid',$this->_mXoopsModule->getVar('mid'));");
			method.AppendCode("$perm->setVar('gperm_modid',1);");
			method.AppendBreak();
			method.AppendCode("return $perm;");

			method = new MethodTemplate(cls, AccessLevel.PRIVATE, false, "_installTemplates", params0, "void");
			method.AppendCode("{Dirname}_InstallUtils::installAllOfModuleTemplates(");
			method.AppendCode("    $this->_mXoopsModule,");
			method.AppendCode("    $this->mLog");
			method.AppendCode(");");

			method = new MethodTemplate(cls, AccessLevel.PRIVATE, false, "_installBlocks", params0, "void");
			method.AppendCode("{Dirname}_InstallUtils::installAllOfBlocks(");
			method.AppendCode("    $this->_mXoopsModule,");
			method.AppendCode("    $this->mLog");
			method.AppendCode(");");

			method = new MethodTemplate(cls, AccessLevel.PRIVATE, false, "_installPreferences", params0, "void");
			method.AppendCode("{Dirname}_InstallUtils::installAllOfConfigs(");
			method.AppendCode("    $this->_mXoopsModule,");
			method.AppendCode("    $this->mLog");
			method.AppendCode(");");

			// There are three outcomes. With no logged error, the success message with the module
			// name is added. With an error and a module object, the failure message with its name
			// is added. With an error and no module object, 'something' fills the name slot.
			method = new MethodTemplate(cls, AccessLevel.PRIVATE, false, "_processReport", params0, "void");
			method.AppendCode("if(!$this->mLog->hasError())");
			method.AppendCode("{");
			method.AppendCode("    $this->mLog->add(");
			method.AppendCode("        XCube_Utils::formatString(");
			method.AppendCode("            _MI_{DIRNAME}_INSTALL_MSG_MODULE_INSTALLED,");
			method.AppendCode("            $this->_mXoopsModule->getInfo('name')");
			method.AppendCode("        )");
			method.AppendCode("    );");
			method.AppendCode("}");
			method.AppendCode("else if(is_object($this->_mXoopsModule))");
			method.AppendCode("{");
			method.AppendCode("    $this->mLog->addError(");
			method.AppendCode("        XCube_Utils::formatString(");
			method.AppendCode("            _MI_{DIRNAME}_INSTALL_ERROR_MODULE_INSTALLED,");
			method.AppendCode("            $this->_mXoopsModule->getInfo('name')");
			method.AppendCode("        )");
			method.AppendCode("    );");
			method.AppendCode("}");
			method.AppendCode("else");
			method.AppendCode("{");
			method.AppendCode("    $this->mLog->addError(");
			method.AppendCode("        XCube_Utils::formatString(");
			method.AppendCode("            _MI_{DIRNAME}_INSTALL_ERROR_MODULE_INSTALLED,");
			method.AppendCode("            'something'");
			method.AppendCode("        )");
			method.AppendCode("    );");
			method.AppendCode("}");

			// Steps run as tables, module, templates, blocks and preferences, each followed by the
			// same check. If _installTables logs an error, the method stops there with a report
			// and false, unless force mode is on; then all five steps run.
			method = new MethodTemplate(cls, AccessLevel.PUBLIC, false, "executeInstall", params0, "bool");
			method.AppendCode("$this->_installTables();");
			method.AppendCode("if(!$this->_mForceMode && $this->mLog->hasError())");
			method.AppendCode("{");
			method.AppendCode("    $this->_processReport();");
			method.AppendCode("    return false;");
			method.AppendCode("}");
			method.AppendBreak();

			method.AppendCode("$this->_installModule();");
			method.AppendCode("if(!$this->_mForceMode && $this->mLog->hasError())");
			method.AppendCode("{");
			method.AppendCode("    $this->_processReport();");
			method.AppendCode("    return false;");
			method.AppendCode("}");
			method.AppendBreak();

			method.AppendCode("$this->_installTemplates();");
			method.AppendCode("if(!$this->_mForceMode && $this->mLog->hasError())");
			method.AppendCode("{");
			method.AppendCode("    $this->_processReport();");
			method.AppendCode("    return false;");
			method.AppendCode("}");
			method.AppendBreak();

			method.AppendCode("$this->_installBlocks();");
			method.AppendCode("if(!$this->_mForceMode && $this->mLog->hasError())");
			method.AppendCode("{");
			method.AppendCode("    $this->_processReport();");
			method.AppendCode("    return false;");
			method.AppendCode("}");
			method.AppendBreak();

			method.AppendCode("$this->_installPreferences();");
			method.AppendCode("if(!$this->_mForceMode && $this->mLog->hasError())");
			method.AppendCode("{");
			method.AppendCode("    $this->_processReport();");
			method.AppendCode("    return false;");
			method.AppendCode("}");
			method.AppendBreak();

			// Reached when no check returned early, so force mode returns true even with logged
			// errors, while the report carries the failure message.
			method.AppendCode("$this->_processReport();");
			method.AppendCode("return true;");

			// Placeholders in every appended line are filled only here, so text such as
			// {Dirname}_Utils comes out with the module's own name.
			file.Render(new TemplateRenderFilter(this.filter));

			// With basePath "/trust/modules/news" the file goes to
			// "/trust/modules/news/admin/class/installer".
			file.SaveTo(basePath + "/" + GetDirectory(), logger);
		}

		/// <summary>
		/// Fills the four placeholder spellings. With dirname "myMod", {DIRNAME} becomes "MYMOD",
		/// {dirname} stays "myMod" and {_dirname_} becomes "mymod", while {Dirname} comes from
		/// XoopsUtils.Ucfirst. Replace is case-sensitive, so each call only matches its own
		/// spelling.
		/// </summary>
		private string filter(string line) {
			line = line.Replace("{DIRNAME}", this.mDirname.ToUpper());
			line = line.Replace("{Dirname}", XoopsUtils.Ucfirst(this.mDirname));
			line = line.Replace("{dirname}", this.mDirname);
			line = line.Replace("{_dirname_}", this.mDirname.ToLower());

			return line;
		}
	}
}
