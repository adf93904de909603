namespace CommonLib
{
	/// <summary>
	/// 描述:三角形类型(尖角所在的边), DrawTools.DrawTriangle 使用
	/// </summary>
	public enum TriangleType
	{
		TYPE_TOP_POINT,
		TYPE_BOTTOM_POINT,
		TYPE_LEFT_POINT,
		TYPE_RIGHT_POINT
	}
}
