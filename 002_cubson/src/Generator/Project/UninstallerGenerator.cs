/*
 * Generates the PHP Uninstaller class file that goes under admin/class/installer. Generate
 * declares properties and method bodies through ClassTemplate and MethodTemplate objects, then
 * renders the file through filter, which swaps {DIRNAME}, {Dirname}, {dirname} and related
 * placeholders for forms of the module name. The emitted executeUninstall drives the other
 * methods: it drops tables first, and only when the module record has an id does it remove the
 * module row, templates, blocks and configs, checking the shared log after each step.
 * _processReport turns the log's error state into a closing message.
 */
using System;
using System.Text;using ZendeNo.ExtoolsD.Generator;
using ZendeNo.ExtoolsD.SourceTemplate;
using ZendeNo.ExtoolsD;

namespace cubson.Generator.Project
{
    /// <summary>
    /// Its one field is the module directory name, which filter substitutes into the PHP text.
    /// </summary>
    class UninstallerGenerator : IProjectGenerator
    {
        private string mDirname;
        public UninstallerGenerator(string dirname)
        {
            mDirname = dirname;
        }

        public string GetDirectory()
        {
            // This is the same relative location the trust manifesto's uninstaller entry points to
            // through its trust-path constant.
            return "admin/class/installer";
        }
        public void Generate(String basePath, Logger logger)
        {
            String ucdirname = XoopsUtils.Ucfirst(mDirname);

            // One entry with a void type and no name. Every parameterless method below uses it as
            // its parameter list.
            ParamType[] voidParam = new ParamType[1];
                        voidParam[0].type = "void";

            FileTemplate uninstallerTemplate
                = new FileTemplate(mDirname, ucdirname + "Uninstaller.class.php");
            uninstallerTemplate.IsGuard = true;
            // The generated file requires the InstallUtils class from the trust path;
            // _uninstallTemplates, _uninstallBlocks and _uninstallPreferences call into it.
            uninstallerTemplate.AddRequireFile(
                mDirname.ToUpper() + "_TRUST_PATH",
                "/admin/class/installer/" + ucdirname + "InstallUtils.class.php");

            ClassTemplate uninstallClass = new ClassTemplate("Uninstaller");
            uninstallClass.Namespace = mDirname;
            uninstallerTemplate.AddClass(uninstallClass);

            // mLog is the log that every step writes reports and errors to. executeUninstall and
            // _processReport read its error state.
            uninstallClass.AddProperty(
                new PropertyTemplate("mLog", "null", "Legacy_ModuleInstallLog"));
            uninstallClass.AddProperty(
                new PropertyTemplate("_mForceMode", "false", "bool", AccessLevel.PROTECTED));
            uninstallClass.AddProperty(
                new PropertyTemplate("_mXoopsModule", "null", "XoopsModule", AccessLevel.PROTECTED));

            // None of these method templates is attached to the class by a separate call; each
            // receives uninstallClass as its first constructor argument. The constructor takes its
            // name from GetClassName, and its only job is to create mLog before any step runs.
            MethodTemplate constructTemplate = new MethodTemplate(
                uninstallClass, 
                AccessLevel.PUBLIC, 
                false,
                uninstallClass.GetClassName(), 
                voidParam, 
                "void");
            constructTemplate.AppendCode("$this->mLog = new Legacy_ModuleInstallLog();");

            ParamType[] xoopsModuleParam = new ParamType[1];
                        xoopsModuleParam[0].type = "XoopsModule";
                        // The & in the name makes the emitted signature take the module by
                        // reference. The body stores it with =&, so _mXoopsModule refers to the
                        // caller's object.
                        xoopsModuleParam[0].name = "&$xoopsModule";
            MethodTemplate xoopsModuleTemplate 
                = new MethodTemplate(
                    uninstallClass, 
                    AccessLevel.PUBLIC, 
                    false,
                    "setCurrentXoopsModule", 
                    xoopsModuleParam, 
                    "void");
            xoopsModuleTemplate.AppendCode("$this->_mXoopsModule =& $xoopsModule;");

            ParamType[] forceParam = new ParamType[1];
                        forceParam[0].type = "bool";
                        forceParam[0].name = "$isForceMode";
            MethodTemplate forceTemplate 
                = new MethodTemplate(
                    uninstallClass, 
                    AccessLevel.PUBLIC, 
                    false,
                    "setForceMode", 
                    forceParam, 
                    "void");
            // In force mode, executeUninstall keeps going after steps that log errors.
            forceTemplate.AppendCode("$this->_mForceMode = $isForceMode;");

            MethodTemplate moduleTemplate 
                = new MethodTemplate(
                    uninstallClass, 
                    AccessLevel.PROTECTED, 
                    false,
                    "_uninstallModule", 
                    voidParam, 
                    "void");
            // {Dirname} and {DIRNAME} stay as placeholders here and are resolved by filter at
            // render time. For example, _MI_{DIRNAME}_INSTALL_MSG_MODULE_INFORMATION_DELETED
            // becomes _MI_NEWS_INSTALL_MSG_MODULE_INFORMATION_DELETED for "news".
            moduleTemplate.AppendCode("$moduleHandler =& {Dirname}_Utils::getXoopsHandler('module');");
            moduleTemplate.AppendBreak();
            moduleTemplate.AppendCode("if($moduleHandler->delete($this->_mXoopsModule))");
            moduleTemplate.AppendCode("{");
            moduleTemplate.AppendCode("    $this->mLog->addReport(_MI_{DIRNAME}_INSTALL_MSG_MODULE_INFORMATION_DELETED);");
            moduleTemplate.AppendCode("}");
            moduleTemplate.AppendCode("else");
            moduleTemplate.AppendCode("{");
            moduleTemplate.AppendCode("    $this->mLog->addError(_MI_{DIRNAME}_INSTALL_ERROR_MODULE_INFORMATION_DELETED);");
            moduleTemplate.AppendCode("}");

            MethodTemplate tablesTemplate 
                = new MethodTemplate(
                    uninstallClass, 
                    AccessLevel.PROTECTED, 
                    false,
                    "_uninstallTables", 
                    voidParam, 
                    "void");
            tablesTemplate.AppendCode("$root =& XCube_Root::getSingleton();");
            tablesTemplate.AppendCode("$db =& $root->mController->getDB();");
            tablesTemplate.AppendCode("$dirname = $this->_mXoopsModule->get('dirname');");
            tablesTemplate.AppendBreak();

            // Only tables listed under 'tables' in the module's info are dropped. If that info is
            // not an array, nothing is dropped and nothing is logged.
            tablesTemplate.AppendCode("$tables =& $this->_mXoopsModule->getInfo('tables');");
            tablesTemplate.AppendCode("if(is_array($tables))");
            tablesTemplate.AppendCode("{");
            tablesTemplate.AppendCode("    foreach($tables as $table)");
            tablesTemplate.AppendCode("    {");
            tablesTemplate.AppendCode("        $tableName = str_replace(");
            // '<dirname>' is emitted instead of '{dirname}' because filter would replace a literal
            // {dirname} with the module name at generation time. As its last step, filter turns
            // '<dirname>' into '{dirname}', so the generated PHP searches for {dirname} at
            // runtime. Example: the entry '{prefix}_{dirname}_item' with prefix xoops and
            // installed dirname news gives drop table `xoops_news_item`;.
            tablesTemplate.AppendCode("            array('{prefix}','<dirname>'),");
            tablesTemplate.AppendCode("            array(XOOPS_DB_PREFIX,$dirname),");
            tablesTemplate.AppendCode("            $table");
            tablesTemplate.AppendCode("        );");
            tablesTemplate.AppendCode("        $sql = sprintf('drop table `%s`;',$tableName);");
            tablesTemplate.AppendCode("        ");
            tablesTemplate.AppendCode("        if($db->query($sql))");
            tablesTemplate.AppendCode("        {");
            tablesTemplate.AppendCode("            $this->mLog->addReport(");
            tablesTemplate.AppendCode("                XCube_Utils::formatString(");
            tablesTemplate.AppendCode("                    _MI_{DIRNAME}_INSTALL_MSG_TABLE_DOROPPED,");
            tablesTemplate.AppendCode("                    $tableName");
            tablesTemplate.AppendCode("                )");
            tablesTemplate.AppendCode("            );");
            tablesTemplate.AppendCode("        }");
            tablesTemplate.AppendCode("        else");
            tablesTemplate.AppendCode("        {");
            tablesTemplate.AppendCode("            $this->mLog->addError(");
            tablesTemplate.AppendCode("                XCube_Utils::formatString(");
            tablesTemplate.AppendCode("                    _MI_{DIRNAME}_INSTALL_ERROR_TABLE_DOROPPED,");
            tablesTemplate.AppendCode("                    $tableName");
            tablesTemplate.AppendCode("                )");
            tablesTemplate.AppendCode("            );");
            tablesTemplate.AppendCode("        }");
            tablesTemplate.AppendCode("    }");
            tablesTemplate.AppendCode("}");

            MethodTemplate templateFilesTemplate 
                = new MethodTemplate(
                    uninstallClass, 
                    AccessLevel.PROTECTED, 
                    false,
                    "_uninstallTemplates", 
                    voidParam, 
                    "void");
            templateFilesTemplate.AppendCode("{Dirname}_InstallUtils::uninstallAllOfModuleTemplates($this->_mXoopsModule,$this->mLog,false);");

            MethodTemplate blocksTemplate 
                = new MethodTemplate(
                    uninstallClass, 
                    AccessLevel.PROTECTED, 
                    false,
                    "_uninstallBlocks", 
                    voidParam, 
                    "void");
            blocksTemplate.AppendCode("{Dirname}_InstallUtils::uninstallAllOfBlocks($this->_mXoopsModule,$this->mLog);");
            blocksTemplate.AppendBreak();

            // After the blocks are removed, every template row whose tpl_module equals the
            // module's dirname is deleted. Only a failure is logged, with the database error text
            // as the format argument.
            blocksTemplate.AppendCode("$tplHandler =& {Dirname}_Utils::getXoopsHandler('tplfile');");
            blocksTemplate.AppendCode("$cri = new Criteria('tpl_module',$this->_mXoopsModule->get('dirname'));");

            blocksTemplate.AppendCode("if(!$tplHandler->deleteAll($cri))");
            blocksTemplate.AppendCode("{");
            blocksTemplate.AppendCode("    $this->mLog->addError(");
            blocksTemplate.AppendCode("        XCube_Utils::formatString(");
            blocksTemplate.AppendCode("            _MI_{DIRNAME}_INSTALL_ERROR_BLOCK_TPL_DELETED,");
            blocksTemplate.AppendCode("            $tplHandler->db->error()");
            blocksTemplate.AppendCode("        )");
            blocksTemplate.AppendCode("    );");
            blocksTemplate.AppendCode("}");

            MethodTemplate preferencesTemplate 
                = new MethodTemplate(
                    uninstallClass, 
                    AccessLevel.PROTECTED, 
                    false,
                    "_uninstallPreferences", 
                    voidParam, 
                    "void");
            preferencesTemplate.AppendCode("{Dirname}_InstallUtils::uninstallAllOfConfigs($this->_mXoopsModule,$this->mLog);");

            MethodTemplate processReportTemplate 
                = new MethodTemplate(
                    uninstallClass, 
                    AccessLevel.PROTECTED, 
                    false,
                    "_processReport", 
                    voidParam, 
                    "void");
            // There are three outcomes. With no error, the uninstalled message is added with the
            // module name. With errors and a module object, an error naming the module is logged.
            // With errors and no module object, the error falls back to the string 'something',
            // since get('name') cannot be called.
            processReportTemplate.AppendCode("if(!$this->mLog->hasError())");
            processReportTemplate.AppendCode("{");
            processReportTemplate.AppendCode("    $this->mLog->add(");
            processReportTemplate.AppendCode("        XCube_Utils::formatString(");
            processReportTemplate.AppendCode("            _MI_{DIRNAME}_INSTALL_MSG_MODULE_UNINSTALLED,");
            processReportTemplate.AppendCode("            $this->_mXoopsModule->get('name')");
            processReportTemplate.AppendCode("        )");
            processReportTemplate.AppendCode("    );");
            processReportTemplate.AppendCode("}");
            processReportTemplate.AppendCode("else if(is_object($this->_mXoopsModule))");
            processReportTemplate.AppendCode("{");
            processReportTemplate.AppendCode("    $this->mLog->addError(");
            processReportTemplate.AppendCode("        XCube_Utils::formatString(");
            processReportTemplate.AppendCode("            _MI_{DIRNAME}_INSTALL_ERROR_MODULE_UNINSTALLED,");
            processReportTemplate.AppendCode("            $this->_mXoopsModule->get('name')");
            processReportTemplate.AppendCode("        )");
            processReportTemplate.AppendCode("    );");
            processReportTemplate.AppendCode("}");
            processReportTemplate.AppendCode("else");
            processReportTemplate.AppendCode("{");
            processReportTemplate.AppendCode("    $this->mLog->addError(");
            processReportTemplate.AppendCode("        XCube_Utils::formatString(");
            processReportTemplate.AppendCode("            _MI_{DIRNAME}_INSTALL_ERROR_MODULE_UNINSTALLED,");
            processReportTemplate.AppendCode("            'something'");
            processReportTemplate.AppendCode("        )");
            processReportTemplate.AppendCode("    );");
            processReportTemplate.AppendCode("}");

            MethodTemplate executeTemplate 
                = new MethodTemplate(
                    uninstallClass, 
                    AccessLevel.PUBLIC, 
                    false,
                    "executeUninstall", 
                    voidParam, 
                    "bool");
            // Tables are dropped first, even when mid is null and the module has no stored record.
            // The remaining four steps run only inside the mid check below.
            executeTemplate.AppendCode("$this->_uninstallTables();");
            // Each check stops the sequence at the first step that logged an error, unless force
            // mode is on. In force mode every step runs and true is returned, although
            // _processReport still logs the error message.
            executeTemplate.AppendCode("if(!$this->_mForceMode && $this->mLog->hasError())");
            executeTemplate.AppendCode("{");
            executeTemplate.AppendCode("    $this->_processReport();");
            executeTemplate.AppendCode("    return false;");
            executeTemplate.AppendCode("}");
            executeTemplate.AppendBreak();

            executeTemplate.AppendCode("if($this->_mXoopsModule->get('mid') != null)");
            executeTemplate.AppendCode("{");
            executeTemplate.AppendCode("    $this->_uninstallModule();");
            executeTemplate.AppendCode("    if(!$this->_mForceMode && $this->mLog->hasError())");
            executeTemplate.AppendCode("    {");
            executeTemplate.AppendCode("        $this->_processReport();");
            executeTemplate.AppendCode("        return false;");
            executeTemplate.AppendCode("    }");
            executeTemplate.AppendBreak();
            
            executeTemplate.AppendCode("    $this->_uninstallTemplates();");
            executeTemplate.AppendCode("    if(!$this->_mForceMode && $this->mLog->hasError())");
            executeTemplate.AppendCode("    {");
            executeTemplate.AppendCode("        $this->_processReport();");
            executeTemplate.AppendCode("        return false;");
            executeTemplate.AppendCode("    }");
            executeTemplate.AppendBreak();
            
            executeTemplate.AppendCode("    $this->_uninstallBlocks();");
            executeTemplate.AppendCode("    if(!$this->_mForceMode && $this->mLog->hasError())");
            executeTemplate.AppendCode("    {");
            executeTemplate.AppendCode("        $this->_processReport();");
            executeTemplate.AppendCode("        return false;");
            executeTemplate.AppendCode("    }");
            executeTemplate.AppendBreak();

            executeTemplate.AppendCode("    $this->_uninstallPreferences();");
            executeTemplate.AppendCode("    if(!$this->_mForceMode && $this->mLog->hasError())");
            executeTemplate.AppendCode("    {");
            executeTemplate.AppendCode("        $this->_processReport();");
            executeTemplate.AppendCode("        return false;");
            executeTemplate.AppendCode("    }");
            executeTemplate.AppendCode("}");
            executeTemplate.AppendBreak();

            executeTemplate.AppendCode("$this->_processReport();");
            executeTemplate.AppendCode("return true;");


            // Render receives filter wrapped as a TemplateRenderFilter delegate. This is the only
            // placeholder substitution the generator performs.
            uninstallerTemplate.Render(new TemplateRenderFilter(filter));
            uninstallerTemplate.SaveTo(basePath + "/" + GetDirectory(), logger);
        }

        /// <summary>
        /// Order matters: {dirname} must be replaced before &lt;dirname&gt; becomes {dirname}, or
        /// the table placeholder in _uninstallTables would also turn into the module name. For
        /// "news": {DIRNAME} becomes NEWS, {Dirname} becomes the Ucfirst result, {dirname} becomes
        /// news, {_dirname_} becomes the lower-cased name, and &lt;dirname&gt; becomes {dirname}.
        /// </summary>
        private string filter(string line)
        {
            line = line.Replace("{DIRNAME}", mDirname.ToUpper());
            line = line.Replace("{Dirname}", XoopsUtils.Ucfirst(mDirname));
            line = line.Replace("{dirname}", mDirname);
            line = line.Replace("{_dirname_}", mDirname.ToLower());
            line = line.Replace("<dirname>", "{dirname}");
            return line;
        }
    }
}
