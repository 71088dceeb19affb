/*
 * Emits one load call per lazy property of a table's data model, on the object expression given as
 * the second parameter. For example, $obj and a lazy property gives $obj->load<Ucfirst of its
 * EntityName>();.
 */
using System;
using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.SourceTemplate;
using System.Collections.Generic;

namespace cubson.Snippet
{
	class LazyLoad : AbstractSnippet
	{
		public LazyLoad()
		{
		}

		protected override int getMinParams()
		{
			return 2;
		}

		protected override int getMaxParams()
		{
			return 2;
		}

		protected override string[] execute()
		{
			List<string> ret = new List<string>();

			ZendeNo.ExtoolsD.Object.DatabaseDataModel dataModel = null;
			{
				string tableName = getString(mParams[0]);
				if (tableName != null)
					dataModel = getDataModel(tableName);
			}
			if (dataModel != null) {
				foreach (ZendeNo.ExtoolsD.Object.Property property in dataModel.Properties) {
					if (property.Lazy) {
						ret.Add(mParams[1] + "->load" + XoopsUtils.Ucfirst(property.EntityName) + "();");
					}
				}
			}

			// Null stands both for an unknown table and for a table without lazy properties.
			if (ret.Count > 0) {
				return ret.ToArray();
			} else {
				return null;
			}
		}
	}
}
