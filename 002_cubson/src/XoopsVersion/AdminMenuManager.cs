/*
 * Keeps the admin menu entries held between the ##[cubson:adminmenu] markers of a text file in
 * step with AdminMenu objects. Load reads the whole file into a line buffer and parses the marked
 * chunk into menus, and callers may then add menus. Save replaces the chunk's lines with the code
 * each menu generates and writes the entire buffer back. Save writes only what the buffer holds,
 * so without a prior Load it writes an empty file.
 */
using System;
using System.Collections.Generic;
using ZendeNo.ExtoolsD;

namespace cubson.XoopsVersion
{
    class AdminMenuManager
    {
        private List<String> mBuf;
        private List<AdminMenu> mMenu;

        public AdminMenuManager()
        {
            mBuf = new List<string>();
            mMenu = new List<AdminMenu>();
        }

        /// <summary>
        /// Finds a menu by Id or creates one: an unknown Id adds a new menu to the list, so each Id
        /// seen while parsing gets exactly one menu.
        /// </summary>
        private AdminMenu getMenu(int id)
        {
            foreach(AdminMenu m in mMenu)
            {
                if(m.Id == id)
                {
                    return m;
                }
            }

            AdminMenu menu = new AdminMenu();
            mMenu.Add(menu);
            menu.Id = id;
            return menu;
        }

        public bool Save(String path)
        {
            System.IO.FileStream fs = null;
            System.IO.StreamWriter sw = null;
            try
            {
                fs = new System.IO.FileStream(path, System.IO.FileMode.Create);
                sw = new System.IO.StreamWriter(fs);
            }
            catch
            {
                return false;
            }

            bool ret = true;

            // The chunk is rebuilt before writing; FileMode.Create has already truncated the file
            // at this point.
            build("adminmenu", getCodes());

            try
            {
                foreach(String s in mBuf)
                {
                    sw.WriteLine(s);
                }
            }
            catch
            {
                ret = false;
            }

            sw.Close();
            fs.Close();
            return ret;
        }

        public bool Load(String path)
        {
            try {
            System.IO.FileStream fs = new System.IO.FileStream(path,System.IO.FileMode.Open);
            System.IO.StreamReader sr = new System.IO.StreamReader(fs);

            while(!sr.EndOfStream)
            {
                mBuf.Add(sr.ReadLine());
            }
            sr.Close();
            fs.Close();
            }catch{
            return false;
            }

            Parse(mBuf.ToArray());
            return true;
        }

        /// <summary>
        /// Replaces the lines between the opening and closing marker of the named chunk with the
        /// given lines. With several matching markers the last one of each kind wins. If no opening
        /// marker exists, nothing is removed or inserted.
        /// </summary>
        private void build(String chunkName, String[] lines)
        {
            // A missing closing marker leaves end at 0, so nothing is removed, but the new lines
            // are still inserted right after the opening marker, ahead of the old ones.
            int start = 0, end = 0;
            bool found = false;
            
            for(int i=0; i<mBuf.Count; i++) {
                if(mBuf[i].Trim().StartsWith("##[cubson:" + chunkName + "]")) {
                    found = true;
                    start = i+1;
                } else if(mBuf[i].Trim().StartsWith("##[/cubson:" + chunkName + "]")) {
                    end = i;
                }
            }
            
            if(found && end-start > 0) {
                mBuf.RemoveRange(start, end-start);
            }
            if(found) {
                foreach(String l in lines) {
                    mBuf.Insert(start++, l);
                }
            }   
        }

        /// <summary>
        /// Returns a menu whose Id is above every stored one, starting from its own Id. Example:
        /// stored Ids 1 and 3 with a starting Id of 0 give 4. The menu is not added to the list;
        /// pass it to AppendMenu.
        /// </summary>
        public AdminMenu CreateAdminMenu()
        {
            AdminMenu menu = new AdminMenu();
            foreach (AdminMenu m in mMenu)
            {
                if (menu.Id <= m.Id)
                {
                    menu.Id = m.Id + 1;
                }
            }
            return menu;
        }

        internal void Parse(String[] lines)
        {
            bool isAdminMenu = false;
            int count = 0;

            foreach(String line in lines)
            {
                if(isAdminMenu)
                {
                    if(line.Trim().StartsWith("##[/cubson:adminmenu]"))
                    {
                        break;
                    }
                    // Each line containing array( starts a new entry number, so keys before the
                    // first such line land on menu 0 and those after the nth land on menu n.
                    if(line.IndexOf("array(") != -1)
                    {
                        count++;
                        continue;
                    }

                    // The comma after the value is optional, so the last element of a PHP array
                    // written without a trailing comma ('absolute' in getCodes) is read too. The
                    // value keeps its quotes as written in the file.
                    System.Text.RegularExpressions.Regex re = 
                        new System.Text.RegularExpressions.Regex(@"'(?<key>\w+)'\s*=>\s*(?<value>.+?),?$");
                    
                    System.Text.RegularExpressions.Match m = re.Match(line);
                    if(!m.Success)
                    {
                        continue;
                    }

                    AdminMenu menu = getMenu(count);
                    switch(m.Groups["key"].Value)
                    {
                        case "title":
                            menu.Title = m.Groups["value"].Value;
                            break;
                        case "link":
                            menu.Link = m.Groups["value"].Value;
                            break;
                        case "keywords":
                            menu.Keywords = m.Groups["value"].Value;
                            break;
                        case "show":
                            // Show and Absolute are true only for the exact text true; any other
                            // value, including a quoted 'true', reads as false.
                            menu.Show = (m.Groups["value"].Value == "true");
                            break;
                        case "absolute":
                            menu.Absolute = (m.Groups["value"].Value == "true");
                            break;
                    }
                    continue;
                }
                // Lines before the opening marker are ignored, and parsing stops at the closing
                // marker.
                if(line.Trim().StartsWith("##[cubson:adminmenu]"))
                {
                    isAdminMenu = true;
                    continue;
                }
            }
        }

        /// <summary>
        /// Each menu's lines are followed by one blank line, in list order.
        /// </summary>
        public string[] getCodes()
        {
            List<String> array = new List<string>();
            foreach(AdminMenu menu in mMenu)
            {
                String[] buf = menu.getCodes();
                foreach(String s in buf)
                {
                    array.Add(s);
                }
                array.Add("");
            }
            return array.ToArray();
        }

        /// <summary>
        /// Menus are deduplicated by Title. Parsed titles keep their quotes, so a new title must be
        /// written the same way to match.
        /// </summary>
        public void AppendMenu(AdminMenu new_menu)
        {   
            foreach(AdminMenu m in mMenu) {
                if(m.Title == new_menu.Title)
                {    
                    return;
                }
            }
            mMenu.Add(new_menu);
        }
    }
}
