/*
 * Shared template contracts and types. ParamType fields default to null, and a null defaultValue
 * means MethodTemplate writes no "= value".
 */
namespace ZendeNo.ExtoolsD.SourceTemplate
{
	internal interface IRequiredFileTemplate
	{
		string[] Render();
	}

	public interface ITemplateLoadable
	{
		bool Load(string filepath, Logger logger);

		bool Load(string filepath);
	}

	public interface ITemplateRenderable
	{
		void Render();

		void Render(TemplateRenderFilter filter);

		string[] GetResult();
	}

	public struct ParamType
	{
		public string type;
		public string name;
		public string defaultValue;
	}

	public delegate string TemplateRenderFilter(string buf);
}
