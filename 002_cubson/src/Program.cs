/*
 * Prints help, then runs the setup check, then runs the given arguments, with a blank line between
 * each.
 */
using System;

using ZendeNo.ExtoolsD;

namespace cubson
{
	class Program{
		static void Main(string[] args)
		{
			MyCUI cui = new MyCUI();

			cui.Run("help");

			Console.Out.WriteLine();

			cui.Run("checksetup");

			Console.Out.WriteLine();

			cui.Run(args);
		}
	}
}
