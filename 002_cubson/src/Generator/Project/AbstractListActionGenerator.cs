/*
 * Writes the PHP source of an abstract AbstractListAction class, derived from the module's
 * _AbstractAction class, to "class/AbstractListAction.class.php" under the base path. The
 * generated class combines a filter form, an object handler and a page navigator, obtained through
 * _getFilterForm, _getHandler and _getPageNavi. Its execute fills mObjects with the objects
 * matching the filter's criteria.
 */
using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.SourceTemplate;

namespace cubson.Generator.Project
{
    class AbstractListActionGenerator : CubsonNormalGenerator
    {
        public AbstractListActionGenerator(string dirname)
            : base(dirname)
        {
        }

        public override string GetDirectory()
        {
            return "class";
        }

        public override void Generate(string basePath, Logger logger)
        {
            // The dirname passed through XoopsUtils.Ucfirst forms the PHP class-name prefix for
            // the parent class and the filter form type.
            string ucdirname = XoopsUtils.Ucfirst(mDirname);

            ParamType[] dummyParam = new ParamType[1];
            dummyParam[0].type = "void";

            FileTemplate file = new FileTemplate(mDirname, "AbstractListAction.class.php");
            file.IsGuard = true;
            ClassTemplate cls = new ClassTemplate(true, "AbstractListAction", ucdirname + "_AbstractAction");

            cls.Namespace = mDirname;
            file.AddClass(cls);

            // The generated file requires the XCube_PageNavigator class file relative to
            // XOOPS_ROOT_PATH; _getPageNavi instantiates that class.
            file.AddRequireFile("XOOPS_ROOT_PATH", "/core/XCube_PageNavigator.class.php");

            cls.AddProperty(new PropertyTemplate("mObjects", "null", "XoopsSimpleObject[]"));
            cls.AddProperty(new PropertyTemplate("mFilter", "null", ucdirname + "_AbstractFilterForm"));

            // These are declared without body lines; getDefaultView calls _getFilterForm and
            // _getHandler.
            cls.AddMethod(new MethodTemplate(AccessLevel.PROTECTED, true, "_getHandler", dummyParam, "&XoopsObjectGenericHandler"));
            cls.AddMethod(new MethodTemplate(AccessLevel.PROTECTED, true, "_getFilterForm", dummyParam, "&" + ucdirname + "_AbstractFilterForm"));
            cls.AddMethod(new MethodTemplate(AccessLevel.PROTECTED, false, "_getBaseUrl", dummyParam, "string"));

            MethodTemplate method = new MethodTemplate(cls, AccessLevel.PROTECTED, true, "_getPageNavi", dummyParam, "&XCube_PageNavigator");

            method.AppendCode("$navi = new XCube_PageNavigator($this->_getBaseUrl(), XCUBE_PAGENAVI_START);");

            method.AppendCode("return $navi;");

            //デフォルトインデックスの実行
            MethodTemplate defaultView = new MethodTemplate(cls, AccessLevel.PUBLIC, false, "getDefaultView", dummyParam, "Enum");

            // The filter must fetch its request values (navigator paging and sort) before
            // getCriteria builds the criteria passed to getObjects.
            defaultView.AppendCode("$this->mFilter =& $this->_getFilterForm();");
            defaultView.AppendCode("$this->mFilter->fetch();");
            defaultView.AppendBreak();
            defaultView.AppendCode("$handler =& $this->_getHandler();");
            defaultView.AppendCode("$this->mObjects =& $handler->getObjects($this->mFilter->getCriteria());");
            defaultView.AppendBreak();
            // {DIRNAME} stays as a placeholder in the code text; Render below receives a
            // TemplateRenderFilter built from the inherited filter.
            defaultView.AppendCode("return {DIRNAME}_FRAME_VIEW_INDEX;");

            //実行
            MethodTemplate exec = new MethodTemplate(cls, AccessLevel.PUBLIC, false, "execute", dummyParam, "Enum");

            // execute only delegates to getDefaultView.
            exec.AppendCode("return $this->getDefaultView();");

            file.Render(new TemplateRenderFilter(filter));
            file.SaveTo(basePath + "/" + GetDirectory(), logger);
        }
    }
}
