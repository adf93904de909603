using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using Galvefen.Comm;
using MideZa.Logic;

namespace MideZa
{
    /// <summary>
    /// The memory monitor inside FormViewMemory: shows the chosen memory table of the controller,
    /// one value a row, read with ReadBlock on each cycle of the polling thread.
    /// </summary>
    public partial class FormViewMemoryControl : UserControl
    {
        ObservableCollection<string[]> rows = new ObservableCollection<string[]>();
        /// <summary>Guards the table choice, which the polling thread reads.</summary>
        readonly object lockTable = new object();
        int nTableNo = 0;
        EnumMemoryType memoryType = EnumMemoryType.WORD;
        /// <summary>Values shown; a DWORD or FLOAT value takes two word addresses.</summary>
        int nCount = 0;

        public FormViewMemoryControl()
        {
            InitializeComponent();
        }

        /// <summary>Hooks the view to the polling thread, which then calls CallbackViewMemory.</summary>
        public void Init()
        {
            columnAddress.Header = Resource.Address;
            columnValue.Header = Resource.Value;
            listViewMemory.ItemsSource = rows;
            ThreadComm.procViewMemory = new ThreadComm.CallBackComm(CallbackViewMemory);
        }

        private void OnUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            ThreadComm.procViewMemory = null;
        }

        public void SetTableNo(int nTableNo, EnumMemoryType memoryType)
        {
            lock (lockTable)
            {
                this.nTableNo = nTableNo;
                this.memoryType = memoryType;
                CountValues();
            }
            rows.Clear();
        }

        void CountValues()
        {
            nCount = GetWordCount(nTableNo);
            if (memoryType == EnumMemoryType.DWORD || memoryType == EnumMemoryType.FLOAT)
                nCount /= 2;
        }

        /// <summary>
        /// Words in a table (FormViewMemory's tables 0-6), as MemoryInfo counts them: table 0 holds
        /// all I/O channels, DI, DO, AI and AO words in turn.
        /// </summary>
        static int GetWordCount(int nTableNo)
        {
            switch (nTableNo)
            {
                case 1: return MemoryInfo.GetCount(MemoryKind.IW);
                case 2: return MemoryInfo.GetCount(MemoryKind.QW);
                case 3: return MemoryInfo.GetCount(MemoryKind.AI);
                case 4: return MemoryInfo.GetCount(MemoryKind.AO);
                case 5: return MemoryInfo.GetCount(MemoryKind.SYSTEM);
                case 6: return MemoryInfo.GetCount(MemoryKind.MW);
                default:
                    return MemoryInfo.GetCount(MemoryKind.IW) + MemoryInfo.GetCount(MemoryKind.QW)
                        + MemoryInfo.GetCount(MemoryKind.AI) + MemoryInfo.GetCount(MemoryKind.AO);
            }
        }

        /// <summary>
        /// Runs on the polling thread: reads the table and hands the values to the UI thread. A
        /// failed read leaves the values shown before.
        /// </summary>
        void CallbackViewMemory()
        {
            int nTable, nValues;
            EnumMemoryType type;
            lock (lockTable)
            {
                // The point counts changed (controller settings): count the table again.
                if (App.MainModel.ReInitViewMemoryInfo)
                {
                    App.MainModel.ReInitViewMemoryInfo = false;
                    CountValues();
                }
                nTable = nTableNo;
                type = memoryType;
                nValues = nCount;
            }
            if (nValues <= 0)
                return;
            string sKind = ProtocolFrame.CMD_READ_WORD;
            if (type == EnumMemoryType.DWORD)
                sKind = ProtocolFrame.CMD_READ_DWORD;
            else if (type == EnumMemoryType.FLOAT)
                sKind = ProtocolFrame.CMD_READ_FLOAT;
            if (App.MainModel.myProtocol.ReadBlock(Config.nStation, nTable, 0, nValues, sKind) != EnumProtocolReturnCode.Success)
                return;
            Array values = (Array)App.MainModel.myProtocol.ReturnData;
            Dispatcher.BeginInvoke(new Action(() => ShowValues(nTable, type, values)));
        }

        void ShowValues(int nTable, EnumMemoryType type, Array values)
        {
            // The table may have changed while the values were on their way.
            if (nTable != nTableNo || type != memoryType)
                return;
            int nStep = (type == EnumMemoryType.DWORD || type == EnumMemoryType.FLOAT) ? 2 : 1;
            for (int i = 0; i < values.Length; i++)
            {
                string[] row = new string[] { (i * nStep).ToString("D4"), values.GetValue(i).ToString() };
                // Rows are replaced in place, so the list keeps its scroll position.
                if (i < rows.Count)
                    rows[i] = row;
                else
                    rows.Add(row);
            }
            while (rows.Count > values.Length)
                rows.RemoveAt(rows.Count - 1);
        }
    }
}
