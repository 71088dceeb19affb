/*
 * Runs the object, action, form and template generators against a temporary site and the test
 * database, and checks the PHP, XML and template files they write. Several tests edit the cached
 * mapping file under .xml/data between runs to show that later generators read it. The last tests
 * drive the model classes and parsers directly.
 */
using System.IO;
using Xunit;
using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.Mysql;
using ZendeNo.ExtoolsD.Object;

namespace CubsonTests
{
	/// <summary>
	/// Against the test database's tables xoops_mymod_item and xoops_mymod_cat.
	/// </summary>
	public class ModelTests
	{
		private static bool Exists(Site site, string path)
		{
			// Generated module files live under the trust path.
			return File.Exists(site.Trust + "/modules/mymod/" + path);
		}

		[Fact]
		public void MakeObjectXmlCachesTheTableAndMakeObjectWritesTheClass()
		{
			using(Site site = Site.WithProject())
			{
				site.Run("makeobjectxml item");
				string xml = File.ReadAllText(site.Root + "/modules/mymod/.xml/data/item.cbs.xml");
				// The cat_id foreign key is cached as a many-to-one link named mCat to the cat
				// entity.
				Assert.Contains("<many-to-one name=\"mCat\" column=\"cat_id\" class=\"Entity.cat\" />", xml);
				site.Run("makeobject item");
				string php = site.TrustFile("class/handler/Item.class.php");
				Assert.Contains("class Mymod_ItemObject extends XoopsSimpleObject", php);
				Assert.Contains("'title'", php);
				// A required string column gets its length, here 255; the optional text column
				// body gets none.
				Assert.Contains("$this->initVar('title', XOBJ_DTYPE_STRING, '', true, 255);", php);
				Assert.Contains("$this->initVar('body', XOBJ_DTYPE_TEXT, '', false);", php);
				site.Run("makeobjectxml state");
				// The state column is required, with default open in the mapping.
				Assert.Contains("<property name=\"state\" type=\"XOBJ_DTYPE_STRING\" column=\"state\" not-null=\"true\" default=\"open\" />", File.ReadAllText(site.Root + "/modules/mymod/.xml/data/state.cbs.xml"));
			}
		}

		[Fact]
		public void MakeFilterAndMakeActionWriteTheirClasses()
		{
			using(Site site = Site.WithProject())
			{
				site.Run("makefilter item");
				Assert.Contains("public function fetch()", site.TrustFile("forms/ItemFilterForm.class.php"));
				foreach(string pattern in new string[]{ "list", "edit", "delete", "view" })
				{
					site.Run("makeaction " + pattern + " item");
					// File names capitalize the pattern, so list gives ItemListAction.class.php.
					Assert.True(Exists(site, "actions/Item" + char.ToUpper(pattern[0]) + pattern.Substring(1) + "Action.class.php"), pattern);
				}
				site.Run("makeaction -a list item");
				string path = site.Trust + "/modules/mymod/xoops_version.php";
				string version = File.ReadAllText(path);
				int chunk = version.IndexOf("##[cubson:adminmenu]");
				// Only the admin menu after the ##[cubson:adminmenu] marker is switched to
				// absolute, so the next run shows whether existing entries are kept.
				File.WriteAllText(path, version.Substring(0, chunk) + version.Substring(chunk).Replace("'absolute' => false", "'absolute' => true"));
				site.Run("makeaction -a edit item");
				// The list entry keeps absolute set to true after edit is added.
				Assert.Contains("_ITEM_LIST,\n        'show'     => true,\n        'absolute' => true\n", site.TrustFile("xoops_version.php"));
				Assert.True(Exists(site, "admin/actions/ItemEditAction.class.php"));
				Assert.Contains("admin/index.php?action=ItemList", site.TrustFile("xoops_version.php"));
				Assert.Contains("admin/index.php?action=ItemEdit", site.TrustFile("xoops_version.php"));
				Assert.Contains("_MI_MYMOD_LANG_ITEM_LIST", site.TrustFile("language/english/modinfo.php"));

				// A key with capitals is read from the request as the templates send it.
				site.Run("makeobjectxml item");
				string mapping = site.Root + "/modules/mymod/.xml/data/item.cbs.xml";
				// Renaming the key column in the mapping checks that the actions use the mapped
				// name as is.
				File.WriteAllText(mapping, File.ReadAllText(mapping).Replace("column=\"item_id\"", "column=\"Item_id\""));
				foreach(string pattern in new string[]{ "edit", "delete", "view" })
				{
					site.Run("makeaction " + pattern + " item");
					string action = site.TrustFile("actions/Item" + char.ToUpper(pattern[0]) + pattern.Substring(1) + "Action.class.php");
					Assert.Contains("getRequest('Item_id')", action);
				}
			}
		}

		[Fact]
		public void MakeFormXmlThenMakeFormWriteTheForms()
		{
			using(Site site = Site.WithProject())
			{
				site.Run("makeformxml edit item");
				site.Run("makeformxml delete item");
				// The edit and delete form definitions each get their own XML file.
				Assert.True(Exists(site, ".xml/item_delete.xml"));
				Assert.Contains("title", site.TrustFile(".xml/item_edit.xml"));
				site.Run("makeform -l -u item_edit");
				Assert.Contains("class Mymod_ItemEditForm", site.TrustFile("forms/ItemEditForm.class.php"));

				// Fields linked to an entity list objectExist, a string one after maxlength.
				site.Run("makeobjectxml item");
				string mapping = site.Root + "/modules/mymod/.xml/data/item.cbs.xml";
				// Adds a many-to-one link on the title column, so title is also linked to an
				// entity.
				File.WriteAllText(mapping, File.ReadAllText(mapping).Replace("</class>", "<many-to-one name=\"mTitle\" column=\"title\" class=\"Entity.cat\" /></class>"));
				site.Run("makeformxml edit item");
				Assert.Contains("<field property=\"cat_id\" depends=\"required,objectExist\">", site.TrustFile(".xml/item_edit.xml"));
				Assert.Contains("<field property=\"title\" depends=\"required,maxlength,objectExist\">", site.TrustFile(".xml/item_edit.xml"));

				// A form property without a type is left out of the form.
				string form = site.Trust + "/modules/mymod/.xml/item_edit.xml";
				// A form-property with no type attribute.
				File.WriteAllText(form, File.ReadAllText(form).Replace("</form-bean>", "<form-property name=\"note\" /></form-bean>"));
				site.Run("makeform -l -u item_edit");
				string php = site.TrustFile("forms/ItemEditForm.class.php");
				Assert.Contains("$obj->set('title', $this->get('title'));", php);
				Assert.DoesNotContain("note", php);
			}
		}

		[Fact]
		public void MakeTemplateListsTheTemplatesAndOptimizeRebuildsTheList()
		{
			using(Site site = Site.WithProject())
			{
				string path = site.Trust + "/modules/mymod/xoops_version.php";
				// The admin menu marker line is removed, yet the template list must still be
				// updated and the file must still start with <?php.
				File.WriteAllText(path, File.ReadAllText(path).Replace("##[cubson:adminmenu]\n", ""));
				foreach(string pattern in new string[]{ "list", "edit", "delete", "view" })
				{
					site.Run("maketemplate " + pattern + " item");
					Assert.StartsWith("<?php", site.TrustFile("xoops_version.php"));
					Assert.True(Exists(site, "templates/mymod_item_" + pattern + ".html"), pattern);
					// Each new template is listed with the {dirname} placeholder.
					Assert.Contains("'{dirname}_item_" + pattern + ".html'", site.TrustFile("xoops_version.php"));
				}
				File.WriteAllText(site.Trust + "/modules/mymod/templates/mymod_extra.html", "");
				site.Run("optimize-templatelist");
				string version = site.TrustFile("xoops_version.php");
				// The rebuilt list names each file in templates literally, including one never
				// generated, and drops the placeholder form.
				Assert.DoesNotContain("{dirname}_item_list.html", version);
				Assert.Contains("'mymod_extra.html'", version);
				Assert.Contains("'mymod_item_view.html'", version);

				// A key with capitals keeps them in the hidden inputs, as the actions read it.
				site.Run("makeobjectxml item");
				string mapping = site.Root + "/modules/mymod/.xml/data/item.cbs.xml";
				File.WriteAllText(mapping, File.ReadAllText(mapping).Replace("column=\"item_id\"", "column=\"Item_id\""));
				foreach(string pattern in new string[]{ "edit", "delete" })
				{
					site.Run("maketemplate " + pattern + " item");
					// The hidden input uses Item_id both as its name and as the form value key.
					Assert.Contains("name=Item_id value=$actionForm->get('Item_id')", site.TrustFile("templates/mymod_item_" + pattern + ".html"));
				}
			}
		}

		[Fact]
		public void WizardRunsTheWholeChain()
		{
			using(Site site = Site.WithProject())
			{
				// wizard item runs the whole chain in one command, leaving the object, form,
				// action and template files checked below.
				site.Run("wizard item");
				foreach(string path in new string[]{ "class/handler/Item.class.php", "forms/ItemEditForm.class.php",
					"forms/ItemDeleteForm.class.php", "actions/ItemViewAction.class.php", "templates/mymod_item_delete.html" })
				{
					// The path is the assertion message, so a failure names the missing file.
					Assert.True(Exists(site, path), path);
				}
			}
		}

		[Fact]
		public void AWrongPatternOrAnUnknownTableIsAnError()
		{
			using(Site site = Site.WithProject())
			{
				bool ok;
				// An unknown pattern is rejected with a message and a failed run.
				Assert.Contains("The pattern you specified is a wrong.", site.Run("maketemplate foo item", out ok));
				Assert.False(ok);
				// A wrong pattern writes no template file.
				Assert.Empty(Directory.GetFiles(site.Trust + "/modules/mymod/templates"));
				site.Run("makeobject nosuch", out ok);
				Assert.False(ok);
			}
		}

		[Fact]
		public void TheMappingFileReadsBackAsTheModelAndIsPreferred()
		{
			using(Site site = Site.WithProject())
			{
				site.Run("makeobjectxml item");
				string path = site.Root + "/modules/mymod/.xml/data/item.cbs.xml";
				// The same table is read from the database and from the mapping written just
				// before.
				DatabaseDataModel db = new MySQLParser("xoops", "mymod", "item").Parse(new Logger());
				DatabaseDataModel xml = new XMLMappingParser(path).Parse(new Logger());
				Assert.Equal(db.Name, xml.Name);
				Assert.Equal(db.PrimaryKeys, xml.PrimaryKeys);
				Assert.Equal(db.Fields.Count, xml.Fields.Count);
				for(int i = 0; i < db.Fields.Count; i++)
				{
					// Each field's name, type, required flag and default are joined, so one
					// comparison per field covers them all, in order.
					Assert.Equal(db.Fields[i].Name + db.Fields[i].Type + db.Fields[i].Required + db.Fields[i].Default,
						xml.Fields[i].Name + xml.Fields[i].Type + xml.Fields[i].Required + xml.Fields[i].Default);
				}
				Property cat = xml.GetPropertyByKey("cat_id");
				Assert.Equal(PropertyType.MANY_TO_ONE, cat.Type);
				// Entity.cat in the mapping is read back as cat.
				Assert.Equal("cat", cat.EntityName);

				// Changing a column only in the mapping shows that makeobject reads the mapping
				// rather than the database.
				File.WriteAllText(path, File.ReadAllText(path).Replace("column=\"title\"", "column=\"cached_title\""));
				site.Run("makeobject item");
				Assert.Contains("cached_title", site.TrustFile("class/handler/Item.class.php"));

				Logger logger = new Logger();
				// With a logger, a missing file gives null and an error entry instead of an
				// exception.
				Assert.Null(new XMLMappingParser(path + ".missing").Parse(logger));
				Assert.True(logger.IsError);
			}
		}

		/// <summary>
		/// The smallest command on the parsing base: one table argument.
		/// </summary>
		private class ParsingCommand : cubson.Command.Parsing.AbstractParsingCommand
		{
			public ParsingCommand()
			{
				// Exactly one argument: the table name.
				SetMinParamNumber(1);
				SetMaxParamNumber(1);
			}

			protected override bool EnableRunCommand()
			{
				return true;
			}

			protected override string[] GetHelp()
			{
				return new string[0];
			}
		}

		[Fact]
		public void AParsingCommandParsesTheTableOfItsArgument()
		{
			using(Site site = Site.WithProject())
			{
				cubson.MyCUI cui = new cubson.MyCUI();
				// Sets the module name on the shell the commands are attached to.
				cui.Run("modulename mymod");
				foreach(string table in new string[]{ "item", "nosuch" })
				{
					ParsingCommand command = new ParsingCommand();
					Logger logger = new Logger();
					command.SetCUI(cui);
					command.SetLogger(logger);
					Assert.True(command.IsPrecondition());
					command.Run(new string[]{ table });
					// Only the unknown table logs an error.
					Assert.Equal(table == "nosuch", logger.IsError);
				}
			}
		}

		[Fact]
		public void TheLabelFieldIsChosenInOrder()
		{
			DatabaseDataModel model = new DatabaseDataModel();
			model.AddPrimaryKey("id");
			model.AddField(new Field{ Name = "id", Type = "string", Required = true });
			// Each step reaches a different pass of GetLabelField. With only the key field, the
			// fourth pass gives id; the required int count then wins by the third, the optional
			// string note by the second, and the required string title by the first.
			Assert.Equal("id", model.GetLabelField().Name);
			model.AddField(new Field{ Name = "count", Type = "int", Required = true });
			Assert.Equal("count", model.GetLabelField().Name);
			model.AddField(new Field{ Name = "note", Type = "string" });
			Assert.Equal("note", model.GetLabelField().Name);
			model.AddField(new Field{ Name = "title", Type = "string", Required = true });
			Assert.Equal("title", model.GetLabelField().Name);
		}

		[Fact]
		public void MySQLTableParserReadsTheTable()
		{
			MySQLTableParser parser = new MySQLTableParser("xoops", "mymod", "item");
			Assert.True(parser.Parse());
			DataModel model = parser.getDataModel();
			Assert.Equal("item_id", model.Primary.Name);
			Assert.Equal("title", model.NameAttribute.Name);
			// Attributes follow column order; the fourth, index 3, is read as BOOL.
			Assert.Equal(XOBJ_DTYPE.BOOL, model.Attributes[3].Type);
			Assert.Equal(255, model.Attributes[1].Length);
			// An unknown table makes Parse return false.
			Assert.False(new MySQLTableParser("xoops", "mymod", "nosuch").Parse());
			parser = new MySQLTableParser("xoops", "mymod", "state");
			Assert.True(parser.Parse());
			// The state table's second attribute has no length and is read as 0.
			Assert.Equal(0, parser.getDataModel().Attributes[1].Length);
		}
	}
}
