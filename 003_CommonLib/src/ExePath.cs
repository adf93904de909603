/*
 * Returns the program's base directory or its parent directory.
 */
using System;

namespace CommonLib
{
	/// <summary>
	/// 描述:获取exe路径
	/// </summary>
	public class ExePath
	{
		/// <summary>
		/// 获得exe所在的目录
		/// </summary>
		/// <returns></returns>
		public static string GetExePath()
		{
            return AppDomain.CurrentDomain.BaseDirectory;
		}
		/// <summary>
		/// 获得程序所在的Work目录
		/// </summary>
		/// <returns>程序所在的Work目录</returns>
		public static string GetAppPath()
		{
            string strPath = GetExePath();
            // Starting the search at Length - 2 skips the trailing backslash, so C:\App\Bin\ gives
            // nIndex 6 and the result C:\App\.
            int nIndex = strPath.LastIndexOf('\\', strPath.Length - 2);
            if (nIndex < 0)
                return strPath;
            strPath = strPath.Substring(0, nIndex + 1);
            return strPath;
        }
	}
}
