/*
 * Reads a table's column list from a MySQL server over ODBC. Parse opens a connection from the
 * DSN, runs SHOW FULL FIELDS on the prefixed table name, and turns each row into a
 * DataModelAttribute in column order. Errors go into the inherited error messages, and Parse
 * succeeds only when at least one column was read. parseType and parseLength map the column type
 * text onto the model's types and lengths.
 */
using System;
using System.Text;
using System.Data.Odbc;
using ZendeNo.ExtoolsD.Database;

namespace ZendeNo.ExtoolsD.Mysql
{
	public class MySQLTableParser : TableParser
	{
		public MySQLTableParser(string prefix, string table)
				: base(prefix, table)
		{
		}

		public MySQLTableParser(string prefix, string module, string table)
				: base(prefix, module, table)
		{
		}

		public override bool Parse()
		{
			string connectionString = "DSN=" + XoopsUtils.GetDSN();
			OdbcConnection connection;
			OdbcCommand command = new OdbcCommand();

			connection = new OdbcConnection(connectionString); // データベースへの接続準備
            try
			{
				connection.Open(); // データベースに接続
			}
			catch(OdbcException e)
			{
                addErrorMessage(string.Format(Messages.DatabaseConnectError, e.Message));
				return false;
			}
            catch (InvalidOperationException e)
            {
                addErrorMessage(e.Message);
                return false;
            }
            catch
            {
                return false;
            }

			command.Connection = connection;

			// クエリを作る
			StringBuilder query = new StringBuilder();
			// Backticks in the name are doubled so the name stays a single quoted identifier.
			query.Append("SHOW FULL FIELDS FROM `" + mTableName.Replace("`", "``") + "`");

			command.CommandText = query.ToString();

			// SQLクエリを発行する
			try
			{
				// CloseConnection makes closing the reader close the connection too, so
				// mResult.Close below releases both.
				mResult = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
			}
			catch(Exception e)
			{
				// The reader never opened, so the connection has to be closed here directly.
				connection.Close();
				addErrorMessage(e.Message);
				return false;
			}
            while (Read())
            {
                mDataModel.AppendAttribute(getField());
            }
			mResult.Close();

			return mDataModel.Attributes.Length > 0;
		}

		public override bool Read()
		{
			return mResult.Read();
		}

		protected override DataModelAttribute getField()
		{
			DataModelAttribute field = new DataModelAttribute();
			// SHOW FULL FIELDS returns nine columns (Field, Type, Collation, Null, Key, Default,
			// and so on). Any other count is read with the six-column SHOW FIELDS layout, where
			// Collation is absent and the later indexes shift down by one.
			if(mResult.FieldCount == 9)
			{
				field.Name = mResult.GetValue(0).ToString();
				field.Type = parseType(mResult.GetValue(1).ToString());
				field.Length = parseLength(mResult.GetValue(1).ToString());
				field.NullAllow = parseNull(mResult.GetValue(3).ToString());
				// A NULL default comes back as DBNull, whose ToString gives an empty string.
				field.Default = mResult.GetValue(5).ToString();

				if(mResult.GetValue(4).ToString() == "PRI")
				{
					field.Primary = true;
				}
			}
			else
			{
				field.Name = mResult.GetValue(0).ToString();
				field.Type = parseType(mResult.GetValue(1).ToString());
				field.Length = parseLength(mResult.GetValue(1).ToString());
				field.NullAllow = parseNull(mResult.GetValue(2).ToString());
				field.Default = mResult.GetValue(4).ToString();
				if(mResult.GetValue(3).ToString() == "PRI")
				{
					field.Primary = true;
				}
			}

			return field;
		}

		public XOBJ_DTYPE parseType(string type)
		{
			// Tests run in this order, so varchar becomes STRING before "int" or "text" is
			// checked. tinyint(1) gives BOOL, int(11) gives INT, decimal(10,2) gives FLOAT and
			// decimal(10) gives INT.
			if(type.Contains("char"))
			{
				return XOBJ_DTYPE.STRING;
			}

			if(type.Contains("int"))
			{
				if((type.Contains("tinyint")) && parseLength(type) == 1)
				{
					return XOBJ_DTYPE.BOOL;
				}
				return XOBJ_DTYPE.INT;
			}

			if(type.Contains("text"))
			{
				return XOBJ_DTYPE.TEXT;
			}
			
			if(type.Contains("float") || type.Contains("double"))
			{
				return XOBJ_DTYPE.FLOAT;
			}

			if(type.Contains("decimal") || type.Contains("numeric"))
			{
				if(type.Contains(","))
				{
					return XOBJ_DTYPE.FLOAT;
				}
				else
				{
					return XOBJ_DTYPE.INT;
				}
			}

			return XOBJ_DTYPE.NONE;
		}

		/// <summary>
		/// Returns the first number in parentheses, so "decimal(10,2)" gives 10 and "varchar(255)"
		/// gives 255, with 0 when there are no parentheses or that text is not numeric, as in
		/// enum('a','b').
		/// </summary>
		private int parseLength(string str)
		{
			int p1 = str.IndexOf("(");
			if(p1 >= 0)
			{
				int p2 = str.IndexOf(",", p1);	// decimal(2,3)
				if(p2 == -1)
				{
					p2 = str.IndexOf(")", p1);
				}
				int length;
				Int32.TryParse(str.Substring(p1 + 1, p2 - p1 - 1), out length);
				return length;
			}
			else
			{
				return 0;
			}
		}

		public bool parseNull(string str)
		{
			// Only the exact text "YES" allows NULL; "NO" or anything else gives false.
			if(str == "YES")
			{
				return true;
			}
			return false;
		}

	}


}
