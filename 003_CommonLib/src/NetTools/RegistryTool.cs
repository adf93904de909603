using System;
using System.Globalization;
using Microsoft.Win32;

namespace NetTools
{
	/// <summary>
	/// Settings kept in the current user's registry under Software\strApp\strSection, one value a
	/// key, all stored as invariant-culture text. A missing or unreadable value gives the default.
	/// </summary>
	public class RegistryTool
	{
		private static string Load(string strApp, string strSection, string strKey)
		{
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\" + strApp + "\\" + strSection))
			{
				if (key == null) return null;
				object value = key.GetValue(strKey);
				return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
			}
		}

		public static string LoadConfig(string strApp, string strSection, string strKey, string strDefault)
		{
			try
			{
				return Load(strApp, strSection, strKey) ?? strDefault;
			}
			catch (Exception)
			{
				return strDefault;
			}
		}
		/// <summary>
		/// Also reads a value saved as a double, without its fraction.
		/// </summary>
		public static int LoadConfig(string strApp, string strSection, string strKey, int nDefault)
		{
			double dValue;
			if (!double.TryParse(LoadConfig(strApp, strSection, strKey, null), NumberStyles.Float, CultureInfo.InvariantCulture, out dValue))
				return nDefault;
			return (int)dValue;
		}
		/// <summary>
		/// Reads "True"/"False" as saved.
		/// </summary>
		public static bool LoadConfig(string strApp, string strSection, string strKey, bool bDefault)
		{
			bool bValue;
			return bool.TryParse(LoadConfig(strApp, strSection, strKey, null), out bValue) ? bValue : bDefault;
		}

		/// <summary>
		/// Stores an int, string, bool or double as text; null is stored as "".
		/// </summary>
		public static void SaveConfig(string strApp, string strSection, string strKey, object value)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\" + strApp + "\\" + strSection))
			{
				key.SetValue(strKey, Convert.ToString(value, CultureInfo.InvariantCulture));
			}
		}
	}
}
