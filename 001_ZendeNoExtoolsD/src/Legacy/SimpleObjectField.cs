/*
 * Wraps database fields so each one can also report its XOBJ_DTYPE_* constant, and adds a
 * collection that can be indexed by field name.
 */
using System;
using System.Collections.Generic;
using ZendeNo.ExtoolsD.Object;

namespace ZendeNo.ExtoolsD.Legacy{
	public class SimpleObjectField: Field{
		public string DType{
			get{
				return GetDType();
			}
		}
		
		public SimpleObjectField(Field field){
			this.Name = field.Name;
			this.Type = field.Type;
			this.Default = field.Default;
			this.Required = field.Required;
			this.Length = field.Length;
		}
		
		public string GetDType(){
			return LegacyUtils.ConvertDTYPE(this.Type);
		}
	}
	
	public class SimpleObjectFieldCollection: List<SimpleObjectField>{
		public SimpleObjectFieldCollection(){
		}
		
		/// <summary>
		/// A linear search that returns the first field with that name, or null. The inherited
		/// integer indexer still works.
		/// </summary>
		public SimpleObjectField this[string fieldName]{
			get{
				foreach(SimpleObjectField field in this){
					if(field.Name == fieldName){
						return field;
					}
				}
				return null;
			}
		}
	}
}
