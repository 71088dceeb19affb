/*
 * Writes the trust-path xoops_version.php for the module named at construction. Generate appends
 * the whole PHP manifesto line by line into one FileTemplate, renders it and saves it. It then
 * issues four addlang commands through Cubson.Run. The output defines the module's trust-path
 * constant, loads its Utils class and fills the $modversion settings, with an empty pair of
 * ##[cubson:...] markers inside each list. It expects $myDirName to exist when PHP includes it;
 * the stub written by XoopsVersionGenerator sets that variable just before requiring this file.
 */
using System;
using ZendeNo.ExtoolsD.Generator;
using ZendeNo.ExtoolsD.SourceTemplate;
using ZendeNo.ExtoolsD;

namespace cubson.Generator.Project
{
    /// <summary>
    /// The only state is the module directory name, and it feeds every path, constant, class name
    /// and namespace in the output.
    /// </summary>
    class TrustXoopsVersionGenerator : IProjectGenerator
    {
        /// <summary>
        /// The directory name as given. It is used verbatim in paths and in trust_dirname,
        /// upper-cased for constant names, and passed through XoopsUtils.Ucfirst for class file
        /// names and namespaces.
        /// </summary>
        private string mDirname;
        public TrustXoopsVersionGenerator(string dirname)
        {
            mDirname = dirname;
        }

        /// <summary>
        /// Returns an empty string, so the file is saved at the top of basePath rather than in a
        /// subdirectory.
        /// </summary>
        public string GetDirectory()
        {
            return "";
        }
        public void Generate(String basePath, Logger logger)
        {
            // upperDirname prefixes every constant name, e.g. "news" yields NEWS_TRUST_PATH and
            // _MI_NEWS_LANG_NEWS.
            string upperDirname = mDirname.ToUpper();
            // Class-name form of the directory name. It is used for the Utils class file and for
            // the namespace and file name of the installer, uninstaller and updater entries.
            string ucdirname = XoopsUtils.Ucfirst(mDirname);

            FileTemplate trustVersionTemplate
                = new FileTemplate(mDirname, "xoops_version.php");
            trustVersionTemplate.IsGuard = true;
            // Wrapping the define in a defined() check keeps a second include from defining the
            // same constant again, which PHP would warn about.
            trustVersionTemplate.AppendCode("if(!defined('"+upperDirname+"_TRUST_PATH'))");
            trustVersionTemplate.AppendCode("{");
            trustVersionTemplate.AppendCode("    define('"+upperDirname+"_TRUST_PATH',XOOPS_TRUST_PATH . '/modules/"+mDirname+"');");
            trustVersionTemplate.AppendCode("}");
            trustVersionTemplate.AppendBreak();

            // This line must come after the define above, because the require path is built from
            // that constant. For "news" it loads NEWS_TRUST_PATH . '/class/' followed by the
            // Ucfirst form and 'Utils.class.php'.
            trustVersionTemplate.AppendCode("require_once "+upperDirname+"_TRUST_PATH . '/class/"+ucdirname+"Utils.class.php';");
            trustVersionTemplate.AppendBreak();

            trustVersionTemplate.AppendCode("//");
            trustVersionTemplate.AppendCode("// Define a basic manifesto.");
            trustVersionTemplate.AppendCode("//");
            // Name, description, author and credits refer to language constants rather than
            // literal text, so those constants have to be defined wherever this file is included.
            // The addlang commands at the end of Generate name the same four keys.
            trustVersionTemplate.AppendCode("$modversion['name'] = _MI_" + upperDirname + "_LANG_" + upperDirname + ";");
            trustVersionTemplate.AppendCode("$modversion['version'] = 0.01;");
            trustVersionTemplate.AppendCode("$modversion['description'] = _MI_" + upperDirname + "_DESC_" + upperDirname + ";");
            trustVersionTemplate.AppendCode("$modversion['author'] = _MI_" + upperDirname + "_LANG_AUTHOR;");
            trustVersionTemplate.AppendCode("$modversion['credits'] = _MI_" + upperDirname + "_LANG_CREDITS;");
            trustVersionTemplate.AppendCode("$modversion['help'] = 'help.html';");
            trustVersionTemplate.AppendCode("$modversion['license'] = 'GPL';");
            trustVersionTemplate.AppendCode("$modversion['official'] = 0;");
            trustVersionTemplate.AppendCode("$modversion['image'] = 'images/" + mDirname + ".png';");
            // dirname is read at runtime from $myDirName, the directory of the stub that includes
            // this file, while trust_dirname is fixed to the generation-time name. The two values
            // differ when the stub sits in a directory with another name.
            trustVersionTemplate.AppendCode("$modversion['dirname'] = $myDirName;");
            trustVersionTemplate.AppendCode("$modversion['trust_dirname'] = '" + mDirname + "';");
            trustVersionTemplate.AppendBreak();

            trustVersionTemplate.AppendCode("$modversion['cube_style'] = true;");
            // Each entry names a class, a namespace and a file under the trust path's
            // admin/class/installer directory. UninstallerGenerator writes its uninstaller file to
            // that same relative location under the same file name.
            trustVersionTemplate.AppendCode("$modversion['legacy_installer'] = array(");
            trustVersionTemplate.AppendCode("    'installer'   => array(");
            trustVersionTemplate.AppendCode("        'class'     => 'Installer',");
            trustVersionTemplate.AppendCode("        'namespace' => '"+ucdirname+"',");
            trustVersionTemplate.AppendCode("        'filepath'  => "+upperDirname+"_TRUST_PATH . '/admin/class/installer/"+ucdirname+"Installer.class.php'");
            trustVersionTemplate.AppendCode("    ),");
            trustVersionTemplate.AppendCode("    'uninstaller' => array(");
            trustVersionTemplate.AppendCode("        'class'     => 'Uninstaller',");
            trustVersionTemplate.AppendCode("        'namespace' => '" + ucdirname + "',");
            trustVersionTemplate.AppendCode("        'filepath'  => " + upperDirname + "_TRUST_PATH . '/admin/class/installer/" + ucdirname + "Uninstaller.class.php'");
            trustVersionTemplate.AppendCode("    ),");
            trustVersionTemplate.AppendCode("    'updater' => array(");
            trustVersionTemplate.AppendCode("        'class'     => 'Updater',");
            trustVersionTemplate.AppendCode("        'namespace' => '" + ucdirname + "',");
            trustVersionTemplate.AppendCode("        'filepath'  => " + upperDirname + "_TRUST_PATH . '/admin/class/installer/" + ucdirname + "Updater.class.php'");
            trustVersionTemplate.AppendCode("    )");
            trustVersionTemplate.AppendCode(");");
            trustVersionTemplate.AppendCode("$modversion['disable_legacy_2nd_installer'] = false;");
            trustVersionTemplate.AppendBreak();

            trustVersionTemplate.AppendCode("$modversion['sqlfile']['mysql'] = 'sql/mysql.sql';");
            // The sample table name uses {prefix} and {dirname} placeholders. The generated
            // uninstaller replaces exactly those two tokens before dropping each listed table.
            trustVersionTemplate.AppendCode("$modversion['tables'] = array(");
            trustVersionTemplate.AppendCode("//    '{prefix}_{dirname}_xxxx',");
            // There is one empty open/close marker pair per list. The emitted comment above the
            // templates list tells users not to change these chunks.
            trustVersionTemplate.AppendCode("##[cubson:tables]");
            trustVersionTemplate.AppendCode("##[/cubson:tables]");
            trustVersionTemplate.AppendCode(");");
            trustVersionTemplate.AppendBreak();

            trustVersionTemplate.AppendCode("//");
            trustVersionTemplate.AppendCode("// Templates. You must never change [cubson] chunk to get the help of cubson.");
            trustVersionTemplate.AppendCode("//");
            trustVersionTemplate.AppendCode("$modversion['templates'] = array(");
            // Each list begins with a sample entry inside a PHP block comment, so the generated
            // array stays empty until real entries are added.
            trustVersionTemplate.AppendCode("/*");
            trustVersionTemplate.AppendCode("    array(");
            trustVersionTemplate.AppendCode("        'file'        => '{dirname}_xxx.html',");
            trustVersionTemplate.AppendCode("        'description' => _MI_" + upperDirname + "_TPL_XXX");
            trustVersionTemplate.AppendCode("    ),");
            trustVersionTemplate.AppendCode("*/");
            trustVersionTemplate.AppendCode("##[cubson:templates]");
            trustVersionTemplate.AppendCode("##[/cubson:templates]");
            trustVersionTemplate.AppendCode(");");
            trustVersionTemplate.AppendBreak();

            trustVersionTemplate.AppendCode("//");
            trustVersionTemplate.AppendCode("// Admin panel setting");
            trustVersionTemplate.AppendCode("//");
            trustVersionTemplate.AppendCode("$modversion['hasAdmin'] = 1;");
            trustVersionTemplate.AppendCode("$modversion['adminindex'] = 'admin/index.php';");
            trustVersionTemplate.AppendCode("$modversion['adminmenu'] = array(");
            trustVersionTemplate.AppendCode("/*");
            trustVersionTemplate.AppendCode("    array(");
            trustVersionTemplate.AppendCode("        'title'    => _MI_" + upperDirname + "_LANG_XXXX,");
            trustVersionTemplate.AppendCode("        'link'     => 'admin/index.php?action=xxx',");
            trustVersionTemplate.AppendCode("        'keywords' => _MI_" + upperDirname + "_KEYWORD_XXX,");
            trustVersionTemplate.AppendCode("        'show'     => true,");
            trustVersionTemplate.AppendCode("        'absolute' => false");
            trustVersionTemplate.AppendCode("    ),");
            trustVersionTemplate.AppendCode("*/");
            trustVersionTemplate.AppendCode("##[cubson:adminmenu]");
            trustVersionTemplate.AppendCode("##[/cubson:adminmenu]");
            trustVersionTemplate.AppendCode(");");
            trustVersionTemplate.AppendBreak();

            trustVersionTemplate.AppendCode("//");
            trustVersionTemplate.AppendCode("// Public side control setting");
            trustVersionTemplate.AppendCode("//");
            trustVersionTemplate.AppendCode("$modversion['hasMain'] = 1;");
            trustVersionTemplate.AppendCode("$modversion['hasSearch'] = 0;");
            trustVersionTemplate.AppendCode("$modversion['sub'] = array(");
            trustVersionTemplate.AppendCode("/*");
            trustVersionTemplate.AppendCode("    array(");
            trustVersionTemplate.AppendCode("        'name' => _MI_" + upperDirname + "_LANG_SUB_XXX,");
            trustVersionTemplate.AppendCode("        'url'  => 'index.php?action=XXX'");
            trustVersionTemplate.AppendCode("    ),");
            trustVersionTemplate.AppendCode("*/");
            trustVersionTemplate.AppendCode("##[cubson:submenu]");
            trustVersionTemplate.AppendCode("##[/cubson:submenu]");
            trustVersionTemplate.AppendCode(");");
            trustVersionTemplate.AppendBreak();

            trustVersionTemplate.AppendCode("//");
            trustVersionTemplate.AppendCode("// Config setting");
            trustVersionTemplate.AppendCode("//");
            trustVersionTemplate.AppendCode("$modversion['config'] = array(");
            trustVersionTemplate.AppendCode("/*");
            trustVersionTemplate.AppendCode("    array(");
            trustVersionTemplate.AppendCode("        'name'          => 'xxxx',");
            trustVersionTemplate.AppendCode("        'title'         => '_MI_" + upperDirname + "_TITLE_XXXX',");
            trustVersionTemplate.AppendCode("        'description'   => '_MI_" + upperDirname + "_DESC_XXXX',");
            trustVersionTemplate.AppendCode("        'formtype'      => 'xxxx',");
            trustVersionTemplate.AppendCode("        'valuetype'     => 'xxx',");
            trustVersionTemplate.AppendCode("        'options'       => array(xxx => xxx,xxx => xxx),");
            trustVersionTemplate.AppendCode("        'default'       => 0");
            trustVersionTemplate.AppendCode("    ),");
            trustVersionTemplate.AppendCode("*/");
            trustVersionTemplate.AppendCode("##[cubson:config]");
            trustVersionTemplate.AppendCode("##[/cubson:config]");
            trustVersionTemplate.AppendCode(");");
            trustVersionTemplate.AppendBreak();

            trustVersionTemplate.AppendCode("//");
            trustVersionTemplate.AppendCode("// Block setting");
            trustVersionTemplate.AppendCode("//");
            trustVersionTemplate.AppendCode("$modversion['blocks'] = array(");
            trustVersionTemplate.AppendCode("/*");
            trustVersionTemplate.AppendCode("    x => array(");
            trustVersionTemplate.AppendCode("        'func_num'          => x,");
            trustVersionTemplate.AppendCode("        'file'              => 'xxxBlock.class.php',");
            trustVersionTemplate.AppendCode("        'class'             => 'xxx',");
            trustVersionTemplate.AppendCode("        'name'              => _MI_" + upperDirname + "_BLOCK_NAME_xxx,");
            trustVersionTemplate.AppendCode("        'description'       => _MI_" + upperDirname + "_BLOCK_DESC_xxx,");
            trustVersionTemplate.AppendCode("        'options'           => '',");
            trustVersionTemplate.AppendCode("        'template'          => '{dirname}_block_xxx.html',");
            trustVersionTemplate.AppendCode("        'show_all_module'   => true,");
            trustVersionTemplate.AppendCode("        'visible_any'       => true");
            trustVersionTemplate.AppendCode("    ),");
            trustVersionTemplate.AppendCode("*/");
            trustVersionTemplate.AppendCode("##[cubson:block]");
            trustVersionTemplate.AppendCode("##[/cubson:block]");
            trustVersionTemplate.AppendCode(");");

            trustVersionTemplate.Render();
            // Because GetDirectory is empty, the save path is basePath followed by a trailing
            // slash.
            trustVersionTemplate.SaveTo(basePath + "/" + GetDirectory(), logger);

            // These run after the file is saved. The command strings pass the keys behind the
            // manifesto's constants: for "news" they are "addlang -i lang news" and "addlang -i
            // desc news" for the name and description, then the fixed author and credits keys.
            Cubson.Run("addlang -i lang " + mDirname);
            Cubson.Run("addlang -i desc " + mDirname);
            Cubson.Run("addlang -i lang author");
            Cubson.Run("addlang -i lang credits");
        }
    }
}
