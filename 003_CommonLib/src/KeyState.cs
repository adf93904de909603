using System;
using System.Runtime.InteropServices;

namespace CommonLib
{
	/// <summary>
	/// 描述:键盘状态操作
	/// </summary>
	public class KeyState
	{
		/// <summary>
		/// 获得一个按键状态
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		[DllImport("user32.dll")]
		static extern int GetKeyState(int key);
		/// <summary>
		/// 判断这个键是不是被压下了
		/// </summary>
		/// <param name="virtualKey"></param>
		/// <returns></returns>
		public static bool IsPressed(VirtualKey virtualKey)
		{
			// GetKeyState reads the key state as seen by this thread's messages, not the hardware
			// at this instant. Any interop exception counts as not pressed.
			try
			{
				//返回带符号的短整型,若最高位为1(<0),则按键按下
				if (GetKeyState((int)virtualKey) < 0)
					return true;//表示压下
				return false;
			}
			catch (System.Exception)
			{
				return false;
			}
		}
	}
}
