using System;
using System.Text;

namespace CommonLib
{
	/// <summary>
	/// Values to and from byte arrays. With bLittleEndian the low byte comes first; the
	/// GetUshort/GetUint/GetFloat readers also take the low byte first. Text uses Encoding.Default,
	/// like the program's files.
	/// </summary>
	public class BytesData
	{
		public static byte[] Get(ushort nData, bool bLittleEndian)
		{
			return Order(BitConverter.GetBytes(nData), bLittleEndian);
		}
		public static byte[] Get(short nData, bool bLittleEndian)
		{
			return Order(BitConverter.GetBytes(nData), bLittleEndian);
		}
		public static byte[] Get(int nData, bool bLittleEndian)
		{
			return Order(BitConverter.GetBytes(nData), bLittleEndian);
		}
		public static byte[] Get(uint nData, bool bLittleEndian)
		{
			return Order(BitConverter.GetBytes(nData), bLittleEndian);
		}
		public static byte[] Get(float fData, bool bLittleEndian)
		{
			return Order(BitConverter.GetBytes(fData), bLittleEndian);
		}
		private static byte[] Order(byte[] data, bool bLittleEndian)
		{
			if (BitConverter.IsLittleEndian != bLittleEndian) Array.Reverse(data);
			return data;
		}

		/// <summary>
		/// A field of exactly nSize bytes: the text, cut at nSize bytes, then zeros. Null gives an
		/// empty field.
		/// </summary>
		public static byte[] Get(string strData, int nSize)
		{
			byte[] data = new byte[nSize];
			byte[] text = Encoding.Default.GetBytes(strData ?? "");
			Array.Copy(text, data, Math.Min(text.Length, nSize));
			return data;
		}

		/// <summary>
		/// Copies nCount bytes of src (all of it when nCount is 0 or more than src holds) into dest
		/// at nPos and moves nPos past them.
		/// </summary>
		public static void SetData(byte[] dest, byte[] src, ref int nPos, int nCount = 0)
		{
			if (nCount <= 0 || nCount > src.Length) nCount = src.Length;
			Array.Copy(src, 0, dest, nPos, nCount);
			nPos += nCount;
		}

		public static byte[] GetData(byte[] data, int nIndex, int nCount)
		{
			byte[] result = new byte[nCount];
			Array.Copy(data, nIndex, result, 0, nCount);
			return result;
		}

		/// <summary>
		/// The text before the first 0 byte (all of data when there is none).
		/// </summary>
		public static string GetString(byte[] data)
		{
			int nLength = Array.IndexOf(data, (byte)0);
			if (nLength < 0) nLength = data.Length;
			return Encoding.Default.GetString(data, 0, nLength);
		}

		/// <summary>
		/// Low byte first. Returns 0 when data ends before nPos + 2.
		/// </summary>
		public static ushort GetUshort(byte[] data, int nPos)
		{
			if (data.Length < nPos + 2) return 0;
			return (ushort)(data[nPos] | (data[nPos + 1] << 8));
		}
		/// <summary>
		/// Low byte first. Returns 0 when data ends before nPos + 4.
		/// </summary>
		public static uint GetUint(byte[] data, int nPos)
		{
			if (data.Length < nPos + 4) return 0;
			return (uint)(data[nPos] | (data[nPos + 1] << 8) | (data[nPos + 2] << 16) | (data[nPos + 3] << 24));
		}
		/// <summary>
		/// The IEEE 754 single in the 4 bytes at nPos, low byte first; 0 when data is too short.
		/// </summary>
		public static float GetFloat(byte[] data, int nPos)
		{
			return BitConverter.ToSingle(BitConverter.GetBytes(GetUint(data, nPos)), 0);
		}
	}
}
