/*
 * Runs snippet expansion over a module's PHP files. execute lists *.php files in actions/ and then
 * in class/ under modules/<module>, inserting /admin when Admin is set. Each file is passed to the
 * base class's executeSnippet, using SnippetFactory for lookups and PHP line comments to disable
 * processed markers.
 */
using System;
using System.Text;using System.IO;

namespace cubson.Snippet
{
    public class ActionSnippetManager : SnipetManager
    {
        public ActionSnippetManager(string xoopsRootPath,string moduleName)
            : base(xoopsRootPath,moduleName)
        {}

        public override void execute()
        {
            {
                // When Admin is false, getAdmin returns null, which C# concatenation treats as
                // empty; for module "news" this gives .../modules/news/actions/.
                string[] files = Directory.GetFiles(mXoopsRootPath
                                                  + "/modules/" + mModuleName
                                                  + getAdmin() + "/actions/", "*.php");
                foreach (string file in files)
                {
                    this.executeSnippet(file);
                }
            }

            {
                string[] files = Directory.GetFiles(mXoopsRootPath
                                                  + "/modules/" + mModuleName
                                                  + getAdmin() + "/class/", "*.php");
                foreach (string file in files)
                {
                    this.executeSnippet(file);
                }
            }
        }

        protected override AbstractSnippet getSnippet(string operation, string[] parameters)
        {
            return SnippetFactory.getInstance(operation, parameters);
        }
        protected override string operationCommentOut(string code)
        {
            return code.Replace("#cubson::", "// cubson::");
        }
    }
}
