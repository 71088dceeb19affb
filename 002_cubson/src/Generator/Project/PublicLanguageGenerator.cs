/*
 * Writes a stub language file that only loads the same-named file from the trust path; e.g.
 * dirname 'mymod', language 'english', file 'main.php' yields require_once XOOPS_TRUST_PATH .
 * '/modules/mymod/language/english/main.php', saved under basePath/language/english.
 */
using ZendeNo.ExtoolsD.Generator;
using ZendeNo.ExtoolsD.Object;
using ZendeNo.ExtoolsD.SourceTemplate;
using ZendeNo.ExtoolsD;

namespace cubson.Generator.Project
{
    class PublicLanguageGenerator : IProjectGenerator
    {
        private string mDirname;
        private string mLanguage;
        private string mFilename;

        public PublicLanguageGenerator(string dirname,
                                       string language,
                                       string file)
        {
            mDirname = dirname;
            mLanguage = language;
            mFilename = file;
        }


        public string GetDirectory()
        {
            return "/language/" + mLanguage;
        }

        public void Generate(string basePath, Logger logger)
        {
            FileTemplate ft = new FileTemplate(mDirname, mFilename);
            ft.AppendCode("require_once XOOPS_TRUST_PATH . " +
                    "'/modules/" + mDirname + GetDirectory() + "/" + mFilename + "';");
            ft.Render();
            // GetDirectory already begins with '/', so no separator is added here.
            ft.SaveTo(basePath + GetDirectory(), logger);
        }
    }
}
