/**
* @file  Tools.cs
* @brief その他の処理。
*/
using System.Net.NetworkInformation;


using CommonLib;
using MideZa.Logic;

namespace MideZa {
	/// <summary>
	/// テーブル項目データ
	/// </summary>
	class TableItem {
		/// <summary>
		/// Table number used to identify this entry.
		/// </summary>
		public int table_no; /**< テーブル番号 */
		public EnumMemoryType memory_type; /**< メモリの種類 */
		public string info; /**< 詳細 */
	}
}
