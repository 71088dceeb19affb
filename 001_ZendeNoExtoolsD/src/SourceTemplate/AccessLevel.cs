/*
 * Visibility choices that MethodTemplate writes out through
 * SourceTemplateUtils.AccessLevelToString.
 */
namespace ZendeNo.ExtoolsD.SourceTemplate
{
	public enum AccessLevel
	{
		PRIVATE,
		PROTECTED,
		PUBLIC,
		STATIC
	};
}
