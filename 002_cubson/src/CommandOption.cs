/*
 * Immutable name/value pair set only in the constructor; Name and Value return the same fields as
 * getName and getValue.
 */
namespace cubson
{
	public class CommandOption
	{
		private string mName;
		private string mValue;

		public string Name
		{
			get { return getName(); }
		}

		public string Value
		{
			get{ return getValue(); }
		}

		public CommandOption(string name, string value)
		{
			mName = name;
			mValue = value;
		}

		public string getName()
		{
			return mName;
		}

		public string getValue()
		{
			return mValue;
		}
	}
}
