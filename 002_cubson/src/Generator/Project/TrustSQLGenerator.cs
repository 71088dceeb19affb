/*
 * Writes an SQL file named after the given name plus .sql into the sql directory under the base
 * path; the template gets only the file name, so nothing is added before saving.
 */
namespace cubson.Generator.Project {
	using ZendeNo.ExtoolsD;
	using ZendeNo.ExtoolsD.Object;
	using ZendeNo.ExtoolsD.Language;
	using ZendeNo.ExtoolsD.Generator;
	using ZendeNo.ExtoolsD.SourceTemplate;

	class TrustSQLGenerator : IProjectGenerator {
		private string mSqlName;

		public TrustSQLGenerator(string sqlName) {
			this.mSqlName = sqlName;
		}

		public string GetDirectory() {
			return "sql";
		}

		public void Generate(string basePath, Logger logger)
		{
			PlaneFileTemplate file = new PlaneFileTemplate(this.mSqlName + ".sql");
			file.SaveTo(basePath + "/" + GetDirectory(), logger);
		}
	}
}
