/**
* @file  FormVarDataVar.cs
* @brief 変数データの表示画面。
*/
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using MideZa.Logic;
using CommonLib;
using System.ComponentModel;
using DataGridRow = Microsoft.Windows.Controls.DataGridRow;
using DataGridBeginningEditEventArgs = Microsoft.Windows.Controls.DataGridBeginningEditEventArgs;
using DataGridCellEditEndingEventArgs = Microsoft.Windows.Controls.DataGridCellEditEndingEventArgs;

namespace MideZa {
	/// <summary>
	/// 変数データの表示画面
	/// </summary>
	public partial class FormVarDataVar : UserControl {
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public FormVarDataVar() {
			// InitializeComponent has to run first so that ComboListSave and dataGrid exist before
			// the save-kind list is attached.
			InitializeComponent();

			// The combo items follow ValueInfo.SaveKindForm in array order, so an item's position
			// matches the index that a SaveKind value is cast to elsewhere in this class.
			ObservableCollection<string> collection = new ObservableCollection<string>();
			for (int i = 0; i < ValueInfo.SaveKindForm.Length; i++) {
				collection.Add(ValueInfo.SaveKindForm[i]);
			}
			ComboListSave.ItemsSource = collection;
		}

		/// <summary>
		/// 変数データ
		/// </summary>
		public VarData varData = null;

		/// <summary>
		/// BeginningEdit sets this, and the duplicate-name check or the address-format message
		/// clears it, so one edit shows at most one of those dialogs until the next edit begins.
		/// </summary>
		private bool bShowMessage = false; /**< ダイアログを表示する */
		/// <summary>
		/// BeginningEdit records the selected row's name here. CellEditEnding uses it to tell
		/// clearing an existing name apart from leaving an unnamed row empty.
		/// </summary>
		private string strEditData = ""; /**< 編集されているデータ */
		/// <summary>
		/// CurrentCellChanged sets this after appending a typed-in row. KeyUp then restores focus
		/// on Tab or Return and clears it.
		/// </summary>
		private bool bInsertedNewLine = false; /**< 改行を挿入済みである */

		/// <summary>
		/// Keeps CellEditEnding from starting a second deletion while RemoveObjs is showing its
		/// confirmation dialogs.
		/// </summary>
		private bool bCellDeleting = false; /**< 行を削除中 */
		/// <summary>
		/// Set after a row is removed by clearing its name. The next CurrentCellChanged or KeyUp
		/// rebuilds the grid through ApplyGridDatas and resets it.
		/// </summary>
		private bool bCellDeleted = false; /**< 行を削除した */
		/// <summary>
		/// True from BeginningEdit until CellEditEnding. While it is set, PreviewKeyDown ignores
		/// Delete and KeyUp does not treat Delete as a row deletion.
		/// </summary>
		private bool bCellEditing = false; /**< 行を編集中 */
		private bool bPressedEscape = false; /**< ESCキーを押した */

		/// <summary>
		/// Stops ExecuteAppend from opening a second add dialog while one is already showing.
		/// </summary>
		private bool bExecutingAppendDlg = false; /**< 変数追加ダイアログを実行中 */

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="varData">変数データ</param>
		public void Init(VarData varData) {
			// Most handlers read varData without a null check, so Init needs to run before the
			// grid is used.
			this.varData = varData;

			SetGridDatas();
		}

		/// <summary>
		/// 変数データを１行分画面に表示する
		/// </summary>
		/// <param name="nPos">表示する行</param>
		/// <param name="obj">表示するデータ</param>
		/// <param name="bExecuteApply">編集処理を行うか</param>
		/// <param name="bModifyVarName">変数名を変更する</param>
		private void SetGridData(int nPos, VarObj obj, bool bExecuteApply = true, bool bModifyVarName = true) {
			// ContainerFromIndex gives null for a row with no generated container, and in that
			// case nothing is written.
			DataGridRow row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(nPos);
			if (row == null) return;

			VarDataInfo info = (VarDataInfo)row.DataContext;

			// Number is the zero-based row index as text, so the third row shows "2".
			info.Number = nPos.ToString();

			info.Name = obj.strName;
			info.Description = obj.strDescription;
			info.Address = obj.strMemory;
			info.InitValue = obj.strInitValue;
			// The integer value of saveKind indexes SaveKindForm, so every SaveKind value has to
			// lie within that array.
			info.Save = ValueInfo.SaveKindForm[(int)obj.saveKind];

			// When applying, the edited grid rows are copied into varData. The grid is then
			// rebuilt with fresh VarDataInfo objects, and selection is set back to nPos.
			if (bExecuteApply) {
				ExecuteApply(nPos, bModifyVarName);
				SetGridDatas();
				
				dataGrid.SelectedIndex = nPos;
			}
		}

		/// <summary>
		/// コントロールに変数データを表示する
		/// </summary>
		public void SetGridDatas() {

			// Each call builds a new list and assigns it as ItemsSource, so rows are replaced
			// rather than updated in place.
			List<VarDataInfo> listData = new List<VarDataInfo>();

			try {
				for (int nPos = 0; nPos < varData.Count; nPos++) {
					VarObj obj = varData.Get(nPos);
					// Null entries are skipped, but Number still holds the varData index, so the
					// numbers can have gaps: 0, 2, 3.
					if (obj == null) continue;
					string save = ValueInfo.SaveKindForm[(int)obj.saveKind];

					VarDataInfo info = new VarDataInfo() {
						Number = nPos.ToString(),
						Name = obj.strName,
						Description = obj.strDescription,
						Address = obj.strMemory,
						InitValue = obj.strInitValue,
						Save = save
					};
					listData.Add(info);
				}

				dataGrid.ItemsSource = listData;
			}
			catch {
			}
		}

		/// <summary>
		/// 指定データから変数データを生成する
		/// </summary>
		/// <param name="info">変数データ</param>
		/// <returns>生成した変数データ</returns>
		private VarObj GetObj(VarDataInfo info) {
			// A null Description or InitValue becomes an empty string. Name and Address are copied
			// as they are.
			VarObj obj = new VarObj();

			obj.strName = info.Name;
			if (info.Description != null) obj.strDescription = info.Description; else obj.strDescription = "";
			obj.strMemory = info.Address;
			if (info.InitValue != null) obj.strInitValue = info.InitValue; else obj.strInitValue = "";
			// The save column's text is looked up in SaveKindForm. Text that is not in the list
			// gives a negative index, which falls back to SaveKind.No.
			obj.saveKind = (SaveKind)StringsData.GetIndex(info.Save, ValueInfo.SaveKindForm);
			if ((int)obj.saveKind < 0) obj.saveKind = SaveKind.No;

			return obj;
		}

		/// <summary>
		/// 指定行の変数データを取得する
		/// </summary>
		/// <param name="nPos">行番号</param>
		/// <returns>変数データ</returns>
		private VarObj GetObj(int nPos) {
			// An out-of-range row yields null, and every caller treats null as nothing to do.
			if (nPos < 0 || nPos >= dataGrid.Items.Count) return null;
			if (nPos > varData.Count) return null;

			VarObj obj = null;

			try {
				// Data comes from the row container's DataContext, so only rows with a generated
				// container give a result. Any exception also yields null.
				DataGridRow row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(nPos);
				if (row == null) return null;
				VarDataInfo info = (VarDataInfo)row.DataContext;

				obj = GetObj(info);
			}
			catch {
				return null;
			}

			return obj;
		}

		/// <summary>
		/// 画面の指定行に変数データを設定する
		/// </summary>
		/// <param name="nIndex">行番号</param>
		/// <param name="obj">変数データ</param>
		/// <param name="bExecuteApply">編集処理を行うか</param>
		private void SetObj(int nIndex, VarObj obj, bool bExecuteApply = true, bool bModifyVarName = true) {
			SetGridData(nIndex, obj, bExecuteApply, bModifyVarName);
		}

		/// <summary>
		/// 変数を変更したことをメインモデルに通知する
		/// </summary>
		private void SetModified() {
			// Only notifies when an active view model exists.
			if (App.MainModel.ActiveViewModel != null) App.MainModel.ActiveViewModel.SetModified();
		}

		/// <summary>
		/// セーブ領域の確保容量が$PMODE領域容量を超えていないかチェックする
		/// </summary>
		/// <returns>超えていない</returns>
		private bool CheckExceedSaveData() {
			// Each saved variable counts as one WORD, and a two-word unit adds one more. For
			// example, 250 two-word variables make 500 and pass, while a 251st makes 502 and is
			// refused. An address that fails to parse still counts as one WORD.
			int nCount = 0;

			// Reads the grid rows rather than varData, so pending edits are checked before
			// ExecuteApply copies them.
			foreach (VarDataInfo info in dataGrid.ItemsSource) {
				VarObj obj = GetObj(info);
				if (obj.saveKind != SaveKind.No) {
					nCount++;

					TagData tagData = ValueInfo.ParseMemory(0, obj.strMemory, UnitKind.Auto);
					if (tagData == null) {
						// エラー
						continue;
					}

					// 4バイトならもう１つカウント
					if (ValueInfo.GetWordCount((UnitKind)tagData.nUnit) == 2) nCount++;
				}
			}

			if (nCount > 500) {
				MessageBox.Show(Resource.PointCountSum + "(" + nCount.ToString() + "WORD)" + Resource.ExceedMaxSize500, "MideZa");
				return false;
			}

			return true;
		}

		/// <summary>
		/// 変数データを変更を反映する
		/// </summary>
		/// <param name="nModifyIndex">変更前の行</param>
		private void ExecuteApply(int nModifyIndex = -1, bool bModifyVarName = true) {
			// Both checks come before any change. If either fails, varData stays as it was while
			// the grid keeps its edits.
			if (!App.MainModel.CheckEnableModify(true)) return;
			if (!CheckExceedSaveData()) return;

			string strVarNameOld = "";
			string strVarNameNew = "";
			// The old name must be read before varData is cleared. With the default index of -1,
			// both names stay empty and no rename happens.
			if (nModifyIndex >= 0 && nModifyIndex < varData.Count) {
				VarObj objOld = varData.Get(nModifyIndex);
				if (objOld != null) strVarNameOld = objOld.strName;
			}

				// 全消去して再設定
				varData.Clear();
				// varData is rebuilt from the grid rows in display order, so the grid's order
				// becomes the stored order. nPos finds the row at nModifyIndex to capture its new
				// name.
				int nPos = 0;
				foreach (VarDataInfo info in dataGrid.ItemsSource) {
					VarObj obj = GetObj(info);
					if (nPos == nModifyIndex) strVarNameNew = obj.strName;
					varData.Add(obj);
					nPos++;
				}

			// 変数名の変更は特別なので、ここで変更する
			if (strVarNameNew != strVarNameOld && bModifyVarName) {
				// The rename is passed on only when the name at nModifyIndex changed and the
				// caller allows it.
				App.MainModel.ModifyVarName(strVarNameNew, strVarNameOld, true, false);
			}
			SetModified();
		}

		// 上下に移動
		public void MoveUpDown(bool bUp) {
			// Moving up needs an index of at least 1, and moving down needs one no greater than
			// Count-2. With 5 variables, rows 1–4 can move up and rows 0–3 can move down.
			int nIndex = dataGrid.SelectedIndex;
			if (bUp) {
				if (nIndex <= 0 || nIndex >= varData.Count) return;
			}
			else {
				if (nIndex < 0 || nIndex >= varData.Count - 1) return;
			}
			VarObj objOrg = GetObj(nIndex);
			if (objOrg == null) return;

			int nIndexCounter;
			if (bUp) nIndexCounter = nIndex - 1; else nIndexCounter = nIndex + 1;
			VarObj objCounter = GetObj(nIndexCounter);
			if (objCounter == null) return;

			// The first write puts the neighbour's data into the selected row without committing.
			// The second write puts the original into the neighbour, commits the whole grid and
			// selects the neighbour. Renaming is off because names only change places.
			SetObj(nIndex, objCounter, false, false);

			SetObj(nIndexCounter, objOrg, true, false);
		}

		/// <summary>
		/// 変数を追加する
		/// </summary>
		private void ExecuteAppend(VarObj varObj = null) {
			if (bExecutingAppendDlg) return;
			bExecutingAppendDlg = true;

			// The dialog is seeded with varObj, which may be a partly typed row, and with the
			// active local variable data.
			LocalVarData localVarData = App.MainModel.GetActiveLocalVarData();
			DlgVarData dlg = new DlgVarData(App.MainModel.MainWindow, varObj, localVarData);
			bool? bResult = dlg.ShowDialog();
			if (bResult == false) {
				bExecutingAppendDlg = false;
				return;
			}

			// The new variable goes at the end. The grid is rebuilt so that ExecuteApply reads the
			// new row, and then the last row is selected.
			varData.Add(dlg.varObj);
			SetGridDatas();

			ExecuteApply();

			dataGrid.SelectedIndex = varData.Count - 1;

			bExecutingAppendDlg = false;
		}

		/// <summary>
		/// 変数を変更する
		/// </summary>
		private void ExecuteModify() {
			// Works only on existing rows. The dialog result replaces the row and is committed
			// with rename propagation.
			int nIndex = dataGrid.SelectedIndex;
			if (nIndex < 0 || nIndex >= varData.Count) return;
			VarObj objOld = GetObj(nIndex);

			LocalVarData localVarData = App.MainModel.GetActiveLocalVarData();
			DlgVarData dlg = new DlgVarData(App.MainModel.MainWindow, objOld, localVarData);
			bool? bResult = dlg.ShowDialog();
			if (bResult == false) return;

			SetObj(nIndex, dlg.varObj, true);
		}

		/// <summary>
		/// セルの編集開始時に編集前の変数名を保持する
		/// </summary>
		private void dataGrid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e) {
			// Each edit turns messages back on, clears the Escape flag and records the original
			// name.
			bShowMessage = true;

			bCellEditing = true;
			bPressedEscape = false;

			strEditData = "";
			try {
				VarDataInfo info = (VarDataInfo)DataGridUtil.GetData(dataGrid, dataGrid.SelectedIndex);
				if (info != null) strEditData = info.Name;
			}
			catch { }
		}

		/// <summary>
		/// Rebuilds the grid from varData after a removal, keeps the selected index and refocuses
		/// the current column. SetModified is reached only when the current cell has a column.
		/// </summary>
		private void ApplyGridDatas() {
			if (!App.MainModel.CheckEnableModify(true)) return;

			int nIndex = dataGrid.SelectedIndex;
			SetGridDatas();
			dataGrid.SelectedIndex = nIndex;

			if (dataGrid.CurrentCell.Column == null) return;
			DataGridUtil.SetFocus(dataGrid, nIndex, dataGrid.CurrentCell.Column.DisplayIndex);

			SetModified();
		}

		/// <summary>
		/// 行を更新する
		/// </summary>
		private void dataGrid_CurrentCellChanged(object sender, EventArgs e) {
			// セルを削除したのでSetGridDatasを行いたい
			if (bCellDeleted) {
				// A deletion made inside CellEditEnding is finished here, on the next cell change,
				// by rebuilding the grid.
				ApplyGridDatas();
				bCellDeleted = false;
			}

			// ロード中とかは除外
			if (!dataGrid.IsVisible) return;

			int nIndex = dataGrid.SelectedIndex;

			// 指定行の情報を取得
			VarObj objCounter = GetObj(nIndex);
			// A null from varData.Get is handled below as a row that is not yet defined.
			if (objCounter == null) return;

			// 既存情報を取得
			VarObj objOrg = varData.Get(nIndex);

			bool bAppend = false;
			if (objOrg == null) {
				// 定義されていなかった行の場合
				if (string.IsNullOrEmpty(objCounter.strName) || string.IsNullOrEmpty(objCounter.strMemory)) {
					if (string.IsNullOrEmpty(objCounter.strName) && string.IsNullOrEmpty(objCounter.strMemory)) {
						return;
					}
					ExecuteAppend(objCounter);
					return;
				}

				// 変数が重複している場合
				LocalVarData localVarData = App.MainModel.GetActiveLocalVarData();
				if (App.MainModel.IsVarDuplication(objCounter.strName, localVarData, bShowMessage)) {
					bShowMessage = false;
					return;
				}

				bAppend = true;
				bShowMessage = true;
			}
			else {
				// 変更されていない場合
				if (objCounter.IsSame(objOrg)) return;
			}

			// アドレスを解析する
			TagData tagMemory = ValueInfo.ParseMemory(0, objCounter.strMemory, UnitKind.Auto);
			if (tagMemory == null) {
				// 書式が違うので解析不可能
				if (bShowMessage) {
					bShowMessage = false;

					MessageBox.Show(Resource.InputAddressFormatErrorMessage, "MideZa");
				}
				return;
			}

			// An appended row is stored, committed and selected as the last row.
			// ExecuteApply(nIndex) then runs for both new and existing rows.
			if (bAppend) {
				varData.Add(objCounter);
				SetGridDatas();
				ExecuteApply(); // appendがあったら行を再設定して前行をアップデートする
				dataGrid.SelectedIndex = varData.Count - 1;
				bInsertedNewLine = true;
			}
			ExecuteApply(nIndex);
		}

		private void dataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e) {
			DependencyObject source = (DependencyObject)e.OriginalSource;
			// Climbs the visual tree to a TextBlock. Double-clicks with no TextBlock ancestor are
			// ignored.
			while (source != null && !(source is TextBlock)) {
				source = VisualTreeHelper.GetParent(source);
			}
			if (source != null) {
				int nIndex = dataGrid.SelectedIndex;
				// An index at or past Count is the empty new-row line, so it opens the add dialog.
				// Any other index edits that row.
				if (nIndex >= varData.Count) {
					ExecuteAppend();
				}
				else {
					ExecuteModify();
				}
			}
		}

		private void dataGrid_KeyUp(object sender, KeyEventArgs e) {
			// セルを削除したのでSetGridDatasを行う
			if (bCellDeleted) {
				ApplyGridDatas();
				bCellDeleted = false;
			}

			// Deleteキーで行を削除した場合
			if (e.Key == Key.Delete && !bCellEditing) {
				ApplyGridDatas();
			}

			UIElement element = e.OriginalSource as UIElement;
			if (element == null) return;

			// Currentセルが表示されているか
			if (dataGrid.CurrentCell.Column == null) return;

			if (e.Key != Key.Tab && e.Key != Key.Return) return;

			// Enterで自動的に行が入力され、カレントが名前のセルになると不具合が出るのでこの処理を行う
			int nIndex = dataGrid.SelectedIndex;
			if (bInsertedNewLine) {
				dataGrid.UpdateLayout();
				DataGridUtil.SetFocus(dataGrid, nIndex, dataGrid.CurrentCell.Column.DisplayIndex);
				if (e.Key != Key.Return) dataGrid.BeginEdit();
				bInsertedNewLine = false;
			}

			if (e.Key == Key.Return) return; // dataGridのセルに入力した時にenterで改行せず編集を終了する(pushされたenterは前行に残るので)

			if (dataGrid.CurrentCell.Column.DisplayIndex != 0) return;

			// Next→Backwardの順でやらないとうまくできないので注意
			e.Handled = true;
			element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
			dataGrid.BeginEdit();

			if (dataGrid.CurrentCell.Column == null) return;

			// Currentセルが表示されているか
			if (dataGrid.CurrentCell.Column.DisplayIndex == 0) { // nameの0番目ならもう一度
				element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
				dataGrid.BeginEdit();
			}
		}

		/// <summary>
		/// 変数定義を削除する
		/// </summary>
		/// <param name="removeList">削除する変数データ</param>
		/// <returns>削除したならtrue</returns>
		private bool RemoveObjs(List<VarDataInfo> removeList) {
			// For example, removing A and B where B is in use asks first about "A, B" and then
			// separately about "B". Cancelling either dialog removes nothing.
			if (!App.MainModel.CheckEnableModify(true)) return false;

			string strUsed = ""; // 使用されている変数名
			string strRemove = ""; // 削除しようとしている変数名

			foreach (VarDataInfo info in removeList) {
				if (App.MainModel.IsUsedVarName(info.Name, true)) {
					if (!string.IsNullOrEmpty(strUsed)) strUsed += ", ";
					strUsed += info.Name;
				}

				if (!string.IsNullOrEmpty(strRemove)) strRemove += ", ";
				strRemove += info.Name;
			}

			// 確認ダイアログ
			if (MessageBox.Show(strRemove + Resource.AskDeleteMessage, "MideZa", MessageBoxButton.OKCancel) == MessageBoxResult.Cancel) {
				return false;
			}

			if (!string.IsNullOrEmpty(strUsed)) {
				if (MessageBox.Show(strUsed + Resource.AskDeleteVariable, "MideZa", MessageBoxButton.OKCancel) == MessageBoxResult.Cancel) {
					return false;
				}
			}

			// 削除
			foreach (VarDataInfo info in removeList) {
				// Variables are removed by name, not by row position.
				varData.Remove(info.Name);
			}

			return true;
		}

		private void dataGrid_PreviewKeyDown(object sender, KeyEventArgs e) {
			// セル編集中は処理しない
			if (bCellEditing) {
				if (e.Key == Key.Escape) bPressedEscape = true;
				return;
			}

			if (e.Key == Key.Delete) {
				List<VarDataInfo> list = new List<VarDataInfo>();
				try {
					foreach (VarDataInfo info in dataGrid.SelectedItems) {
						list.Add(info);
					}
				}
				catch { }

				// A refusal marks the key handled, so the grid does not remove the selected rows
				// itself.
				if (!RemoveObjs(list)) {
					e.Handled = true;
					return;
				}
			}

			// ESCキーを押した
			if (e.Key == Key.Escape) {
				bPressedEscape = true;
			}
		}

		/// <summary>
		/// データグリッドの編集が終わった
		/// </summary>
		private void dataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e) {
			// Only text edits are checked. Edits from any other element return here.
			bCellEditing = false;

			// 編集の結果
			if (!(e.EditingElement is TextBox)) return;
			string strNew = ((TextBox)e.EditingElement).Text;

			// 名前を空にしたら行を削除する
			if (string.IsNullOrEmpty(strNew) && !string.IsNullOrEmpty(strEditData)
				   && e.Column.DisplayIndex == 1 // 1==Name
				) {
				// ESCキーでの編集キャンセルではなく、前回とは違う値にセットされた場合
				if (!bCellDeleting && !bPressedEscape) {
					bCellDeleting = true;

					List<VarDataInfo> list = new List<VarDataInfo>();
					VarDataInfo info2 = (VarDataInfo)DataGridUtil.GetData(dataGrid, dataGrid.SelectedIndex);
					if (info2 != null) list.Add(info2);

					if (!RemoveObjs(list)) {
						// Declining the removal, or ending the edit by Escape or while a deletion
						// is already running, cancels the commit.
						e.Cancel = true;
					}
					else bCellDeleted = true;

					bCellDeleting = false;
					// The Escape flag is cleared here and when an edit begins, so an Escape press
					// made before an edit does not carry over into it.
					bPressedEscape = false;
				}
				else e.Cancel = true;
			}
		}

		private void Grid_KeyUp(object sender, KeyEventArgs e) {
		}
	}

	/// <summary>
	/// 変数データの情報
	/// </summary>
	class VarInfo {
		public string Number { get; set; } /**< 行番号 */
		public string Description { get; set; } /**< コメント */
		public string Name { get; set; } /**< 変数名 */
		public string Address { get; set; } /**< メモリ領域 */
		public string InitValue { get; set; } /**< 初期値 */
		public string Save { get; set; } /**< セーブ領域 */
	}
}
