/*
 * Shows a memory viewer window over its owner and lets the user pick which memory table to
 * display. The constructor registers seven tables in a list, turns them into combo box labels in
 * the same order, and selects the first. Because the labels are built in list order, a combo index
 * is also a list index, which is how the selection handler finds the table to pass to the view
 * control. Closing the window hands focus back to the main window and clears the model's reference
 * to it.
 */
namespace MideZa
{
    using CommonLib;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public partial class FormViewMemory : Window
    {
        /// <summary>
        /// Order matters: the combo box index is used directly as an index into this list.
        /// </summary>
        List<TableItem> arrayTable = new List<TableItem>();

        public FormViewMemory(MainWindow main)
        {
            InitializeComponent();

            this.Owner = main;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            formViewMemory.Init();

            // Table numbers run 0 to 6, and every table here is WORD type.
            AddTable(0, EnumMemoryType.WORD, "All Channels");
            AddTable(1, EnumMemoryType.WORD, "DI");
            AddTable(2, EnumMemoryType.WORD, "DO");
            AddTable(3, EnumMemoryType.WORD, "AI");
            AddTable(4, EnumMemoryType.WORD, "AO");
            AddTable(5, EnumMemoryType.WORD, "System Memory");
            AddTable(6, EnumMemoryType.WORD, Resource.MMemory);

            FillCombo();
            
            // Preview handling sees Escape even when a child control has focus.
            PreviewKeyDown += ExecuteKeyDown;
        }

        private void ExecuteKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                Close();
        }

        void AddTable(int table_no, EnumMemoryType memory_type, string info)
        {
            TableItem item = new TableItem();
            item.table_no = table_no;
            item.memory_type = memory_type;
            item.info = info;
            arrayTable.Add(item);
        }

        void FillCombo()
        {
            string str;
            TableItem item;

            List<string> list = new List<string>();
            for (int i = 0; i < arrayTable.Count; ++i)
            {
                item = arrayTable[i];
                // For example, table 5 gives "005-System Memory", while a DWORD table would get a
                // "DWORD: " prefix.
                if (item.memory_type == EnumMemoryType.DWORD)
                    str = string.Format("DWORD: {0:000}-{1}", item.table_no, item.info);
                else
                    str = string.Format("{0:000}-{1}", item.table_no, item.info);
                list.Add(str);
            }
            comboBoxMemoryKind.ItemsSource = list;
            comboBoxMemoryKind.SelectedIndex = 0;
        }

        private void OnClosed(object sender, EventArgs e)
        {
            App.MainModel.MainWindow.Focus();
            // Clearing the reference lets the model tell that no viewer is open.
            App.MainModel.formViewMemory = null;
        }

        private void SelectionChanged_MemoryKind(object sender, SelectionChangedEventArgs e)
        {
            TableItem item = arrayTable[comboBoxMemoryKind.SelectedIndex];
            formViewMemory.SetTableNo(item.table_no, item.memory_type);
        }
    }
}
