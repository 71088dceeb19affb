/*
 * Base class for snippets that turn an operation and its arguments into lines of PHP. A caller
 * sets XoopsRootPath, ModuleName, the operation and the parameters, then calls getCodes. getCodes
 * checks the argument count against the bounds a subclass reports and then runs that subclass's
 * execute. Subclasses use getString to read quoted arguments and getDataModel to load a table's
 * layout.
 */
using System;
using System.IO;

using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.Object;

namespace cubson.Snippet
{
    public abstract class AbstractSnippet
    {
        public String XoopsRootPath;
        public String ModuleName;
        protected String mOperation;
        protected String[] mParams;

        public AbstractSnippet()
        {

        }

        public void setOperation ( String operation )
        {
            mOperation = operation;
        }

        public void setParam ( String[] param )
        {
            mParams = param;
        }

        protected virtual int getMinParams ()
        {
            return 0;
        }

        protected virtual int getMaxParams ()
        {
            return 0;
        }

        public String[] getCodes ()
        {
            // mParams must be set before this call. With the default bounds of zero, only an empty
            // parameter list reaches execute, and a count out of range gives null instead of code.
            if ( mParams.Length < getMinParams () || mParams.Length > getMaxParams () )
                return null;

            return execute ();
        }

        protected virtual String[] execute ()
        {
            return null;
        }

        protected String getString ( String str )
        {
            // Only strings longer than two characters with matching quotes at both ends are
            // accepted. "'item'" gives item, while '', "a'" or an unquoted word give null.
            if ( str.Length > 2 ) {
                if ( str.StartsWith ( "\"" ) && str.EndsWith ( "\"" ) )
                    return str.Substring ( 1, str.Length-2 );
                if ( str.StartsWith ( "'" ) && str.EndsWith ( "'" ) )
                    return str.Substring ( 1, str.Length-2 );
            }
            return null;
        }

        /// <summary>
        /// A mapping file under .xml/data takes precedence over the database; if checking for it or
        /// opening it throws, the MySQL layout is read using the table prefix from mainfile.php. A
        /// table that can't be read gives null.
        /// </summary>
        protected DatabaseDataModel getDataModel ( String name )
        {
            IDatabaseParser parser = null;
            Boolean isMapped = false;

            try {
                if ( File.Exists ( XoopsRootPath + "/modules/" + ModuleName + "/.xml/data/" + name + ".cbs.xml" ) ) {
                    parser = new XMLMappingParser ( XoopsRootPath + "/modules/" + ModuleName + "/.xml/data/" + name + ".cbs.xml" );
                    isMapped = true;
                }
            } catch {
            }

            if ( isMapped == false ) {
                string prefix = XoopsUtils.ParseMainFile ( XoopsRootPath + "/mainfile.php", "XOOPS_DB_PREFIX" );
                parser = new MySQLParser ( prefix, ModuleName, name );
            }

            // The parse log goes to a new Logger that is created here and not returned.
            return parser.Parse ( new Logger () );
        }

    }
}
