/*
 * Emits PHP lines that fetch all objects from a table's module handler, can call each lazy
 * property's loader on every object, and assign the array to the render as <name>Arr. The first
 * parameter names the table, and a second parameter equal to "false" turns off the lazy-loading
 * loop.
 */
using System;
using System.Collections.Generic;
using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.Object;

namespace cubson.Snippet
{
	class EntityAssign : AbstractSnippet
	{
		public EntityAssign ()
		{
		}
		
		override protected int getMinParams ()
		{
			return 1;
		}

		override protected int getMaxParams ()
		{
			return 2;
		}
		
		override protected string[] execute ()
		{
			List<string> buff	= new List<string>();

			DatabaseDataModel model	= null;
			// When getString yields null, the placeholder name ENTITY is used and no data model is
			// looked up, so only the fetch lines and the setAttribute line are emitted.
			string tableName			= getString(mParams[0]);
			string objName;
			if (tableName != null)
			{
				model	= getDataModel (tableName);
				objName	= tableName;
			}
			else
			{
				objName = "ENTITY";
			}
			
			buff.Add ("$" + objName + "Handler =& xoops_getmodulehandler('" + objName + "');");
			buff.Add ("$" + objName + "Arr =& $" + objName + "Handler->getObjects();");
			
			if (model != null)
			{
				bool isLazy	= false;
				
				if (model.Properties.Length > 0)
				{
					// Lazy loading stays on with one parameter, or with two when the second is
					// anything other than the exact text false.
					if (mParams.Length == 1 ||
					   (mParams.Length == 2 && mParams[1] != "false"))
					{
						foreach (Property p in model.Properties)
						{
							if (p.Lazy)
							{
								isLazy	= true;
								break;
							}
						}
					}
				}
				
				if (isLazy)
				{
					// For table news with a lazy property whose EntityName is category, this emits
					// the foreach line, then \t$newsArr[$key]->loadCategory(); and the closing
					// brace.
					buff.Add ("foreach (array_keys($" + objName + "Arr) as $key) {");
					foreach (Property p in model.Properties)
					{
						if (p.Lazy)
						{
							buff.Add ("\t$" + objName + "Arr[$key]->load" + XoopsUtils.Ucfirst (p.EntityName) + "();");
						}
					}
					buff.Add ("}");
				}
			}
			buff.Add ("$render->setAttribute('" + objName + "Arr', $" + objName + "Arr);");

			return buff.ToArray ();
		}
	}
}
