/*
 * Rewrites a project file loaded by the base class. It keeps every line except the Files and
 * References blocks, which it regenerates from the scanned file list and from fixed reference
 * lists. Save writes in EUC-JP to the same path Load read, and calls the two writers in place of
 * each block's header line.
 */
using System;
using System.Text;

namespace cubson.UpdateProfile
{
    class VSPHP2003ProfileManager : AbstractProfileManager
    {
        public VSPHP2003ProfileManager(String xoops_root_path,String filename):base(xoops_root_path,filename)
        {
        }

        public override bool Save()
        {
            String path = null;
            if (RootMode)
            {
                path = mXoopsRootPath + "\\" + mFilename;
            }
            else
            {
                path = mXoopsRootPath + "\\modules\\" + mModuleName + "\\" + mFilename;
        
            }

            System.IO.FileStream fs = null;
            try {
            // FileMode.Create truncates the existing file before the buffered source is written
            // back.
            fs = new System.IO.FileStream(path, System.IO.FileMode.Create);
            } catch {
                return false;
            }

            System.Text.Encoding enc = System.Text.Encoding.GetEncoding("EUC-JP");
            System.IO.StreamWriter sw = new System.IO.StreamWriter(fs, enc);

            // After a header line, lines are dropped until one that is exactly }, with no
            // indentation. The indented braces inside the old entries therefore do not end the
            // skip.
            Boolean skipping = false;
            foreach (String str in mSource)
            {
                // Header lines must match exactly, quotes included. The writer emits its own
                // header, so the matched line is not copied.
                if (str == "\"Files\"")
                {
                    WriteFileList(sw);
                    skipping = true;
                    continue;
                }else if(str == "\"References\"")
                {
                    WriteReferenceList(sw);
                    skipping = true;
                    continue;
                }


                if (skipping)
                {
                    if (str == "}")
                    {
                        skipping = false;
                    }
                    continue;
                }
                sw.WriteLine(str);
            }

            sw.Close();
            fs.Close();
            return true;
        }

        private void WriteFileList(System.IO.StreamWriter sw)
        {
            sw.WriteLine("\"Files\"");
            sw.WriteLine("{");
            
            String root_path = null;
            if (RootMode)
            {
                root_path = mXoopsRootPath;
            }
            else
            {
                root_path = mXoopsRootPath + "\\modules\\" + mModuleName;
            }
            // The scan may join paths with '/' (Mono), so both sides use the format's '\\'.
            root_path = root_path.Replace('/', '\\');
            if (!root_path.EndsWith("\\"))
            {
                root_path = root_path + "\\";
            }

            // Reverse changes mFileList in place, so a second Save lists the files in the opposite
            // order.
            mFileList.Reverse();
            foreach(String path in mFileList)
            {
                String xpath = path.Replace('/', '\\').Replace(root_path, "");
                xpath = xpath.Replace("\\","\\\\");


                sw.WriteLine("    \"" + xpath.ToLower() + "\"");
                sw.WriteLine("    {");
                sw.WriteLine("    \"ProjRelPath\" = \"T\"");
                sw.WriteLine("    }");
            }
            sw.WriteLine("}");
        }

        private void WriteReferenceList(System.IO.StreamWriter sw)
        {
            String[] systemFiles = {
             "mainfile.php"
            ,"include\\functions.php"
            ,"settings\\definition.inc.php"
            ,"class\\criteria.php"
            ,"class\\token.php"
            ,"class\\module.textsanitizer.php"
            ,"kernel\\object.php"
            ,"kernel\\handler.php"
            ,"class\\XCube_Utils.php"
            };
            
            String[] languageFiles = {
                "class\\ActionFrame.class.php"
        ,"class\\PageNavigator.class.php"
        ,"class\\AbstractEditAction.class.php"
        ,"class\\AbstractListAction.class.php"
        ,"class\\AbstractDeleteAction.class.php"
        ,"class\\AbstractActionFilter.class.php"
        ,"language\\english\\modinfo.php"
        ,"language\\english\\main.php"
        ,"language\\english\\admin.php"
            };

            sw.WriteLine("\"References\"");
            sw.WriteLine("{");
            foreach (String file in systemFiles)
            {
                String tmp = file;
                // Outside RootMode the project sits two levels below the root, in modules and then
                // the module directory, so root files are reached through ..\..\.
                if (!RootMode)
                {
                    tmp = "..\\..\\" + file;
                }
                sw.WriteLine("\"UserReference\" = \"" + tmp.Replace("\\", "\\\\") + "\"");
            }
            // Language and base class files are listed only for modules, relative to the module
            // directory and without the prefix.
            if (!RootMode)
            {
                foreach (String file in languageFiles)
                {
                    sw.WriteLine("\"UserReference\" = \"" + file.Replace("\\", "\\\\") + "\"");
                }
            }

            sw.WriteLine("}");
        }
    }
}
