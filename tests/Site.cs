using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CubsonTests
{
	/// <summary>
	/// A temporary site: a root folder with mainfile.php naming a trust folder and the prefix
	/// "xoops", pointed at by XOOPS_ROOT_PATH. Commands run through MyCUI as Program joins it.
	/// </summary>
	public class Site : IDisposable
	{
		public readonly string Root;
		public readonly string Trust;

		public Site(string module = "mymod", bool makeTrust = true)
		{
			string dir = Path.Combine(Path.GetTempPath(), "cubson-" + Guid.NewGuid().ToString("N"));
			Root = dir + "/html";
			Trust = dir + "/trust";
			Directory.CreateDirectory(Root);
			if(makeTrust)
			{
				Directory.CreateDirectory(Trust);
			}
			File.WriteAllText(Root + "/mainfile.php", "<?php\ndefine('XOOPS_TRUST_PATH', '" + Trust + "');\ndefine('XOOPS_DB_PREFIX', 'xoops');\n");
			Environment.SetEnvironmentVariable("XOOPS_ROOT_PATH", Root);
			Environment.SetEnvironmentVariable("MODULE_NAME", module);
		}

		/// <summary>
		/// A site where makeproject made the module mymod.
		/// </summary>
		public static Site WithProject()
		{
			Site site = new Site();
			site.Run("makeproject mymod");
			return site;
		}

		/// <summary>
		/// Runs one command line and returns what it printed; ok is the shell's result.
		/// </summary>
		public string Run(string line, out bool ok)
		{
			TextWriter old = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try
			{
				ok = new cubson.MyCUI().Run(line);
			}
			finally
			{
				Console.SetOut(old);
			}
			return output.ToString();
		}

		public string Run(string line)
		{
			bool ok;
			string output = Run(line, out ok);
			Assert.True(ok, line + " failed:\n" + output);
			return output;
		}

		public string TrustFile(string path)
		{
			return File.ReadAllText(Trust + "/modules/mymod/" + path);
		}

		public void Dispose()
		{
			Directory.Delete(Path.GetDirectoryName(Root), true);
		}
	}
}
