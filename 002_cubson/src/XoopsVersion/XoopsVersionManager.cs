/*
 * Edits a text file as a list of lines. Load reads every line into a buffer and lets the template
 * and admin menu managers parse it, and the Append and Remove methods then change those managers.
 * Save rewrites the templates and adminmenu chunks from the managers' code and writes the buffer
 * out. The chunks are line ranges between ##[cubson:name] markers, and build replaces them.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace cubson.XoopsVersion
{
	class XoopsVersionManager
	{
		public XoopsVersionManager()
		{
			mBuf = new List<string>();
			mTemplateManager = new TemplateManager();
			mAdminMenuManager = new AdminMenuManager();
		}

		public bool Save(string path){
			FileStream fs = null;
			StreamWriter writer = null;

			try{
				// FileMode.Create truncates the target. If the file cannot be opened, false is
				// returned before any chunk is rebuilt.
				fs = new FileStream(path,FileMode.Create);
				writer = new StreamWriter(fs);
			}catch{
				return false;
			}

			bool ret = true;

			// The chunks are rebuilt in the buffer itself, so the managers' current content
			// replaces what Load read.
			build("templates",mTemplateManager.getCodes());
			build("adminmenu",mAdminMenuManager.getCodes());

			try{
				foreach(string line in mBuf){
					writer.WriteLine(line);
				}
			}catch{
				ret = false;
			}

			writer.Close();
			fs.Close();

			return ret;
		}

		public bool Load(string path){
			try{
				// Lines are appended to the buffer and the buffer is not cleared, so calling Load
				// twice doubles it. A file that is missing or cannot be read returns false, and
				// the managers parse nothing.
				FileStream fs = new FileStream(path,FileMode.Open);
				StreamReader reader = new StreamReader(fs);
				while(!reader.EndOfStream){
					mBuf.Add(reader.ReadLine());
				}
				reader.Close();
				fs.Close();
			}catch{
				return false;
			}

			mTemplateManager.Parse(mBuf.ToArray());
			mAdminMenuManager.Parse(mBuf.ToArray());

			return true;
		}

		/// <summary>
		/// Replaces lines between "##[cubson:name]" and "##[/cubson:name]" markers. With the start
		/// marker on line 4 and the end on line 7, lines 5 and 6 are replaced. If the start marker
		/// is missing, nothing is removed or inserted.
		/// </summary>
		private void build(string chunkName,string[] lines){
			int start = 0;
			int end = 0;
			bool fFoundChunk = false;

			// When a marker appears more than once, the last start and the last end win. Without
			// an end marker, end stays 0, so nothing is removed and the new lines go right after
			// the start marker.
			for(int i=0;i<mBuf.Count;i++){
				if(mBuf[i].Trim().StartsWith("##[cubson:"+chunkName+"]")){
					fFoundChunk = true;
					start = i+1;
				}else if(mBuf[i].Trim().StartsWith("##[/cubson:"+chunkName+"]")){
					end = i;
				}
			}

			if(fFoundChunk && (end-start)>0){
				mBuf.RemoveRange(start,end-start);
			}

			if(fFoundChunk){
				foreach(string line in lines){
					mBuf.Insert(start++,line);
				}
			}
		}

		public TemplateFile CreateTemplateFile(){
			return new TemplateFile();
		}

		public void AppendTemplate(TemplateFile file){
			mTemplateManager.Add(file);
		}

		public TemplateFile[] GetTemplates(){
			return mTemplateManager.getList();
		}

		public void RemoveTemplate(TemplateFile file){
			mTemplateManager.remove(file);
		}

		public void RemoveTemplate(string fileName){
			mTemplateManager.remove(fileName);
		}

		public AdminMenu CreateAdminMenu(){
			return new AdminMenu();
		}

		public void AppendAdminMenu(AdminMenu menu){
			mAdminMenuManager.AppendMenu(menu);
		}

		public void AppendTable(string table){
			// The tables chunk is rebuilt at once with this single line, so a later call replaces
			// the table written by an earlier one.
			build("tables",new string[]{"$modversion['tables'][] = \""+table+"\";"});
		}

		private List<string> mBuf;
		private TemplateManager mTemplateManager;
		private AdminMenuManager mAdminMenuManager;
	}
}
