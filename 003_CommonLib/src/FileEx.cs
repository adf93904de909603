/*
 * Static helpers that split paths on backslashes and read, write, copy, size, compare and list
 * files. Most methods catch exceptions and report failure through their return value: null, false,
 * 0 or -1. LoadFile can also show a message box, and CopyFile uses GetPath from this class to find
 * and create its destination directory.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;

namespace CommonLib
{
	/// <summary>
	/// 描述:文件操作
	/// </summary>
	public class FileEx
	{
		/// <summary>
		/// 获得文件路径
		/// </summary>
		/// <param name="strPathFile"></param>
		/// <returns></returns>
		public static string GetPath(string strPathFile)
		{
			// Only backslash separators count. For C:\dir\a.txt the result is C:\dir\, with the
			// separator kept; a name with no backslash gives an empty string.
			int nIndex = strPathFile.LastIndexOf("\\");
			if (nIndex < 0)
				return "";
			return strPathFile.Substring(0, nIndex + 1);
		}
		/// <summary>
		/// 获得文件路径后缀
		/// </summary>
		/// <param name="strPathFile"></param>
		/// <returns></returns>
		public static string GetExtName(string strPathFile)
		{
			// The last dot in the whole string is used, so C:\v1.2\readme yields .2\readme; a
			// normal result keeps the dot, as in .txt.
			int nIndex = strPathFile.LastIndexOf(".");
			if (nIndex < 0)
				return "";
			return strPathFile.Substring(nIndex, strPathFile.Length - nIndex);
		}
		/// <summary>
		/// 获得文件名
		/// </summary>
		/// <param name="strPathFile"></param>
		/// <param name="bIncludeExt">包含后缀,默认是包含的</param>
		/// <returns></returns>
		public static string GetFileName(string strPathFile, bool bIncludeExt = true)
		{
			string strFileName = "";
			int nIndex = strPathFile.LastIndexOf("\\");
			if (nIndex < 0)
				return strPathFile;
			// With no backslash, the input was already returned whole above, so bIncludeExt has no
			// effect on a bare name such as a.txt.
			strFileName = strPathFile.Substring(nIndex + 1, strPathFile.Length - (nIndex + 1));
			if (bIncludeExt)
				return strFileName;
			nIndex = strFileName.LastIndexOf(".");
			if (nIndex < 0)
				return strFileName;
			// Cuts at the last dot only, so archive.tar.gz becomes archive.tar.
			return strFileName.Substring(0, nIndex);
		}
		/// <summary>
		/// 加载文件
		/// </summary>
		/// <param name="strPathFile"></param>
		/// <param name="bMessage"></param>
		/// <returns></returns>
		public static Byte[] LoadFile(string strPathFile, bool bMessage = true)
		{
			Byte[] pData = null;
			Stream inStream = null;
			try
			{
				// OpenOrCreate creates an empty file when none exists, so a missing path yields a
				// zero-length array rather than null.
				inStream = new FileStream(strPathFile, FileMode.OpenOrCreate);
				int len = (int)inStream.Length;
				pData = new Byte[len];
				inStream.Read(pData, 0, len);
			}
			catch (System.Exception ex)
			{
				// Null is returned on every error; bMessage decides only whether the exception
				// text is shown.
				if (bMessage)
					MessageBox.Show(ex.ToString(), "ALRATRA Studio");
				return null;
			}
			finally
			{
				if (inStream != null)
					inStream.Close();
			}
			return pData;
		}
		/// <summary>
		/// 保存文件
		/// </summary>
		/// <param name="strPathFile"></param>
		/// <param name="pData"></param>
		/// <returns></returns>
		public static bool SaveFile(string strPathFile, Byte[] pData)
		{
			Stream fs = null;
			BinaryWriter write = null;
            try
            {
                // Deleting first matters because OpenOrCreate does not truncate, so a longer old
                // file would otherwise keep its tail after the write; a failed delete is ignored.
                if (File.Exists(strPathFile))
                    File.Delete(strPathFile);
            }
            catch { }

			try
			{
                // CreateDirectory does nothing when the directory already exists.
                string sPath = Path.GetDirectoryName(strPathFile);
                //检测目录是否存在，不存在则创建
                Directory.CreateDirectory(sPath);
				fs = new FileStream(strPathFile, FileMode.OpenOrCreate);
				write = new BinaryWriter(fs, System.Text.Encoding.Default);
				// BinaryWriter.Write(byte[]) writes the raw bytes with no length prefix, so the
				// encoding passed above does not affect the content; a null pData throws and
				// returns false.
				write.Write(pData);
			}
			catch (System.Exception)
			{
				return false;
			}
			finally
			{
				if (fs != null)
					fs.Close();
				if (write != null)
					write.Close();
			}
			return true;
		}
		/// <summary>
		/// 获得文件大小
		/// </summary>
		/// <param name="strPathFile"></param>
		/// <returns></returns>
		public static int GetFileSize(string strPathFile)
		{
			Stream inStream = null;
			int nSize = 0;
			try
			{
				// OpenOrCreate means a missing file is created empty at this path and reported as
				// size 0.
				inStream = new FileStream(strPathFile, FileMode.OpenOrCreate);
				nSize = (int)inStream.Length;
			}
			catch (System.Exception)
			{
				return 0;
			}
			finally
			{
				if (inStream != null)
					inStream.Close();
			}
			return nSize;
		}
		/// <summary>
		/// 比较文件修改时间
		/// </summary>
		/// <param name="strFile1"></param>
		/// <param name="strFile2"></param>
		/// <returns>
		///-1:失败，0:相等, 1:文件1大于文件2</returns>
		public static int CompareFileTime(string strFile1, string strFile2)
		{
			try
			{
				FileInfo fileInfo1 = new FileInfo(strFile1);
				FileInfo fileInfo2 = new FileInfo(strFile2);
				// -1 is both the error code and the result when file 1 is older, because that case
				// falls through to the final return.
				if (fileInfo1.Exists == false || fileInfo2.Exists == false)
					return -1;
				// Times are compared by the ticks of their local last-write timestamps.
				if (fileInfo1.LastWriteTime.Ticks > fileInfo2.LastWriteTime.Ticks)
					return 1;
				if (fileInfo1.LastWriteTime.Ticks == fileInfo2.LastWriteTime.Ticks)
					return 0;
			}
			catch (System.Exception)
			{
				return -1;
			}
			return -1;
		}
		/// <summary>
		/// 描述：复制文件到目录
		/// </summary>
		/// <param name="strDestPathFile"></param>
		/// <param name="strSrcPathFile"></param>
		/// <returns></returns>
		public static bool CopyFile(string strDestPathFile, string strSrcPathFile)
		{
			try
			{
				// A destination without a backslash gives an empty path here, and creating an
				// empty-named directory throws, so the method then returns false.
				string strPath = FileEx.GetPath(strDestPathFile);
				if (!Directory.Exists(strPath))
				{
					Directory.CreateDirectory(strPath);
				}
				// The true argument overwrites an existing destination file.
				File.Copy(strSrcPathFile, strDestPathFile, true);
			}
			catch
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// 获得文件列表
		/// </summary>
		/// <param name="strPath"></param>
		/// <param name="strExt"></param>
		/// <returns></returns>
		public static string[] GetFileList(string strPath, string strExt = null)
		{
			if (!Directory.Exists(strPath))
				return null;
			bool bExt = false;
			if (!string.IsNullOrEmpty(strExt))
			{
				// A filter such as txt becomes .txt so it can be compared with FileInfo.Extension,
				// which includes the dot.
				if (strExt.Substring(0, 1) != ".")
					strExt = "." + strExt;
				bExt = true;
			}
			bool bMatch;
			System.Collections.ArrayList aName = new System.Collections.ArrayList();
			DirectoryInfo d = new DirectoryInfo(strPath);
			// GetFiles lists only files directly in strPath, not subdirectories or their contents.
			foreach (FileInfo Fi in d.GetFiles())
			{
				bMatch = true;
				if (bExt)
				{
					// Both sides lower-cased, so an upper-case filter such as ".TXT" matches too.
					if (Fi.Extension.ToLower().CompareTo(strExt.ToLower()) != 0)
						bMatch = false;
				}
				if (!bMatch)
					continue;
				if (Fi.FullName == "." || Fi.FullName == "..")
				{
					continue;
				}
				// Only the file name is stored, not the full path.
				aName.Add(Fi.Name);
			}
			// An empty match is returned as null, the same as for a missing directory, rather than
			// as an empty array.
			if (aName.Count <= 0)
				return null;
			String[] strName = new string[aName.Count];
			int i = 0;
			foreach (string FileName in aName)
			{
				strName[i++] = FileName;
			}
			return strName;
		}
	}
}
