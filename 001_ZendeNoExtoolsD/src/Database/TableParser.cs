/*
 * Holds the naming and the error list shared by table parsers; subclasses read column rows through
 * mResult and collect failures as messages.
 */
using System.Collections.Generic;
using System.Data.Odbc;

namespace ZendeNo.ExtoolsD.Database
{
	public abstract class TableParser : DataModelParser
	{
		private List<string> mErrorMessages;

		protected string mPrefix;
		protected string mTableBaseName;
		protected string mTableName;
		protected string mModuleName;
		protected bool mModuleFlag;
		protected OdbcDataReader mResult;

		public string[] ErrorMessages
		{
			get
			{
				return mErrorMessages.ToArray();
			}
		}

		public TableParser(string prefix, string tableName)
		{
			mPrefix = prefix;
			mTableBaseName = tableName;
			mModuleName = "";
			mModuleFlag = false;
			// The model keeps the unprefixed name, while queries use mTableName, which is
			// "x_users" for prefix "x" and table "users".
			mDataModel.Table = tableName;

			mTableName = mPrefix + "_" + mTableBaseName;

			mErrorMessages = new List<string>();
		}

		public TableParser(string prefix, string moduleName, string tableName) 
				: this(prefix, tableName)
		{
			mModuleName = moduleName;
			mModuleFlag = true;
			// With a module, the module name goes between the prefix and the table, so prefix "x",
			// module "news" and table "items" give "x_news_items".
			mTableName = mPrefix + "_" + mModuleName + "_" + mTableBaseName;
		}

		public virtual bool Read()
		{
			return false;
		}

		protected virtual DataModelAttribute getField()
		{
			return null;
		}

		protected void addErrorMessage(string message)
		{
			mErrorMessages.Add(message);
		}
	}
}
