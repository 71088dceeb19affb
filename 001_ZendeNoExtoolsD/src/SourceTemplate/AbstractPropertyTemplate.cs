using System;
using System.Collections.Generic;

namespace ZendeNo.ExtoolsD.SourceTemplate{
	public abstract class AbstractPropertyTemplate: ITemplateRenderable{
		public string Name;
		public AccessLevel mAccessLevel = AccessLevel.PUBLIC;
		public string mType;

		public abstract void Render();
		public abstract void Render(TemplateRenderFilter filter);
		public abstract string[] GetResult();
	}

	public class PropertyTemplate: AbstractPropertyTemplate{
		public string Value;
		
		/// <summary>
		/// This stays null until Render runs, because GetResult here does not render on its own.
		/// </summary>
		private string[] mBuf;

		public PropertyTemplate(string name, string value){
			Name = name;
			Value = value;
		}

		public PropertyTemplate(string name, string value, string type){
			Name = name;
			Value = value;
			mType = type;
		}

		public PropertyTemplate(string name, string value, string type, AccessLevel accessLv){
			Name = name;
			Value = value;
			mType = type;
			mAccessLevel = accessLv;
		}

		public override void Render(){
			Render(null);
		}

		public override void Render(TemplateRenderFilter filter){
			mBuf = new string[1];
			mBuf[0] = SourceTemplateUtils.AccessLevelToString(mAccessLevel) 
				+ " /*** " + mType + " ***/ $" + Name + " = " + Value + ";";
			
			if(filter != null){
				mBuf[0] = filter.Invoke(mBuf[0]);
			}
		}

		public override string[] GetResult(){
			return mBuf;
		}
	}

	public class ArrayListPropertyTemplate: AbstractPropertyTemplate{
		private List<string> mValues;
		private bool mHasRendered;
		private string[] mBuf;

		public ArrayListPropertyTemplate(string name, string type){
			Name = name;
			mValues = new List<string>();
			mType = type;
		}

		public ArrayListPropertyTemplate(string name, string type, AccessLevel accessLv){
			Name = name;
			mValues = new List<string>();
			mType = type;
			mAccessLevel = accessLv;
		}

		public void Add(string value){
			mValues.Add(value);
		}

		public override void Render(){
			Render(null);
		}

		/// <summary>
		/// After the first call, later calls do nothing, so values added or a different filter
		/// passed afterwards are ignored.
		/// </summary>
		public override void Render(TemplateRenderFilter filter){
			if(mHasRendered)
				return;

			mHasRendered = true;

			// One opening line, one line per value and a closing line. Values 'a' and 'b' give
			// "... = array(", "    'a',", "    'b'" and ");", with no comma after the last value.
			mBuf = new string[mValues.Count + 2];
			mBuf[0] = SourceTemplateUtils.AccessLevelToString(mAccessLevel) + " /*** " + mType + " ***/ $" + Name + " = array(";
			for(int i=0; i<mValues.Count; i++){
				mBuf[i+1] = "    " + mValues[i] + (i+1 == mValues.Count ? "" : ",");
			}
			mBuf[mValues.Count+1] = ");";

			if(filter != null){
				for(int i=0; i<mBuf.Length; i++){
					mBuf[i] = filter.Invoke(mBuf[i]);
				}
			}
		}

		public override string[] GetResult(){
			if(!mHasRendered){
				Render();
			}
			return mBuf;
		}
	}

	public class HashmapPropertyTemplate: AbstractPropertyTemplate{
		private System.Collections.Generic.Dictionary<string, string> mValues;
		private bool mHasRendered;
		private string[] mBuf;
		
		public HashmapPropertyTemplate(string name){
			Name = name;
			mValues = new System.Collections.Generic.Dictionary<string, string>();
		}

		public HashmapPropertyTemplate(string name, string type){
			Name = name;
			mValues = new System.Collections.Generic.Dictionary<string, string>();
			mType = type;
		}

		public HashmapPropertyTemplate(string name, string type, AccessLevel accessLv){
			Name = name;
			mValues = new System.Collections.Generic.Dictionary<string, string>();
			mType = type;
			mAccessLevel = accessLv;
		}

		public void Add(string key, string value){
			// Dictionary.Add throws if the key is already present.
			mValues.Add(key, value);
		}

		public override void Render(){
			Render(null);
		}

		public override void Render(TemplateRenderFilter filter){
			if(mHasRendered)
				return;

			mHasRendered = true;

			List<string> buf = new List<string>();

			buf.Add(SourceTemplateUtils.AccessLevelToString(mAccessLevel) 
				+ " /*** " + mType + " ***/ $" + Name + " = array(");

			int i = 0;
			// Entries follow the dictionary's enumeration order. The counter leaves the trailing
			// comma off the last entry only.
			foreach(string key in mValues.Keys){
				i++;
				if(i == mValues.Count){
					buf.Add(string.Format("    {0} => {1}", key, mValues[key]));
				}else{
					buf.Add(string.Format("    {0} => {1},", key, mValues[key]));
				}
			}

			buf.Add(");");

			if(filter != null){
				for(int j = 0; j < buf.Count; j++){
					buf[j] = filter.Invoke(buf[j]);
				}
			}

			mBuf = buf.ToArray();
		}

		public override string[] GetResult(){
			if(!mHasRendered){
				Render();
			}
			return mBuf;
		}
	}
}
