/*
 * Snippet that takes an array expression and a method name and returns a PHP foreach calling that
 * method on each element by key. It returns null when getString returns null.
 */
namespace cubson.Snippet
{
	/// <summary>
	/// 指定配列の全要素に対して指定メソッドを実行するsnippetです
	/// </summary>
	public class ArrayWalkMethod : AbstractSnippet
	{
		#region Construct & Destruct

		public ArrayWalkMethod()
			: base()
		{ }

		#endregion

		protected override int getMinParams()
		{
			return 2;
		}

		protected override int getMaxParams()
		{
			return 2;
		}

		protected override string [] execute()
		{
			string name = getString(mParams [1]);
			if(name != null)
			{
				return new string [] {
					"foreach (array_keys("+mParams[0]+") as $key) {",
					"\t"+mParams [0]+"[$key]->"+name+"();",
					"}"
				};
			}
			return null;
		}
	}

}
