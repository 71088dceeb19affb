/*
 * Logger modes; DEFAULT is first, so an unset mode reads as DEFAULT.
 */
namespace ZendeNo.ExtoolsD
{
	public enum LoggerMode
	{
		DEFAULT,
		INVISIBLE_ERROR
	}
}
