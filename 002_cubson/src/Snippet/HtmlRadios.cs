/*
 * Emits a Smarty foreach that renders one xoops_input radio for each child of a list variable. The
 * value is the table's first primary key and the text is its label field. Parameters are the input
 * name, the table, the list variable and an optional default.
 */
using System.Collections.Generic;
using ZendeNo.ExtoolsD.Object;

namespace cubson.Snippet
{
	class HtmlRadios : AbstractSnippet
	{
		public HtmlRadios ()
		{
		}
		
		override protected int getMinParams ()
		{
			return 3;
		}

		override protected int getMaxParams ()
		{
			return 4;
		}
		
		/// <summary>
		/// 
		/// %XXXX% radio value_list [backing_bean]
		/// 
		/// <{assign var="myselecter" value="冬眠<>猛暑<>花盛り"}>
		///
		/// <{foreach item=text from=$myselecter}>
        ///	<{xoops_input type=radio name=power value=$text default="11"}><{$text}>
        /// <{/foreach}>
		/// </summary>
		override protected string[] execute ()
		{
			List<string> buff	= new List<string> ();
			
			DatabaseDataModel model	= null;
			string tableName			= getString (mParams[1]);
			if (tableName != null)
			{
				model	= getDataModel (tableName);
			}
			
			if (model != null)
			{
				buff.Add ("<{foreach item=child from=" + mParams[2] + "}>");
				
				if (mParams.Length == 3)
				{
					// With the parameters power, news and $newsArr, this emits a radio named power
					// whose value is $child->get of the first primary key of news; the
					// four-parameter branch adds default=<fourth parameter>.
					buff.Add ("\t<{xoops_input type=radio name=" + mParams[0] + " value=$child->get('" + model.PrimaryKeys[0] + "')}><{$child->getShow('" + model.GetLabelField().Name + "')}>");
				}
				else if (mParams.Length == 4)
				{
					buff.Add ("\t<{xoops_input type=radio name=" + mParams[0] + " value=$child->get('" + model.PrimaryKeys[0] + "') default=" + mParams[3] + "}><{$child->getShow('" + model.GetLabelField().Name + "')}>");
				}
				
				buff.Add ("<{/foreach}>");
				
				return buff.ToArray ();
			}
			
			// Null is returned when the table name or its data model cannot be resolved.
			return null;
		}
	}
}
