/*
 * Helpers that look up a string in an array and convert a line and column into a character offset.
 */
using System;
using System.Windows.Forms;
using System.Net.Sockets;
namespace CommonLib
{
	public class StringsData
	{
		static public int GetIndex(string strData, string [] formData)
		{
			for (int i = 0; i < formData.Length; i++)
			{
				if (strData == formData[i]) return i;
			}
			return -1;
		}
		static public int GetCaretPos(string strData, int nLinePos, int nColumnPos)
		{
			int nCnt = 0;
			for(int i=0 ; ; i++)
			{
				if(i == nLinePos)
				{
					if(nCnt + nColumnPos < strData.Length) return nCnt + nColumnPos;
					else return nCnt;
				}
				nCnt = strData.IndexOf("\n", nCnt);
				if (nCnt < 0) return 0;
				nCnt++;
			}
		}
	}
}
