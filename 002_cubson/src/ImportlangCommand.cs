/*
 * Imports translated messages from an XML catalog into the module's language files. main resolves
 * the module name and the file path, and execute scans for catalog elements. readCatalog gathers
 * each message's key and per-language text, merges them into the files from getLanguageFiles and
 * saves them. mLanguages fixes the order of both files and messages: index 0 is english and 1 is
 * japanese.
 */
namespace cubson {
	using System;
	using System.Xml;
	using ZendeNo.ExtoolsD;
	using ZendeNo.ExtoolsD.Language;

	class ImportlangCommand : AbstractLangCommand {
		private string[] mLanguages = {"english", "japanese"};

		public ImportlangCommand() : base() {
		}
		
		protected override int getMinArgCount()
		{
			return 0;
		}

		protected override int getMaxArgCount()
		{
			return 1;
		}

		public override void Help()
		{
			Console.WriteLine(CubStrings.ImportlangHeadline);
			Console.WriteLine("");
			Console.WriteLine("cubson importlang <file>");
			Console.WriteLine("");
			Console.WriteLine("\tfile\t" + CubStrings.ImporlangArgFile);
			Console.WriteLine("");
			Console.WriteLine(CubStrings.Hint + ":");
			Console.WriteLine(" " + CubStrings.ImportlangHint);
		}
		
		public override bool main(string[] args) 
		{
			this.mModuleName = this.getModuleNameConfig();

			if(!this.parseArguments(args)) {
				this.Help();
				return false;
			}

			if(this.mModuleName == null) {
				this.mLog.Add(new CommandErrorMessage(CubStrings.NeedModuleNameVariable));
				return false;
			}

			string fileName = "";

			// With no argument the path is built from the root path: root "/var/www" and module
			// "news" give "/var/www/modules/news/language/language.xml".
			if(this.mArgs.Count == 0) {
				fileName = this.mXoopsRootPath + @"/modules/" + this.mModuleName
								+ @"/language/language.xml";
			} else {
				fileName = this.mArgs[0];
			}

			this.execute(fileName);

			return true;
		}

		private bool execute(string fileName)
		{
			XmlTextReader reader = null;

			try {
				// The reader opens a file name only at its first Read, so the file is opened here.
				reader = new XmlTextReader(System.IO.File.OpenRead(fileName));
			} catch(System.IO.FileNotFoundException) {
				this.mLog.AddError(fileName + " ... " + CubStrings.NotFound);
				return false;
			}

			// With no resolver the reader does not fetch external DTDs or entities.
			reader.XmlResolver = null;
			
			string type;
			while(reader.Read()) {
				// An empty catalog has no end tag, so readCatalog would swallow the next catalog.
				if(reader.NodeType == XmlNodeType.Element && reader.LocalName.Equals("catalog") && !reader.IsEmptyElement) {
					type = "";
					
					try{
						type = reader.GetAttribute("type");
					} catch {
						continue;
					}

					// readCatalog reads on from the same reader until </catalog>, so this loop
					// resumes after that catalog.
					readCatalog(reader, type);
				}
			}
			
			reader.Close();
			return true;
		}
		
		private void readCatalog(XmlTextReader reader, string type)
		{
			// Files come back in mLanguages order, with null slots when the type is not a known
			// one.
			XoopsLanguageFile[] files = getLanguageFiles(type);
			Message[] messages = new Message[this.mLanguages.Length];

			for(int i=0; i<this.mLanguages.Length; i++){
				messages[i] = new Message();
			}
			
			string lang;
			
			while(reader.Read()) {
				if(reader.NodeType == XmlNodeType.Element) {
					// Each <message> start resets both messages, so a key or translation never
					// carries into the next message.
					if(reader.LocalName.Equals("message")) {
						for(int i=0; i<this.mLanguages.Length; i++) {
							messages[i] = new Message();
						}
					}
					
					if(reader.LocalName.Equals("key")) {
						messages[0].Key = reader.ReadString();
						messages[1].Key = messages[0].Key;
						continue;
					}
					
					if(reader.LocalName.Equals("trans")) {
						lang = null;
						
						try{
							lang = reader.GetAttribute("lang");
						} catch {
						}

						// Only the english and japanese lang values are used; a missing or other
						// lang matches no case and is skipped.
						switch(lang) {
							case "english":
								messages[0].Value = reader.ReadString();
								break;
							case "japanese":
								messages[1].Value = reader.ReadString();
								break;
						}

						continue;
					}
				}
				
				if(reader.NodeType == XmlNodeType.EndElement) {
					if(reader.LocalName.Equals("catalog")) break;
					
					// At </message>, each language whose key and value are both non-empty replaces
					// that entry in its file's catalog.
					if(reader.LocalName.Equals("message")) {
						for(int l=0; l<files.Length; l++) {
							if(files[l] == null) continue;
							
							if(messages[l].Key.Length > 0 && messages[l].Value.Length > 0) {
								files[l].Catalog.Replace(messages[l]);
							}
						}
					}
				}
			}

			// Files are saved only after the whole catalog is read, and a line such as "english /
			// main ... " plus the saved text is reported when AutoSave returns true.
			foreach(XoopsLanguageFile file in files) {
				if(file == null) continue;

				if(file.AutoSave(this.mXoopsRootPath)) {
					this.mLog.AddReport(file.Lang + " / " + type + " ... " + CubStrings.Saved);
				}
			}
		}

		private XoopsLanguageFile[] getLanguageFiles(string type)
		{
			XoopsLanguageFile[] files = new XoopsLanguageFile[this.mLanguages.Length];

			int l = 0;
			// The types main, admin, block and modinfo pick the file class; each created file is
			// loaded from the root path before messages are merged into it.
			foreach(string lang in this.mLanguages) {
				switch(type) {
					case "main":
						files[l] = new XoopsMainLanguageFile(this.mModuleName, lang);
						break;
					case "admin":
						files[l] = new XoopsAdminLanguageFile(this.mModuleName, lang);
						break;
					case "block":
						files[l] = new XoopsBlockLanguageFile(this.mModuleName, lang);
						break;
					case "modinfo":
						files[l] = new XoopsModinfoLanguageFile(this.mModuleName, lang);
						break;
				}

				if(files[l] != null) {
					files[l].AutoLoad(this.mXoopsRootPath);
				}

				l++;
			}

			return files;
		}
	}
}
