/*
 * Reads the table prefix XOOPS_DB_PREFIX from mainfile.php under the XOOPS root path and parses
 * the table named by the command's last argument with a MySQLParser for the current Dirname. Parse
 * errors go to a private Logger and are passed on to mLogger as one fixed message.
 */
using System.IO;
using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.CUIFramework;
using ZendeNo.ExtoolsD.Object;

namespace cubson.Command.Parsing
{
	/// <summary>
	/// データベースをパースする
	/// </summary>
	public abstract class AbstractParsingCommand : CubsonStandardCommand
	{
		public AbstractParsingCommand ()
		{
		}
		
		override protected void RunCommand ()
		{
			// mainfile.phpからプレフィックスをパースする。
			string prefix	= XoopsUtils.ParseMainFile (GetCUI().XoopsRootPath + "/mainfile.php", "XOOPS_DB_PREFIX");

			// A null prefix and an empty one both stop the command with the same error, before any
			// parser is built.
			if (prefix == null)
			{
				mLogger.AddError ("Could not parse mainfile.php");
				return;
			}
			else if (prefix.Length == 0)
			{
				mLogger.AddError ("Could not parse mainfile.php");
				return;
			}

			// The table is the command's last argument, as in makeobject [table] and makeaction [type] [table].
			MySQLParser parser = new MySQLParser (prefix, GetCUI ().Dirname, Parameters [Parameters.Length - 1]);
			Logger logger		= new Logger ();
			parser.Parse (XoopsUtils.GetDSN (), logger);
			
			// Any error from parsing, whatever its cause, is reported only as this single message.
			if (logger.IsError)
			{
				mLogger.AddError ("Could not find up ODBC .NET data provider.");
				return;
			}
		}
		
		/// <summary>
		/// Looks for a mapping file such as &lt;root&gt;/modules/sampleNews/.xml/data/news.cbs.xml
		/// and returns an XMLMappingParser for it if it exists; an exception or a missing file
		/// falls back to a MySQLParser.
		/// </summary>
		private IDatabaseParser createParser(string prefix, string moduleName, string tableName)
		{
			try
			{
				string fname 		= GetCUI().XoopsRootPath + "/modules/" + moduleName + "/.xml/data/" + tableName + ".cbs.xml";
				if (File.Exists(fname))
				{
					return new XMLMappingParser (fname);
				}
			}
			catch
			{
			}
			
			return new MySQLParser (prefix, moduleName, tableName);
		}
	}
}
