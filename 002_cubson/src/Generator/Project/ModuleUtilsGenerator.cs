/*
 * Builds the PHP Utils class file, named after the Ucfirst dirname plus Utils.class.php, with
 * three static helpers that forward to xoops_gethandler, xoops_getmodulehandler and getenv, and
 * saves it under basePath/class. Each helper's body ends in a single return of the wrapped call,
 * and filter substitutes dirname placeholders when the file is rendered.
 */
using System;
using ZendeNo.ExtoolsD.Generator;
using ZendeNo.ExtoolsD.Object;
using ZendeNo.ExtoolsD.SourceTemplate;
using ZendeNo.ExtoolsD;

namespace cubson.Generator.Project
{
    class ModuleUtilsGenerator : IProjectGenerator
    {
        private string mDirname;

        public ModuleUtilsGenerator(string dirname)
        {
            mDirname = dirname;
        }

        public string GetDirectory()
        {
            return @"class";
        }

        public void Generate(string basePath, Logger logger)
        {
            string ucdirname = mDirname.Ucfirst();

            FileTemplate ft = new FileTemplate(mDirname,
                                               ucdirname + "Utils.class.php");
            ft.IsGuard = true;

            ClassTemplate ct = new ClassTemplate("Utils");
            ct.Namespace = mDirname;
            ft.AddClass(ct);


            //getXoopsHandler メソッド
            ParamType[] param0 = new ParamType[2];
            param0[0].type = "string";
            param0[0].name = "$name";
            param0[1].type = "bool";
            param0[1].name = "$optional";
            // defaultValue makes $optional optional in the generated signature, so callers may
            // pass only $name.
            param0[1].defaultValue = "false";

            // AccessLevel.STATIC makes this a static helper and true makes it return by reference;
            // getEnv is static too, as the module controller calls it as {Dirname}_Utils::getEnv.
            MethodTemplate mt0 = new MethodTemplate(ct,
                    AccessLevel.STATIC,
                    true,
                    "getXoopsHandler",
                    param0,
                    "XoopsObjectHandler");
            mt0.AppendCode("// TODO will be emulated xoops_gethandler");
            mt0.AppendCode("return xoops_gethandler($name,$optional);");


            //getModuleHandler メソッド
            ParamType[] param1 = new ParamType[2];
            param1[0].type = "string";
            param1[0].name = "$name";
            param1[1].type = "string";
            param1[1].name = "$dirname";

            MethodTemplate mt1 = new MethodTemplate(ct,
                    AccessLevel.STATIC,
                    true,
                    "getModuleHandler",
                    param1,
                    "XoopsObjectHandleer");
            mt1.AppendCode("// TODO will be emulated xoops_getmodulehandler");
            mt1.AppendCode("return xoops_getmodulehandler($name,$dirname);");


            //getEnv メソッド
            ParamType[] param2 = new ParamType[1];
            param2[0].type = "string";
            param2[0].name = "$key";

            MethodTemplate mt2 = new MethodTemplate(ct,
                    AccessLevel.STATIC,
                    false,
                    "getEnv",
                    param2,
                    "string");
            // PHP getenv returns false for an unset key, so a missing REQUEST_METHOD compares
            // unequal to 'POST' in the module's execute and the default view is used.
            mt2.AppendCode("return getenv($key);");


            ft.Render(new TemplateRenderFilter(filter));
            ft.SaveTo(basePath + @"/" + GetDirectory(), logger);
        }

        /// <summary>
        /// Same replacements as the module generator's filter minus the &lt;dirname&gt; rule; none
        /// of the code lines appended above contain these placeholders.
        /// </summary>
        private string filter(string line)
        {
            line = line.Replace("{DIRNAME}", mDirname.ToUpper());
            line = line.Replace("{Dirname}", mDirname.Ucfirst());
            line = line.Replace("{dirname}", mDirname);
            line = line.Replace("{_dirname_}", mDirname.ToLower());
            return line;
        }
    }
}
