using System;

namespace NetTools
{
	/// <summary>
	/// Floating-point values to bytes, low byte first (IEEE 754 bits).
	/// </summary>
	public class FloatingTool
	{
		/// <summary>
		/// Writes the 4 bytes of fData into pData[0..3].
		/// </summary>
		public static void FloatDataToByte(ref byte[] pData, float fData)
		{
			uint nBits = BitConverter.ToUInt32(BitConverter.GetBytes(fData), 0);
			for (int i = 0; i < 4; i++)
				pData[i] = (byte)((nBits >> (i * 8)) & 0xFF);
		}

		/// <summary>
		/// Writes the 8 bytes of dData into pData[0..7].
		/// </summary>
		public static void DoubleDataToByte(ref byte[] pData, double dData)
		{
			ulong nBits = (ulong)BitConverter.DoubleToInt64Bits(dData);
			for (int i = 0; i < 8; i++)
				pData[i] = (byte)((nBits >> (i * 8)) & 0xFF);
		}
	}
}
