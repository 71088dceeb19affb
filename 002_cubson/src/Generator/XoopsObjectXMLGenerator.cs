/*
 * Builds a cubson-mapping XML description of one database table and saves it as
 * .xml/data/<name>.cbs.xml under the base path. Generate parses the table through MySQLParser,
 * writes an id element for the first primary key and a property element for each non-key column,
 * and collects relation elements in optionNodes, which are appended after all properties.
 * Relations are searched only when a dirname is set. Other module tables holding the key column
 * become one-to-many sets, and a two-part column whose first part names a table keyed by that
 * column becomes many-to-one. mDocument is created inside Generate, and createAttribute depends on
 * it.
 */
using System;
using System.Collections.Generic;

using System.Xml;

using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.Object;
using ZendeNo.ExtoolsD.CUIFramework;
using ZendeNo.ExtoolsD.Generator;
using ZendeNo.ExtoolsD.SourceTemplate;
using ZendeNo.ExtoolsD.Legacy;

namespace cubson.Generator
{
	internal class XoopsObjectXMLGenerator : IProjectGenerator
	{
		private XmlDocument mDocument;
		/// <summary>
		/// Holds the relation nodes gathered during Generate, which are attached to the class
		/// element at the end.
		/// </summary>
		private List<XmlNode> optionNodes;
		
		private String mDBprefix;
		private String mDirname;
		private String mName;

		public XoopsObjectXMLGenerator(String dbPrefix, String dirname, String name) {
			mDBprefix = dbPrefix;
			mDirname = dirname;
			// The name is lower-cased once here, so the table attribute and the output file name
			// are lower case.
			mName = name.ToLower();
			optionNodes = new List<XmlNode>();
		}

		public XoopsObjectXMLGenerator(String dbPrefix, String name) : this(dbPrefix, null, name) {

		}
		
		public string GetDirectory()
		{
			return ".xml/data";
		}

		public void Generate(String basePath, Logger logger)
		{
			ucfirst(mDirname);
			ucfirst(mName);

			MySQLParser parser = null;
			if (mDirname != null) {
				parser = new MySQLParser(mDBprefix, mDirname, mName);
			} else {
				parser = new MySQLParser(mDBprefix, mName);
			}

			DatabaseDataModel model = parser.Parse(XoopsUtils.GetDSN(), logger);
			// A parse error stops generation before any XML is built; when there is no logger,
			// this check is skipped.
			if (logger != null && logger.IsError)
				return;
				
			mDocument = new XmlDocument();
			XmlDeclaration declaration = mDocument.CreateXmlDeclaration("1.0", "utf-8", null);
			mDocument.PrependChild(declaration);
			
			XmlNode mapping = mDocument.CreateElement("cubson-mapping");
			mDocument.AppendChild(mapping);
			
			XmlNode klass = mDocument.CreateElement("class");
			klass.Attributes.Append(createAttribute("table", mName));
			mapping.AppendChild(klass);
			
			XmlNode id = mDocument.CreateElement("id");
			id.Attributes.Append(createAttribute("name", model.PrimaryKeys[0].ToLower()));
			
			foreach(Field field in model.Fields) {
				if (field.Name == model.PrimaryKeys[0]) {
					id.Attributes.Append(createAttribute("type", LegacyUtils.ConvertDTYPE(field.Type)));
					break;
				}
			}

			id.Attributes.Append(createAttribute("column", model.PrimaryKeys[0]));
			
			// A key such as user_id, with exactly one underscore that is not the first character,
			// is treated as a reference target. For prefix xoops and dirname foo, each table
			// xoops_foo_* other than this one that has a column of the same name yields a set
			// named m plus that table's model name.
			if(model.PrimaryKeys[0].IndexOf("_") > 0 && mDirname != null) {
				string[] tokens = model.PrimaryKeys[0].Split('_');
				if(tokens.Length == 2) {
					string[] tablenames = MySQLParser.GetTables();
					string prefix = mDBprefix.ToLower() + "_" + mDirname.ToLower() + "_";
					
					foreach(string n in tablenames) {
						if(n.StartsWith(prefix) && n != prefix + mName.ToLower()) {
							string name = n.Substring(prefix.Length);
							MySQLParser parser2 = new MySQLParser(mDBprefix, mDirname, name);
							DatabaseDataModel model2 = parser2.Parse(XoopsUtils.GetDSN(), logger);
							if(model2 != null) {
								foreach(Field field in model2.Fields) {
									if(field.Name == model.PrimaryKeys[0]) {
										XmlNode set = mDocument.CreateElement("set");
										set.Attributes.Append(createAttribute("name", "m" + XoopsUtils.Ucfirst(model2.Name)));
										
										XmlNode set_key = mDocument.CreateElement("key");
										XmlNode set_key_column = mDocument.CreateElement("column");
										set_key_column.Attributes.Append(createAttribute("name", field.Name));
										set_key.AppendChild(set_key_column);
										set.AppendChild(set_key);
										
										XmlNode set_one2many = mDocument.CreateElement("one-to-many");
										set_one2many.Attributes.Append(createAttribute("class", "Entity." + model2.Name));
										set.AppendChild(set_one2many);
										
										optionNodes.Add(set);
									}
								}
							}
						}
					}

				}				

			}
			
			// The id element gets an increment generator and is attached to the class only after
			// the relation search.
			XmlNode generator = mDocument.CreateElement("generator");
			generator.Attributes.Append(createAttribute("type", "increment"));
			id.AppendChild(generator);
			
			klass.AppendChild(id);
			
			foreach (Field field in model.Fields) {
				bool isPrimaryKey = false;
				// Every primary-key column, not just the first, is left out of the property list.
				foreach (string column in model.PrimaryKeys) {
					if (column == field.Name) {
						isPrimaryKey = true;
					}
				}
				if (!isPrimaryKey) {
					XmlNode property = mDocument.CreateElement("property");
					property.Attributes.Append(createAttribute("name", field.Name.ToLower()));
					property.Attributes.Append(createAttribute("type", LegacyUtils.ConvertDTYPE(field.Type)));
					property.Attributes.Append(createAttribute("column", field.Name));
					if (field.Required) {
						property.Attributes.Append(createAttribute("not-null", "true"));
					} else {
						property.Attributes.Append(createAttribute("not-null", "false"));
					}

					// Length is written only for string columns, and a default only when it is
					// non-empty.
					if (field.Type == "string") {
						property.Attributes.Append(createAttribute("length", field.Length.ToString()));
					}

					if(field.Default != null && field.Default.Length > 0) {
						property.Attributes.Append(createAttribute("default", field.Default));
					}
					
					// For a column like group_id, the table named by the first token is parsed. If
					// its first primary key is this same column, a many-to-one named mGroup with
					// class Entity.group is collected.
					if (field.Name.IndexOf('_') > 0 && mDirname != null) {
						string[] tokens = field.Name.Split('_');
						if (tokens.Length == 2) {
							MySQLParser parser2 = new MySQLParser(mDBprefix, mDirname, tokens[0]);
							DatabaseDataModel model2 = parser2.Parse();
							if (model2 != null && model2.PrimaryKeys[0] == field.Name) {
								XmlNode property2 = mDocument.CreateElement("many-to-one");
								property2.Attributes.Append(createAttribute("name", "m" + ucfirst(tokens[0])));
								property2.Attributes.Append(createAttribute("column", field.Name));
								property2.Attributes.Append(createAttribute("class", "Entity." + tokens[0]));
								optionNodes.Add(property2);
							}
						} 
					}

					klass.AppendChild(property);
				}
			}
			
			if(optionNodes.Count > 0) {
				foreach(XmlNode node in optionNodes) {
					klass.AppendChild(node);
				}
			}
			
			try {
				mDocument.Save(basePath + "/" + GetDirectory() + "/" + mName + ".cbs.xml");
			} catch (Exception ex) {
				if (logger != null) {
					logger.AddError(ex.Message);
				} else {
					throw ex;
				}
			}
		}
		
		private XmlAttribute createAttribute(String name, String value) {
			XmlAttribute attr = mDocument.CreateAttribute(name);
			attr.Value = value;
			return attr;
		}
		
		private String ucfirst(String str) {
			return XoopsUtils.Ucfirst(str);
		}
	}
}
