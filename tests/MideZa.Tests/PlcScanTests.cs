/*
 * Writes analog, digital and block values into PlcScan tables and reads them back through the
 * typed getters, showing how each stored value converts between types. The constructor runs
 * PlcScan.Init(4) before every test, since xUnit creates a new instance for each.
 */
using System;
using Galvefen.Scada;
using Xunit;

namespace MideZa.Tests
{
	// PlcScan over the native stand-in (stubs/Win32Common, built into libWin32Common.so).
	public class PlcScanTests
	{
		public PlcScanTests() { PlcScan.Init(4); }

		[Fact]
		public void AnalogAndDigitalWritesReadBackThroughTypedGets()
		{
			// 1234.5 written to table 1, address 10 reads back whole as double and float and
			// truncated to 1234 as word and dword.
			Assert.True(PlcScan.AnalogOutputToPlcScan("", 1, 0, 10, "", 0, 1234.5));
			Assert.True(PlcScan.GetDOUBLE(1, 10, out double d) && d == 1234.5);
			Assert.True(PlcScan.GetFLOAT(1, 10, out float f) && f == 1234.5f);
			Assert.True(PlcScan.GetWORD(1, 10, out ushort w) && w == 1234);
			Assert.True(PlcScan.GetDWORD(1, 10, out uint u) && u == 1234);
			// A digital 1 reads back as word 1, and writing 0 over it reads back as 0 through the
			// 64-bit getter.
			Assert.True(PlcScan.DigitalOutputToPlcScan("", 2, 0, 3, "", 0, 1));
			Assert.True(PlcScan.GetWORD(2, 3, out w) && w == 1);
			PlcScan.DigitalOutputToPlcScan("", 2, 0, 3, "", 0, 0);
			Assert.True(PlcScan.GetINT64(2, 3, out ulong l) && l == 0);
		}

		[Fact]
		public void BlockWritesReadBackPerType()
		{
			// Each block fills consecutive addresses one element apiece, so address 21 holds the
			// second word and 41 the second float.
			PlcScan.BlockOutputToPlcScan("", 0, 0, 20, "", 0, new ushort[] { 0x1234, 7 }, 2);
			PlcScan.BlockOutputToPlcScan("", 0, 0, 30, "", 0, new uint[] { 0xCAFEBABE }, 1);
			PlcScan.BlockOutputToPlcScan("", 0, 0, 40, "", 0, new float[] { 1.5f, -2.25f }, 2);
			PlcScan.BlockOutputToPlcScan("", 0, 0, 50, "", 0, new double[] { Math.PI }, 1);
			PlcScan.BlockOutputToPlcScan("", 0, 0, 60, "", 0, new ulong[] { 0x0102030405060708UL }, 1);
			PlcScan.BlockOutputToPlcScan("", 0, 0, 70, "", 0, new byte[] { 0x01, 0x02 }, 2);
			PlcScan.BlockOutputToPlcScan("", 0, 0, 5, "", 0, "héllo", 5);
			// A byte block shorter than its size is sent with the rest left zero.
			Assert.True(PlcScan.BlockOutputToPlcScan("", 0, 0, 80, "", 0, new byte[] { 0x03 }, 2));
			Assert.True(PlcScan.GetWORD(0, 20, out ushort w0) && w0 == 0x1234);
			Assert.True(PlcScan.GetWORD(0, 21, out ushort w1) && w1 == 7);
			Assert.True(PlcScan.GetDWORD(0, 30, out uint u) && u == 0xCAFEBABE);
			Assert.True(PlcScan.GetFLOAT(0, 41, out float f) && f == -2.25f);
			Assert.True(PlcScan.GetDOUBLE(0, 50, out double d) && d == Math.PI);
			Assert.True(PlcScan.GetINT64(0, 60, out ulong l) && l == 0x0102030405060708UL);
			// The bytes 01 02 pack into one word low byte first, giving 0x0201.
			Assert.True(PlcScan.GetWORD(0, 70, out ushort b) && b == 0x0201);
			Assert.True(PlcScan.GetWORD(0, 80, out b) && b == 0x0003);
			// The five-character string, including the accented letter, reads back unchanged from
			// address 5.
			Assert.True(PlcScan.GetSTRING(0, 5, out string s) && s == "héllo");
		}
	}
}
