/*
 * Generator contract: produce output under a base path, logging to the given Logger.
 */
namespace ZendeNo.ExtoolsD.Generator
{
	public interface IProjectGenerator
	{
		string GetDirectory();

		void Generate(string basePath, Logger logger);
	}
}
