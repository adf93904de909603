using System;

namespace NetTools
{
	/// <summary>
	/// Conversions of typed-in text that give 0 instead of throwing on bad or out-of-range text.
	/// </summary>
	public class ConvertTool
	{
		public static byte ToByte(string strData)
		{
			byte nValue;
			byte.TryParse(strData, out nValue);
			return nValue;
		}
		public static int ToInt32(string strData)
		{
			return CommonLib.Number.StringToInt(strData);
		}
		/// <summary>
		/// The value itself; callers split it into bytes, high byte first.
		/// </summary>
		public static int ToInt32(int nData)
		{
			return nData;
		}
	}
}
