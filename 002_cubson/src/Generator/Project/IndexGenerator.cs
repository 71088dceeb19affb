/*
 * Writes the index.php page controller for a module, either at the module root or in its admin
 * directory. The file only loads mainfile.php and then hands over to the matching index.php under
 * XOOPS_TRUST_PATH/modules/<dirname>. For dirname news in admin, the second line is require_once
 * XOOPS_TRUST_PATH . '/modules/news/admin/index.php';.
 */
using System;

using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.SourceTemplate;
using ZendeNo.ExtoolsD.Generator;
using ZendeNo.ExtoolsD.Object;

namespace cubson.Generator.Project
{
    class IndexGenerator : IProjectGenerator
    {
        Boolean mIsAdmin;
        String mDirname;
        public IndexGenerator(Boolean isAdmin, String dirname)
        {
            mIsAdmin = isAdmin;
            mDirname = dirname;
        }

        public String GetDirectory ()
        {
            if ( mIsAdmin == false )
                return "";
            return "admin";
        }

        public void Generate( String basePath, Logger logger )
        {
            FileTemplate ft = new FileTemplate ( mDirname, "index.php" );
            ft.Brief = "The page controller in the directory";
            // The admin file sits one directory deeper, so mainfile.php is three levels up instead
            // of two.
            if ( mIsAdmin == true ) {
                ft.AppendCode ( "require_once '../../../mainfile.php';" );
                ft.AppendBreak ();
                ft.AppendCode ( String.Format( "require_once XOOPS_TRUST_PATH . '/modules/{0}/admin/index.php';", mDirname ) );
            }
            else {
                ft.AppendCode ( "require_once '../../mainfile.php';" );
                ft.AppendBreak ();
                ft.AppendCode ( String.Format( "require_once XOOPS_TRUST_PATH . '/modules/{0}/index.php';", mDirname ) );
            }
            ft.Render ();

            ft.SaveTo ( basePath + "/" + GetDirectory (), logger );
        }
    }
}
