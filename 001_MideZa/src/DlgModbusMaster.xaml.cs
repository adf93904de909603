/*
 * Edits the Modbus master table kept on a device. On construction the dialog reads configuration
 * item 21 from the station and unpacks it into list-view rows. On OK it packs the rows back into
 * the same big-endian byte layout and writes them to the device. Each row is held as flat strings
 * (ModbusMasterData), and GetModbusMasterObj and SetListViewData convert between such a row and a
 * ModbusMasterObj of up to ten blocks. Append, modify and delete change only the list view, with
 * editing done in DlgModbusMasterSub, so nothing reaches the device until ExecuteOK succeeds.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Net.NetworkInformation;
using Microsoft.Win32;
using NetTools;
using COMMON.IO;

namespace MideZa
{
	/// <summary>
	/// One list-view row in display form: the station, a text summary of its blocks, the block
	/// count, and five fields for each of ten blocks numbered 0 to 9. Every value is a string, so
	/// GetModbusMasterObj has to parse them back to numbers before they can be written out.
	/// </summary>
	class ModbusMasterData
    {
        public string Station { get; set; }
        public string Setting { get; set; }
        public string Count { get; set; }
        public string Write0 { get; set; }
        public string Port0 { get; set; }
        public string Start0 { get; set; }
        public string Count0 { get; set; }
        public string Address0 { get; set; }
        public string Write1 { get; set; }
        public string Port1 { get; set; }
        public string Start1 { get; set; }
        public string Count1 { get; set; }
        public string Address1 { get; set; }
        public string Write2 { get; set; }
        public string Port2 { get; set; }
        public string Start2 { get; set; }
        public string Count2 { get; set; }
        public string Address2 { get; set; }
        public string Write3 { get; set; }
        public string Port3 { get; set; }
        public string Start3 { get; set; }
        public string Count3 { get; set; }
        public string Address3 { get; set; }
        public string Write4 { get; set; }
        public string Port4 { get; set; }
        public string Start4 { get; set; }
        public string Count4 { get; set; }
        public string Address4 { get; set; }
        public string Write5 { get; set; }
        public string Port5 { get; set; }
        public string Start5 { get; set; }
        public string Count5 { get; set; }
        public string Address5 { get; set; }
        public string Write6 { get; set; }
        public string Port6 { get; set; }
        public string Start6 { get; set; }
        public string Count6 { get; set; }
        public string Address6 { get; set; }
        public string Write7 { get; set; }
        public string Port7 { get; set; }
        public string Start7 { get; set; }
        public string Count7 { get; set; }
        public string Address7 { get; set; }
        public string Write8 { get; set; }
        public string Port8 { get; set; }
        public string Start8 { get; set; }
        public string Count8 { get; set; }
        public string Address8 { get; set; }
        public string Write9 { get; set; }
        public string Port9 { get; set; }
        public string Start9 { get; set; }
        public string Count9 { get; set; }
        public string Address9 { get; set; }
    }

    public partial class DlgModbusMaster : Window
	{
        /// <summary>
        /// Caps both the number of station rows and the number of blocks per row. ExecuteOK sizes
        /// its buffer from it, and InitModbusMasterObj also uses it as the rounding step for bit
        /// addresses.
        /// </summary>
        private const int MAX_MODBUS_MASTER_COUNT = 10;
        /// <summary>
        /// Set by a double-click that lands on a row and consumed by the next MouseUp, which opens
        /// the editor and clears it.
        /// </summary>
        private bool bDoubleClicked = false;
        /// <summary>
        /// Field initialisers run before the constructor body, so Init always reads from
        /// Config.nStation; changing this later only affects the station ExecuteOK writes to.
        /// </summary>
        public int nStation = Config.nStation;
		/// <summary>
		/// Set when all three read attempts in Init fail; the dialog itself does not close in that
		/// case.
		/// </summary>
		public bool bFail = false;
        
        public DlgModbusMaster(Window mainWnd)
		{
			this.InitializeComponent();

            // Insert code required on object creation below this point.
            this.Owner = mainWnd;
   			this.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            this.SetWindowsStatus();
   			this.PreviewKeyDown += new KeyEventHandler(HandleKeyDown);
			// Init runs before the dialog is shown, so the device read and any error message
			// happen during construction.
			this.Init();
        }
		
		/// <summary>
		/// Reads item 21 with up to three attempts, retrying only when the call does not return OK
		/// or returns no data. In the layout every 16-bit value is high byte first: row count, wait
		/// time, then for each row a station and a block count, followed by 8 bytes per block
		/// (write flag, port, start, count, address). For example, 00 02 00 64 begins two rows with
		/// a wait time of 100.
		/// </summary>
		public void Init()
		{
			Galvefen.Comm.EnumProtocolReturnCode nRet;
			bool bResult = false;
			int nPos = 0;
			ModbusMasterObj obj = new ModbusMasterObj();
			int nCount;
			
			for (int nRetry=0; nRetry<3; nRetry++)
			{
				nRet = App.MainModel.myProtocol.SystemGetConfiguration(nStation,21);
				if (nRet == Galvefen.Comm.EnumProtocolReturnCode.OK && App.MainModel.myProtocol.ReturnData != null)
				{
					byte[] ReturnData = (byte[])App.MainModel.myProtocol.ReturnData;
					// A reply shorter than the 4-byte header counts as success and leaves the list
					// empty and the wait time box unchanged.
					if (ReturnData.Length < 4) { bResult = true; break; }
					
					nCount = ReturnData[nPos]*256 + ReturnData[nPos+1];	nPos += 2;
					textBoxWaitTime.Text = String.Format("{0}",ReturnData[nPos]*256 + ReturnData[nPos+1]);	nPos += 2;
					for (int i=0; i<nCount; i++)
					{
						// Truncated rows stop parsing without an error; rows already added stay,
						// and bResult still becomes true.
						if (nPos + 4 > ReturnData.Length) break;
						obj.nStation = (ushort)(ReturnData[nPos]*256 + ReturnData[nPos+1]);	nPos += 2;
						obj.nCount = (ushort)(ReturnData[nPos]*256 + ReturnData[nPos+1]);	nPos += 2;
						// A block count above ten would overrun the ten-entry data array, and each
						// block needs 8 bytes, so 3 blocks need 24 bytes after the row header.
						if (obj.nCount > MAX_MODBUS_MASTER_COUNT || nPos + obj.nCount * 8 > ReturnData.Length) break;
						for (int j=0; j<obj.nCount; j++)
						{
							obj.data[j].bWrite = ReturnData[nPos++];
							obj.data[j].nPort = ReturnData[nPos++];
							obj.data[j].nStart = (ushort)(ReturnData[nPos]*256 + ReturnData[nPos+1]);	nPos += 2;
							obj.data[j].nCount = (ushort)(ReturnData[nPos]*256 + ReturnData[nPos+1]);	nPos += 2;
							obj.data[j].nAddress = (ushort)(ReturnData[nPos]*256 + ReturnData[nPos+1]);	nPos += 2;
						}
						
						SetListViewData(i,obj);
					}
					
					bResult = true;
					break;
				}
			}
			
			// Only reached when no attempt got an OK reply with data; the user sees the error and
			// the caller can check bFail.
			if (!bResult) 
			{
				MessageBox.Show(Resource.SettingErrorMessage);
				bFail = true;
			}
		}

        /// <summary>
        /// Escape closes the dialog without writing anything to the device.
        /// </summary>
        private void HandleKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape) this.Close();
		}
		
		/// <summary>
		/// Builds the Setting column text from the first nCount blocks as "port : [start, count,
		/// address]" joined by ", "; the write flag is not shown. Two blocks give e.g. "3 : [0, 10,
		/// 0], 1 : [5, 2, 16]", and zero blocks give an empty string.
		/// </summary>
		private string GetSettingInfo(ModbusMasterObj obj)
		{
			string szString, szValue = "";
			
			for (int i=0; i<obj.nCount; i++)
			{
				szString = String.Format("{0} : [{1}, {2}, {3}]",obj.data[i].nPort,obj.data[i].nStart,obj.data[i].nCount,obj.data[i].nAddress);
				if (!String.IsNullOrEmpty(szValue)) szValue += ", ";
				szValue += szString;
			}
			
			return szValue;
		}
		
		/// <summary>
		/// Inserts a row for obj at nPos and returns its index; any nPos outside 0..Count-1,
		/// including -1, appends instead. All ten blocks are copied even when nCount is smaller, so
		/// obj.data must hold at least ten entries.
		/// </summary>
		private int SetListViewData(int nPos, ModbusMasterObj obj)
        {
            bool bAdd = false;
            if (nPos < 0 || nPos >= this.listViewData.Items.Count) { bAdd = true; nPos = this.listViewData.Items.Count; }

            string szSetting = GetSettingInfo(obj);
            ModbusMasterData item = new ModbusMasterData
            {
                Station = obj.nStation.ToString(), Setting = szSetting, Count = obj.nCount.ToString(), 
                Write0 = obj.data[0].bWrite.ToString(), Port0= obj.data[0].nPort.ToString(), 
                Start0 = obj.data[0].nStart.ToString(), Count0 = obj.data[0].nCount.ToString(), Address0 = obj.data[0].nAddress.ToString(),
                Write1 = obj.data[1].bWrite.ToString(), Port1 = obj.data[1].nPort.ToString(), 
                Start1 = obj.data[1].nStart.ToString(), Count1 = obj.data[1].nCount.ToString(), Address1 = obj.data[1].nAddress.ToString(),
                Write2 = obj.data[2].bWrite.ToString(), Port2 = obj.data[2].nPort.ToString(), 
                Start2 = obj.data[2].nStart.ToString(), Count2 = obj.data[2].nCount.ToString(), Address2 = obj.data[2].nAddress.ToString(),
                Write3 = obj.data[3].bWrite.ToString(), Port3 = obj.data[3].nPort.ToString(), 
                Start3 = obj.data[3].nStart.ToString(), Count3 = obj.data[3].nCount.ToString(), Address3 = obj.data[3].nAddress.ToString(),
                Write4 = obj.data[4].bWrite.ToString(), Port4 = obj.data[4].nPort.ToString(), 
                Start4 = obj.data[4].nStart.ToString(), Count4 = obj.data[4].nCount.ToString(), Address4 = obj.data[4].nAddress.ToString(),
                Write5 = obj.data[5].bWrite.ToString(), Port5 = obj.data[5].nPort.ToString(), 
                Start5 = obj.data[5].nStart.ToString(), Count5 = obj.data[5].nCount.ToString(), Address5 = obj.data[5].nAddress.ToString(),
                Write6 = obj.data[6].bWrite.ToString(), Port6 = obj.data[6].nPort.ToString(), 
                Start6 = obj.data[6].nStart.ToString(), Count6 = obj.data[6].nCount.ToString(), Address6 = obj.data[6].nAddress.ToString(),
                Write7 = obj.data[7].bWrite.ToString(), Port7 = obj.data[7].nPort.ToString(), 
                Start7 = obj.data[7].nStart.ToString(), Count7 = obj.data[7].nCount.ToString(), Address7 = obj.data[7].nAddress.ToString(),
                Write8 = obj.data[8].bWrite.ToString(), Port8 = obj.data[8].nPort.ToString(), 
                Start8 = obj.data[8].nStart.ToString(), Count8 = obj.data[8].nCount.ToString(), Address8 = obj.data[8].nAddress.ToString(),
                Write9 = obj.data[9].bWrite.ToString(), Port9 = obj.data[9].nPort.ToString(), 
                Start9 = obj.data[9].nStart.ToString(), Count9 = obj.data[9].nCount.ToString(), Address9 = obj.data[9].nAddress.ToString(),
            };

            if (bAdd) return this.listViewData.Items.Add(item);
            else
            {
                this.listViewData.Items.Insert(nPos, item);
                return nPos;
            }
        }

        /// <summary>
        /// Selects the row, scrolls first to the row up to eight below it, then back to the row
        /// itself, so rows after the selection come into view where possible. With 20 rows and nPos
        /// 3 it scrolls to row 11, then row 3. Out-of-range positions, such as -1 on an empty list,
        /// do nothing.
        /// </summary>
        private void SetCurSel(int nPos)
        {
            if (nPos < 0 || nPos >= this.listViewData.Items.Count) return;

            this.listViewData.SelectedIndex = nPos;

            int nTop = Math.Min(nPos + 8, this.listViewData.Items.Count - 1);
            this.listViewData.ScrollIntoView(this.listViewData.Items[nTop]);
            this.listViewData.ScrollIntoView(this.listViewData.Items[nPos]);
        }

        private void SetWindowsStatus()
        {
        }

        /// <summary>
        /// Packs all rows into the layout Init reads and writes them as item 21 in one call. The
        /// row count and wait time form the 4-byte header, and each row adds 4 bytes plus 8 per
        /// block. nPos ends as the number of bytes actually used, which is the length sent.
        /// </summary>
        private void ExecuteOK()
		{
			// Room for a full table: the header, then each station's header and blocks.
			byte[] bBuf = new byte[4 + MAX_MODBUS_MASTER_COUNT * (4 + MAX_MODBUS_MASTER_COUNT * 8)];
			ModbusMasterObj obj;
			int nPos = 0;
			int nCount = this.listViewData.Items.Count;
			int nVal = nCount;
			
			nVal = NetTools.ConvertTool.ToInt32(nVal); 
			// High byte first, matching how Init decodes; a value of 300 becomes 1 then 44.
			bBuf[nPos++] = (byte)(nVal / 256); 
			bBuf[nPos++] = (byte)(nVal % 256);
			// The wait time is parsed from the text box at the moment OK is pressed, not from the
			// value Init loaded.
			nVal = NetTools.ConvertTool.ToInt32(CommonLib.Number.StringToInt(textBoxWaitTime.Text)); 
			bBuf[nPos++] = (byte)(nVal / 256); 
			bBuf[nPos++] = (byte)(nVal % 256);
			
			for (int i=0; i<nCount; i++)
			{
				obj = GetModbusMasterObj(i);
				if (obj == null) continue;
				
				nVal = obj.nStation;   nVal = NetTools.ConvertTool.ToInt32(nVal); 	bBuf[nPos++] = (byte)(nVal / 256); 	bBuf[nPos++] = (byte)(nVal % 256);
				nVal = obj.nCount;   nVal = NetTools.ConvertTool.ToInt32(nVal); 	bBuf[nPos++] = (byte)(nVal / 256); 	bBuf[nPos++] = (byte)(nVal % 256);
				for (int j=0; j<obj.nCount; j++)
				{
					// The write flag and port take one byte each, as Init reads them;
					// GetModbusMasterObj already cast them to byte.
					nVal = obj.data[j].bWrite;    		        bBuf[nPos++] = (byte)nVal;
					nVal = obj.data[j].nPort;    		        bBuf[nPos++] = (byte)nVal;
					nVal = obj.data[j].nStart;   nVal = NetTools.ConvertTool.ToInt32(nVal); 	bBuf[nPos++] = (byte)(nVal / 256); 	bBuf[nPos++] = (byte)(nVal % 256);
					nVal = obj.data[j].nCount;   nVal = NetTools.ConvertTool.ToInt32(nVal); 	bBuf[nPos++] = (byte)(nVal / 256); 	bBuf[nPos++] = (byte)(nVal % 256);
					nVal = obj.data[j].nAddress; nVal = NetTools.ConvertTool.ToInt32(nVal); 	bBuf[nPos++] = (byte)(nVal / 256); 	bBuf[nPos++] = (byte)(nVal % 256);
				}
			}
			
			Galvefen.Comm.EnumProtocolReturnCode nRet;
			// Basic polling is paused only around the write and resumed right after it, whatever
			// the return code.
			App.MainModel.threadComm.PauseBasicComm(true);
			nRet = App.MainModel.myProtocol.SystemSetConfiguration(nStation,21,nPos,bBuf);
			App.MainModel.threadComm.PauseBasicComm(false);
			// On failure the dialog stays open with its rows intact, so OK can be pressed again;
			// on success, setting DialogResult to true closes it.
			if (nRet != Galvefen.Comm.EnumProtocolReturnCode.OK) 
			{
				MessageBox.Show(Resource.SettingErrorMessage);
			}
			else this.DialogResult = true;
		}

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            this.ExecuteOK();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// Marks the double-click only when it started inside a ListViewItem, found by walking up
        /// the visual tree from the clicked element; clicks on the header or empty space leave the
        /// flag unset. The edit itself is started from listViewData_MouseUp.
        /// </summary>
        private void listViewData_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			DependencyObject dep = (DependencyObject)e.OriginalSource;

			while (dep != null && !(dep is ListViewItem))
			{
				dep = VisualTreeHelper.GetParent(dep);
			}

			if (dep != null) 
			{
				bDoubleClicked = true;
				return;
			}
		}

		private void SetModified()
		{
			if (App.MainModel.ActiveViewModel != null) App.MainModel.ActiveViewModel.SetModified();
		}
		
		/// <summary>
		/// Rebuilds a ModbusMasterObj from the row's strings and returns null for an out-of-range
		/// index. Values are parsed with StringToInt and then cast, so anything beyond the type's
		/// range wraps: a start of 70000 becomes 4464 as a ushort.
		/// </summary>
		private ModbusMasterObj GetModbusMasterObj(int nPos)
		{
			if (nPos < 0 || nPos >= this.listViewData.Items.Count) return null;
			
			ModbusMasterObj obj = new ModbusMasterObj();
			ModbusMasterData item = (ModbusMasterData)this.listViewData.Items[nPos];
			
			obj.nStation = (ushort)CommonLib.Number.StringToInt(item.Station);
			obj.nCount = (ushort)CommonLib.Number.StringToInt(item.Count);
			obj.data[0].bWrite = (byte)CommonLib.Number.StringToInt(item.Write0); obj.data[0].nPort = (byte)CommonLib.Number.StringToInt(item.Port0); 
			obj.data[0].nStart = (ushort)CommonLib.Number.StringToInt(item.Start0); obj.data[0].nCount = (ushort)CommonLib.Number.StringToInt(item.Count0); obj.data[0].nAddress = (ushort)CommonLib.Number.StringToInt(item.Address0);
			obj.data[1].bWrite = (byte)CommonLib.Number.StringToInt(item.Write1); obj.data[1].nPort = (byte)CommonLib.Number.StringToInt(item.Port1); 
			obj.data[1].nStart = (ushort)CommonLib.Number.StringToInt(item.Start1); obj.data[1].nCount = (ushort)CommonLib.Number.StringToInt(item.Count1); obj.data[1].nAddress = (ushort)CommonLib.Number.StringToInt(item.Address1);
			obj.data[2].bWrite = (byte)CommonLib.Number.StringToInt(item.Write2); obj.data[2].nPort = (byte)CommonLib.Number.StringToInt(item.Port2); 
			obj.data[2].nStart = (ushort)CommonLib.Number.StringToInt(item.Start2); obj.data[2].nCount = (ushort)CommonLib.Number.StringToInt(item.Count2); obj.data[2].nAddress = (ushort)CommonLib.Number.StringToInt(item.Address2);
			obj.data[3].bWrite = (byte)CommonLib.Number.StringToInt(item.Write3); obj.data[3].nPort = (byte)CommonLib.Number.StringToInt(item.Port3); 
			obj.data[3].nStart = (ushort)CommonLib.Number.StringToInt(item.Start3); obj.data[3].nCount = (ushort)CommonLib.Number.StringToInt(item.Count3); obj.data[3].nAddress = (ushort)CommonLib.Number.StringToInt(item.Address3);
			obj.data[4].bWrite = (byte)CommonLib.Number.StringToInt(item.Write4); obj.data[4].nPort = (byte)CommonLib.Number.StringToInt(item.Port4); 
			obj.data[4].nStart = (ushort)CommonLib.Number.StringToInt(item.Start4); obj.data[4].nCount = (ushort)CommonLib.Number.StringToInt(item.Count4); obj.data[4].nAddress = (ushort)CommonLib.Number.StringToInt(item.Address4);
			obj.data[5].bWrite = (byte)CommonLib.Number.StringToInt(item.Write5); obj.data[5].nPort = (byte)CommonLib.Number.StringToInt(item.Port5); 
			obj.data[5].nStart = (ushort)CommonLib.Number.StringToInt(item.Start5); obj.data[5].nCount = (ushort)CommonLib.Number.StringToInt(item.Count5); obj.data[5].nAddress = (ushort)CommonLib.Number.StringToInt(item.Address5);
			obj.data[6].bWrite = (byte)CommonLib.Number.StringToInt(item.Write6); obj.data[6].nPort = (byte)CommonLib.Number.StringToInt(item.Port6); 
			obj.data[6].nStart = (ushort)CommonLib.Number.StringToInt(item.Start6); obj.data[6].nCount = (ushort)CommonLib.Number.StringToInt(item.Count6); obj.data[6].nAddress = (ushort)CommonLib.Number.StringToInt(item.Address6);
			obj.data[7].bWrite = (byte)CommonLib.Number.StringToInt(item.Write7); obj.data[7].nPort = (byte)CommonLib.Number.StringToInt(item.Port7); 
			obj.data[7].nStart = (ushort)CommonLib.Number.StringToInt(item.Start7); obj.data[7].nCount = (ushort)CommonLib.Number.StringToInt(item.Count7); obj.data[7].nAddress = (ushort)CommonLib.Number.StringToInt(item.Address7);
			obj.data[8].bWrite = (byte)CommonLib.Number.StringToInt(item.Write8); obj.data[8].nPort = (byte)CommonLib.Number.StringToInt(item.Port8); 
			obj.data[8].nStart = (ushort)CommonLib.Number.StringToInt(item.Start8); obj.data[8].nCount = (ushort)CommonLib.Number.StringToInt(item.Count8); obj.data[8].nAddress = (ushort)CommonLib.Number.StringToInt(item.Address8);
			obj.data[9].bWrite = (byte)CommonLib.Number.StringToInt(item.Write9); obj.data[9].nPort = (byte)CommonLib.Number.StringToInt(item.Port9); 
			obj.data[9].nStart = (ushort)CommonLib.Number.StringToInt(item.Start9); obj.data[9].nCount = (ushort)CommonLib.Number.StringToInt(item.Count9); obj.data[9].nAddress = (ushort)CommonLib.Number.StringToInt(item.Address9);

			return obj;
		}
		
		/// <summary>
		/// Replaces the row at nIndex in place and reselects it. A negative nIndex appends a new
		/// row through SetListViewData's append case and leaves the selection to the caller.
		/// </summary>
		private void SetModbusMasterObj(int nIndex, ModbusMasterObj obj)
		{
			if (nIndex >= 0) this.listViewData.Items.RemoveAt(nIndex);
			SetListViewData(nIndex,obj);
			if (nIndex >= 0) SetCurSel(nIndex);
		}
		
		/// <summary>
		/// Proposes defaults for a new row from all existing rows: a station above every existing
		/// one, and start addresses for blocks 0 to 3 just past the highest end address used by
		/// each kind of port. Register and IO board identify ends are rounded up to a multiple of
		/// 16, while coil, discrete input and IO board DO ends are rounded up to a multiple of 10.
		/// For example, address 100 with count 5 ends at 105 and gives 112, and a coil at 0 with
		/// count 8 gives 10.
		/// </summary>
		private void InitModbusMasterObj(ref ModbusMasterObj obj)
		{
			ModbusMasterObj objPrev = null;
        	ItemCollection items = this.listViewData.Items;
           	int nCount = items.Count;
           	int nAddress;

            for (int i = 0; i < nCount; i++)
            {
            	objPrev = GetModbusMasterObj(i);
            	if (objPrev == null) continue;
            	
            	// Only ever raises the station: starting from 0, rows 1 and 4 give 2 and then 5.
            	if (objPrev.nStation >= obj.nStation) obj.nStation = (ushort)(objPrev.nStation+1);
            	
            	for (int j=0; j<objPrev.nCount; j++)
            	{
            		// Each kind of port feeds one fixed block of the new object: registers feed
            		// block 0, IO board identify block 1, coils and discrete inputs block 2, and
            		// IO board DO block 3. Ports of any other kind are ignored.
            		if (objPrev.data[j].nPort == (byte)EnumModbusType.HoldingRegister || objPrev.data[j].nPort == (byte)EnumModbusType.InputRegister)
            		{
            			nAddress = objPrev.data[j].nAddress + objPrev.data[j].nCount;
            			nAddress = ((nAddress+15)/16)*16;
            			if (nAddress > obj.data[0].nAddress) obj.data[0].nAddress = (ushort)nAddress;
            		}
            		else if (objPrev.data[j].nPort == (byte)EnumModbusType.IOBoardIdentify)
            		{
            			nAddress = objPrev.data[j].nAddress + objPrev.data[j].nCount;
            			nAddress = ((nAddress+15)/16)*16;
            			if (nAddress > obj.data[1].nAddress) obj.data[1].nAddress = (ushort)nAddress;
            		}
            		else if (objPrev.data[j].nPort == (byte)EnumModbusType.Coil || objPrev.data[j].nPort == (byte)EnumModbusType.DiscreteInput)
            		{
            			nAddress = objPrev.data[j].nAddress + objPrev.data[j].nCount;
            			// (n+9)/10*10 rounds up to a multiple of 10 the same way (n+15)/16*16 does
            			// for 16; an end of 23 gives 30, and an end of 30 stays 30.
            			nAddress = ((nAddress+9)/MAX_MODBUS_MASTER_COUNT)*MAX_MODBUS_MASTER_COUNT;
            			if (nAddress > obj.data[2].nAddress) obj.data[2].nAddress = (ushort)nAddress;
            		}
            		else if (objPrev.data[j].nPort == (byte)EnumModbusType.IOBoardDO)
            		{
            			nAddress = objPrev.data[j].nAddress + objPrev.data[j].nCount;
            			nAddress = ((nAddress+9)/MAX_MODBUS_MASTER_COUNT)*MAX_MODBUS_MASTER_COUNT;
            			if (nAddress > obj.data[3].nAddress) obj.data[3].nAddress = (ushort)nAddress;
            		}
            	}
           	}
		}
		
        /// <summary>
        /// Refuses a new row once ten exist. Otherwise it opens the editor with the proposed
        /// values, and on OK appends the edited object and selects the new last row.
        /// </summary>
        private void buttonAppend_Click(object sender, RoutedEventArgs e)
        {
        	if (this.listViewData.Items.Count >= MAX_MODBUS_MASTER_COUNT) 
  			{
				string szString = string.Format(Resource.ExceedMaxModbusMaster,MAX_MODBUS_MASTER_COUNT);
				MessageBox.Show(szString);
				return;
			}   
        	
        	ModbusMasterObj obj = new ModbusMasterObj();
        	
        	InitModbusMasterObj(ref obj);
			
      		DlgModbusMasterSub dlg = new DlgModbusMasterSub(App.MainModel.MainWindow,obj);
   			bool? bRet = dlg.ShowDialog();
   			// Only an explicit false from the editor cancels the append.
   			if (bRet == false) return;
   			
   			SetModbusMasterObj(-1,dlg.m_Obj);
			SetCurSel(this.listViewData.Items.Count-1);
        }
        
        /// <summary>
        /// Edits the selected row in the editor and writes the result back at the same position;
        /// cancel leaves the row untouched. Nothing is sent to the device until OK.
        /// </summary>
        private void ExecuteModify()
        {
        	int nPos = this.listViewData.SelectedIndex;
        	if (nPos < 0 || nPos >= this.listViewData.Items.Count) return;
        	
        	ModbusMasterObj obj = GetModbusMasterObj(nPos);
        	
      		DlgModbusMasterSub dlg = new DlgModbusMasterSub(App.MainModel.MainWindow,obj);
   			bool? bRet = dlg.ShowDialog();
   			if (bRet == false) return;
   			
   			SetModbusMasterObj(nPos,dlg.m_Obj);
        }

        private void buttonModify_Click(object sender, RoutedEventArgs e)
        {
			this.ExecuteModify();			
        }

        /// <summary>
        /// Asks for confirmation before removing the selected row, then selects the row that moved
        /// into its place, or the new last row if the last one was deleted. When the list becomes
        /// empty the index is -1, and SetCurSel does nothing.
        /// </summary>
        private void buttonDelete_Click(object sender, RoutedEventArgs e)
        {
			int nPos = this.listViewData.SelectedIndex;
			if (nPos < 0 || nPos >= this.listViewData.Items.Count)
			{
				MessageBox.Show("항목을 선택한 후 삭제를 수행하세요.","MideZa");
				return;
			}
			
			
			if (MessageBox.Show("선택한 항목을 삭제할까요?","MideZa",MessageBoxButton.OKCancel) == MessageBoxResult.Cancel) return;

            this.listViewData.Items.RemoveAt(nPos);
            
           	if (nPos >= this.listViewData.Items.Count) nPos = this.listViewData.Items.Count-1;
			SetCurSel(nPos);
 		}

        /// <summary>
        /// Opens the editor only after a double-click on a row has been flagged, and clears the
        /// flag on every mouse-up, so single clicks never start an edit.
        /// </summary>
        private void listViewData_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (this.bDoubleClicked)
            {
            	this.ExecuteModify();
            }
            this.bDoubleClicked = false;
        }
        private void listViewData_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
    }
}
