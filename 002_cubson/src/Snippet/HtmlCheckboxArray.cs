/*
 * Emits a template fragment that renders one checkbox per object in a collection. The parameters
 * are the input name, a table name, the collection variable and an optional default. The table's
 * data model supplies the checkbox key, which is its first primary key, and the label field shown
 * beside each box.
 */
using System;
using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.SourceTemplate;
using System.Collections.Generic;

namespace cubson.Snippet
{
	class HtmlCheckboxArray : AbstractSnippet
	{
		public HtmlCheckboxArray ()
		{
		}

		protected override int getMinParams ()
		{
			return 3;
		}

		protected override int getMaxParams ()
		{
			return 4;
		}

		protected override string[] execute ()
		{
			List<string> ret = new List<string> ();

			ZendeNo.ExtoolsD.Object.DatabaseDataModel dataModel = null;
			{
				string tableName = getString (mParams [1]);
				if (tableName != null) {
					dataModel = getDataModel (tableName);
				}
			}
			if (dataModel != null) {
				if (mParams.Length == 3) {
					ret.Add ("<{foreach item=child from=" + mParams [2] + "}>");
					ret.Add ("\t<{xoops_input type=checkbox name=" + mParams [0] + " key=$child->get('" + dataModel.PrimaryKeys [0] + "')}><{$child->getShow('" + dataModel.GetLabelField ().Name + "')}>");
					ret.Add ("<{/foreach}>");
				} else if (mParams.Length == 4) {
					ret.Add ("<{foreach item=child from=" + mParams [2] + "}>");
					ret.Add ("\t<{xoops_input type=checkbox name=" + mParams [0] + " key=$child->get('" + dataModel.PrimaryKeys [0] + "') default=" + mParams [3] + "}><{$child->getShow('" + dataModel.GetLabelField ().Name + "')}>");
					ret.Add ("<{/foreach}>");
				}
				return ret.ToArray ();
			}

			// A table name that getString cannot read, or that yields no data model, produces null
			// instead of an empty fragment.
			return null;
		}
	}
}
