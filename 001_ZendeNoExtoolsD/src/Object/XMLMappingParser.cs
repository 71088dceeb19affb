/*
 * Builds a DatabaseDataModel from one mapping XML file. Parse walks the children of the class
 * element: id and property elements become fields, and many-to-one and set elements become entity
 * links. createField and createProperty read the attributes, and elements with other names are
 * skipped. Any failure while loading or reading is logged, giving null, or is rethrown when no
 * logger is given.
 */
using System;
using System.Xml;
using ZendeNo.ExtoolsD.Legacy;

namespace ZendeNo.ExtoolsD.Object{
	/// <summary>
	/// Reads a cubson mapping file (&lt;cubson-mapping&gt;&lt;class table="..."&gt;) back into a
	/// DatabaseDataModel.
	/// </summary>
	public class XMLMappingParser : IDatabaseParser{
		private string mFilepath;

		public XMLMappingParser(string filepath){
			mFilepath = filepath;
		}

		public DatabaseDataModel Parse(Logger logger){
			try{
				XmlDocument document = new XmlDocument();
				document.Load(mFilepath);
				// A missing class element leaves klass null, so the next line throws and the catch
				// handles it.
				XmlElement klass = (XmlElement)document.SelectSingleNode("/cubson-mapping/class");

				DatabaseDataModel ddm = new DatabaseDataModel();
				ddm.Name = klass.GetAttribute("table");
				foreach(XmlElement node in klass.SelectNodes("*")){
					switch(node.Name){
						case "id":
							ddm.AddPrimaryKey(node.GetAttribute("column"));
							ddm.AddField(createField(node));
							break;
						case "property":
							ddm.AddField(createField(node));
							break;
						case "many-to-one":
							ddm.AddProperty(createProperty(node, PropertyType.MANY_TO_ONE, node.GetAttribute("column"), node));
							break;
						case "set":
							XmlElement column = (XmlElement)node.SelectSingleNode("key/column");
							// For a set, the link's key is the column under key/column and the
							// target class comes from the one-to-many child; a many-to-one takes
							// both from its own attributes.
							ddm.AddProperty(createProperty(node, PropertyType.ONE_TO_MANY, column.GetAttribute("name"), (XmlElement)node.SelectSingleNode("one-to-many")));
							break;
					}
				}
				return ddm;
			}catch(Exception e){
				if(logger != null){
					logger.AddError("Could not read " + mFilepath + ": " + e.Message);
					return null;
				}else{
					throw e;
				}
			}
		}

		private Field createField(XmlElement node){
			Field field = new Field();
			field.Name = node.GetAttribute("column");
			field.Type = LegacyUtils.ConvertStringTYPE(node.GetAttribute("type"));
			// A primary key is never null, so the id needs no not-null attribute.
			field.Required = node.Name == "id" || node.GetAttribute("not-null") == "true";
			if(node.HasAttribute("length")){
				// A length that is not an unsigned number throws here and fails the whole parse.
				field.Length = uint.Parse(node.GetAttribute("length"));
			}
			field.Default = node.GetAttribute("default");
			return field;
		}

		private Property createProperty(XmlElement node, PropertyType type, string key, XmlElement classNode){
			Property property = new Property();
			property.Name = node.GetAttribute("name");
			property.Key = key;
			// Each "Entity." is removed, so class="Entity.cat" gives cat.
			property.EntityName = classNode.GetAttribute("class").Replace("Entity.", "");
			property.Lazy = node.GetAttribute("lazy") == "true";
			property.Type = type;
			return property;
		}
	}
}
