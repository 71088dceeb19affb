/*
 * Holds one table as parsed: its name, its fields in the order they were added, its primary key
 * column names and its links to other entities, and picks the field that labels a row. The array
 * properties return copies, so changing them does not change the model.
 */
using System;
using System.Collections.Generic;

namespace ZendeNo.ExtoolsD.Object{
	/// <summary>
	/// One table's columns, primary keys and links to other entities.
	/// </summary>
	public class DatabaseDataModel{
		public string Name;
		public string Namespace;
		public List<Field> Fields = new List<Field>();
		private List<string> mPrimaryKeys = new List<string>();
		private List<Property> mProperties = new List<Property>();

		public string[] PrimaryKeys{
			get{ return mPrimaryKeys.ToArray(); }
		}

		public Property[] Properties{
			get{ return mProperties.ToArray(); }
		}

		public void AddPrimaryKey(string key){
			mPrimaryKeys.Add(key);
		}

		public void AddField(Field field){
			Fields.Add(field);
		}

		public void AddProperty(Property property){
			mProperties.Add(property);
		}

		public Property GetPropertyByKey(string key){
			foreach(Property property in mProperties){
				if(property.Key == key){
					return property;
				}
			}
			return null;
		}

		/// <summary>
		/// Chosen in the order of DataModel.getNameAttribute; the primary key's field comes last.
		/// </summary>
		public Field GetLabelField(){
			// Four passes, and the first match wins: a required non-key string, then any non-key
			// string, then a required non-key field of any type but text, then the key field, else
			// null. For example, a key id plus a required int count gives count from the third
			// pass.
			foreach(Field field in Fields){
				if(field.Type == "string" && !IsPrimaryKey(field) && field.Required){
					return field;
				}
			}
			foreach(Field field in Fields){
				if(field.Type == "string" && !IsPrimaryKey(field)){
					return field;
				}
			}
			foreach(Field field in Fields){
				if(field.Type != "text" && !IsPrimaryKey(field) && field.Required){
					return field;
				}
			}
			foreach(Field field in Fields){
				if(IsPrimaryKey(field)){
					return field;
				}
			}
			return null;
		}

		private bool IsPrimaryKey(Field field){
			return mPrimaryKeys.Contains(field.Name);
		}
	}
}
