/*
 * Writes the module-side preload AssetPreload.class.php, which loads the shared trust-path preload
 * and hands it this module's directory name found from the file's own location.
 */
using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.Generator;
using ZendeNo.ExtoolsD.SourceTemplate;

namespace cubson.Generator.Project
{
	/// <summary>
	/// Generator for `/mod_path/preload/AssetPreload.class.php`
	/// </summary>
	class AssetPreloadGenerator : CubsonNormalGenerator
	{
		public AssetPreloadGenerator(string dirname) : base(dirname)
		{
		}

		public override string GetDirectory()
		{
			return "preload";
		}

		public override void Generate(string basePath,Logger logger)
		{
			FileTemplate file = new FileTemplate(
				mDirname,
				"AssetPreload.class.php"
			);

			file.IsGuard = true;

			file.AppendCode("require_once XOOPS_TRUST_PATH . '/modules/{dirname}/preload/AssetPreload.class.php';");
			// For '.../modules/foo/preload/AssetPreload.class.php', two dirname calls reach
			// '.../modules/foo' and basename yields 'foo', so each installed copy passes its own
			// name.
			file.AppendCode("{Dirname}_AssetPreloadBase::prepare(basename(dirname(dirname(__FILE__))));");

			file.Render(new TemplateRenderFilter(filter));
			file.SaveTo(GetSavePath(basePath),logger);
		}
	}
}
