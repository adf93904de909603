/*
 * The sections run in order, and each prints one console line. All output files go to a
 * LibraryExample folder in the temp directory. The file section compares data.bin with the
 * list.txt written just before it, so the text section must run first.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CommonLib;
using Galvefen.Scada;

// Calls each job of the two libraries once, as another program would.
// Run (Linux): dotnet build examples/LibraryExample/LibraryExample.csproj
//              mono examples/LibraryExample/bin/Debug/net48/LibraryExample.exe
class Program
{
	static void Main()
	{
		string dir = Path.Combine(Path.GetTempPath(), "LibraryExample");
		// Making the folder first lets every later save write straight into it; a folder that
		// already exists is left as it is.
		Directory.CreateDirectory(dir);

		// Drawing on a bitmap (GDI+ calls only; the gdi32 text calls are Windows-only).
		using (Bitmap bmp = new Bitmap(80, 40))
		using (Graphics g = Graphics.FromImage(bmp)) {
			g.Clear(Color.White);
			DrawTools.DrawRect(g, new Rectangle(2, 2, 30, 30), Rgb.RGB(0, 0, 0), Rgb.RGB(255, 255, 0), 1);
			DrawTools.DrawTriangle(g, new Rectangle(40, 2, 30, 30), TriangleType.TYPE_RIGHT_POINT, Rgb.RGB(0, 0, 0), Rgb.RGB(0, 128, 255));
			DrawTools.DrawLine(g, 0, 39, 79, 0, Rgb.RGB(255, 0, 0));
			DrawTools.DrawPopBox(g, new Rectangle(72, 30, 7, 9), Color.Silver);
			bmp.Save(Path.Combine(dir, "drawing.png"));
			Console.WriteLine("DrawTools: pixel (10,10) = " + bmp.GetPixel(10, 10) + ", saved drawing.png");
		}

		// Text and XML files.
		string txt = Path.Combine(dir, "list.txt");
		// list.txt is deleted first so a rerun does not start from the previous run's file;
		// File.Delete does nothing when the file is missing.
		File.Delete(txt);
		TextFile.AddSave(txt, "; name, address\nMotor, 100\nLamp, 101");
		TextFile tf = new TextFile();
		tf.Load(txt);
		// The two GetString calls in one expression run left to right, so the first field is
		// printed as the name and the second is parsed as the address.
		while (tf.GetLine())
			Console.WriteLine("TextFile: " + tf.GetString() + " at " + Number.StringToInt(tf.GetString()));
		string xml = Path.Combine(dir, "settings.xml");
		XmlFile xw = new XmlFile(xml, false);
		xw.Write("Port", "502");
		// The writer is closed before a second XmlFile opens the same path for reading.
		xw.Close();
		XmlFile xr = new XmlFile(xml, true);
		Console.WriteLine("XmlFile: Port = " + xr.Read("Port"));
		xr.Close();

		// File helpers.
		string bin = Path.Combine(dir, "data.bin");
		FileEx.SaveFile(bin, new byte[] { 1, 2, 3 });
		Console.WriteLine("FileEx: size " + FileEx.GetFileSize(bin) + ", loaded " + FileEx.LoadFile(bin, false).Length
			+ " bytes, newer than list.txt: " + FileEx.CompareFileTime(bin, txt)
			+ ", copied: " + FileEx.CopyFile(Path.Combine(dir, "copy\\data.bin"), bin)
			+ ", *.TXT: " + string.Join(" ", FileEx.GetFileList(dir, ".TXT")));

		// Number, string, colour and byte helpers; encryption.
		byte[] bytes = new byte[4];
		// Called with 0xAA and 2 on a 4-byte buffer; the printed hex shows which of the four bytes
		// it changed.
		ByteData.Set(bytes, 0xAA, 2);
		Console.WriteLine("Number: IsNumber(\"12.5\", true) = " + Number.IsNumber("12.5", true)
			+ ", StringsData.GetIndex = " + StringsData.GetIndex("DO", new[] { "DI", "DO" })
			+ ", Rgb.GetGValue = " + Rgb.GetGValue(Rgb.RGB(1, 2, 3)) + ", ByteData.Set = " + BitConverter.ToString(bytes));
		// The encrypted text is decrypted again, so the printed pair shows the round trip.
		string secret = Encryption.EncryptData("password");
		Console.WriteLine("Encryption: " + secret + " -> " + Encryption.DecryptData(secret));

		// TCP client against a loopback peer that echoes.
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		// Port 0 lets the system pick a free port, which is read back from LocalEndpoint once
		// Start has run.
		listener.Start();
		TcpSock sock = new TcpSock();
		sock.Connect(IPAddress.Loopback.ToString(), ((IPEndPoint)listener.LocalEndpoint).Port);
		// AcceptSocket takes the connection that Connect opened just above, so Connect must come
		// first; the accepted socket is disposed at the end of the block.
		using (Socket peer = listener.AcceptSocket()) {
			sock.Send(new byte[] { 0x10, 0x20 });
			byte[] echo = new byte[2];
			// The peer sends back exactly as many bytes as its Receive returned, which can be
			// fewer than the two sent.
			peer.Send(echo, peer.Receive(echo), SocketFlags.None);
			byte[] reply = new byte[16];
			int n = 0;
			// Polls up to 100 times, 10 ms apart (about one second), and stops at the first
			// nonzero count. If nothing arrives, n stays 0 and an empty hex string is printed.
			for (int i = 0; i < 100 && n == 0; i++) { Thread.Sleep(10); n = sock.Receive(reply); }
			Console.WriteLine("TcpSock: received " + n + " bytes: " + BitConverter.ToString(reply, 0, n));
		}
		sock.Close();
		listener.Stop();

		// Key state (no user32 off Windows: not pressed).
		Console.WriteLine("KeyState: Shift pressed = " + KeyState.IsPressed(VirtualKey.VK_SHIFT));

		// PlcScan over the native scan engine.
		PlcScan.Init(PlcScan.nMaxPorts);
		// Init must come before these writes, and UnInit after the reads below.
		PlcScan.AnalogOutputToPlcScan("", 1, 0, 10, "", 0, 42.5);
		PlcScan.DigitalOutputToPlcScan("", 1, 0, 11, "", 0, 1);
		PlcScan.BlockOutputToPlcScan("", 1, 0, 12, "", 0, new ushort[] { 7, 8, 9 }, 3);
		PlcScan.BlockOutputToPlcScan("", 1, 0, 20, "", 0, "hello", 5);
		// The reads use the same first argument, 1, as the writes. Address 14 is 12 + 2, the third
		// element of the block written from 12.
		PlcScan.GetDOUBLE(1, 10, out double analog);
		PlcScan.GetWORD(1, 11, out ushort digital);
		PlcScan.GetWORD(1, 14, out ushort block);
		PlcScan.GetSTRING(1, 20, out string text);
		Console.WriteLine("PlcScan: analog " + analog + ", digital " + digital + ", block[2] " + block + ", string " + text);
		PlcScan.UnInit();
	}
}
