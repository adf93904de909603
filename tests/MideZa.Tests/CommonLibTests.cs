/*
 * Exercises the CommonLib helpers end to end: drawing onto a bitmap and checking single pixels,
 * appending and parsing text files, XML key files, file save, load, compare, copy and list, number
 * and string parsing, colour packing, array copy and fill, string encryption and a TCP client.
 * Each test instance gets its own temporary folder, created in the constructor and removed with
 * its contents in Dispose, so file tests never share paths. Pixel checks go through Canvas and At,
 * which compare only the 24-bit colour.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CommonLib;
using Xunit;

namespace MideZa.Tests
{
	public class CommonLibTests : IDisposable
	{
		/// <summary>
		/// Rgb.RGB packs red in the low byte, so Red is 0x0000FF and Blue 0xFF0000 as ints (see the
		/// 0x563412 check below); they are only passed to the drawing calls, never compared with
		/// pixels.
		/// </summary>
		static readonly int Red = Rgb.RGB(255, 0, 0), Blue = Rgb.RGB(0, 0, 255);
		/// <summary>
		/// xUnit builds a new instance for each test, so each test gets a fresh folder under the
		/// system temp path.
		/// </summary>
		readonly string dir = Path.Combine(Path.GetTempPath(), "commonlib-" + Guid.NewGuid().ToString("N"));

		public CommonLibTests() { Directory.CreateDirectory(dir); }
		public void Dispose() { Directory.Delete(dir, true); }

		/// <summary>
		/// The Graphics is disposed before the bitmap is returned, so everything drawn is in the
		/// bitmap when GetPixel reads it.
		/// </summary>
		static Bitmap Canvas(Action<Graphics> draw)
		{
			Bitmap bmp = new Bitmap(60, 60);
			using (Graphics g = Graphics.FromImage(bmp)) { g.Clear(Color.White); draw(g); }
			return bmp;
		}
		/// <summary>
		/// ToArgb gives 0xAARRGGBB; masking drops alpha so the result compares with the 0xRRGGBB
		/// constants below.
		/// </summary>
		static int At(Bitmap b, int x, int y) { return b.GetPixel(x, y).ToArgb() & 0xFFFFFF; }
		/// <summary>
		/// Expected pixel colours as 0xRRGGBB: red, blue, white, black and the mid grey the boxes
		/// use on some edges.
		/// </summary>
		const int R = 0xFF0000, B = 0x0000FF, W = 0xFFFFFF, K = 0x000000, D = 0x808080;

		[Fact]
		public void DrawToolsDrawsLinesRectsTrianglesAndBoxes()
		{
			Bitmap b = Canvas(g => {
				DrawTools.DrawLine(g, 0, 2, 20, 2, Red);
				DrawTools.DrawRect(g, new Rectangle(0, 10, 10, 10), Red, Blue, 1);
				DrawTools.DrawTriangle(g, new Rectangle(20, 10, 20, 20), TriangleType.TYPE_TOP_POINT, Red, Blue);
				DrawTools.DrawPopBox(g, new Rectangle(0, 40, 10, 10), Blue);
				DrawTools.DrawPushBox(g, new Rectangle(20, 40, 10, 10), Blue);
			});
			// The line at y=2 must be red along its length yet leave y=4 white, so it is thin.
			Assert.Equal(new[] { R, W }, new[] { At(b, 10, 2), At(b, 10, 4) });
			// Left edge x=0 carries the red border, x=5 the blue fill, and x=11 lies outside the
			// 10-pixel-wide rectangle.
			Assert.Equal(new[] { R, B, W }, new[] { At(b, 0, 15), At(b, 5, 15), At(b, 11, 15) });
			// With the point at the top, the middle of the lower half is filled while both upper
			// corners of the rectangle stay white.
			Assert.Equal(new[] { B, W, W }, new[] { At(b, 30, 25), At(b, 22, 12), At(b, 38, 12) });
			// The pop box and push box use black and grey edges in opposite places, as the
			// expected colours at x=0/1/9 and x=20/21 show.
			Assert.Equal(new[] { K, W, B, D }, new[] { At(b, 0, 45), At(b, 1, 45), At(b, 5, 45), At(b, 9, 45) });
			Assert.Equal(new[] { D, K, B, W }, new[] { At(b, 20, 45), At(b, 21, 45), At(b, 25, 45), At(b, 30, 45) });
		}

		[Fact]
		public void DrawLineRisingGoesAlongItsOwnDiagonal()
		{
			// A rising line from (0,20) to (20,0) must pass (5,15) and leave the falling
			// diagonal's point (5,5) white.
			Bitmap b = Canvas(g => DrawTools.DrawLine(g, 0, 20, 20, 0, Red));
			Assert.Equal(R, At(b, 5, 15));
			Assert.Equal(W, At(b, 5, 5));
		}

		[Fact]
		public void TextFileReadsLinesAndFieldsAndXmlFileReadsBack()
		{
			string txt = Path.Combine(dir, "a.txt");
			// AddSave appends, so the second call adds to this file; lines mix \r\n and \n
			// endings.
			Assert.True(TextFile.AddSave(txt, "; comment\r\nnamé, b`c ,3\n"));
			Assert.True(TextFile.AddSave(txt, "[section]\n\nlast"));
			TextFile tf = new TextFile();
			Assert.True(tf.Load(txt));
			Assert.True(tf.GetLine());
			// The ';' line and the '[section]' line are not returned; fields are split on commas
			// and trimmed, a backtick comes back as a comma, and reading past the last field gives
			// "".
			Assert.Equal(new[] { "namé", "b,c", "3", "" }, new[] { tf.GetString(), tf.GetString(), tf.GetString(), tf.GetString() });
			// The blank line after the section header is returned as an empty line.
			Assert.True(tf.GetLine() && tf.strLine == "");
			Assert.True(tf.GetLine() && tf.strLine == "last");
			Assert.False(tf.GetLine());
			Assert.False(new TextFile().Load(Path.Combine(dir, "none.txt")));

			string xml = Path.Combine(dir, "a.xml");
			// The second argument picks reading (true) or writing (false); the file is closed
			// before it is opened for reading.
			XmlFile w = new XmlFile(xml, false);
			w.Write("Port", "502");
			w.Write("Name", "x<y");
			w.Close();
			XmlFile r = new XmlFile(xml, true);
			Assert.Equal("502", r.Read("Port"));
			Assert.Equal("x<y", r.Read("Name"));
			// A key that was never written reads as "" rather than null.
			Assert.Equal("", r.Read("Missing"));
			r.Close();
		}

		[Fact]
		public void FileExSavesLoadsSizesComparesCopiesAndLists()
		{
			string a = Path.Combine(dir, "sub", "a.bin"), b = Path.Combine(dir, "sub", "b.txt");
			byte[] data = { 1, 2, 3, 4, 5 };
			// The "sub" folder does not exist yet, so this true also shows SaveFile creating it.
			Assert.True(FileEx.SaveFile(a, data));
			Assert.Equal(data, FileEx.LoadFile(a, false));
			Assert.Equal(5, FileEx.GetFileSize(a));
			Assert.True(FileEx.SaveFile(b, new byte[] { 9 }));
			// a is moved an hour back so b is the newer file and the comparison result does not
			// depend on timing.
			File.SetLastWriteTime(a, DateTime.Now.AddHours(-1));
			Assert.Equal(1, FileEx.CompareFileTime(b, a));
			Assert.Equal(0, FileEx.CompareFileTime(a, a));
			Assert.Equal(-1, FileEx.CompareFileTime(a, Path.Combine(dir, "none")));
			// CopyFile finds the destination folder by '\\' (Windows paths).
			string c = Path.Combine(dir, "copy\\c.bin");
			// The destination comes first and the source second.
			Assert.True(FileEx.CopyFile(c, a));
			Assert.Equal(data, FileEx.LoadFile(c, false));
			// Names come back without the folder, and the filter "bin" without a dot matches only
			// a.bin.
			Assert.Equal(new[] { "a.bin" }, FileEx.GetFileList(Path.Combine(dir, "sub"), "bin"));
			Assert.Equal(2, FileEx.GetFileList(Path.Combine(dir, "sub")).Length);
			Assert.Null(FileEx.GetFileList(Path.Combine(dir, "none")));
		}

		[Fact]
		public void FileExListFilterIgnoresCase()
		{
			FileEx.SaveFile(Path.Combine(dir, "a.txt"), new byte[] { 1 });
			// A filter given with a dot and in upper case still matches a.txt.
			Assert.Equal(new[] { "a.txt" }, FileEx.GetFileList(dir, ".TXT"));
		}

		[Fact]
		public void NumberStringsRgbAndByteHelpers()
		{
			Assert.True(Number.IsNumber("-12", false));
			Assert.False(Number.IsNumber("1.5", false));
			Assert.True(Number.IsNumber("1.5", true));
			Assert.False(Number.IsNumber("1e5", true));
			// Surrounding spaces are accepted, while any non-integer text, including "1.5", yields
			// 0.
			Assert.Equal(new[] { 42, 0, 0 }, new[] { Number.StringToInt(" 42 "), Number.StringToInt("4x"), Number.StringToInt("1.5") });
			// The culture is the thread's, which later tests on this thread share: put it back.
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			try
			{
				Assert.Equal(new[] { 2.5, 0 }, new[] { Number.StringToDouble("2.5"), Number.StringToDouble("abc") });
				// Versions and literals are written with a point, also where the culture writes a comma.
				Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
				Assert.Equal(2.5, Number.StringToDouble("2.5"));
			}
			finally { Thread.CurrentThread.CurrentCulture = culture; }

			Assert.Equal(new[] { 1, -1 }, new[] { StringsData.GetIndex("b", new[] { "a", "b" }), StringsData.GetIndex("z", new[] { "a" }) });
			Assert.Equal(new[] { 4, 3, 0 }, new[] { StringsData.GetCaretPos("ab\ncd\nef", 1, 1), StringsData.GetCaretPos("ab\ncd", 1, 9), StringsData.GetCaretPos("ab", 3, 0) });

			int c = Rgb.RGB(0x12, 0x34, 0x56);
			Assert.Equal(new[] { 0x563412, 0x12, 0x34, 0x56 }, new[] { c, Rgb.GetRValue(c), Rgb.GetGValue(c), Rgb.GetBValue(c) });

			byte[] dst = new byte[3];
			// The count 10 exceeds both arrays, yet only the three bytes dst holds are written.
			ByteData.Copy(dst, new byte[] { 1, 2, 3, 4 }, 10);
			Assert.Equal(new byte[] { 1, 2, 3 }, dst);
			int[] n = new int[3];
			ByteData.Set(n, 7, 2);
			Assert.Equal(new[] { 7, 7, 0 }, n);
		}

		[Fact]
		public void EncryptionRoundTrip()
		{
			string e = Encryption.EncryptData("pass 密码");
			Assert.NotEqual("pass 密码", e);
			Assert.Equal("pass 密码", Encryption.DecryptData(e));
			// An empty string also survives the round trip.
			Assert.Equal("", Encryption.DecryptData(Encryption.EncryptData("")));
		}

		[Fact]
		public void TcpSockTalksToLoopbackListener()
		{
			// Port 0 lets the system choose a free port, read back from LocalEndpoint.
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			try {
				int port = ((IPEndPoint)listener.LocalEndpoint).Port;
				TcpSock sock = new TcpSock();
				// Connect succeeds before AcceptSocket runs because the listener queues the
				// pending connection.
				Assert.True(sock.Connect(IPAddress.Loopback.ToString(), port));
				using (Socket peer = listener.AcceptSocket()) {
					Assert.True(sock.Send(new byte[] { 1, 2, 3 }));
					byte[] got = new byte[3];
					Assert.Equal(3, peer.Receive(got));
					Assert.Equal(new byte[] { 1, 2, 3 }, got);
					peer.Send(new byte[20]);
					byte[] buf = new byte[8];
					int n = 0;
					// The loop keeps polling while Receive returns 0, which happens when no data
					// has arrived yet.
					for (int i = 0; i < 500 && n == 0; i++) { Thread.Sleep(10); n = sock.Receive(buf); }   // up to 5 s on a busy machine
					Assert.Equal(8, n);   // what was read into buf, not the 20 waiting
				}
				Assert.True(sock.Close());
				// A second Close reports false, and Receive on the closed socket returns 0.
				Assert.False(sock.Close());
				Assert.Equal(0, sock.Receive(new byte[8]));
			} finally { listener.Stop(); }
		}
	}
}
