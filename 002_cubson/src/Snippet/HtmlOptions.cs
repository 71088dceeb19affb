/*
 * Snippet that writes an xoops_optionsArray template tag for a data model named by its first
 * parameter.
 */
using System.Collections.Generic;

using ZendeNo.ExtoolsD.Object;

namespace cubson.Snippet{
	class HtmlOptions : AbstractSnippet
	{
		public HtmlOptions()
		{
		}

		protected override int getMinParams()
		{
			return 2;
		}

		protected override int getMaxParams()
		{
			return 3;
		}

		/// <summary>
		/// The second parameter becomes from and an optional third becomes default. label is the
		/// model's label field and value is its first primary key. With label field title, key id
		/// and $rows as the second parameter, the result is &lt;{xoops_optionsArray from=$rows
		/// label=title value=id}&gt;. A missing name or model gives null.
		/// </summary>
		protected override string[] execute()
		{
			List<string> results = new List<string>();

			DatabaseDataModel model = null;
			string name = getString(mParams[0]);
			if(name!=null){
				model = getDataModel(name);
			}

			if(model!=null){
				if(mParams.Length==2){
					results.Add("<{xoops_optionsArray from="+mParams[1]+" label="+model.GetLabelField().Name+" value="+model.PrimaryKeys[0]+"}>");
				}else if(mParams.Length==3){
					results.Add("<{xoops_optionsArray from="+mParams[1]+" label="+model.GetLabelField().Name+" value="+model.PrimaryKeys[0]+" default="+mParams[2]+"}>");
				}

				return results.ToArray();
			}

			return null;
		}
	}
}
