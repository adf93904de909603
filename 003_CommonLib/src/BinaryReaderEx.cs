using System.IO;
using System.Text;

namespace CommonLib
{
	/// <summary>
	/// 描述:BinaryReader, ReadString(int) reads that many bytes (no length prefix) and decodes them
	/// with the reader's encoding.
	/// </summary>
	public class BinaryReaderEx : BinaryReader
	{
		private Encoding encoding;

		public BinaryReaderEx(Stream input, Encoding encoding) : base(input, encoding)
		{
			this.encoding = encoding;
		}

		public string ReadString(int nCount)
		{
			return encoding.GetString(ReadBytes(nCount));
		}
	}
}
