using System;

namespace NetTools
{
	/// <summary>
	/// Unit codes of monitored values, numbered like the program's unit kinds (Word 3, Short 4,
	/// DWord 5, Int 6); WORD, UWORD and UINT16 are one code.
	/// </summary>
	public enum UnitTypes
	{
		WORD = 3,
		UWORD = 3,
		UINT16 = 3,
		INT16 = 4,
		DWORD = 5,
		INT32 = 6
	}
}
