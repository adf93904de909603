/*
 * Lets the user read and write a controller station's encryption settings over the protocol
 * connection. Init reads configuration items 14 (flags and modes), 15 (key) and 16 (vector) in
 * that order, tries each up to three times and fills the controls. It stops at the first item that
 * never succeeds. The Setting button checks the hex lengths of the key and vector, then writes the
 * same three items in the same order and marks that a reset is needed once all three are accepted.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace MideZa
{
    public partial class FormControllerSettingCrypto : UserControl
    {
        /// <summary>
        /// Captured from Config when the control is constructed; later changes to Config.nStation
        /// do not reach this instance.
        /// </summary>
        public int nStation = Config.nStation;

        /// <summary>
        /// The position of each entry is the byte value exchanged with the controller, so
        /// reordering these arrays changes what is sent and how received values are shown.
        /// </summary>
        private readonly static string[] szCryptoMode = { "CBC", "ECB", "OFB", "CFB", "CTS" };
        private readonly static string[] szPaddingMode = { "NONE","PKCS7","ZEROS","ANSIX923","ISO10126"};
        /// <summary>
        /// With a single entry, only frame value 0 maps to a listed item.
        /// </summary>
        private readonly static string[] szCommFrame = { "DLE+STX+Data+DLE+ETX"};

        public FormControllerSettingCrypto()
        {
            InitializeComponent();

            List<string> list;
            
            list = new List<string>();
            for (int i = 0; i < szCryptoMode.Length; i++)
                list.Add(szCryptoMode[i]);
            comboBoxCryptoMode.ItemsSource = list;

            list = new List<string>();
            for (int i = 0; i < szPaddingMode.Length; i++)
                list.Add(szPaddingMode[i]);
            comboBoxPaddingMode.ItemsSource = list;

            list = new List<string>();
            for (int i = 0; i < szCommFrame.Length; i++)
                list.Add(szCommFrame[i]);
            comboBoxCommFrame.ItemsSource = list;

            SetKeyLength();
            SetVectorLength();
        }
        /// <summary>
        /// Each hex character holds 4 bits, so 32 characters show as "128Bit"; the null check keeps
        /// this from failing if it runs before the label exists.
        /// </summary>
        void SetKeyLength()
        {
            int nBitLength = textBoxKey.Text.Length * 4;
			if (labelCurrentKeyBit != null)
				labelCurrentKeyBit.Content = nBitLength.ToString()+ "Bit";
        }
        void SetVectorLength()
        {
            int nBitLength = textBoxVector.Text.Length * 4;
			if (labelCurrentVectorBit != null)
				labelCurrentVectorBit.Content = nBitLength.ToString()+ "Bit";
        }
        private void textBoxVector_TextChanged(object sender, TextChangedEventArgs e)
        {
            SetVectorLength();
        }

        private void textBoxKey_TextChanged(object sender, TextChangedEventArgs e)
        {
            SetKeyLength();
        }
        /// <summary>
        /// Returns true only when all three items were read; if an item fails three times, false is
        /// returned and the controls for it and later items keep their previous contents.
        /// </summary>
        public bool Init()
        {
            Galvefen.Comm.EnumProtocolReturnCode ret;

            bool bInit = false;
            for(int i=0;i<3;i++)
            {
                ret = App.MainModel.myProtocol.SystemGetConfiguration(nStation, 14);
                if (ret == Galvefen.Comm.EnumProtocolReturnCode.Success && App.MainModel.myProtocol.ReturnData != null)
                {
                    byte[] byRecvData = (byte[])App.MainModel.myProtocol.ReturnData;
                    // Byte 0 is the enable flag (1 means on), byte 1 selects AES when 0 and ARIA
                    // otherwise, and bytes 2-4 are the combo box indexes.
                    checkBoxUseCrypto.IsChecked = (byRecvData[0] == 0x01) ? true : false;
                    if (byRecvData[1] == 0x00)
                        radioButtonAES.IsChecked = true;
                    else
                        radioButtonARIA.IsChecked = true;
                    comboBoxCryptoMode.SelectedIndex = (int)byRecvData[2];
                    comboBoxPaddingMode.SelectedIndex = (int)byRecvData[3];
                    comboBoxCommFrame.SelectedIndex = (int)byRecvData[4];
                    bInit = true;
                    break;
                }
            }
            if (!bInit)
                return false;

            bInit = false;
            for (int i = 0; i < 3; i++)
            {
                ret = App.MainModel.myProtocol.SystemGetConfiguration(nStation, 15);
                if (ret == Galvefen.Comm.EnumProtocolReturnCode.Success && App.MainModel.myProtocol.ReturnData != null)
                {
                    byte[] byRecvData = (byte[])App.MainModel.myProtocol.ReturnData;
                    // Shown as uppercase hex with the dashes removed; for example, bytes 1A 2B
                    // become "1A2B".
                    textBoxKey.Text = BitConverter.ToString(byRecvData).Replace("-","");
                    bInit = true;
                    break;
                }
            }
            if (!bInit)
                return false;
            bInit = false;
            for (int i = 0; i < 3; i++)
            {
                ret = App.MainModel.myProtocol.SystemGetConfiguration(nStation, 16);
                if (ret == Galvefen.Comm.EnumProtocolReturnCode.Success && App.MainModel.myProtocol.ReturnData != null)
                {
                    byte[] byRecvData = (byte[])App.MainModel.myProtocol.ReturnData;
                    textBoxVector.Text = BitConverter.ToString(byRecvData).Replace("-", "");
                    bInit = true;
                    break;                    
                }
            }
             if (!bInit)
                return false;
           
            return true;
        }
        /// <summary>
        /// Parses the text two characters at a time, so a trailing odd character is ignored; for
        /// example, "1A2B3" yields two bytes.
        /// </summary>
        public byte[] StringToHex(string strData) 
        {
            int nLen = strData.Length / 2;
            byte[] bArData = new byte[nLen];

            for (int i = 0; i < nLen; i++)
            {
                bArData[i] = NetTools.HexBuf.ToByte(strData, i * 2);
            }
            return bArData;
        }
        private void buttonSetting_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is sent unless the port reports ready.
            if (!App.MainModel.IsPortReady())
                return;
            Galvefen.Comm.EnumProtocolReturnCode ret;

            int nLength = textBoxKey.Text.Length;
            // 32, 48 or 64 hex characters give a 128-, 192- or 256-bit key; the vector must be 32
            // characters, or 16 bytes.
            if (nLength != 32 && nLength != 48 && nLength != 64)
            {
                MessageBox.Show(Resource.InputEncryptionKeyErrorMessage,"MideZa");
                return;
            }
            nLength = textBoxVector.Text.Length;
            if (nLength != 32)
            {
                MessageBox.Show(Resource.InputEncryptionVectorErrorMessage,"MideZa");
                return;
            }
            // Only the first five bytes are set, mirroring the layout Init reads; the remaining
            // three stay zero and all 8 are sent.
            byte[] bCryptoData = new byte[8];
            bCryptoData[0] = (byte)((checkBoxUseCrypto.IsChecked == true) ? 1 : 0);
            bCryptoData[1] = (byte)((radioButtonAES.IsChecked == true) ? 0 : 1);
            bCryptoData[2] = (byte)(comboBoxCryptoMode.SelectedIndex);
            bCryptoData[3] = (byte)(comboBoxPaddingMode.SelectedIndex);
            bCryptoData[4] = (byte)(comboBoxCommFrame.SelectedIndex);

            // Basic communication is paused only around each single write and resumed right after,
            // whether or not the write succeeded.
            App.MainModel.threadComm.PauseBasicComm(true);
            ret = App.MainModel.myProtocol.SystemSetConfiguration(nStation, 14, bCryptoData.Length, bCryptoData);
            App.MainModel.threadComm.PauseBasicComm(false);
            // A failure stops the remaining writes, and items already written stay changed on the
            // controller.
            if (ret != Galvefen.Comm.EnumProtocolReturnCode.Success)
            {
                MessageBox.Show(Resource.SettingErrorMessage);
                return;
            }

            byte[] bKey = StringToHex(textBoxKey.Text);
            App.MainModel.threadComm.PauseBasicComm(true);
            ret = App.MainModel.myProtocol.SystemSetConfiguration(nStation, 15, bKey.Length, bKey);
            App.MainModel.threadComm.PauseBasicComm(false);
            if (ret != Galvefen.Comm.EnumProtocolReturnCode.Success)
            {
                MessageBox.Show(Resource.SettingErrorMessage);
                return;
            }

            byte[] bVector = StringToHex(textBoxVector.Text);
            App.MainModel.threadComm.PauseBasicComm(true);
            ret = App.MainModel.myProtocol.SystemSetConfiguration(nStation, 16, bVector.Length, bVector);
            App.MainModel.threadComm.PauseBasicComm(false);
            if (ret != Galvefen.Comm.EnumProtocolReturnCode.Success)
            {
                MessageBox.Show(Resource.SettingErrorMessage);
                return;
            }
            // Set only after the mode, key and vector writes have all succeeded.
            App.MainModel.bResetNeeded = true;
        }
    }
}
