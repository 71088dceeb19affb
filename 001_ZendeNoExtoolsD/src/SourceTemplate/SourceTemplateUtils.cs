/*
 * Turns an AccessLevel into the PHP modifier text. STATIC becomes "public static", and any
 * unlisted value falls back to "public".
 */
namespace ZendeNo.ExtoolsD.SourceTemplate{
	internal static class SourceTemplateUtils{
		public static string AccessLevelToString(AccessLevel accessor){
			switch(accessor){
				case AccessLevel.PRIVATE:
					return "private";
				case AccessLevel.PROTECTED:
					return "protected";
				case AccessLevel.PUBLIC:
					return "public";
				case AccessLevel.STATIC:
					return "public static";
				default:
					return "public";
			}
		}
	}
}
