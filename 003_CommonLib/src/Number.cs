/*
 * Checks whether strings contain only digit characters and converts them to int or double,
 * returning 0 instead of throwing when the text is rejected or parsing fails.
 */
using System;

namespace CommonLib
{
	/// <summary>
	/// 描述：字符工具类
	/// </summary>
	public class Number
	{
		/// <summary>
		/// 判断是不是数字
		/// </summary>
		/// <param name="strData"></param>
		/// <param name="bFloat">是否采取浮点数判断,'.'也会被认为是数</param>
		/// <returns></returns>
		public static bool IsNumber(string strData, bool bFloat = false)
		{
			if (string.IsNullOrEmpty(strData))
				return false;
			strData = strData.Trim();
			char[] chars = strData.ToCharArray();
			for (int i = 0; i < chars.Length; ++i)
			{
				if ((chars[i] >= '0') && (chars[i] <= '9'))
					continue;
				// Because '-' is accepted at any position, inputs such as 1-2 pass this check;
				// int.Parse then throws and the converters return 0.
				if (chars[i] == '-')
					continue;//-只能作用在第一个字符前面，不作特殊处理了
				// Without bFloat, any other character fails at once; with it only '.' is added, so
				// 1.2.3 also passes here.
				if (!bFloat)
					return false;
				if (chars[i] == '.')
					continue;
				return false;
			}
			return true;
		}
		/// <summary>
		/// 描述:字符串转成int
		/// </summary>
		/// <param name="strData"></param>
		/// <returns></returns>
		public static int StringToInt(string strData)
		{
			try
			{
				// A null strData throws here and is caught, giving 0.
				strData = strData.Trim();
				if (!Number.IsNumber(strData, false))
					return 0;
				return int.Parse(strData);
			}
			catch (System.Exception)
			{
				return 0;
			}
		}
		/// <summary>
		/// 字符串转成double
		/// </summary>
		/// <param name="strData"></param>
		/// <returns></returns>
		public static double StringToDouble(string strData)
		{
			try
			{
				if (!Number.IsNumber(strData, true))
					return 0;
				// InvariantCulture makes '.' the decimal separator whatever the system locale is,
				// matching the only separator IsNumber accepts.
				return double.Parse(strData, System.Globalization.CultureInfo.InvariantCulture);
			}
			catch (System.Exception)
			{
				return 0;
			}
		}
	}
}
