/*
 * Edits a station's list of Ethernet IP block entries. Init reads configuration item 7 from the
 * controller and decodes a two-byte count followed by 8-byte records into arrayBlock, then shows
 * each entry with a non-zero mode as a row of listViewBlock. Append, modify and delete change
 * arrayBlock and BlockListItems together. Deleted entries stay in arrayBlock with mode 0, and a
 * later append can reuse them. Rows map to arrayBlock positions by counting only used entries in
 * order. The settings button encodes every entry, used or not, in the same layout and writes them
 * back while basic communication is paused.
 */
namespace MideZa
{
    using Galvefen.Comm;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;

    public partial class FormControllerSettingBlock : UserControl
    {
        /// <summary>
        /// Holds every entry, used or unused (mode 0), in controller order; this whole list is what
        /// SetCommData sends.
        /// </summary>
        private List<ETHERNET_BLOCK> arrayBlock = new List<ETHERNET_BLOCK>();
        /// <summary>
        /// Caps the number of visible rows checked in append, not the length of arrayBlock.
        /// </summary>
        private static readonly int MAX_ETHERNET_BLOCK = 20;
        public int nStation = Config.nStation;

        private bool bUpdatingBlock = false;

        /// <summary>
        /// One row per used arrayBlock entry, in the same relative order; GetBlockIndex relies on
        /// this.
        /// </summary>
        private List<IPBlockListData> BlockListItems = new List<IPBlockListData>();

        public FormControllerSettingBlock()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Tries up to three reads and returns true on the first OK reply that carries data, or
        /// false if all three fail; decoded entries are appended to arrayBlock and BlockListItems
        /// without clearing them first.
        /// </summary>
        public bool Init()
        {
            EnumProtocolReturnCode iResult;

            for (int attempt = 0; attempt < 3; attempt++)
            {
                iResult = App.MainModel.myProtocol.SystemGetConfiguration(this.nStation, 7);

                if (iResult == EnumProtocolReturnCode.OK && App.MainModel.myProtocol.ReturnData != null)
                {
                    ETHERNET_BLOCK ebt;
                    byte[] returnData = (byte[])App.MainModel.myProtocol.ReturnData;

                    // The count is big-endian: bytes 0x00, 0x03 give 3 records at offsets 2, 10
                    // and 18, each 8 bytes, ending at byte 25.
                    int iLength = (((int)returnData[0]) * 256) + returnData[1];

                    for (int i = 0; i < iLength; i++)
                    {
                        ebt = new ETHERNET_BLOCK();
                        ebt.block_mode = returnData[2 + (i * 8)];
                        ebt.reserved = returnData[3 + (i * 8)];
                        ebt.ip0 = returnData[4 + (i * 8)];
                        ebt.ip1 = returnData[5 + (i * 8)];
                        ebt.ip2 = returnData[6 + (i * 8)];
                        ebt.ip3 = returnData[7 + (i * 8)];
                        ebt.ip3_to = returnData[8 + (i * 8)];
                        ebt.ip_all = returnData[9 + (i * 8)];
                        arrayBlock.Add(ebt);
                    }

                    FillBlockList();

                    return true;
                }
            }

            return false;
        }

        private IPBlockListData GetBlockItem(ETHERNET_BLOCK eb)
        {
            string sMode;
            IPBlockListData ipItem = new IPBlockListData();

            // Mode 1 shows Allow, 2 shows Deny, and any other value shows NotUse.
            if (eb.block_mode == 1)
                sMode = Resource.Allow;
            else if (eb.block_mode == 2)
                sMode = Resource.Deny;
            else
                sMode = Resource.NotUse;

            ipItem.BlockMode = sMode;

            sMode = "";

            if (eb.block_mode != 0)
            {
                if (eb.ip_all == 1)
                    sMode = Resource.AllIP;
                else
                    sMode = eb.ip0.ToString() + "." + eb.ip1.ToString() + "." + eb.ip2.ToString() + "." + eb.ip3.ToString() + "~" + eb.ip3_to.ToString();
            }

            ipItem.IP = sMode;

            return ipItem;
        }

        private void FillBlockList()
        {
            IPBlockListData fi;

            for (int i = 0; i < this.arrayBlock.Count; i++)
            {
                ETHERNET_BLOCK ebiCurrent = this.arrayBlock[i];

                // Unused slots get no row, so row indexes differ from arrayBlock indexes once a
                // slot is unused.
                if (ebiCurrent.block_mode == 0)
                    continue;

                fi = this.GetBlockItem(ebiCurrent);
                BlockListItems.Add(fi);
            }

            // A List does not raise change notifications, so later edits reset ItemsSource to null
            // and back to refresh the view.
            listViewBlock.ItemsSource = BlockListItems;
        }

        private void DialogToMemory_Block()
        {
            if (bUpdatingBlock)
                return;

            if (listViewBlock.SelectedItems.Count == 0)
                return;

            int i = this.listViewBlock.SelectedIndex;

            if (i < 0)
                return;

        }

        /// <summary>
        /// Runs on every selection change; it only checks that a row is selected and changes no
        /// state.
        /// </summary>
        private void MemoryToDialog_Block()
        {
            if (listViewBlock.SelectedItems.Count == 0)
                return;

            int i = listViewBlock.SelectedIndex;

            if (i < 0)
                return;
        }

        private void SetCommData()
        {
            // Returns without a message when the port is not ready, so nothing is sent.
            if (!App.MainModel.IsPortReady())
            {
                return;
            }

            EnumProtocolReturnCode iResult;

            int iByteCount = 0;
            // Two count bytes plus 8 per entry: 5 entries give 42 bytes, and iByteCount ends equal
            // to the buffer length.
            byte[] buffer = new byte[(this.arrayBlock.Count * 8) + 2];

            // Same big-endian count layout that Init decodes.
            buffer[iByteCount++] = (byte)(this.arrayBlock.Count / 256);
            buffer[iByteCount++] = (byte)(this.arrayBlock.Count % 256);

            ETHERNET_BLOCK eb;

            for (int i = 0; i < this.arrayBlock.Count; i++)
            {
                eb = this.arrayBlock[i];

                buffer[iByteCount++] = eb.block_mode;
                buffer[iByteCount++] = eb.reserved;
                buffer[iByteCount++] = eb.ip0;
                buffer[iByteCount++] = eb.ip1;
                buffer[iByteCount++] = eb.ip2;
                buffer[iByteCount++] = eb.ip3;
                buffer[iByteCount++] = eb.ip3_to;
                buffer[iByteCount++] = eb.ip_all;
            }

            // Basic polling is paused for the duration of the configuration write and resumed
            // after it.
            App.MainModel.threadComm.PauseBasicComm(true);
            iResult = App.MainModel.myProtocol.SystemSetConfiguration(this.nStation, 7, iByteCount, buffer);
            App.MainModel.threadComm.PauseBasicComm(false);

            if (iResult != EnumProtocolReturnCode.OK)
            {
                MessageBox.Show(Resource.SettingErrorMessage);
            }
        }

        private void listView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            MemoryToDialog_Block();
        }

        private void buttonAppend_Click(object sender, RoutedEventArgs e)
        {
            // Counts visible rows only, so unused slots kept in arrayBlock do not count toward the
            // limit.
            int iTotal = BlockListItems.Count();

            if (iTotal >= FormControllerSettingBlock.MAX_ETHERNET_BLOCK)
            {
                if (App.bKorean)
                    MessageBox.Show(Resource.MaxCount + "(" + MAX_ETHERNET_BLOCK.ToString() + ")" + Resource.InputExceedMessage);
                else
                    MessageBox.Show(Resource.InputExceedMessage + Resource.MaxCount + "(" + MAX_ETHERNET_BLOCK.ToString() + ")");

                return;
            }

            // The first unused slot is reused; when none exists a fresh slot is added for the
            // dialog.
            int iSlot = this.arrayBlock.FindIndex(b => b.block_mode == 0);
            // A cancelled dialog leaves a freshly added slot with mode 0; it gets no row but is
            // still encoded by SetCommData.
            if (iSlot < 0)
            {
                arrayBlock.Add(new ETHERNET_BLOCK());
                iSlot = arrayBlock.Count - 1;
            }

            // The new row is placed among the visible rows in arrayBlock order, so list rows keep
            // matching used arrayBlock entries in order.
            DlgControllerSettingBlockEle dlg = new DlgControllerSettingBlockEle(App.MainModel.MainWindow, arrayBlock[iSlot]);

            if (dlg.ShowDialog() != true)
                return;

            ETHERNET_BLOCK ethernet = this.arrayBlock[iSlot];
            // ETHERNET_BLOCK is a reference type, since delete assigns its fields through the list
            // indexer, so values the dialog sets on this object are read back through
            // arrayBlock[iSlot].
            dlg.GetValue(ref ethernet);

            IPBlockListData fi = this.GetBlockItem(this.arrayBlock[iSlot]);
            listViewBlock.ItemsSource = null;
            // With modes [1,0,2] and iSlot 1, one used entry precedes the slot, so the row goes in
            // at index 1, between the rows for entries 0 and 2.
            BlockListItems.Insert(this.arrayBlock.Take(iSlot).Count(b => b.block_mode != 0), fi);
            listViewBlock.ItemsSource = BlockListItems;
            listViewBlock.InvalidateVisual();
        }

        /// <summary>
        /// Maps a row to its arrayBlock index. With modes [1,0,2,1] and row 1: k=0 is used and
        /// compares 1 before decrementing; k=1 is skipped without decrementing because of
        /// short-circuit; k=2 compares 0 and returns 2. Returns -1 when the row exceeds the used
        /// count.
        /// </summary>
        private int GetBlockIndex(int iRow)
        {
            for (int k = 0; k < this.arrayBlock.Count; k++)
            {
                if (this.arrayBlock[k].block_mode != 0 && iRow-- == 0)
                    return k;
            }

            return -1;
        }

        private void ExecuteModify()
        {
            int i = listViewBlock.SelectedIndex;
            if (i < 0)
                return;

            int iBlock = this.GetBlockIndex(i);
            if (iBlock < 0)
                return;

            DlgControllerSettingBlockEle dlg = new DlgControllerSettingBlockEle(App.MainModel.MainWindow, arrayBlock[iBlock]);

            if (dlg.ShowDialog() != true)
                return;

            ETHERNET_BLOCK ethernet = this.arrayBlock[iBlock];

            dlg.GetValue(ref ethernet);

            IPBlockListData fi = this.GetBlockItem(this.arrayBlock[iBlock]);
        
            listViewBlock.ItemsSource = null;

            // Replacing in place keeps the row at the same position as its arrayBlock entry.
            BlockListItems.RemoveAt(i);
            BlockListItems.Insert(i, fi);

            listViewBlock.ItemsSource = BlockListItems;
            listViewBlock.InvalidateVisual();
        }

        private void buttonModify_Click(object sender, RoutedEventArgs e)
        {
            ExecuteModify();
        }

        private void buttonDelete_Click(object sender, RoutedEventArgs e)
        {
            int i = listViewBlock.SelectedIndex;
            if (i < 0)
                return;

            if (i >= this.BlockListItems.Count)
                return;

            int iBlock = this.GetBlockIndex(i);
            if (iBlock < 0)
                return;

            // The slot is zeroed rather than removed, so other entries keep their indexes and
            // append can reuse it; reserved is left as it was.
            this.arrayBlock[iBlock].block_mode = 0;
            this.arrayBlock[iBlock].ip_all = 0;
            this.arrayBlock[iBlock].ip0 = 0;
            this.arrayBlock[iBlock].ip1 = 0;
            this.arrayBlock[iBlock].ip2 = 0;
            this.arrayBlock[iBlock].ip3 = 0;
            this.arrayBlock[iBlock].ip3_to = 0;

            listViewBlock.ItemsSource = null;
            // The visible row is removed while arrayBlock is not; row indexes are mapped to
            // arrayBlock indexes by skipping unused slots.
            BlockListItems.RemoveAt(i);
            listViewBlock.ItemsSource = BlockListItems;
            listViewBlock.InvalidateVisual();
        }

        private void listViewBlock_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            DependencyObject dep = (DependencyObject)e.OriginalSource;

            // Walks up the visual tree so that only a double-click inside an item opens the modify
            // dialog, not one on empty space or the header.
            while ((dep != null) && !(dep is ListViewItem))
            {
                dep = VisualTreeHelper.GetParent(dep);
            }

            if (dep != null)
            {
                ExecuteModify();
            }
        }

        private void ButtonSettingEthernet_Clicked(object sender, RoutedEventArgs e)
        {
            SetCommData();
            // The flag is set even when SetCommData returned early or the write failed.
            App.MainModel.bResetNeeded = true;
        }
    }
}
