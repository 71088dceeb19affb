/*
 * Relation description like DataModelProperty, but with empty-string defaults and with Lazy false
 * instead of true.
 */
using System;

namespace ZendeNo.ExtoolsD.Object
{
	public enum PropertyType
	{
		NONE = 0,
		ONE_TO_MANY = 1,
		MANY_TO_ONE = 2,
		ONE_TO_ONE = 3
	}

	public class Property
	{
		public string Name = "";
		public string Key = "";
		public string EntityName = "";
		public bool Lazy = false;
		public bool Insert = false;
		public bool Delete = true;
		public PropertyType Type;
	}
}
