/*
 * Maps a command word to a class in the configured namespace and creates that class by reflection.
 * It returns null when the word is unusable or no such type is found.
 */
using System;

namespace ZendeNo.ExtoolsD.CUIFramework
{
	public class GenericCommandFactory : ICommandFactory
	{
		private string mNamespace = "";

		public GenericCommandFactory(string namespaceName)
		{
			mNamespace = namespaceName;
		}

		public ICommand CreateInstance(string command_name)
		{
			// Check Command Name
			if(command_name.Contains("."))
			{
				return null;
			}
			// Hyphens are stripped, so "-x" looks up the same class as "x", and "--" becomes
			// empty.
			command_name = command_name.Replace("-", "");
			if(command_name.Length == 0)
			{
				return null;
			}

			string classname = mNamespace + "." + XoopsUtils.Ucfirst(command_name);
			Console.WriteLine(classname);

			Type t = null;

			try
			{
				t = Type.GetType(classname);
			}
			catch(TypeLoadException)
			{
				return null;
			}
			
			if(t == null)
			{
				Console.WriteLine("HOGE");
				return null;
			}

			return (ICommand)Activator.CreateInstance(t);
		}
	}
}
