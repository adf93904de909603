/*
 * Reads and writes a controller's station number and its digital and analog point counts through
 * the protocol object held by App.MainModel. Init fills the text boxes from configuration item 10
 * (station byte) and item 13 (four big-endian 16-bit counts). The settings button checks the
 * counts, writes item 10 and then item 13, and only after both succeed flags a reset and saves the
 * counts to Config. IPBlockListData is a plain holder for a mode string and an IP string.
 */
using System;

using Microsoft.Win32;

using Galvefen.Comm;
using System.Windows;
using System.Windows.Controls;

using NetTools;
using CommonLib;

namespace MideZa
{
    /// <summary>
    /// FormControllerSettingBasic.xaml 的交互逻辑
    /// </summary>
    public partial class FormControllerSettingBasic : UserControl
    {
        /// <summary>
        /// Copied from Config.nStation once, when the control is constructed; later changes to
        /// Config.nStation do not reach this field.
        /// </summary>
        public int nStation = Config.nStation;
        public FormControllerSettingBasic()
        {
            InitializeComponent();
        }

        public bool Init()
        {
            // 1. 获取 station
            EnumProtocolReturnCode ret;
            bool bGet = false;
            // Each read gets up to three attempts and stops at the first success with non-null
            // data; if all three fail, Init returns false before the item 13 read.
            for (int i = 0; i < 3; i++)
            {
                ret = App.MainModel.myProtocol.SystemGetConfiguration(nStation, 10);
                if (ret == EnumProtocolReturnCode.SuccessAt
                    && App.MainModel.myProtocol.ReturnData != null)
                {
                    byte[] d = (byte[])App.MainModel.myProtocol.ReturnData;
                    textBoxStation.Text = d[0].ToString();
                    bGet = true;
                    break;
                }
            }
            if (!bGet)
                return false;

            // 2. 获取 io & ptp

            bGet = false;
            for (int i = 0; i < 3; i++)
            {
                ret = App.MainModel.myProtocol.SystemGetConfiguration(nStation, 13);
                if (ret == EnumProtocolReturnCode.SuccessAt
                    && App.MainModel.myProtocol.ReturnData != null)
                {
                    byte[] d = (byte[])App.MainModel.myProtocol.ReturnData;
                    // With fewer than 8 bytes the boxes keep their old text, yet the read still
                    // counts as successful.
                    if (d.Length >= 8)
                    {
                        // High byte first: bytes 0x01, 0x2C give 256 + 44 = 300.
                        textBoxDI.Text = ((int)d[0] * 256 + d[1]).ToString();
                        textBoxDO.Text = ((int)d[2] * 256 + d[3]).ToString();
                        textBoxAI.Text = ((int)d[4] * 256 + d[5]).ToString();
                        textBoxAO.Text = ((int)d[6] * 256 + d[7]).ToString();
                    }
                    bGet = true;
                    break;
                }
            }
            if (!bGet)
                return false;

            return true;
        }

        private void buttonSetting_Click(object sender, RoutedEventArgs e)
        {
            int[] nData = new int[4];
            nData[0] = Number.StringToInt(textBoxDI.Text);
            nData[1] = Number.StringToInt(textBoxDO.Text);
            nData[2] = Number.StringToInt(textBoxAI.Text);
            nData[3] = Number.StringToInt(textBoxAO.Text);

            // check
            if (nData[0] % 16 != 0)
            {
                // DI and DO counts must be multiples of 16, so 32 passes and 20 is rejected.
                MessageBox.Show(Resource.InputDICountErrorMessage, "MideZa");
                return;
            }
            if (nData[1] % 16 != 0)
            {
                MessageBox.Show(Resource.InputDOCountErrorMessage, "MideZa");
                return;
            }
            // Digital points take one word per 16, rounded up, and each analog point takes a word:
            // DI 32, DO 16, AI 8, AO 4 gives 2 + 1 + 8 + 4 = 15 words.
            int nSum = (nData[0] + 15) / 16 + (nData[1] + 15) / 16 + nData[2] + nData[3];
            if (nSum > 1024)
            {
                MessageBox.Show(Resource.PointCountSum + "(" + nSum + "WORD)" + Resource.ExceedMaxSize1024, "MideZa");
                return;
            }

            EnumProtocolReturnCode ret;
            // Eight bytes hold the four counts; the station write reuses the buffer but sends only
            // its first byte.
            byte[] buffer = new byte[nData.Length * 2];
            // 设置 station
            buffer[0] = ConvertTool.ToByte(textBoxStation.Text);
            // Background basic communication is paused only for the duration of each write and is
            // resumed before the result is checked.
            App.MainModel.threadComm.PauseBasicComm(true);
            ret = App.MainModel.myProtocol.SystemSetConfiguration(nStation, 10, 1, buffer);
            App.MainModel.threadComm.PauseBasicComm(false);
            if (ret != EnumProtocolReturnCode.SuccessAt)
            {
                MessageBox.Show(Resource.SettingErrorMessage);
                return;
            }

            // 设置 io & ptp
            for (int i = 0; i < nData.Length; i++)
            {
                // Same high-then-low split that Init reads back, so 300 becomes 1 and 44.
                buffer[i * 2] = (byte)(nData[i] / 256);
                buffer[i * 2 + 1] = (byte)(nData[i] % 256);
            }
            App.MainModel.threadComm.PauseBasicComm(true);
            ret = App.MainModel.myProtocol.SystemSetConfiguration(nStation, 13, nData.Length * 2, buffer);
            App.MainModel.threadComm.PauseBasicComm(false);
            if (ret != EnumProtocolReturnCode.SuccessAt)
            {
                MessageBox.Show(Resource.SettingErrorMessage);
                return;
            }

            // If the item 13 write fails, the station from item 10 is already written, but no
            // reset flag is set and Config is not saved.
            App.MainModel.bResetNeeded = true;

            Config.nDICount = nData[0];
            Config.nDOCount = nData[1];
            Config.nAICount = nData[2];
            Config.nAOCount = nData[3];
            Config.Save();

            App.MainModel.ReInitViewMemoryInfo = true;
        }
    }

    public class IPBlockListData
    {
        public String BlockMode { get; set; }
        public String IP { get; set; }
    }

}
