/*
 * Base class for rewriting files that contain #cubson:: markers. Subclasses choose files in
 * execute and call executeSnippet, which reads a file as EUC-JP, splits each marker into an
 * operation name and parameters, asks getSnippet for code, and replaces the marker with that code.
 * Overrides of operationCommentOut keep the marker line in disabled form, while Remove drops it
 * instead. A file is rewritten only when at least one snippet produced code.
 */
using System;
using System.Collections.Generic;
using System.Text;using System.IO;

namespace cubson.Snippet
{
    public abstract class SnipetManager
    {
        protected string mXoopsRootPath;
        protected string mModuleName;

        public bool Admin;
        public bool Remove;

        public SnipetManager(string xoopsRootPath,string moduleName)
        {
            mXoopsRootPath = xoopsRootPath;
            mModuleName = moduleName;
        }

        public virtual void execute()
        {
        }

        protected void executeSnippet(string path)
        {
            FileStream fS;
            StreamReader stream;
            try
            {
                fS= new FileStream(path,FileMode.Open);
                stream = new StreamReader(fS,Encoding.GetEncoding("EUC-JP"));
            }catch
            {
                // Any failure to open the file skips that file silently.
                return;
            }

            List<string> memory = new List<string>();
            List<string> payload = new List<string>();
            while (!stream.EndOfStream)
            {
                memory.Add(stream.ReadLine());
            }
            stream.Close();
            fS.Close();

            bool changed = false;

            foreach (string code in memory)
            {
                // Example: for "    #cubson::add(title, 20)", ind is the four leading spaces, the
                // operation is "add" and the parameters are ["title","20"]. The 9 is the length of
                // "#cubson::".
                int cPos = code.IndexOf("#cubson::");
                if (cPos >= 0)
                {
                    int indent = code.IndexOf("#cubson::");
                    string ind = "";
                    if (indent > 0)
                    {
                        // Everything before the marker, not only whitespace, becomes the prefix of
                        // each inserted line.
                        ind = code.Substring(0, indent);
                    }
                    string operation = getOperation(code.Substring(cPos + 9));
                    string[] parameters = getParameters(code.Substring(cPos + 9));

                    bool injected = false;
                    AbstractSnippet snippet = getSnippet(operation, parameters);
                    if (snippet != null)
                    {
                        snippet.XoopsRootPath = mXoopsRootPath;
                        snippet.ModuleName = mModuleName;
                        string[] snippetCodes = snippet.getCodes();
                        if (snippetCodes != null && snippetCodes.Length > 0)
                        {
                            if (!Remove)
                            {
                                // With the shown overrides, the kept line no longer contains
                                // #cubson::, so a second run does not expand it again.
                                payload.Add(operationCommentOut(code));
                            }
                            foreach (string snippetCode in snippetCodes)
                            {
                                payload.Add(ind + snippetCode);
                                changed = true;
                                injected = true;
                            }
                        }
                    }
                    // An unknown operation, a null snippet or empty code leaves the marker line
                    // unchanged.
                    if (!injected)
                    {
                        payload.Add(code);
                    }
                }
                else
                {
                    payload.Add(code);
                }
            }
            if (changed)
            {
                // The reader was closed above so the same path can be reopened; FileMode.Create
                // truncates the file before the payload is written.
                fS = new FileStream(path, FileMode.Create);
                StreamWriter wStream = new StreamWriter(fS, Encoding.GetEncoding("EUC-JP"));
                foreach (string line in payload)
                {
                    wStream.WriteLine(line);
                }
                wStream.Close();
                fS.Close();
            }
        }
        protected virtual string operationCommentOut(string code)
        {
            return null;
        }

        private string getOperation(string code)
        {
            // Returns null when there is no "(" or when "(" is the first character.
            int cPos = code.IndexOf("(");
            if (cPos > 0)
            {
                return code.Substring(0, cPos);
            }
            return null;
        }
        private string[] getParameters(string code)
        {
            int cPos = code.IndexOf("(") + 1;
            // Returns null when at most one character follows the "(", as in "add()", so such
            // markers get no parameters.
            if (cPos + 1 >= code.Length)
            {
                return null;
            }
            string buff = code.Substring(cPos);
            List<string> payload = new List<string>();

            int bPos = 0;
            int depth = 0;
            for (int i = 0; i < buff.Length; i++)
            {
                // A ")" ends a parameter only when no "(" opened inside the list is still pending.
                // The final ")" therefore closes the last parameter.
                if (buff[i] == '(')
                {
                    depth++;
                }
                else if (buff[i] == ')' && depth > 0)
                {
                    depth--;
                }
                else if (buff[i] == ',' || buff[i] == ')')
                {
                    payload.Add(buff.Substring(bPos, i - bPos).Trim());
                    bPos = i + 1;
                }
            }
            return payload.ToArray();
        }

        protected virtual AbstractSnippet getSnippet(string operation, string[] parameters)
        {
            return null;
        }

        protected string getAdmin()
        {
            if(Admin){
                // Returning null instead of an empty string still works in path concatenation,
                // because C# treats null as empty there.
                return "/admin";
            }
            return null;
        }
    }
}
