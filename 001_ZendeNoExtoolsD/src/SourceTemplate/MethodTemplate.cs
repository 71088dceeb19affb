/*
 * Builds the text of one function from blocks of code. Render writes a doc header and the
 * signature line, then each block inside braces, indented four spaces, with a blank line between
 * blocks. AppendCode adds to a current block and opens one when needed. AddBlock and CreateBlock
 * append a block and clear the current one, so later AppendCode lines land in a new block after
 * it. GetResult is empty until Render has run.
 */
using System;
using System.Collections.Generic;

namespace ZendeNo.ExtoolsD.SourceTemplate
{
	/**
	 * ソースのメソッド書き出しクラス
	 */
	public class MethodTemplate : ITemplateRenderable
	{
		private List<BlockTemplate> mBlockList;

		protected AccessLevel mAccessLevel;
		public string ReturnType;
		public bool IsReturnRef;
		public string Name;
		public string Signature;
		public ParamType[] Params;

		private BlockTemplate mCurrentBlock;
		private bool mHasRendered;
		private string[] mRenderedBuffer;

		/**	
		 * Method コンストラクタ
		 */
		public  MethodTemplate(AccessLevel access, bool isRef, string name, string signature)
		{
			mAccessLevel = access;
			IsReturnRef = isRef;
			Name = name;	
			Signature = signature;
			mBlockList = new List<BlockTemplate>();
		}

		public  MethodTemplate(bool isRef, string name, string signature)
			: this(AccessLevel.PUBLIC, isRef, name, signature)
		{
		}

		/// <summary>
		/// Registers this method with the class before its fields are set.
		/// </summary>
		public  MethodTemplate(ClassTemplate t_class, AccessLevel access, bool isRef, string name, string signature)
		{
			t_class.AddMethod(this);
			mAccessLevel = access;
			IsReturnRef = isRef;
			Name = name;	
			Signature = signature;
			mBlockList = new List<BlockTemplate>();
		}

		public MethodTemplate(ClassTemplate t_class, bool isRef, string name, string signature)
			: this(t_class, AccessLevel.PUBLIC, isRef, name, signature)
		{
		}

		public MethodTemplate(AccessLevel access, bool isRef, string name, ParamType[] sig, string retType)
		{
			mAccessLevel = access;
			IsReturnRef = isRef;
			Name = name;
			Params = sig;
			for(int i=0; i<sig.Length; i++)
			{
				if(i != 0)
				{
					Signature += ",";
				}
				Signature += (sig[i].type != "void" ? "/*** " + sig[i].type + " ***/ " : "") + sig[i].name 
					+ (sig[i].defaultValue != null ? " = " + sig[i].defaultValue : "");
			}
			ReturnType = retType;
			mBlockList = new List<BlockTemplate>();
		}

		public MethodTemplate(ClassTemplate t_class, AccessLevel access, bool isRef, string name, ParamType[] sig, string retType)
			: this(access, isRef, name, sig, retType)
		{
			t_class.AddMethod(this);
			// コンストラクタの場合
			if(t_class.GetClassName() == name)
			{
				// A method named after its class is written out as the constructor "__construct".
				Name = "__construct";
			}
		}


		#region public function

		/**	
		 * BlockTemplateの追加
		 *
		 * @param block BlockTemplate
		 * @return void
		 */
		public void AddBlock(BlockTemplate block)
		{
			mBlockList.Add(block);
			mCurrentBlock = null;
		}

		/*
		 * Append Source Code
		 * AbstractMethod Method内に記述を追加する
		 * @brief Method内に記述を追加する
		 * @param line 追加する記述
		 * @return void
		 */
		public void AppendCode(string line)
		{
			if(mCurrentBlock == null)
			{
				mCurrentBlock = new BlockTemplate();
				mBlockList.Add(mCurrentBlock);
			}
			mCurrentBlock.AddCode(line);
		}

		public void AppendBreak()
		{
			// A break before any code does nothing, so no empty leading block is created; after
			// code, the next AppendCode starts a new block.
			if(mCurrentBlock != null)
			{
				mCurrentBlock = new BlockTemplate();
				mBlockList.Add(mCurrentBlock);
			}
		}

		/*
		 * 新規BlockTemplateの作成
		 * @return BlockTemplate
		 */
		public BlockTemplate CreateBlock()
		{
			BlockTemplate buf = new BlockTemplate();
			this.AddBlock(buf);
			return buf;
		}

		/*
		 * 記述をレンダリングする
		 * @param filter TemplateRenderFilter
		 * @return void
		 */
		public void Render(TemplateRenderFilter filter)
		{
			List<string> buffer = new List<string>();

			// For a by-reference return, the name is prefixed with "&" in both the header and the
			// signature.
			string name = IsReturnRef ? "&" + Name : Name;

			// DOC
			buffer.Add("/**");
			buffer.Add(" * " + name);
			buffer.Add(" * ");
			// Methods built from a signature string have null Params and ReturnType, so their
			// header has no @param or @return lines.
			if(Params != null)
			{
				for(int i=0; i<Params.Length; i++)
				{
					buffer.Add(String.Format(" * @param   {0}{1}", Params[i].type, 
							Params[i].name != null ? "  " + Params[i].name : ""));
				}
				buffer.Add(" * ");
			}
			if(ReturnType != null)
			{
				buffer.Add(" * @return  " + ReturnType);
			}
			buffer.Add("**/");
		
			// Signature
			buffer.Add(SourceTemplateUtils.AccessLevelToString(mAccessLevel) + " function " + name 
				+ "(" + Signature + ")");
		
			// Code
			buffer.Add("{");
			// Set after the first block, so blank lines go only between blocks.
			bool after_first = false;
			foreach(BlockTemplate block in mBlockList)
			{
				if(after_first)
				{
					buffer.Add("");
				}
				// Blocks are re-rendered on every call, so Render can be repeated with another
				// filter.
				block.Render(filter);
				foreach(string line in block.GetResult())
				{
					buffer.Add("    " + line);
				}
				after_first = true;
			}
			buffer.Add("}");

			mHasRendered = true;
			mRenderedBuffer = buffer.ToArray();
		}

		/*
		 * オーバーロード
		 * @return void
		 */
		public void Render()
		{
			Render(null);
		}

		public string[] GetResult()
		{
			if(mHasRendered)
			{
				return mRenderedBuffer;
			}
			return new string[0]; 
		}

		#endregion public function
	}
}
