/*
 * Holds one template entry of the module version file: its file name, id and description, settable
 * only within the assembly; an empty description means there is none.
 */
namespace cubson.XoopsVersion
{
	class TemplateFile
	{
		int mId;
		string mName;
		string mDesc = "";

		internal TemplateFile ()
		{
		}

		public int Id
		{
			get
			{
				return mId;
			}

			internal set
			{
				mId = value;
			}
		}

		public string Name
		{
			get
			{
				return mName;
			}

			internal set
			{
				mName = value;
			}
		}

		public string Description
		{
			get
			{
				return mDesc;
			}

			internal set
			{
				mDesc = value;
			}
		}
	}
}
