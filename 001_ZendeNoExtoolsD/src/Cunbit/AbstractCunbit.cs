/*
 * Base class whose minimum and maximum parameter counts both default to zero.
 */
namespace ZendeNo.ExtoolsD.Cunbit
{
	public abstract class AbstractCunbit
	{
		public AbstractCunbit()
		{
		}

		protected virtual int getMinParams()
		{
			return 0;
		}

		protected virtual int getMaxParams()
		{
			return 0;
		}

	}
}
