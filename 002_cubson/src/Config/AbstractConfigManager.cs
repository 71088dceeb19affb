/*
 * Keeps table names in memory and persists them as entity elements with a table attribute under an
 * abstract-setting XML root. The parameterless Load and Save need XoopsRootPath and ModuleName set
 * first and share one default path; Load adds to the current list rather than replacing it.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using ZendeNo.ExtoolsD;

namespace cubson.Config
{
	public class AbstractConfigManager
	{
		private const string DefaultFileName = "abstract_object.cbs.xml";
		
		private string mXoopsRootPath;
		private string mModuleName;
		private List<string> mTableNames;
		
		public AbstractConfigManager()
		{
			mTableNames = new List<string>();
		}
		
		public string ModuleName
		{
			set { mModuleName = value; }
		}
		
		public string XoopsRootPath
		{
			set { mXoopsRootPath = value; }
		}
		
		public bool Load()
		{
			// With root "/x" and module "m" this reads
			// "/x/modules/m/.xml/abstract_object.cbs.xml"; an unset value adds nothing to the
			// string.
			return Load(mXoopsRootPath + "/modules/" + mModuleName + "/.xml/" + DefaultFileName);
		}
		
		public bool Load(string filepath)
		{
			XmlDocument doc = new XmlDocument();
			// Without a resolver, external DTDs and entities referenced by the file are not
			// fetched.
			doc.XmlResolver = null;
			
			try {
				doc.Load(filepath);
			}
			catch {
				// Any load or parse error yields false and leaves the list unchanged.
				return false;
			}
			
			XmlNode root = doc.DocumentElement;
			
			foreach (XmlNode node in root.ChildNodes) {
				if (node.Name == "entity" && node.Attributes["table"] != null) {
					// Entries are appended without the duplicate check that Add performs.
					mTableNames.Add(node.Attributes["table"].Value);
				}
			}
			return true;
		}
		
		public bool IsTable(string tableName)
		{
			return mTableNames.Contains(tableName);
		}
		
		public void Add(string tableName)
		{
			if (!mTableNames.Contains(tableName)) {
				mTableNames.Add(tableName);
			}
		}
		
		public void Remove(string tableName)
		{
			if (mTableNames.Contains(tableName)) {
				mTableNames.Remove(tableName);
			}
		}

		public void Save()
		{
			Save(mXoopsRootPath + "/modules/" + mModuleName + "/.xml/" + DefaultFileName);
		}
		
		public void Save(string path)
		{
			XmlDocument doc = new XmlDocument();
			XmlDeclaration declaration = doc.CreateXmlDeclaration("1.0", "utf-8", null);
			doc.PrependChild(declaration);
			
			XmlNode root = doc.CreateElement("abstract-setting");
			doc.AppendChild(root);
			
			foreach (string tableName in mTableNames) {
				XmlNode node;
				XmlAttribute tableAttr;
				
				node = doc.CreateElement("entity");
				tableAttr = doc.CreateAttribute("table");
				tableAttr.Value = tableName;
				node.Attributes.Append(tableAttr);
				
				root.AppendChild(node);
			}
			
			doc.Save(path);
		}
	}
	
}
