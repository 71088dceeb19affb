/*
 * Builds a DatabaseDataModel by opening an ODBC data source by DSN and running MySQL's SHOW FULL
 * FIELDS on a prefixed table. Each result row is turned into a Field with a short type name,
 * length, required flag and default, and rows keyed PRI are recorded as primary keys. GetTables
 * lists table names over the same kind of connection. Overloads without a DSN fall back to
 * XoopsUtils.GetDSN(). Overloads without a logger create their own, so failures show up only as a
 * null return.
 */
using System;
using System.Text;
using System.Data.Odbc;

namespace ZendeNo.ExtoolsD.Object{
	public class MySQLParser : IDatabaseParser{
		private string mPrefix;
		private string mNamespace;
		private string mName;
		private string mTableName;

		public MySQLParser(string prefix, string name_space, string name){
			mPrefix = prefix;
			mNamespace = name_space;
			mName = name;
			// Prefix "x", namespace "news" and name "item" give the table "x_news_item".
			mTableName = mPrefix + "_" + mNamespace + "_" + mName;
		}
		public MySQLParser(string prefix, string name){
			mPrefix = prefix;
			mNamespace = null;
			mName = name;
			mTableName = mPrefix + "_" + mName;
		}

		public DatabaseDataModel Parse(string dsn, Logger logger){
			string connectString = "DSN=" + dsn;
			OdbcCommand dbcmd = new OdbcCommand();
			OdbcConnection dbcon = new OdbcConnection(connectString);
			
			try{
				dbcon.Open();
			}catch(Exception e){
				if(logger != null){
					logger.AddError("Could not connect database.");
					logger.AddError(e.Message);
					return null;
				}else{
					// Only when no logger is given is the failure rethrown to the caller.
					throw e;
				}
			}
			
			dbcmd.Connection = dbcon;
			
			StringBuilder sb = new StringBuilder();
			// Doubling any backtick keeps the name inside one quoted identifier.
			sb.Append("SHOW FULL FIELDS FROM ").Append("`" + mTableName.Replace("`", "``") + "`");
			
			dbcmd.CommandText = sb.ToString();
			
			
			OdbcDataReader dr = null;
			try{
				// CloseConnection makes closing the reader at the end also close the connection.
				dr = dbcmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
			}catch(Exception e){
				dbcon.Close();
				if(logger != null){
					logger.AddError(e.Message);
					return null;
				}else{
					throw e;
				}
			}
			
			DatabaseDataModel ddm = new DatabaseDataModel();
			ddm.Name = mName;
			if(mNamespace != null){
				ddm.Namespace = mNamespace;
			}
			
			while(dr.Read()){
				Field field = new Field();
				field.Name = dr.GetValue(0).ToString();
				field.Type = parseType(dr.GetValue(1).ToString());
				field.Length = parseLength(dr.GetValue(1).ToString());
				// With SHOW FULL FIELDS's 9 columns, Null, Key and Default sit at 3, 4 and 5. With
				// fewer columns, with no Collation, each of these shifts down by one.
				if(dr.FieldCount == 9){
					field.Required = parseRequired(dr.GetValue(3).ToString());
					field.Default = dr.GetValue(5).ToString();
					if(dr.GetValue(4).ToString() == "PRI")
						ddm.AddPrimaryKey(field.Name);
				}else{
					field.Required = parseRequired(dr.GetValue(2).ToString());
					field.Default = dr.GetValue(4).ToString();
					if(dr.GetValue(3).ToString() == "PRI")
						ddm.AddPrimaryKey(field.Name);
				}
				ddm.AddField(field);
			}
			dr.Close();
			
			return ddm;
		}

		/// <summary>
		/// The logger is local, so errors are lost and the caller sees only null.
		/// </summary>
		public DatabaseDataModel Parse(string dsn){
			Logger logger = new Logger();
			return Parse(dsn, logger);
		}

		public DatabaseDataModel Parse(Logger logger){
			return Parse(XoopsUtils.GetDSN(), logger);
		}

		public DatabaseDataModel Parse(){
			return Parse(XoopsUtils.GetDSN());
		}

		/// <summary>
		/// Checks run in order. "varchar(255)" gives string, "tinyint(1)" gives bool, "int(11)"
		/// gives int, "decimal(10,2)" gives float, "decimal(10)" gives int, and unmatched types
		/// give "unknown".
		/// </summary>
		private string parseType(string type){
			if(type.Contains("char")){
				return "string";
			}else if(type.Contains("int")){
				if(type.Contains("tinyint") && parseLength(type) == 1){
					return "bool";
				}else{
					return "int";
				}
			}else if(type.Contains("text")){
				return "text";
			}else if(type.Contains("float") || type.Contains("double")){
				return "float";
			}else if(type.Contains("decimal") || type.Contains("numeric")){
				if(type.Contains(",")){
					return "float";
				}else{
					return "int";
				}
			}else{
				return "unknown";
			}
		}


		/// <summary>
		/// Takes the number before a comma or ")", e.g. "decimal(10,2)" gives 10 and "text" gives
		/// 0, as does text that isn't a number, e.g. "enum('a','b')".
		/// </summary>
		private uint parseLength(string str){
			int start = str.IndexOf("(");
			if(start >= 0){
				int end = str.IndexOf(",", start);
				if(end == -1){
					end = str.IndexOf(")", start);
				}
				uint value;
				uint.TryParse(str.Substring(start + 1, end - start - 1), out value);
				return value;
			}else{
				return 0;
			}
		}

		/// <summary>
		/// Only the Null column value "YES" makes a field optional. Anything else marks it
		/// required.
		/// </summary>
		private bool parseRequired(string str){
			if(str == "YES"){
				return false;
			}else{
				return true;
			}
		}


		/// <summary>
		/// log must not be null. On a failed connect or query, the error is logged and null is
		/// returned instead of an empty array.
		/// </summary>
		public static string[] GetTables(string dsn, Logger log){
			System.Collections.Generic.List<string> tableList = new System.Collections.Generic.List<string>();
			string connectString = "DSN=" + dsn;
			OdbcCommand dbcmd = new OdbcCommand();
			OdbcConnection dbcon = new OdbcConnection(connectString);
			
			try{
				dbcon.Open();
			}catch(OdbcException ex){
				log.AddError("Could not connect database.");
				log.AddError(ex.Message);
				return null;
			}catch(InvalidOperationException ex){
				log.AddError(ex.Message);
				return null;
			}catch{
				log.AddError("Could not connect database.");
				return null;
			}
			
			dbcmd.Connection = dbcon;
			
			StringBuilder sb = new StringBuilder();
			sb.Append("SHOW TABLES");
			
			dbcmd.CommandText = sb.ToString();
			
			
			OdbcDataReader dr = null;
			try{
				dr = dbcmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
			}catch(Exception e){
				dbcon.Close();
				log.AddError(e.Message);
				return null;
			}
			
			while(dr.Read()){

				// SHOW TABLES returns the table name in the first column.
				tableList.Add(dr.GetValue(0).ToString());

			}
			dr.Close();
			
			return tableList.ToArray();		
		}

		public static string[] GetTables(string dsn){
			Logger logger = new Logger();
			return GetTables(dsn, logger);
		}

		public static string[] GetTables(){
			return GetTables(XoopsUtils.GetDSN());
		}
	}
}
