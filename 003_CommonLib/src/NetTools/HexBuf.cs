using System;
using System.Globalization;

namespace NetTools
{
	public class HexBuf
	{
		/// <summary>
		/// The byte written by the two hex characters at nPos, e.g. "1aFF" at 2 gives 0xFF. Text
		/// that is not hex gives 0.
		/// </summary>
		public static byte ToByte(string strData, int nPos)
		{
			byte nValue;
			byte.TryParse(strData.Substring(nPos, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out nValue);
			return nValue;
		}
	}
}
