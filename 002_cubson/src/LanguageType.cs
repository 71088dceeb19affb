/*
 * Names four language kinds with fixed values, Main 0 to Block 3.
 */
namespace cubson
{
	internal enum LanguageType
	{
		Main = 0,
		Admin = 1,
		Modinfo = 2,
		Block = 3
	}
}
