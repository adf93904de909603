using System.Threading;

namespace CommonLib
{
	/// <summary>
	/// 描述:重新启动
	/// </summary>
	class Restart
	{
		
        /// <summary>
        /// 执行
        /// </summary>
        /// <param name="strName"></param>
		public static void Execute(string strName)
		{
			bool bCreateNew;
			// Only checks whether the named mutex already exists. A newly created one is released
			// at once, so it is not held afterwards.
			Mutex mut = new Mutex(true, strName, out bCreateNew);
			if (!bCreateNew)
			{
				//已经有一个了
				return;
			}
			mut.ReleaseMutex();
		}
	}
}
