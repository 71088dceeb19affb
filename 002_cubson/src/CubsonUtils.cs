/*
 * Static helpers for cubson. GetDataModel loads a table's data model from the module's
 * .xml/data/{name}.cbs.xml mapping. When that parse yields null, it falls back to a MySQL parse
 * using the database prefix read from mainfile.php. GetFileNameFromPath returns the last segment
 * of a path.
 */
using System;
using ZendeNo.ExtoolsD.Object;

namespace cubson
{
	/// <summary>
	/// cubson関連のstaticメソッド群です
	/// </summary>
	class CubsonUtils
	{
		public static ZendeNo.ExtoolsD.Object.DatabaseDataModel GetDataModel(string xoopsRootPath, string dirname,
		string name, ZendeNo.ExtoolsD.Logger logger)
		{
			string filepath = string.Format("{0}/modules/{1}/.xml/data/{2}.cbs.xml", xoopsRootPath, dirname, name);

			ZendeNo.ExtoolsD.Object.XMLMappingParser xmlParser = new ZendeNo.ExtoolsD.Object.XMLMappingParser(filepath);
			// The invisible error mode is pushed just before the XML parse and popped right after
			// it, so a failed XML load can fall through quietly to the MySQL path.
			logger.PushMode(ZendeNo.ExtoolsD.LoggerMode.INVISIBLE_ERROR);

			ZendeNo.ExtoolsD.Object.DatabaseDataModel model = xmlParser.Parse(logger);
			logger.PopMode();
			if(model == null)
			{ 
				string dbprefix = null;
				try
				{
					dbprefix = ZendeNo.ExtoolsD.XoopsUtils.ParseMainFile(xoopsRootPath + "/mainfile.php", "XOOPS_DB_PREFIX");
				}
				catch(Exception e)
				{
					if(logger != null)
					{
						logger.AddError(e.Message);
					}
					else
					{
						throw e;
					}
				}

				// A null prefix, whether not found or left null after a logged read error, means
				// no model is returned.
				if(dbprefix == null) { return null; }
				ZendeNo.ExtoolsD.Object.MySQLParser mysqlParser = new ZendeNo.ExtoolsD.Object.MySQLParser(dbprefix, dirname, name);
				model = mysqlParser.Parse(logger);
			}
			return model;
		}

		public static string GetFileNameFromPath(string filePath)
		{
			char[] separators = { '\\', '/' };
			// Both slash kinds split the path, so "a/b\c.php" gives "c.php", and a trailing
			// separator gives an empty string.
			string[] parts = filePath.Split(separators);
			if (parts.Length > 0)
			{
				return parts[parts.Length - 1];
			}
			else
			{
				throw new Exception("A filepath value is missing.");
			}

		}
	}
}
