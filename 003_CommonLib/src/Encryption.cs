/*
 * Encrypts and decrypts strings with Triple DES, using one key and IV held in static fields, so
 * DecryptData can restore what EncryptData produced. Encryption passes the UTF-8 bytes through a
 * write-mode CryptoStream into memory and returns the result as Base64. Decryption Base64-decodes
 * the input, reads it back through a read-mode CryptoStream and decodes the text with a
 * StreamReader. On any exception, each method shows the message in a WinForms message box and
 * returns string.Empty.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Security.Cryptography;

namespace CommonLib
{
	/// <summary>
	/// 描述:加密类
	/// </summary>
	public class Encryption
	{
		/// <summary>
		/// 向量（占位值，需替换为实际值）
		/// </summary>
		static byte[] iv = new byte[]
		{(byte)0x01, (byte)0x02, (byte)0x03, (byte)0x04, (byte)0x05, (byte)0x06, (byte)0x07, (byte)0x08};

		/// <summary>  
		/// 密钥（占位值，需替换为实际值）  
		/// </summary>  
		static byte[] key = new byte[]
		{(byte)0x01,(byte)0x02,(byte)0x03,(byte)0x04,(byte)0x05,(byte)0x06,(byte)0x07,(byte)0x08,(byte)0x09,
		 (byte)0x0A,(byte)0x0B,(byte)0x0C,(byte)0x0D,(byte)0x0E,(byte)0x0F,(byte)0x10,(byte)0x11,(byte)0x12,
		 (byte)0x13,(byte)0x14,(byte)0x15,(byte)0x16,(byte)0x17,(byte)0x18};
		/// <summary>  
		/// 加密方法  
		/// </summary>  
		public static string EncryptData(string str)
		{
			string strEncrypt = string.Empty;

			byte[] data = null;
			MemoryStream mStream = null;
			TripleDESCryptoServiceProvider tdsp = null;
			ICryptoTransform cryptoTransform = null;
			CryptoStream cStream = null;
			try
			{
				data = Encoding.UTF8.GetBytes(str);
				mStream = new MemoryStream();
				tdsp = new TripleDESCryptoServiceProvider();
				cryptoTransform = tdsp.CreateEncryptor(key, iv);
				cStream = new CryptoStream(mStream, cryptoTransform, CryptoStreamMode.Write);
				cStream.Write(data, 0, data.Length);
				// FlushFinalBlock writes the padded last block; without it the final partial block
				// would be missing from mStream and decryption would fail.
				cStream.FlushFinalBlock();
				strEncrypt = Convert.ToBase64String(mStream.ToArray());
			}
			catch (Exception exp)
			{
				// Errors, including a null str, are shown to the user instead of thrown, and
				// strEncrypt stays empty.
				MessageBox.Show(exp.Message);
			}
			finally
			{
				if (cStream != null)
				{
					cStream.Clear();
					cStream = null;
				}
				if (cryptoTransform != null)
				{
					cryptoTransform.Dispose();
					cryptoTransform = null;
				}
				if (tdsp != null)
				{
					tdsp.Clear();
					tdsp = null;
				}
				if (mStream != null)
				{
					mStream = null;
				}
			}
			return strEncrypt;
		}

		/// <summary>  
		/// 解密方法  
		/// </summary>  
		public static string DecryptData(string str)
		{
			string strDecrypt = string.Empty;

			byte[] encryptedBytes = null;
			MemoryStream mStream = null;
			TripleDESCryptoServiceProvider tdsp = null;
			CryptoStream cStream = null;
			ICryptoTransform cryptoTransform = null;
			StreamReader sReader = null;
			try
			{
				// Invalid Base64 fails here, while a wrong key or corrupted bytes fail later
				// during ReadToEnd; both end in the catch below.
				encryptedBytes = Convert.FromBase64String(str);
				mStream = new MemoryStream(encryptedBytes, 0, encryptedBytes.Length);
				tdsp = new TripleDESCryptoServiceProvider();
				cryptoTransform = tdsp.CreateDecryptor(key, iv);
				cStream = new CryptoStream(mStream, cryptoTransform, CryptoStreamMode.Read);
				sReader = new StreamReader(cStream);
				// StreamReader decodes as UTF-8 by default, which matches the encoding EncryptData
				// used.
				strDecrypt = sReader.ReadToEnd();
			}
			catch (Exception exp)
			{
				MessageBox.Show(exp.Message);
			}
			finally
			{
				// Resources are released in reverse order of creation, and the null checks cover a
				// failure partway through setup.
				if (sReader != null)
				{
					sReader.Close();
					sReader = null;
				}
				if (cStream != null)
				{
					cStream.Clear();
					cStream = null;
				}
				if (cryptoTransform != null)
				{
					cryptoTransform.Dispose();
					cryptoTransform = null;
				}
				if (tdsp != null)
				{
					tdsp.Clear();
					tdsp = null;
				}
				if (mStream != null)
				{
					mStream.Close();
					mStream = null;
				}
			}
			return strDecrypt;
		}
	}
}
