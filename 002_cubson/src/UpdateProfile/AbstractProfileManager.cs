/*
 * Provides the shared load step for project-file managers: it reads the file named at construction
 * into memory line by line and gathers the file paths the project should list. Which directory is
 * used depends on RootMode and the module name, so both must be set before Load. Save is left to
 * subclasses and returns false here.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace cubson.UpdateProfile
{
    /// <summary>
    /// Base for project file updaters: loads the project file as EUC-JP lines and collects every
    /// file path under the root directory, or under the module directory without RootMode.
    /// </summary>
    class AbstractProfileManager
    {
        protected String mXoopsRootPath;
        protected String mFilename;

        protected List<String> mSource;
        protected List<String> mFileList;

        public Boolean RootMode;

        /// <summary>
        /// These are matched with EndsWith on the full path, so any directory whose name ends in
        /// one of these words, such as precache, is skipped along with its subtree.
        /// </summary>
        protected String[] mDirectoryFilter = { "CVS", "templates_c", "cache", "uploads" };

        protected String mModuleName = "";

        public AbstractProfileManager(String xoops_root_path, String filename)
        {
            mXoopsRootPath = xoops_root_path;
            mFilename = filename;
            mSource = new List<string>();
            mFileList = new List<string>();
        }

        public void setModuleName(String name)
        {
            mModuleName = name;
        }

        /// <summary>
        /// A failure to open the file raises an exception with the formatted message. Lines are
        /// appended to the existing lists, so a second Load duplicates both the source lines and
        /// the file list.
        /// </summary>
        public Boolean Load()
        {
            String path = null;
            if (RootMode)
            {
                path = mXoopsRootPath + "\\" + mFilename;
            }else{
                path = mXoopsRootPath +  "\\modules\\" + mModuleName + "\\" + mFilename;
            }

            System.IO.FileStream fs = null;
            try {
                fs = new System.IO.FileStream(path, System.IO.FileMode.Open);
            } catch {
                throw new Exception(CubStrings.FormatFileOpenError.Replace("{0}", path));
            }

            System.Text.Encoding enc = System.Text.Encoding.GetEncoding("EUC-JP");
            System.IO.StreamReader sr = new System.IO.StreamReader(fs, enc);

            String str;
            while ((str = sr.ReadLine()) != null)
            {
                mSource.Add(str);
            }

            sr.Close();
            fs.Close();

            // The scan starts where the project file sits: the root in RootMode, else the module.
            ParseDirectory(RootMode ? mXoopsRootPath : mXoopsRootPath + "\\modules\\" + mModuleName);
            return true;
        }

        public virtual Boolean Save()
        {
            return false;
        }

        /// <summary>
        /// Unreadable directories are skipped silently. Subdirectories are scanned before the
        /// directory's own files are added, so deeper files come earlier in the list.
        /// </summary>
        protected void ParseDirectory(String dir)
        {
            String[] dir_list = null;
            String[] file_list = null;

            try
            {
                dir_list = System.IO.Directory.GetDirectories(dir);
                file_list = System.IO.Directory.GetFiles(dir);
            }catch{
                return;
            }
            
            foreach (String d in dir_list)
            {
                Boolean ok = true;
                foreach (String s in mDirectoryFilter)
                {
                    if (d.EndsWith(s))
                    {
                        ok = false;
                    }
                }

                if (ok)
                {
                    ParseDirectory(d);
                }
            }
            foreach (String f in file_list)
            {
                mFileList.Add(f);
            }

        }
    }
}
