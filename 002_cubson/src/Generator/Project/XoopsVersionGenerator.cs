/*
 * Writes the small xoops_version.php that sits in the module's own directory. It records that
 * directory's base name in $myDirName, then requires the trust-path manifesto, which reads
 * $myDirName for its dirname setting.
 */
using System;
using System.Text;using ZendeNo.ExtoolsD.Generator;
using ZendeNo.ExtoolsD.SourceTemplate;
using ZendeNo.ExtoolsD;

namespace cubson.Generator.Project
{
    public class XoopsVersionGenerator : IProjectGenerator
    {
        private string mDirname;
        public XoopsVersionGenerator(string dirname)
        {
            mDirname = dirname;
        }

        public string GetDirectory()
        {
            return "";
        }
        public void Generate(String basePath, Logger logger)
        {
            FileTemplate versionTemplate = new FileTemplate(mDirname,"xoops_version.php");
            versionTemplate.IsGuard = true;
            // This must run before the require below, because the included file uses the variable.
            versionTemplate.AppendCode("$myDirName = basename(dirname(__FILE__));");
            versionTemplate.AppendCode("require XOOPS_TRUST_PATH . '/modules/"+mDirname+"/xoops_version.php';");

            versionTemplate.Render();
            versionTemplate.SaveTo(basePath + "/" + GetDirectory(), logger);
        }
    }
}
