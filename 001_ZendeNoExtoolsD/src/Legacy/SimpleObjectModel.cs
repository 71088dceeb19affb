/*
 * Adapts a DatabaseDataModel for code generation. At construction it copies the fields into
 * SimpleObjectFields, while Name, Namespace and the primary key are read live from the model.
 */
using System;
using ZendeNo.ExtoolsD.Object;

namespace ZendeNo.ExtoolsD.Legacy{
	public class SimpleObjectModel{
		private DatabaseDataModel mModel;
		private SimpleObjectFieldCollection mFields;
		
		/// <summary>
		/// Namespace "news" and Name "Article" give "news_article".
		/// </summary>
		public string Table{
			get{
				if(Namespace != null){
					return this.Namespace.ToLower() + "_" + Name.ToLower();
				}else{
					return this.Name.ToLower();
				}
			}
		}
		
		public SimpleObjectFieldCollection Fields{
			get{ return mFields; }
		}
		
		public string Name{
			get{ return mModel.Name; }
		}
		
		public string Namespace{
			get{ return mModel.Namespace; }
		}
		
		public string PrimaryKey{
			get{
				if(mModel.PrimaryKeys.Length > 0){
					return mModel.PrimaryKeys[0];
				}else{
					// Only the first primary key is used. With none, this returns the text "null",
					// not a null reference.
					return "null";
				}
			}
		}
		
		public SimpleObjectModel(DatabaseDataModel model){
			this.mModel = model;
			this.mFields = new SimpleObjectFieldCollection();
			foreach(Field field in model.Fields){
				this.mFields.Add(new SimpleObjectField(field));
			}
		}
	}
}
