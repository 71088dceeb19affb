/*
 * Token kinds; DEFAULT is first, so an unset TYPE reads as DEFAULT.
 */
namespace ZendeNo.ExtoolsD.Lexcal
{
	enum TYPE
	{
		DEFAULT,
		
		NAME,
		EQUALS,
		OPEN_PARENTHESIS,
		CLOSE_OPEN_PARENTHESIS,
		MINUS,
		SEMICOLON,
	}
}
