/*
 * Base for commands that report a name and version, with argument bounds that default to zero. By
 * default getHelp returns one line such as "gen 1.0", and run on a string splits it on spaces
 * first.
 */
using System;

namespace ZendeNo.ExtoolsD.Utils
{
	public abstract class CUICommand
	{
		public CUICommand()
		{
		}

		/**
		 * コマンド名を返します
		 * @return string
		 */
		public abstract string getName();

		/**
		 * 版情報を返します
		 *
		 * @return string
		 */
		public abstract string getVersion();

		protected virtual int getMinimumArgCount()
		{
			return 0;
		}

		protected virtual int getMaximumArgCount()
		{
			return 0;
		}

		protected virtual string[] getOptionFlag()
		{
			return null;
		}

		/**
		 * @return   string[]
		 */
		public virtual string[] getHelp()
		{
			string[] help = {this.getName() + " " + this.getVersion()};
			return help;
		}

		public virtual int main(string[] args)
		{
			return 0;
		}

		protected abstract int execute(string[] args);

		/**
		 * @return  bool
		 */
		public bool run(string args)
		{
			return run(args.Split(' '));
		}

		/**
		 * @return  bool
		 */
		public bool run(string[] args)
		{
			return true;
		}
	}
}
