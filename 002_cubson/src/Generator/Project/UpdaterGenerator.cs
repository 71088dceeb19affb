/*
 * Builds the PHP updater class of a generated XOOPS Cube module and writes it to
 * admin/class/installer under the module base path. Generate assembles a FileTemplate holding one
 * ClassTemplate and adds properties to it. It then creates each method as a MethodTemplate owned
 * by that class and appends the method's PHP body line by line. Bodies carry {DIRNAME}, {Dirname}
 * and similar placeholders, which Render swaps through filter only after the whole file is
 * assembled. In the generated class, setCurrentXoopsModule and setTargetXoopsModule have to be
 * called in that order before executeUpgrade.
 */
using System;
using ZendeNo.ExtoolsD.Generator;
using ZendeNo.ExtoolsD;
using SourceTemplate = ZendeNo.ExtoolsD.SourceTemplate;

namespace cubson.Generator.Project
{
	class UpdaterGenerator : IProjectGenerator
	{
		private string mDirname;

		#region constructor
		public UpdaterGenerator (string dirname)
		{
			mDirname = dirname;
		}
		#endregion

		public string GetDirectory ()
		{
			return "admin/class/installer";
		}

		public void Generate (string basePath, Logger logger)
		{
			// fileClassName is used both for the output file name,
			// <fileClassName>Updater.class.php, and for the required
			// <fileClassName>InstallUtils.class.php, so the two generated files have to agree on
			// it.
			string fileClassName = XoopsUtils.Ucfirst (mDirname);
			SourceTemplate.FileTemplate fileTemplate = new SourceTemplate.FileTemplate (mDirname, fileClassName + "Updater.class.php");
			fileTemplate.IsGuard = true;
			// The require path is relative to the <DIRNAME>_TRUST_PATH constant, upper-cased from
			// the dirname, so the updater loads its install helpers from the module's trust path.
			fileTemplate.AddRequireFile (mDirname.ToUpper () + "_TRUST_PATH",
			                             "/admin/class/installer/" + fileClassName + "InstallUtils.class.php");

			// The class is attached to the file before it is filled; the methods below are tied to
			// it by passing classTemplate to each MethodTemplate.
			SourceTemplate.ClassTemplate classTemplate = new SourceTemplate.ClassTemplate ("Updater");
			classTemplate.Namespace = mDirname;
			fileTemplate.AddClass (classTemplate);

			// mLog is the only non-private property; it starts as null and is created by the
			// generated constructor, so every method that logs relies on that constructor having
			// run.
			classTemplate.AddProperty (new SourceTemplate.PropertyTemplate ("mLog", "null", "Legacy_ModuleInstallLog"));
			// _mMileStone maps a version number to the name of an upgrade method, as the foreach
			// loops below read it. It is empty in the generated class, so until entries are added
			// hasUpgradeMethod is false and executeUpgrade always takes the automatic path.
			classTemplate.AddProperty (new SourceTemplate.PropertyTemplate ("_mMileStone", "array()", "string[]",
			                                                                SourceTemplate.AccessLevel.PRIVATE));
			classTemplate.AddProperty (new SourceTemplate.PropertyTemplate ("_mCurrentXoopsModule", "null", "XoopsModule",
			                                                                SourceTemplate.AccessLevel.PRIVATE));
			classTemplate.AddProperty (new SourceTemplate.PropertyTemplate ("_mTargetXoopsModule", "null", "XoopsModule",
			                                                                SourceTemplate.AccessLevel.PRIVATE));
			classTemplate.AddProperty (new SourceTemplate.PropertyTemplate ("_mCurrentVersion", "0", "int",
			                                                                SourceTemplate.AccessLevel.PRIVATE));
			classTemplate.AddProperty (new SourceTemplate.PropertyTemplate ("_mTargetVersion", "0", "int",
			                                                                SourceTemplate.AccessLevel.PRIVATE));
			classTemplate.AddProperty (new SourceTemplate.PropertyTemplate ("_mForceMode", "false", "bool",
			                                                                SourceTemplate.AccessLevel.PRIVATE));

			// noArgs is a single entry typed void with no name, reused as the parameter list of
			// every method that takes no arguments.
			SourceTemplate.ParamType[] noArgs = new SourceTemplate.ParamType[1];
			noArgs [0].type = "void";
			// The constructor is a method named after classTemplate.GetClassName(), and it only
			// creates the install log.
			SourceTemplate.MethodTemplate constructor = new SourceTemplate.MethodTemplate (classTemplate,
			                                                                              SourceTemplate.AccessLevel.PUBLIC,
			                                                                              false,
			                                                                              classTemplate.GetClassName (),
			                                                                              noArgs,
			                                                                              "void");
			constructor.AppendCode ("$this->mLog = new Legacy_ModuleInstallLog();");
			SourceTemplate.ParamType[] forceModeParam = new SourceTemplate.ParamType[1];
			forceModeParam [0].type = "bool";
			forceModeParam [0].name = "$isForceMode";
			SourceTemplate.MethodTemplate setForceMode =
				new SourceTemplate.MethodTemplate (classTemplate, SourceTemplate.AccessLevel.PUBLIC, false, "setForceMode",
				                                   forceModeParam, "void");
			setForceMode.AppendCode ("$this->_mForceMode = $isForceMode;");

			// The parameter name carries &, so the module is passed by reference; the same list is
			// reused for setTargetXoopsModule and saveXoopsModule.
			SourceTemplate.ParamType[] currModuleArgs = new SourceTemplate.ParamType[1];
			currModuleArgs [0].type = "XoopsModule";
			currModuleArgs [0].name = "&$module";
			SourceTemplate.MethodTemplate setCurrXoopsModule =
				new SourceTemplate.MethodTemplate (classTemplate, SourceTemplate.AccessLevel.PUBLIC, false, "setCurrentXoopsModule",
				                                   currModuleArgs, "void");
			// setCurrentXoopsModule copies the listed fields into a new object from the module
			// handler instead of keeping the caller's object. The stored current version therefore
			// stays as passed even if the caller later changes that module.
			setCurrXoopsModule.AppendCode ("$moduleHandler =& {Dirname}_Utils::getXoopsHandler('module');");
			setCurrXoopsModule.AppendCode ("$cloneModule =& $moduleHandler->create();");
			setCurrXoopsModule.AppendBreak ();
			// unsetNew marks the copy as an existing record rather than a new one.
			setCurrXoopsModule.AppendCode ("$cloneModule->unsetNew();");
			setCurrXoopsModule.AppendCode ("$cloneModule->set('mid',$module->get('mid'));");
			setCurrXoopsModule.AppendCode ("$cloneModule->set('name',$module->get('name'));");
			setCurrXoopsModule.AppendCode ("$cloneModule->set('version',$module->get('version'));");
			setCurrXoopsModule.AppendCode ("$cloneModule->set('last_update',$module->get('last_update'));");
			setCurrXoopsModule.AppendCode ("$cloneModule->set('weight',$module->get('weight'));");
			setCurrXoopsModule.AppendCode ("$cloneModule->set('isactive',$module->get('isactive'));");
			setCurrXoopsModule.AppendCode ("$cloneModule->set('dirname',$module->get('dirname'));");
			setCurrXoopsModule.AppendCode ("//$cloneModule->set('trust_dirname',$module->get('trust_dirname'));");
			setCurrXoopsModule.AppendCode ("$cloneModule->set('hasmain',$module->get('hasmain'));");
			setCurrXoopsModule.AppendCode ("$cloneModule->set('hasadmin',$module->get('hasadmin'));");
			setCurrXoopsModule.AppendCode ("$cloneModule->set('hasconfig',$module->get('hasconfig'));");
			setCurrXoopsModule.AppendBreak ();
			setCurrXoopsModule.AppendCode ("$this->_mCurrentXoopsModule =& $cloneModule;");
			// _mCurrentVersion is read from the copy, and getCurrentVersion later returns it
			// through intval.
			setCurrXoopsModule.AppendCode ("$this->_mCurrentVersion = $cloneModule->get('version');");

			SourceTemplate.MethodTemplate setTargetXoopsModule =
				new SourceTemplate.MethodTemplate (classTemplate, SourceTemplate.AccessLevel.PUBLIC, false, "setTargetXoopsModule",
				                                   currModuleArgs, "void");
			setTargetXoopsModule.AppendCode ("$this->_mTargetXoopsModule =& $module;");
			// getTargetPhase compares milestones with getCurrentVersion and falls back to the
			// target module's version. So the target has to be assigned on the line before, and
			// setCurrentXoopsModule and any milestones have to be in place when this runs;
			// _mTargetVersion is fixed at that moment.
			setTargetXoopsModule.AppendCode ("$this->_mTargetVersion = $this->getTargetPhase();");

			SourceTemplate.MethodTemplate getCurrentVersion =
				new SourceTemplate.MethodTemplate (classTemplate, SourceTemplate.AccessLevel.PUBLIC, false, "getCurrentVersion", noArgs,
				                                   "int");
			getCurrentVersion.AppendCode ("return intval($this->_mCurrentVersion);");

			SourceTemplate.MethodTemplate getTargetPhase = new SourceTemplate.MethodTemplate (classTemplate,
			                                                                                  SourceTemplate.AccessLevel.PUBLIC,
			                                                                                  false,
			                                                                                  "getTargetPhase",
			                                                                                  noArgs, "int");
			// ksort puts milestone versions in ascending order, so the first one above the current
			// version wins; with milestones 100 and 200 and current version 100 or 150, the phase
			// is 200.
			getTargetPhase.AppendCode ("ksort($this->_mMileStone);");
			getTargetPhase.AppendBreak ();
			getTargetPhase.AppendCode ("foreach($this->_mMileStone as $tVer => $tMethod)");
			getTargetPhase.AppendCode ("{");
			getTargetPhase.AppendCode ("    if($tVer > $this->getCurrentVersion())");
			getTargetPhase.AppendCode ("    {");
			getTargetPhase.AppendCode ("        return intval($tVer);");
			getTargetPhase.AppendCode ("    }");
			getTargetPhase.AppendCode ("}");
			getTargetPhase.AppendBreak ();
			// With no milestone above the current version, the phase is the target module's own
			// version.
			getTargetPhase.AppendCode ("return $this->_mTargetXoopsModule->get('version');");

			SourceTemplate.MethodTemplate hasUpgradeMethod = new SourceTemplate.MethodTemplate (classTemplate,
			                                                                                    SourceTemplate.AccessLevel.PUBLIC,
			                                                                                    false, "hasUpgradeMethod",
			                                                                                    noArgs, "bool");
			// hasUpgradeMethod looks for a milestone above the current version whose method is
			// callable on $this; with milestones 200 => update200 and current version 100, it is
			// true only if update200 exists.
			hasUpgradeMethod.AppendCode ("ksort($this->_mMileStone);");
			hasUpgradeMethod.AppendBreak ();
			hasUpgradeMethod.AppendCode ("foreach($this->_mMileStone as $tVer => $tMethod)");
			hasUpgradeMethod.AppendCode ("{");
			hasUpgradeMethod.AppendCode ("    if($tVer > $this->getCurrentVersion() && is_callable(array($this,$tMethod)))");
			hasUpgradeMethod.AppendCode ("    {");
			hasUpgradeMethod.AppendCode ("        return true;");
			hasUpgradeMethod.AppendCode ("    }");
			hasUpgradeMethod.AppendCode ("}");
			hasUpgradeMethod.AppendBreak ();
			hasUpgradeMethod.AppendCode ("return false;");

			SourceTemplate.MethodTemplate isLatestUpgrade = new SourceTemplate.MethodTemplate (classTemplate,
			                                                                                  SourceTemplate.AccessLevel.PUBLIC,
			                                                                                  false, "isLatestUpgrade",
			                                                                                  noArgs, "bool");
			// isLatestUpgrade is true when the next phase is the target version itself. With a
			// milestone at 200, current version 100 and target 300 it is false; with current
			// version 200 it is true, because the phase falls back to 300.
			isLatestUpgrade.AppendCode ("return ($this->_mTargetXoopsModule->get('version') == $this->getTargetPhase());");

			SourceTemplate.MethodTemplate _updateModuleTemplates =
				new SourceTemplate.MethodTemplate (classTemplate, SourceTemplate.AccessLevel.PRIVATE, false, "_updateModuleTemplates",
				                                   noArgs, "void");
			// Templates are all uninstalled and then all reinstalled from the target module, while
			// blocks and preferences below go through the smartUpdate helpers.
			_updateModuleTemplates.AppendCode ("{Dirname}_InstallUtils::uninstallAllOfModuleTemplates($this->_mTargetXoopsModule,$this->mLog);");
			_updateModuleTemplates.AppendCode ("{Dirname}_InstallUtils::installAllOfModuleTemplates($this->_mTargetXoopsModule,$this->mLog);");

			SourceTemplate.MethodTemplate _updateBlocks =
				new SourceTemplate.MethodTemplate (classTemplate, SourceTemplate.AccessLevel.PRIVATE, false, "_updateBlocks", noArgs,
				                                   "void");
			_updateBlocks.AppendCode ("{Dirname}_InstallUtils::smartUpdateAllOfBlocks($this->_mTargetXoopsModule,$this->mLog);");

			SourceTemplate.MethodTemplate _updatePreferences =
				new SourceTemplate.MethodTemplate (classTemplate, SourceTemplate.AccessLevel.PRIVATE, false, "_updatePreferences",
				                                   noArgs, "void");
			_updatePreferences.AppendCode ("{Dirname}_InstallUtils::smartUpdateAllOfConfigs($this->_mTargetXoopsModule,$this->mLog);");

			SourceTemplate.MethodTemplate executeUpgrade =
				new SourceTemplate.MethodTemplate (classTemplate, SourceTemplate.AccessLevel.PUBLIC, false, "executeUpgrade", noArgs,
				                                   "bool");
			// executeUpgrade runs a milestone method when one applies and otherwise runs the
			// automatic upgrade; either result is returned as the success flag.
			executeUpgrade.AppendCode ("return ($this->hasUpgradeMethod() ?");
			executeUpgrade.AppendCode ("    $this->_callUpgradeMethod() :");
			executeUpgrade.AppendCode ("    $this->executeAutomaticUpgrade());");

			SourceTemplate.MethodTemplate _callUpgradeMethod =
				new SourceTemplate.MethodTemplate (classTemplate, SourceTemplate.AccessLevel.PRIVATE, false, "_callUpgradeMethod",
				                                   noArgs, "bool");
			// Only the first callable milestone above the current version runs, and its return
			// value becomes the result, so one call advances at most one milestone.
			_callUpgradeMethod.AppendCode ("ksort($this->_mMileStone);");
			_callUpgradeMethod.AppendBreak ();
			_callUpgradeMethod.AppendCode ("foreach($this->_mMileStone as $tVer => $tMethod)");
			_callUpgradeMethod.AppendCode ("{");
			_callUpgradeMethod.AppendCode ("    if($tVer > $this->getCurrentVersion() && is_callable(array($this,$tMethod)))");
			_callUpgradeMethod.AppendCode ("    {");
			_callUpgradeMethod.AppendCode ("        return $this->$tMethod();");
			_callUpgradeMethod.AppendCode ("    }");
			_callUpgradeMethod.AppendCode ("}");
			_callUpgradeMethod.AppendBreak ();
			_callUpgradeMethod.AppendCode ("return false;");

			SourceTemplate.MethodTemplate executeAutomaticUpgrade =
				new SourceTemplate.MethodTemplate (classTemplate, SourceTemplate.AccessLevel.PUBLIC, false, "executeAutomaticUpgrade",
				                                   noArgs, "bool");
			// executeAutomaticUpgrade runs templates, blocks, preferences and the module save in
			// that order. After each step, unless force mode is on, any error in the log writes
			// the final report and returns false, which skips the remaining steps.
			executeAutomaticUpgrade.AppendCode ("$this->mLog->addReport(_MI_{DIRNAME}_INSTALL_MSG_UPDATE_STARTED);");
			executeAutomaticUpgrade.AppendBreak ();
			executeAutomaticUpgrade.AppendCode ("$this->_updateModuleTemplates();");
			executeAutomaticUpgrade.AppendCode ("if(!$this->_mForceMode && $this->mLog->hasError())");
			executeAutomaticUpgrade.AppendCode ("{");
			executeAutomaticUpgrade.AppendCode ("    $this->_processReport();");
			executeAutomaticUpgrade.AppendCode ("    return false;");
			executeAutomaticUpgrade.AppendCode ("}");
			executeAutomaticUpgrade.AppendBreak ();
			executeAutomaticUpgrade.AppendCode ("$this->_updateBlocks();");
			executeAutomaticUpgrade.AppendCode ("if(!$this->_mForceMode && $this->mLog->hasError())");
			executeAutomaticUpgrade.AppendCode ("{");
			executeAutomaticUpgrade.AppendCode ("    $this->_processReport();");
			executeAutomaticUpgrade.AppendCode ("    return false;");
			executeAutomaticUpgrade.AppendCode ("}");
			executeAutomaticUpgrade.AppendBreak ();
			executeAutomaticUpgrade.AppendCode ("$this->_updatePreferences();");
			executeAutomaticUpgrade.AppendCode ("if(!$this->_mForceMode && $this->mLog->hasError())");
			executeAutomaticUpgrade.AppendCode ("{");
			executeAutomaticUpgrade.AppendCode ("    $this->_processReport();");
			executeAutomaticUpgrade.AppendCode ("    return false;");
			executeAutomaticUpgrade.AppendCode ("}");
			executeAutomaticUpgrade.AppendBreak ();
			// Saving the target module stores its version through the module handler;
			// saveXoopsModule logs either the finished report or an error.
			executeAutomaticUpgrade.AppendCode ("$this->saveXoopsModule($this->_mTargetXoopsModule);");
			executeAutomaticUpgrade.AppendCode ("if(!$this->_mForceMode && $this->mLog->hasError())");
			executeAutomaticUpgrade.AppendCode ("{");
			executeAutomaticUpgrade.AppendCode ("    $this->_processReport();");
			executeAutomaticUpgrade.AppendCode ("    return false;");
			executeAutomaticUpgrade.AppendCode ("}");
			executeAutomaticUpgrade.AppendBreak ();
			// In force mode this point is reached even with logged errors, so _processReport then
			// adds the failure message while the method still returns true.
			executeAutomaticUpgrade.AppendCode ("$this->_processReport();");
			executeAutomaticUpgrade.AppendBreak ();
			executeAutomaticUpgrade.AppendCode ("return true;");

			SourceTemplate.MethodTemplate saveXoopsModule =
				new SourceTemplate.MethodTemplate (classTemplate, SourceTemplate.AccessLevel.PUBLIC, false, "saveXoopsModule",
				                                   currModuleArgs, "void");
			saveXoopsModule.AppendCode ("$moduleHandler =& {Dirname}_Utils::getXoopsHandler('module');");
			saveXoopsModule.AppendBreak ();
			saveXoopsModule.AppendCode ("if($moduleHandler->insert($module))");
			saveXoopsModule.AppendCode ("{");
			saveXoopsModule.AppendCode ("    $this->mLog->addReport(_MI_{DIRNAME}_INSTALL_MSG_UPDATE_FINISHED);");
			saveXoopsModule.AppendCode ("}");
			saveXoopsModule.AppendCode ("else");
			saveXoopsModule.AppendCode ("{");
			saveXoopsModule.AppendCode ("    $this->mLog->addError(_MI_{DIRNAME}_INSTALL_ERROR_UPDATE_FINISHED);");
			saveXoopsModule.AppendCode ("}");

			SourceTemplate.MethodTemplate _processReport =
				new SourceTemplate.MethodTemplate (classTemplate, SourceTemplate.AccessLevel.PRIVATE, false, "_processReport", noArgs,
				                                   "void");
			// _processReport picks the success or failure message by whether the log holds any
			// error. It names the module from _mCurrentXoopsModule, so setCurrentXoopsModule has
			// to have run first.
			_processReport.AppendCode ("if(!$this->mLog->hasError())");
			_processReport.AppendCode ("{");
			_processReport.AppendCode ("    $this->mLog->add(");
			_processReport.AppendCode ("        XCube_Utils::formatString(");
			_processReport.AppendCode ("            _MI_{DIRNAME}_INSTALL_MSG_MODULE_UPDATED,");
			_processReport.AppendCode ("            $this->_mCurrentXoopsModule->get('name')");
			_processReport.AppendCode ("        )");
			_processReport.AppendCode ("    );");
			_processReport.AppendCode ("}");
			_processReport.AppendCode ("else");
			_processReport.AppendCode ("{");
			_processReport.AppendCode ("    $this->mLog->add(");
			_processReport.AppendCode ("        XCube_Utils::formatString(");
			_processReport.AppendCode ("            _MI_{DIRNAME}_INSTALL_ERROR_MODULE_UPDATED,");
			_processReport.AppendCode ("            $this->_mCurrentXoopsModule->get('name')");
			_processReport.AppendCode ("        )");
			_processReport.AppendCode ("    );");
			_processReport.AppendCode ("}");

			// Render passes each generated line through filter, then SaveTo writes the file under
			// basePath/admin/class/installer, given the logger.
			fileTemplate.Render (filter);
			fileTemplate.SaveTo (basePath + "/" + GetDirectory (), logger);
		}

		/// <summary>
		/// The placeholders are swapped case-sensitively: for dirname News, {DIRNAME} becomes NEWS,
		/// {_dirname_} becomes news, {dirname} stays News, and {Dirname} becomes XoopsUtils.Ucfirst
		/// of the dirname.
		/// </summary>
		string filter (string line)
		{
			line = line.Replace ("{DIRNAME}", mDirname.ToUpper ());
			line = line.Replace ("{Dirname}", XoopsUtils.Ucfirst (mDirname));
			line = line.Replace ("{dirname}", mDirname);
			line = line.Replace ("{_dirname_}", mDirname.ToLower ());
			return line;
		}
	}
}
