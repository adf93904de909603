/*
 * Loads delimited text and flat XML settings. TextFile holds a whole file (or a string given to
 * SetData) in memory and walks it with two cursors. GetLine moves the line cursor and resets the
 * field cursor, and GetString then returns the fields of that line one at a time. XmlFile opens a
 * file either to read or to write a list of elements, each carrying a Value attribute, under a
 * root named Config. In write mode, Close must be called to end that root.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;
using System.Windows.Forms;

namespace CommonLib
{
	public class TextFile
	{
		/// <summary>
		/// Full text being parsed; nDataPos indexes into it and nSubPos indexes into strLine.
		/// </summary>
		string strData;
		public string strLine;
		public bool bExeTrim = true;
		private int nDataPos;
		private int nSubPos;
		private string strSeparator = ",";
		public bool bCheckInvalidLine = true;

		public bool Load(string strFile)
		{
			nDataPos = 0;
			try
			{
				Stream stream = new FileStream(strFile, FileMode.Open);
				BinaryReaderEx br = new BinaryReaderEx(stream, Encoding.Default);
				// Reads the whole stream in one pass, so later parsing never touches the file.
				strData = br.ReadString((int)br.BaseStream.Length);
				stream.Close();
			}
			catch (Exception e)
			{
				e.ToString();
				return false;
			}
			return true;
		}

		public void SetData(string strData)
		{
			this.strData = strData;
		}
		/// <summary>
		/// Moves to the next line and returns false once the text is used up.
		/// </summary>
		public bool GetLine()
		{
			if (string.IsNullOrEmpty(strData)) return false;
			if (nDataPos >= strData.Length) return false;

			int nReturnSize = 1;
			
			int next = strData.IndexOf("\n", nDataPos);
			// For "ab\r\ncd", next is 3 and index 2 holds '\r', so next becomes 2 and nReturnSize
			// 2. strLine is "ab" and nDataPos becomes 4, the start of "cd". A '\n' at index 0 has
			// nothing before it to check.
			if (next > 0)
			{
				string strReturn = strData.Substring(next - 1, 1);
				if (strReturn == "\r")
				{
					next--;
					nReturnSize = 2;
				}
			}
			if (next < 0) next = strData.Length;

			strLine = strData.Substring(nDataPos, next - nDataPos);
			nDataPos = next + nReturnSize;
			nSubPos = 0;

			// An empty line still counts as a line; callers get true with strLine empty.
			if (string.IsNullOrEmpty(strLine)) return true;

			string strFirst = strLine.Substring(0, 1);
			if (bCheckInvalidLine)
			{
				// Lines starting with '/', ';' or '[' are skipped by moving straight on to the
				// next line.
				if (strFirst == "/" || strFirst == ";" || strFirst == "[") return GetLine();
			}

			return true;
		}

		/// <summary>
		/// Returns the next comma-separated field of strLine, or "" once past its end.
		/// </summary>
		public string GetString()
		{
			if (string.IsNullOrEmpty(strLine)) return "";
			if (nSubPos >= strLine.Length) return "";

			int next;
			next = strLine.IndexOf(strSeparator, nSubPos);
			if (next < 0) next = strLine.Length;
			string strReturn = strLine.Substring(nSubPos, next - nSubPos);
			// Skips the one-character separator, so ",," yields an empty field between the commas.
			nSubPos = next + 1;

			if (bExeTrim) strReturn = strReturn.Trim();
			// A backquote inside a field is returned as a comma, so commas can be stored without
			// splitting the field.
			strReturn = strReturn.Replace('`', ',');

			return strReturn;
		}

		public static bool AddSave(string strFile, string strData)
		{
			try
			{
				// Ensures each appended record ends its line; an empty strData makes Substring
				// throw and returns false.
				if (strData.Substring(strData.Length - 1) != "\n") strData += "\n";

				Stream stream = new FileStream(strFile, FileMode.Append);
				BinaryWriter bw = new BinaryWriter(stream, Encoding.Default);
				bw.Write(strData.ToCharArray());
				stream.Close();

			}
			catch (Exception e)
			{
				e.ToString();
				return false;
			}
			return true;
		}

	}


	public class XmlFile
	{
		FileStream stream = null;
		XmlTextReader xmlIn = null;
		XmlTextWriter xmlOut = null;
		bool bReadFlag = true;

		public XmlFile(string strFile, bool bReadFlag)
		{
			try
			{
				this.bReadFlag = bReadFlag;
				if (bReadFlag)
				{
					stream = new FileStream(strFile, FileMode.Open, FileAccess.Read);
					xmlIn = new XmlTextReader(stream);
					xmlIn.XmlResolver = null;
					xmlIn.WhitespaceHandling = WhitespaceHandling.None;
					// Advances to the Config root. If no Config element is found, the reader is
					// closed and every Read returns "".
					xmlIn.MoveToContent();
					while (!xmlIn.Name.Equals("Config"))
					{
						if( !MoveToNextElement(xmlIn))
						{
							Close();
							return;
						}
					}
				}
				else
				{
					stream = new FileStream(strFile, FileMode.Create);
					xmlOut = new XmlTextWriter(stream, Encoding.Unicode);
					xmlOut.Formatting = Formatting.Indented;
					xmlOut.WriteStartDocument();
					xmlOut.WriteStartElement("Config");
				}
			}
			catch (Exception e)
			{
				e.ToString();
				Close();
			}
		}

		public void Close()
		{
            // Only a writer needs the Config root and document ended before closing.
            if (!bReadFlag)
            {
                if (xmlOut != null)
                {
                    xmlOut.WriteEndElement();
                    xmlOut.WriteEndDocument();
                }
            }

			if (xmlIn != null)
			{
				xmlIn.Close();
				xmlIn = null;
			}

			if (xmlOut != null)
			{
				xmlOut.Close();
				xmlOut = null;
			}

			if (stream != null)
			{
				stream.Close();
				stream = null;
			}
		}

		/// <summary>
		/// Searches forward only from the current position. Elements must be read in file order,
		/// and a missing name uses up the rest of the file.
		/// </summary>
		public string Read(string strElement)
		{
			if (xmlIn == null) return "";
			while (!xmlIn.Name.Equals(strElement))
			{
				if (!MoveToNextElement(xmlIn)) return "";
			}
			return xmlIn.GetAttribute("Value");
		}

		public void Write(string strElement, string strValue)
		{
			if (xmlOut == null) return;
			xmlOut.WriteStartElement(strElement);
			xmlOut.WriteAttributeString("Value", strValue);
			xmlOut.WriteEndElement();
		}

		private static bool MoveToNextElement(XmlTextReader xmlIn)
		{
			if (!xmlIn.Read()) return false;

			// Skips closing tags so the loops in the constructor and Read only compare element
			// names.
			while (xmlIn.NodeType == XmlNodeType.EndElement)
			{
				if (!xmlIn.Read()) return false;
			}

			return true;
		}

		
	}
}
