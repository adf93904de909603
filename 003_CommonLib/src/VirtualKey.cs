namespace CommonLib
{
	/// <summary>
	/// 描述:Win32 虚拟键码 (VK_*), KeyState.IsPressed 使用
	/// </summary>
	public enum VirtualKey
	{
		VK_SHIFT = 0x10
	}
}
