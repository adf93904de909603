using System.Windows;
using System.Windows.Input;
using Galvefen.Comm;

namespace MideZa
{
    /// <summary>
    /// Writes one bit point of the controller while monitoring: ON sets it, OFF clears it.
    /// </summary>
    public partial class DlgWriteBITPoint : Window
    {
        int nTableNo;
        int nWordNumber;
        int nBitNumber;

        /// <summary>
        /// nWordNumber and nBitNumber locate the bit as DrawTool.ExecuteControl splits its address
        /// (a LOCAL word carries the program position above bit 12). nTableBitNo, the number in the
        /// point's name, is not needed for the write.
        /// </summary>
        public DlgWriteBITPoint(Window parent, string strName, int nTableNo, int nWordNumber, int nBitNumber, int nTableBitNo)
        {
            InitializeComponent();

            Owner = parent;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            Title = Resource.Write;
            this.nTableNo = nTableNo;
            this.nWordNumber = nWordNumber;
            this.nBitNumber = nBitNumber;
            labelName.Content = strName;
            labelAddress.Content = string.Format("{0} {1} : {2}.{3}", Resource.TableNumber, nTableNo, nWordNumber, nBitNumber);

            this.PreviewKeyDown += new KeyEventHandler(HandleKeyDown);
        }

        void HandleKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                Close();
        }

        void Write(bool bValue)
        {
            MyProtocolAobClient protocol = App.MainModel.myProtocol;
            if (protocol.WriteBit(Config.nStation, nTableNo, nWordNumber, nBitNumber, bValue) != EnumProtocolReturnCode.Success)
            {
                MessageBox.Show(Resource.ExecuteCommandErrorMessage + "\n" + protocol.sErrorMessage, "MideZa");
                return;
            }
            DialogResult = true;
        }

        private void buttonOn_Click(object sender, RoutedEventArgs e)
        {
            Write(true);
        }

        private void buttonOff_Click(object sender, RoutedEventArgs e)
        {
            Write(false);
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
