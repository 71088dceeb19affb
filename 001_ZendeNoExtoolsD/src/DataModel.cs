/*
 * Describes a table as an ordered list of column attributes plus relation properties, which
 * parsers fill in. The primary and name attributes are not stored; they are found by scanning the
 * attributes on each access. The array properties return new arrays, so adding to or replacing
 * entries in them does not change the model.
 */
using System;
using System.Collections.Generic;

namespace ZendeNo.ExtoolsD
{
	public enum XOBJ_DTYPE
	{
		NONE,
		BOOL,
		INT,
		FLOAT,
		STRING,
		TEXT
	}

	public enum DataModelPropertyType
	{
		NONE = 0,
		ONE_TO_MANY = 1,
		MANY_TO_ONE = 2,
		ONE_TO_ONE = 3
	}

	public class DataModel
	{
		public string Table;
		private List<DataModelAttribute> mAttributes;
		private List<DataModelProperty> mProperties;

		public DataModelAttribute[] Attributes
		{
			get
			{
				return mAttributes.ToArray();
			}
		}

		public DataModelProperty[] Properties
		{
			get
			{
				return mProperties.ToArray();
			}
		}

		public DataModelAttribute Primary
		{
			get
			{
				return getPrimaryAttribute();
			}
		}

		public DataModelAttribute NameAttribute
		{
			get
			{
				return getNameAttribute();
			}
		}

		public DataModel()
		{
			mAttributes = new List<DataModelAttribute>();
			mProperties = new List<DataModelProperty>();
		}

		/// <summary>
		/// Values outside the listed cases, including NONE, map to "XOBJ_DTYPE_NONE".
		/// </summary>
		public static string ToDtypeString(XOBJ_DTYPE type)
		{
			switch(type)
			{
				case XOBJ_DTYPE.BOOL:
					return "XOBJ_DTYPE_BOOL";
				case XOBJ_DTYPE.INT:
					return "XOBJ_DTYPE_INT";
				case XOBJ_DTYPE.STRING:
					return "XOBJ_DTYPE_STRING";
				case XOBJ_DTYPE.TEXT:
					return "XOBJ_DTYPE_TEXT";
				case XOBJ_DTYPE.FLOAT:
					return "XOBJ_DTYPE_FLOAT";
				default:
					return "XOBJ_DTYPE_NONE";
			}
		}

		/// <summary>
		/// With several primary columns, the first one in attribute order is returned, and null is
		/// returned when there is none.
		/// </summary>
		public DataModelAttribute getPrimaryAttribute()
		{
			foreach(DataModelAttribute attr in mAttributes)
			{
				if(attr.Primary)
				{
					return attr;
				}
			}
			return null;
		}

		/**
		 * ネームフィールドの取得
		 */
		public DataModelAttribute getNameAttribute()
		{
			// Preference order is a required non-primary string, then any non-primary string, then
			// any required non-primary non-text column, then the primary key. For example, columns
			// id (primary int), title (nullable string) and uid (required int) give title.
			foreach(DataModelAttribute attr in mAttributes)
			{
				if(attr.Type == XOBJ_DTYPE.STRING && !attr.Primary && !attr.NullAllow)
				{
					return attr;
				}
			}
			foreach(DataModelAttribute attr in mAttributes)
			{
				if(attr.Type == XOBJ_DTYPE.STRING && !attr.Primary)
				{
					return attr;
				}	
			}
			foreach(DataModelAttribute attr in mAttributes)
			{
				if(attr.Type != XOBJ_DTYPE.TEXT && !attr.Primary && !attr.NullAllow)
				{
					return attr;
				}
			}
			return this.Primary;		// プライマリキーを返す
		}

		public DataModelProperty getPropertyByKey(string key)
		{
			foreach(DataModelProperty property in mProperties)
			{
				if(property.Key == key)
				{
					return property;
				}
			}
			return null;
		}

		/**
		 * Fieldの追加
		 */
		public void AppendAttribute(DataModelAttribute attr)
		{
			mAttributes.Add(attr);
		}

		public bool AppendProperty(DataModelProperty pr)
		{
			// A property is stored only when it has a key, a non-empty entity name and a name;
			// otherwise nothing is added and false is returned.
			if(pr.Key != null && 
				pr.EntityName != null && 
				pr.EntityName.Length > 0 && 
				pr.Name != null)
			{
				mProperties.Add(pr);
				return true;
			}
			return false;
		}

	}

	public class DataModelAttribute
	{
		public string Name;
		public XOBJ_DTYPE Type;
		public int Length;
		public string Default;
		public bool NullAllow;
		public bool Primary;
	}

	public class DataModelProperty
	{
		public string Name;
		public string Key;
		public string EntityName;
		public bool Insert;
		public bool Lazy = true;
		public bool Delete = true;
		public DataModelPropertyType Type;
	}
}
