/*
 * Holds one admin menu entry and renders it as the lines of a PHP array literal.
 */
namespace cubson.XoopsVersion
{
	/// <summary>
	/// AdminMenu の概要の説明です。
	/// </summary>
	internal class AdminMenu 
	{
		internal int Id = 0;
		internal bool Absolute = false;
		internal string Title = "";
		internal string Link = "";
		internal string Keywords = "";
		internal bool Show=true;

		internal AdminMenu()
		{
		}

		internal string[] getCodes()
		{
			// Title, Link and Keywords are inserted verbatim, so they must already be PHP
			// expressions such as quoted strings or constant names. Id is not written.
			string[] codes = { 
								 "    array(",
								 "        'title'    => " + Title + ",",
								 "        'link'     => " + Link + ",",
								 "        'keywords' => " + Keywords + ",",
								 "        'show'     => " + ( Show ? "true" : "false") + ",",
								 "        'absolute' => " + ( Absolute ? "true" : "false"),
								 "    ),"
							 };

			return codes;
		}
	}
}
