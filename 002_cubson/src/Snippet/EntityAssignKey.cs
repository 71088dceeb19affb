/*
 * Emits PHP lines that load every object of one entity through its module handler and assign the
 * array to the render target as "<name>Arr". When the entity's data model has lazy properties, it
 * also emits a loop calling their load methods. That loop is left out when the optional second
 * parameter is "false".
 */
using System;
using System.Collections.Generic;
using ZendeNo.ExtoolsD.Object;
using ZendeNo.ExtoolsD;

namespace cubson.Snippet
{
	class EntityAssignKey : AbstractSnippet
	{
		public EntityAssignKey()
			: base()
		{
		}

		protected override int getMinParams()
		{
			return 1;
		}

		protected override int getMaxParams()
		{
			return 2;
		}

		protected override string[] execute()
		{
			List<string> res = new List<string>();

			DatabaseDataModel model = null;
			string name = getString(mParams[0]);

			// When getString returns null, the name "ENTITY" is used and no model is looked up, so
			// only the three plain lines are emitted.
			if (name != null)
			{
				model = getDataModel(name);
			}
			else
			{
				name = "ENTITY";
			}

			res.Add("$" + name + "Handler =& xoops_getmodulehandler('" + name + "');");
			res.Add("$" + name + "Arr =& $" + name + "Handler->getObjects(null, 0, 0, true);");

			if (model != null)
			{
				bool hasLazy = false;

				if (model.Properties.Length > 0)
				{
					// Any second parameter other than the exact string "false" keeps lazy loading
					// on.
					if (mParams.Length == 1 || (mParams.Length == 2 && mParams[1] != "false"))
					{
						foreach (Property p in model.Properties)
						{
							if (p.Lazy)
							{
								hasLazy = true;
								break;
							}
						}
					}
				}

				if (hasLazy)
				{
					res.Add("foreach (array_keys($" + name + "Arr) as $key) {");

					foreach (Property p in model.Properties)
					{
						if (p.Lazy)
						{
							// Each lazy property adds one call named "load" plus its EntityName
							// passed through XoopsUtils.Ucfirst.
							res.Add("\t$" + name + "Arr[$key]->load" + XoopsUtils.Ucfirst(p.EntityName) + "();");
						}
					}

					res.Add("}");
				}
			}

			res.Add("$render->setAttribute('" + name + "Arr', $" + name + "Arr);");

			return res.ToArray();
		}
	}
}
