using System;

namespace CommonLib
{
	/// <summary>
	/// 描述:内存操作
	/// </summary>
	public class ByteData
	{
		/// <summary>
		/// 复制内容
		/// </summary>
		/// <param name="dest">目标</param>
		/// <param name="src">源数据</param>
		/// <param name="nCount">长度</param>
		public static void Copy(Byte[] dest, Byte[] src, int nCount)
		{
			// Count is clamped to both array lengths, so a count that is too large copies only
			// what fits and a negative count copies nothing. Example: dest 4, src 10, nCount 8
			// copies 4 items.
			nCount = Math.Min(dest.Length, nCount);
			nCount = Math.Min(src.Length, nCount);
			for (int i = 0; i < nCount; ++i)
			{
				dest[i] = src[i];
			}
		}
		/// <summary>
		/// 复制内容
		/// </summary>
		/// <param name="dest">目标</param>
		/// <param name="src">源数据</param>
		/// <param name="nCount">长度</param>
		public static void Copy(int[] dest, int[] src, int nCount)
		{
			nCount = Math.Min(dest.Length, nCount);
			nCount = Math.Min(src.Length, nCount);
			for (int i = 0; i < nCount; ++i)
			{
				dest[i] = src[i];
			}
		}
		/// <summary>
		/// 设置内存值
		/// </summary>
		/// <param name="dest">目标</param>
		/// <param name="nValue">值</param>
		/// <param name="nCount">长度</param>
		public static void Set(Byte[] dest, Byte nValue, int nCount)
		{
			// Clamped to the destination length; a zero or negative count leaves dest unchanged.
			nCount = Math.Min(dest.Length, nCount);
			for (int i = 0; i < nCount; ++i)
			{
				dest[i] = nValue;
			}
		}
		/// <summary>
		/// 设置内存值
		/// </summary>
		/// <param name="dest">目标</param>
		/// <param name="nValue">值</param>
		/// <param name="nCount">长度</param>
		public static void Set(int[] dest, int nValue, int nCount)
		{
			nCount = Math.Min(dest.Length, nCount);
			for (int i = 0; i < nCount; ++i)
			{
				dest[i] = nValue;
			}
		}
	}
}
