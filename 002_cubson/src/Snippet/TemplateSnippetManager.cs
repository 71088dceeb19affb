/*
 * Runs snippet expansion over a module's *.html files in templates/, or in admin/templates/ when
 * Admin is set. It uses TemplateSnippetFactory for lookups and HTML-style comments for processed
 * markers.
 */
using System;
using System.Text;using System.IO;

namespace cubson.Snippet
{
    public class TemplateSnippetManager : SnipetManager
    {
        public TemplateSnippetManager(string xoopsRootPath, string moduleName)
            : base(xoopsRootPath, moduleName)
        { }

        public override void execute()
        {
            string dir = mXoopsRootPath
                       + "/modules/" + mModuleName
                       + getAdmin() + "/templates/";

            string[] files = Directory.GetFiles(dir, "*.html");
            foreach (string file in files)
            {
                this.executeSnippet(file);
            }
        }

        protected override AbstractSnippet getSnippet(string operation, string[] parameters)
        {
            return TemplateSnippetFactory.getInstance(operation, parameters);
        }

        protected override string operationCommentOut(string code)
        {
            // For example, "#cubson::list(a)" becomes "<!--- cubson::list(a) --->".
            return code.Replace("#cubson::", "<!--- cubson::") + " --->";
        }
    }
}
