/*
 * Maps short field type names such as "int" to XOBJ_DTYPE_* constant names, and maps either form
 * back to the short name.
 */
using ZendeNo.ExtoolsD.Object;

namespace ZendeNo.ExtoolsD.Legacy{
	public class LegacyUtils{
		
		public static string ConvertDTYPE(string type){
			switch(type){
				case "bool":
					return "XOBJ_DTYPE_BOOL";
				case "int":
					return "XOBJ_DTYPE_INT";
				case "float":
					return "XOBJ_DTYPE_FLOAT";
				case "string":
					return "XOBJ_DTYPE_STRING";
				case "text":
					return "XOBJ_DTYPE_TEXT";
			}
			// Any unlisted type, including "unknown", becomes XOBJ_DTYPE_STRING.
			return "XOBJ_DTYPE_STRING";
		}


		public static string ConvertStringTYPE(string type){
			switch(type){
				case "XOBJ_DTYPE_BOOL":
				case "bool":
					return "bool";
				case "XOBJ_DTYPE_INT":
				case "int":
					return "int";
				case "XOBJ_DTYPE_FLOAT":
				case "float":
					return "float";
				case "XOBJ_DTYPE_STRING":
				case "string":
					return "string";
				case "XOBJ_DTYPE_TEXT":
				case "text":
					return "text";
				// The result is "unknown" for anything else, so a round trip through ConvertDTYPE
				// turns an unknown type into "string".
				default:
					return "unknown";
			}
		}

	}
}
