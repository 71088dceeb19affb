/*
 * Exports every constant of a module's language files into one XML file at language/language.xml
 * under the module. main reads MODULE_NAME and takes no positional arguments. execute loads the
 * main, admin, modinfo and block files for each language in mLanguages from mXoopsRootPath. It
 * then writes an xoops2-catalogs root with one catalog per type, in the order modinfo, main,
 * block, admin. writeCatalog emits one message per key with one trans entry per language, and
 * fills untranslated entries with a label built from the key.
 */
using System;
using System.Text;
using System.Xml;
using ZendeNo.ExtoolsD.Language;

namespace cubson
{
	/// <summary>
	/// 全言語ファイルの定数をひとつのXMLに書き出すコマンドです
	/// </summary>
	class ExportlangCommand : AbstractLangCommand
	{
		/// <summary>
		/// The order here matters: writeCatalog takes its message keys from index 1, which is
		/// japanese, and writes trans entries in this order.
		/// </summary>
		private string[] mLanguages = new string[] { "english", "japanese" };

		public ExportlangCommand()
			: base()
		{ }

		/// <summary>
		/// Both limits are zero, so this command takes no positional arguments, unlike the two its
		/// base class requires.
		/// </summary>
		protected override int getMinArgCount() { return 0; }

		protected override int getMaxArgCount() { return 0; }

		public override void Help()
		{
			Console.WriteLine(CubStrings.ExportlangHeadline);
			Console.WriteLine("");
			Console.WriteLine("cubson exportlang");
			Console.WriteLine("");
			Console.WriteLine(CubStrings.Hint + ":");
			Console.WriteLine(" " + CubStrings.ExportlangHint);
		}

		public override bool main(string[] args)
		{
			mModuleName = System.Environment.GetEnvironmentVariable("MODULE_NAME");

			if (!parseArguments(args))
			{
				Help();
				return false;
			}

			if (mModuleName == null)
			{
				this.mLog.Add(new CommandErrorMessage(CubStrings.NeedModuleNameVariable));
				return false;
			}

			execute();
			return true;
		}

		private bool execute()
		{
			XoopsMainLanguageFile[] mainFiles = new XoopsMainLanguageFile[mLanguages.Length];
			XoopsAdminLanguageFile[] adminFiles = new XoopsAdminLanguageFile[mLanguages.Length];
			XoopsModinfoLanguageFile[] modinfoFiles = new XoopsModinfoLanguageFile[mLanguages.Length];
			XoopsBlockLanguageFile[] blockFiles = new XoopsBlockLanguageFile[mLanguages.Length];

			// index keeps the four arrays aligned, so each position holds the same language across
			// all types.
			int index = 0;
			foreach (string lang in mLanguages)
			{
				mainFiles[index] = new XoopsMainLanguageFile(mModuleName, lang);
				mainFiles[index].AutoLoad(mXoopsRootPath);
				adminFiles[index] = new XoopsAdminLanguageFile(mModuleName, lang);
				adminFiles[index].AutoLoad(mXoopsRootPath);
				modinfoFiles[index] = new XoopsModinfoLanguageFile(mModuleName, lang);
				modinfoFiles[index].AutoLoad(mXoopsRootPath);
				blockFiles[index] = new XoopsBlockLanguageFile(mModuleName, lang);
				blockFiles[index].AutoLoad(mXoopsRootPath);
				index++;
			}

			string path = mXoopsRootPath + "/modules/" + mModuleName + "/language/language.xml";

			XmlTextWriter writer = null;
			try
			{
				writer = new XmlTextWriter(path, Encoding.UTF8);
			}
			catch
			{
				mLog.AddError(CubStrings.CouldNotOpenWriteFile);
				return false;
			}

			writer.Formatting = Formatting.Indented;
			writer.WriteStartDocument();
			writer.WriteStartElement("xoops2-catalogs");

			writeCatalog("modinfo", modinfoFiles, writer);
			writeCatalog("main", mainFiles, writer);
			writeCatalog("block", blockFiles, writer);
			writeCatalog("admin", adminFiles, writer);

			writer.WriteEndElement();
			writer.WriteEndDocument();
			writer.Close();

			// The report hides the root path by replacing it with [XOOPS_ROOT_PATH].
			mLog.AddReport(path.Replace(mXoopsRootPath, "[XOOPS_ROOT_PATH]") + " ... " + CubStrings.Generated);
			return true;
		}

		private void writeCatalog(string type, XoopsLanguageFile[] langFiles, XmlTextWriter writer)
		{
			writer.WriteStartElement("catalog");
			writer.WriteAttributeString("type", type);

			Message translated;
			string defaultValue;
			// Only keys present in the second file are exported; a key that exists only in another
			// language is skipped.
			foreach (Message message in langFiles[1].Catalog.Messages)
			{
				writer.WriteStartElement("message");
				writer.WriteElementString("key", message.Key);
				writer.WriteStartElement("translations");

				foreach (XoopsLanguageFile langFile in langFiles)
				{
					translated = langFile.Catalog.Item(message.Key);
					writer.WriteStartElement("trans");
					writer.WriteAttributeString("lang", langFile.Lang);
					if (translated != null)
					{
						writer.WriteString(langFile.Catalog.Item(message.Key).XMLValue);
					}
					else
					{
						// 未翻訳の場合はキー名から表示用の文字列を作る
						defaultValue = message.Key.Replace(langFile.Prefix + "_", "");
						defaultValue = ZendeNo.ExtoolsD.XoopsUtils.Ucfirst(defaultValue.Replace("_", " ").ToLower());
						writer.WriteString(defaultValue);
					}
					writer.WriteEndElement();
				}

				writer.WriteEndElement();
				writer.WriteEndElement();
			}

			writer.WriteEndElement();
		}
	}
}
