namespace CommonLib
{
	/// <summary>
	/// 描述:RGB颜色
	/// </summary>
	public class Rgb
	{
		/// <summary>
		/// 设置RGB颜色
		/// </summary>
		/// <param name="nRValue"></param>
		/// <param name="nGValue"></param>
		/// <param name="nBValue"></param>
		/// <returns></returns>
		public static int RGB(int nRValue, int nGValue, int nBValue)
		{
			// Red goes in the lowest byte: RGB(0x12, 0x34, 0x56) = 0x563412. Inputs are not
			// masked, so a value above 255 spills into the next channel.
			return (nBValue << 16 | nGValue << 8 | nRValue);
		}
		/// <summary>
		/// 分解RGB值
		/// </summary>
		/// <param name="lColor"></param>
		/// <returns></returns>
		public static int GetRValue(int lColor)
		{
			return lColor & 0xff;
		}
		/// <summary>
		/// 分解RGB值
		/// </summary>
		/// <param name="lColor"></param>
		/// <returns></returns>
		public static int GetGValue(int lColor)
		{
			return (lColor >> 8) & 0xff;
		}
		/// <summary>
		/// 分解RGB值
		/// </summary>
		/// <param name="lColor"></param>
		/// <returns></returns>
		public static int GetBValue(int lColor)
		{
			// The mask keeps the result in 0-255 even when the shift carries the sign bit.
			return (lColor >> 16) & 0xff;
		}
	}
}
