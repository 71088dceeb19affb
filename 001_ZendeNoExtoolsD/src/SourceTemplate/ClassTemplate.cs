/*
 * Builds the source of a PHP class as lines: a doc comment with the class name, the declaration
 * with an optional abstract modifier and base class, then every property followed by every method,
 * each indented four spaces. Render asks each child template to render with the same filter and
 * collects its lines. GetResult returns the lines from the last Render. Required files are
 * collected in Header for callers to read, and Render itself does not emit them.
 */
using System;
using System.Collections.Generic;

namespace ZendeNo.ExtoolsD.SourceTemplate{
	public class ClassTemplate: ITemplateRenderable{
		public string ClassName;
		public string BaseClassName;
		public string Namespace;

		private List<AbstractPropertyTemplate> mPropertyList;
		private List<ITemplateRenderable> mChildTemplateList;
		private List<ITemplateRenderable> mHeader;

		private bool mHasRendered;
		private string[] mRenderedBuffer;
		private bool mIsAbstract;

		public ITemplateRenderable[] Header{
			get{ return mHeader.ToArray(); }
		}

		////////////////
		public ClassTemplate(string className){
			this.ClassName = className;
			this.BaseClassName = null;
			this.mPropertyList = new List<AbstractPropertyTemplate>();
			this.mChildTemplateList = new List<ITemplateRenderable>();
			this.mHeader = new List<ITemplateRenderable>();
		}

		public ClassTemplate(string className, string baseClassName){
			this.ClassName = className;
			this.BaseClassName = baseClassName;
			this.mPropertyList = new List<AbstractPropertyTemplate>();
			this.mChildTemplateList = new List<ITemplateRenderable>();
			this.mHeader = new List<ITemplateRenderable>();
		}

		/// <summary>
		/// Only the constructors that take a bool can mark the class abstract.
		/// </summary>
		public ClassTemplate(bool isAbstract, string className){
			this.ClassName = className;
			this.BaseClassName = null;
			this.mPropertyList = new List<AbstractPropertyTemplate>();
			this.mChildTemplateList = new List<ITemplateRenderable>();
			this.mIsAbstract = isAbstract;
			this.mHeader = new List<ITemplateRenderable>();
		}

		public ClassTemplate(bool isAbstract, string className, string baseClassName){
			this.ClassName = className;
			this.BaseClassName = baseClassName;
			this.mPropertyList = new List<AbstractPropertyTemplate>();
			this.mChildTemplateList = new List<ITemplateRenderable>();
			this.mIsAbstract = isAbstract;
			this.mHeader = new List<ITemplateRenderable>();
		}

		//require_once
		public void AddRequireFile(string filepath){
			RequireOnceTemplate rot = new RequireOnceTemplate(filepath);
			mHeader.Add(rot);
		}
		public void AddRequireFile(string constpath, string file){
			RequireOnceTemplate rot = new RequireOnceTemplate(constpath, file);
			mHeader.Add(rot);
		}

		/// <summary>
		/// Namespace "my_news" and ClassName "Article" give "MyNews_Article".
		/// </summary>
		public string GetClassName(){
			if(Namespace != null){
				return XoopsUtils.Ucfirst(Namespace) + "_" + ClassName;
			}
			return ClassName;
		}

		public void AddProperty(string name, string value){
			PropertyTemplate pt = new PropertyTemplate(name, value);
			mPropertyList.Add(pt);
		}

		public void AddProperty(AbstractPropertyTemplate property){
			mPropertyList.Add(property);
		}

		public void AddMethod(MethodTemplate instance){
			mChildTemplateList.Add(instance);
		}

		public MethodTemplate CreateMethod(bool isRef, string name, string signature){
			MethodTemplate mt = new MethodTemplate(isRef, name, signature);
			AddMethod(mt);
			return mt;
		}

		public void Render(){
			Render(null);
		}

		/// <summary>
		/// Rebuilds the buffer on every call. Array and hashmap properties keep their first
		/// rendering, so a later filter does not reach them.
		/// </summary>
		public void Render(TemplateRenderFilter filter){
			List<string> buf = new List<string>();

			string classPhp = "";

			//コメント
			buf.Add("/**");
			buf.Add(" * " + GetClassName());
			buf.Add("**/");

			if(mIsAbstract){
				classPhp = "abstract ";
			}

			classPhp += "class " + GetClassName();
			if(BaseClassName != null){
				classPhp += " extends " + BaseClassName;
			}
			buf.Add(classPhp);
			buf.Add("{");

			foreach(AbstractPropertyTemplate apt in mPropertyList){
				apt.Render(filter);
				foreach(string str in apt.GetResult()){
					buf.Add("    " + str);
				}
				// A blank line follows every property, but between methods only, not after the
				// last one.
				buf.Add("");
			}
			
			for(int i=0; i < mChildTemplateList.Count; i++){
				mChildTemplateList[i].Render(filter);
				foreach(string str in mChildTemplateList[i].GetResult()){
					buf.Add("    " + str);
				}
				if(i+1 != mChildTemplateList.Count){
					buf.Add("");
				}
			}
			
			buf.Add("}");

			mHasRendered = true;
			mRenderedBuffer = buf.ToArray();
		}

		/// <summary>
		/// Returns an empty array until Render has run.
		/// </summary>
		public string[] GetResult(){
			if(mHasRendered)
				return mRenderedBuffer;
			return new string[0];
		}
	}
}
