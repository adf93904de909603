/*
 * Wraps a native library that reads values from scanned PLC ports and queues writes to them. Each
 * typed getter passes a port and address to its matching native export, and turns any thrown
 * exception into a false result with a zero or empty value. The three output methods each build a
 * packed exchange record with a command code: 0 for a digital flag, 1 for an analog value, 2 for a
 * byte block. They hand that record to AddWriteList. The static VIP scan settings are copied into
 * the next queued record when their flag is 1, then cleared.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace Galvefen.Scada
{
	public class PlcScan
{
	/// <summary>
	/// Sequential layout with Pack=1 puts the fields in declared order with no padding, so the
	/// native side reads this record byte for byte; reordering, retyping or resizing any field
	/// changes the layout it sees.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Ansi, Pack=1)]
	public class SCAN_WRITE_EXCHANGE_ITEM
	{
		public sbyte command;

		/// <summary>
		/// With the Ansi charset, ByValTStr marshals the string into a fixed inline buffer of 40
		/// characters rather than as a pointer.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=40)]
		public string tag;

		public short port;

		public short station;

		public uint address;

		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=40)]
		public string sExtraAddr;

		public ushort wExtraAddr;

		/// <summary>
		/// Holds the flag for command 0, the analog value for command 1, and the converted byte
		/// count for command 2.
		/// </summary>
		public double val;

		/// <summary>
		/// A fixed inline block of 512 bytes; only BlockOutputToPlcScan fills it.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=512)]
		public byte[] array;

		/// <summary>
		/// Type code set by ConvertObjectToByteArray, which tells the receiver how the bytes in
		/// array were packed.
		/// </summary>
		public byte array_type;

		public sbyte bVipScanFlag;

		public ushort wVipScanMemoryPort;

		public sbyte cVipScanMemoryType;

		public int nVipScanMemoryPos;
	}

	/// <summary>
	/// The VIP scan settings are shared by all three output methods, and a call takes them only
	/// while bVipScanFlag is 1.
	/// </summary>
	private static ushort wVipScanMemoryPort;

	private static sbyte cVipScanMemoryType;

	private static int nVipScanMemoryPos;

	private static sbyte bVipScanFlag;

	public static int nMaxPorts = 256;

	[DllImport("Win32Common.DLL", CallingConvention=CallingConvention.StdCall)]
	public static extern void Init(int ports);

	[DllImport("Win32Common.DLL", CallingConvention=CallingConvention.StdCall)]
	public static extern void UnInit();

	[DllImport("Win32Common.DLL", EntryPoint="GetWORD", CallingConvention=CallingConvention.StdCall)]
	private static extern bool DllGetWORD(int port, int address, out ushort val);

	[DllImport("Win32Common.DLL", EntryPoint="GetDWORD", CallingConvention=CallingConvention.StdCall)]
	private static extern bool DllGetDWORD(int port, int address, out uint val);

	[DllImport("Win32Common.DLL", EntryPoint="GetFLOAT", CallingConvention=CallingConvention.StdCall)]
	private static extern bool DllGetFLOAT(int port, int address, out float val);

	[DllImport("Win32Common.DLL", EntryPoint="GetSTRING", CallingConvention=CallingConvention.StdCall)]
	private static extern bool DllGetSTRING(int port, int address, StringBuilder val);

	[DllImport("Win32Common.DLL", EntryPoint="GetINT64", CallingConvention=CallingConvention.StdCall)]
	private static extern bool DllGetINT64(int port, int address, out ulong val);

	[DllImport("Win32Common.DLL", EntryPoint="GetDOUBLE", CallingConvention=CallingConvention.StdCall)]
	private static extern bool DllGetDOUBLE(int port, int address, out double val);

	[DllImport("Win32Common.DLL", EntryPoint="GetSYSTEM", CallingConvention=CallingConvention.StdCall)]
	private static extern bool DllGetSYSTEM(int port, int address, out ushort val);

	[DllImport("Win32Common.DLL", EntryPoint="IsPortUsing", CallingConvention=CallingConvention.StdCall)]
	private static extern bool IsPortUsing(int port);

	[DllImport("Win32Common.dll", CharSet=CharSet.Auto)]
	private static extern void AddWriteList([In] SCAN_WRITE_EXCHANGE_ITEM item);

	/// <summary>
	/// Every getter's catch block calls this with its own name; the caller sees the failure only
	/// through the false return and the default out value.
	/// </summary>
	private static void PlcScanExceptionMessage(string title)
	{
	}

	/// <summary>
	/// Returns the native result directly; if the native call throws, val is set to 0 so the out
	/// parameter is still assigned.
	/// </summary>
	public static bool GetWORD(int port, int address, out ushort val)
	{
		try {
			return DllGetWORD(port, address, out val);
		}
		catch {
			PlcScanExceptionMessage("GetWORD");
			val = 0;
			return false;
		}
	}

	public static bool GetDWORD(int port, int address, out uint val)
	{
		try {
			return DllGetDWORD(port, address, out val);
		}
		catch {
			PlcScanExceptionMessage("GetDWORD");
			val = 0u;
			return false;
		}
	}

	public static bool GetFLOAT(int port, int address, out float val)
	{
		try {
			return DllGetFLOAT(port, address, out val);
		}
		catch {
			PlcScanExceptionMessage("GetFLOAT");
			val = 0f;
			return false;
		}
	}

	public static bool GetSTRING(int port, int address, out string val)
	{
		// A 256-character buffer that the native GetSTRING writes into.
		StringBuilder dest = new StringBuilder(256);
		try {
			if (DllGetSTRING(port, address, dest)) {
				val = dest.ToString();
				return true;
			}
			// A false native result yields an empty string rather than whatever is left in the
			// buffer.
			val = "";
			return false;
		}
		catch {
			PlcScanExceptionMessage("GetSTRING");
			val = "";
			return false;
		}
	}

	public static bool GetINT64(int port, int address, out ulong val)
	{
		try {
			return DllGetINT64(port, address, out val);
		}
		catch {
			PlcScanExceptionMessage("GetINT64");
			val = 0uL;
			return false;
		}
	}

	public static bool GetDOUBLE(int port, int address, out double val)
	{
		try {
			return DllGetDOUBLE(port, address, out val);
		}
		catch {
			PlcScanExceptionMessage("GetDOUBLE");
			val = 0.0;
			return false;
		}
	}

	public static bool GetSYSTEM(int port, int address, out ushort val)
	{
		try {
			return DllGetSYSTEM(port, address, out val);
		}
		catch {
			PlcScanExceptionMessage("GetSYSTEM");
			val = 0;
			return false;
		}
	}

	public static bool AnalogOutputToPlcScan(string tag, short port, short station, uint address, string sExtraAddr, ushort wExtraAddr, double out_value)
	{
		// A port that is not in use returns true without queueing anything, so callers cannot tell
		// a skipped write from a queued one.
		if (!IsPortUsing(port)) {
			return true;
		}
		SCAN_WRITE_EXCHANGE_ITEM item = new SCAN_WRITE_EXCHANGE_ITEM();
		item.command = 1;
		item.port = port;
		item.station = station;
		item.address = address;
		item.sExtraAddr = sExtraAddr;
		item.wExtraAddr = wExtraAddr;
		item.val = out_value;
		// The VIP settings apply to one write only: they are copied into this record and the flag
		// is then reset, so later calls send zeros.
		if (bVipScanFlag == 1) {
			item.bVipScanFlag = bVipScanFlag;
			item.wVipScanMemoryPort = wVipScanMemoryPort;
			item.cVipScanMemoryType = cVipScanMemoryType;
			item.nVipScanMemoryPos = nVipScanMemoryPos;
			bVipScanFlag = 0;
		} else {
			item.bVipScanFlag = 0;
			item.wVipScanMemoryPort = 0;
			item.cVipScanMemoryType = 0;
			item.nVipScanMemoryPos = 0;
		}
		AddWriteList(item);
		return true;
	}

	/// <summary>
	/// Packs a typed array or string into little-endian bytes, sets array_type to its type code,
	/// and multiplies array_size by the element width. For example, ushort[] {0x1234} with
	/// array_size 1 gives {0x34, 0x12}, array_size 2 and type 4.
	/// </summary>
	private static byte[] ConvertObjectToByteArray(object val, ref int array_size, out byte array_type)
	{
		array_type = 0;
		byte[] result = null;
		// A byte[] is returned as the same array object, with array_size left as the caller gave
		// it.
		if (val.GetType() == typeof(byte[])) {
			result = (byte[])val;
			array_type = 1;
		} else if (val.GetType() == typeof(ushort[])) {
			result = new byte[array_size * 2];
			ushort[] words = (ushort[])val;
			// The loop stops at array_size or the array length, whichever is smaller; if
			// array_size is larger, the extra bytes stay zero.
			for (int i = 0; i < array_size && i < words.Length; i++) {
				result[i * 2] = (byte)(words[i] & 0xFF);
				result[i * 2 + 1] = (byte)((words[i] >> 8) & 0xFF);
			}
			array_size *= 2;
			array_type = 4;
		} else if (val.GetType() == typeof(uint[])) {
			result = new byte[array_size * 4];
			uint[] dwords = (uint[])val;
			for (int i = 0; i < array_size && i < dwords.Length; i++) {
				result[i * 4] = (byte)(dwords[i] & 0xFF);
				result[i * 4 + 1] = (byte)((dwords[i] >> 8) & 0xFF);
				result[i * 4 + 2] = (byte)((dwords[i] >> 16) & 0xFF);
				result[i * 4 + 3] = (byte)((dwords[i] >> 24) & 0xFF);
			}
			array_size *= 4;
			array_type = 6;
		} else if (val.GetType() == typeof(ulong[])) {
			result = new byte[array_size * 8];
			ulong[] qwords = (ulong[])val;
			for (int i = 0; i < array_size && i < qwords.Length; i++) {
				result[i * 8] = (byte)(qwords[i] & 0xFF);
				result[i * 8 + 1] = (byte)((qwords[i] >> 8) & 0xFF);
				result[i * 8 + 2] = (byte)((qwords[i] >> 16) & 0xFF);
				result[i * 8 + 3] = (byte)((qwords[i] >> 24) & 0xFF);
				result[i * 8 + 4] = (byte)((qwords[i] >> 32) & 0xFF);
				result[i * 8 + 5] = (byte)((qwords[i] >> 40) & 0xFF);
				result[i * 8 + 6] = (byte)((qwords[i] >> 48) & 0xFF);
				result[i * 8 + 7] = (byte)((qwords[i] >> 56) & 0xFF);
			}
			array_size *= 8;
			array_type = 8;
		} else if (val.GetType() == typeof(float[])) {
			result = new byte[array_size * 4];
			float[] floats = (float[])val;
			byte[] floatBytes = new byte[4];
			for (int i = 0; i < array_size && i < floats.Length; i++) {
				// The byte order of each float comes from this helper, not from the shifts used
				// for the integer types.
				NetTools.FloatingTool.FloatDataToByte(ref floatBytes, floats[i]);
				for (int j = 0; j < 4; j++) {
					result[i * 4 + j] = floatBytes[j];
				}
			}
			array_size *= 4;
			array_type = 9;
		} else if (val.GetType() == typeof(double[])) {
			result = new byte[array_size * 8];
			double[] doubles = (double[])val;
			byte[] doubleBytes = new byte[8];
			for (int i = 0; i < array_size && i < doubles.Length; i++) {
				NetTools.FloatingTool.DoubleDataToByte(ref doubleBytes, doubles[i]);
				for (int j = 0; j < 8; j++) {
					result[i * 8 + j] = doubleBytes[j];
				}
			}
			array_size *= 8;
			array_type = 10;
		} else if (val.GetType() == typeof(string)) {
			result = new byte[array_size * 2];
			string text = (string)val;
			for (int i = 0; i < array_size && i < text.Length; i++) {
				result[i * 2] = (byte)(text[i] & 0xFF);
				result[i * 2 + 1] = (byte)((text[i] >> 8) & 0xFF);
			}
			array_size *= 2;
			array_type = 11;
		}
		return result;
	}

	public static bool BlockOutputToPlcScan(string tag, short port, short station, uint address, string sExtraAddr, ushort wExtraAddr, object out_value, int array_size)
	{
		if (!IsPortUsing(port)) {
			return true;
		}
		SCAN_WRITE_EXCHANGE_ITEM item = new SCAN_WRITE_EXCHANGE_ITEM();
		item.command = 2;
		item.port = port;
		item.station = station;
		item.address = address;
		item.sExtraAddr = sExtraAddr;
		item.wExtraAddr = wExtraAddr;
		// array_size is passed by ref and comes back as a byte count. For example, 3 elements of
		// uint[] become 12.
		byte[] block = ConvertObjectToByteArray(out_value, ref array_size, out item.array_type);
		// The byte count goes in val, so the receiver knows how much of array is valid.
		item.val = array_size;
		item.array = new byte[512];
		// The copy stops at 512 bytes, at array_size, or at the end of the block, whichever comes
		// first; a null block leaves the array all zeros.
		for (int i = 0; block != null && i < 512 && i < array_size && i < block.Length; i++) {
			item.array[i] = block[i];
		}
		if (bVipScanFlag == 1) {
			item.bVipScanFlag = bVipScanFlag;
			item.wVipScanMemoryPort = wVipScanMemoryPort;
			item.cVipScanMemoryType = cVipScanMemoryType;
			item.nVipScanMemoryPos = nVipScanMemoryPos;
			bVipScanFlag = 0;
		} else {
			item.bVipScanFlag = 0;
			item.wVipScanMemoryPort = 0;
			item.cVipScanMemoryType = 0;
			item.nVipScanMemoryPos = 0;
		}
		AddWriteList(item);
		return true;
	}

	public static bool DigitalOutputToPlcScan(string tag, short port, short station, uint address, string sExtraAddr, ushort wExtraAddr, sbyte flag)
	{
		// The in-use check runs only for ports 0 to 255; a port outside that range skips the check
		// and is always queued.
		if (port >= 0 && port <= 255 && !IsPortUsing(port)) {
			return true;
		}
		SCAN_WRITE_EXCHANGE_ITEM item = new SCAN_WRITE_EXCHANGE_ITEM();
		item.command = 0;
		item.port = port;
		item.station = station;
		item.address = address;
		item.sExtraAddr = sExtraAddr;
		item.wExtraAddr = wExtraAddr;
		// The sbyte flag is widened to double, because val is the shared value field for all
		// commands.
		item.val = flag;
		if (bVipScanFlag == 1) {
			item.bVipScanFlag = bVipScanFlag;
			item.wVipScanMemoryPort = wVipScanMemoryPort;
			item.cVipScanMemoryType = cVipScanMemoryType;
			item.nVipScanMemoryPos = nVipScanMemoryPos;
			bVipScanFlag = 0;
		} else {
			item.bVipScanFlag = 0;
			item.wVipScanMemoryPort = 0;
			item.cVipScanMemoryType = 0;
			item.nVipScanMemoryPos = 0;
		}
		AddWriteList(item);
		return true;
	}
}
}
