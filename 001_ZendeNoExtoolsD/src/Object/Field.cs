/*
 * A plain column description. The defaults mean untyped ("unknown"), optional, no default and
 * length 0.
 */
using System;

namespace ZendeNo.ExtoolsD.Object{
	public class Field{
		public string Name;
		public string Type;
		public string Default;
		public bool   Required;
		public uint   Length;
		
		public Field(){
			Name = "";
			Type = "unknown";
			Default = "";
			Required = false;
			Length = 0;
		}
	}
}
