using System;
using System.Globalization;

namespace NetTools
{
	/// <summary>
	/// Steps through the comma-separated fields of one line. Fields are trimmed; past the last
	/// field GetString gives "" and GetInt gives 0.
	/// </summary>
	public class CommaBlockString
	{
		private string strLine;
		private int nSubPos;

		public void Set(string strLine)
		{
			this.strLine = strLine;
			nSubPos = 0;
		}

		public string GetString()
		{
			if (string.IsNullOrEmpty(strLine)) return "";
			if (nSubPos > strLine.Length) return "";

			int next = strLine.IndexOf(',', nSubPos);
			if (next < 0) next = strLine.Length;
			string strReturn = strLine.Substring(nSubPos, next - nSubPos);
			nSubPos = next + 1;
			return strReturn.Trim();
		}

		/// <summary>
		/// The next field as a decimal number; 0 when it is not one.
		/// </summary>
		public int GetInt()
		{
			int nValue;
			int.TryParse(GetString(), out nValue);
			return nValue;
		}

		/// <summary>
		/// The next field as a hex byte ("1A"). Returns false, with nValue 0, when it is not one.
		/// </summary>
		public bool GetHexBYTE(ref byte nValue)
		{
			return byte.TryParse(GetString(), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out nValue);
		}
	}
}
