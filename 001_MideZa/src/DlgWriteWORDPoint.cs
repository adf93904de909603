/*
 * Offers the point's current value for editing and checks the entry against the range of the
 * memory type. It then writes the value with the protocol call that matches that type, all to
 * station Config.nStation. A refused entry or a failed write keeps the dialog open. Only a
 * successful write sets DialogResult.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using Galvefen.Comm;

namespace MideZa
{
    /// <summary>
    /// Writes one word, double word, float or byte point of the controller while monitoring.
    /// </summary>
    public partial class DlgWriteWORDPoint : Window
    {
        int nTableNo;
        EnumMemoryType memoryType;
        int nAddress;
        bool bHex;

        /// <summary>
        /// dValue, the value monitoring shows now, is offered for editing; with bHex it is shown
        /// and read in hexadecimal.
        /// </summary>
        public DlgWriteWORDPoint(Window parent, string strName, int nTableNo, EnumMemoryType memoryType, int nAddress, double dValue, bool bHex)
        {
            InitializeComponent();

            Owner = parent;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            Title = Resource.Write;
            this.nTableNo = nTableNo;
            this.memoryType = memoryType;
            this.nAddress = nAddress;
            this.bHex = bHex;
            labelName.Content = strName;
            labelAddress.Content = string.Format("{0} {1} : {2} ({3})", Resource.TableNumber, nTableNo, nAddress, memoryType);
            labelValue.Content = Resource.Value;
            // The cast to long drops any fraction, so 255.0 shows as "FF". A negative value shows
            // in the two's complement form of long, so -1 shows as "FFFFFFFFFFFFFFFF", which
            // ExecuteOK parses back to -1.
            if (bHex)
                textBoxValue.Text = ((long)dValue).ToString("X");
            else
                textBoxValue.Text = dValue.ToString();
            textBoxValue.Focus();
            textBoxValue.SelectAll();

            this.PreviewKeyDown += new KeyEventHandler(HandleKeyDown);
        }

        void HandleKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                Close();
            else if (e.Key == Key.Enter)
                ExecuteOK();
        }

        void ExecuteOK()
        {
            // A word or byte takes its signed or unsigned range, a double word that of int or uint.
            double dMin = short.MinValue, dMax = ushort.MaxValue;
            if (memoryType == EnumMemoryType.BYTE)
            {
                dMin = sbyte.MinValue;
                dMax = byte.MaxValue;
            }
            else if (memoryType == EnumMemoryType.DWORD)
            {
                dMin = int.MinValue;
                dMax = uint.MaxValue;
            }
            long nHex;
            double dValue;
            bool bOk;
            if (bHex)
            {
                // HexNumber accepts hex digits with surrounding spaces only, so an entry such as
                // "0x1F" or "-1F" is refused.
                bOk = long.TryParse(textBoxValue.Text.Trim(), NumberStyles.HexNumber, null, out nHex);
                dValue = nHex;
            }
            else
                bOk = double.TryParse(textBoxValue.Text.Trim(), out dValue);
            // Values other than FLOAT must be whole numbers within the range. For example, 1.5 or
            // 70000 entered for a WORD shows the message.
            if (!bOk || (memoryType != EnumMemoryType.FLOAT && (dValue != Math.Floor(dValue) || dValue < dMin || dValue > dMax)))
            {
                MessageBox.Show(Resource.InputExceedMessage, "MideZa");
                return;
            }

            MyProtocolAobClient protocol = App.MainModel.myProtocol;
            EnumProtocolReturnCode ret;
            // Negative entries wrap into the unsigned type. For example, -1 is written as
            // 0xFFFFFFFF for a DWORD and as 65535 for a WORD. A BYTE keeps only its low eight
            // bits, so -1 becomes 255. A BYTE is written with WriteWord.
            if (memoryType == EnumMemoryType.FLOAT)
                ret = protocol.WriteFloat(Config.nStation, nTableNo, nAddress, (float)dValue);
            else if (memoryType == EnumMemoryType.DWORD)
                ret = protocol.WriteDWord(Config.nStation, nTableNo, nAddress, (uint)(long)dValue);
            else if (memoryType == EnumMemoryType.BYTE)
                ret = protocol.WriteWord(Config.nStation, nTableNo, nAddress, (ushort)((long)dValue & 0xFF));
            else
                ret = protocol.WriteWord(Config.nStation, nTableNo, nAddress, (ushort)(long)dValue);
            // The message adds the protocol's own error text, and the dialog stays open so the
            // value can be tried again.
            if (ret != EnumProtocolReturnCode.Success)
            {
                MessageBox.Show(Resource.ExecuteCommandErrorMessage + "\n" + protocol.sErrorMessage, "MideZa");
                return;
            }
            DialogResult = true;
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            ExecuteOK();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
