/*
 * Reads, measures and writes analog-input calibration for up to two inputs through the protocol on
 * the main model. Init loads configuration 19 from the station into the check boxes and text
 * boxes. The four buttons take live low or high readings into those boxes. buttonSetting_Click
 * packs the boxes back into the same byte layout and writes it to the station. Both directions use
 * the same layout: a 2-byte big-endian count, then 5 bytes per input (enable flag, 2-byte low
 * value, 2-byte high value).
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galvefen.Comm;
using NetTools;
using MideZa.Logic;

namespace MideZa
{
    /// <summary>
    /// FormControllerSettingAnalogCalibration.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class FormControllerSettingAnalogCalibration : UserControl
    {
        /// <summary>
        /// Only two sets of controls exist, so any count the station reports is clamped to this.
        /// </summary>
        private const int MAX_COUNT = 2;
        /// <summary>
        /// Read once when the control is created.
        /// </summary>
        public int nStation = Config.nStation;
        CheckBox[] checkBoxAI = new CheckBox[MAX_COUNT];
        TextBox[] textBoxLow = new TextBox[MAX_COUNT];
        TextBox[] textBoxHigh = new TextBox[MAX_COUNT];
        /// <summary>
        /// Stays at MAX_COUNT unless Init succeeds, and decides how many inputs buttonSetting_Click
        /// sends.
        /// </summary>
        int nAICount = MAX_COUNT;
        
        public FormControllerSettingAnalogCalibration()
        {
            InitializeComponent();
            checkBoxAI[0] = checkBoxAI0;
            checkBoxAI[1] = checkBoxAI1;
            textBoxLow[0] = textBoxLow0;
            textBoxLow[1] = textBoxLow1;
            textBoxHigh[0] = textBoxHigh0;
            textBoxHigh[1] = textBoxHigh1;
        }

        public bool Init()
        {
            // Tries the read up to three times and stops at the first success; an empty reply ends
            // the method with false at once.
            for (int i = 0; i < 3; i++)
            {
                EnumProtocolReturnCode result = App.MainModel.myProtocol.SystemGetConfiguration(nStation, 19);
                if (result == EnumProtocolReturnCode.SUCCESS
                    && App.MainModel.myProtocol.ReturnData != null)
                {
                    byte[] buf = (byte[])App.MainModel.myProtocol.ReturnData;

                    if (buf.Length == 0)
                        return false;

                    // Big-endian count, for example bytes 0 and 2 give 2.
                    nAICount = (ushort)(buf[0] * 256 + buf[1]);
                    nAICount = Math.Min(nAICount, MAX_COUNT);

                    for (int j = 0; j < nAICount; j++)
                    {
                        // Input j starts at byte 2 + 5j; for example input 1 uses bytes 7 to 11.
                        checkBoxAI[j].IsChecked = (buf[2 + j * 5] == 1);
                        textBoxLow[j].Text = (buf[2 + j * 5 + 1] * 256 + buf[2 + j * 5 + 2]).ToString();
                        textBoxHigh[j].Text = (buf[2 + j * 5 + 3] * 256 + buf[2 + j * 5 + 4]).ToString();
                    }
                    return true;
                }
            }
            return false;
        }

        bool CommandCalibration(int nPoint, int bHigh, ref ushort nValue)
        {
            ushort nVal = 0;
            int nSum = 0;
            int nCount = 0;

            // Always makes three attempts and averages only the successful readings; for example
            // 100, 102 and one failure give 202 / 2 = 101.
            for (int i = 0; i < 3; i++)
            {
                if (App.MainModel.CommandCalibration(nPoint, bHigh, ref nVal))
                {
                    nSum += nVal;
                    nCount++;
                    continue;
                }
            }

            // If no attempt succeeds, returns false and leaves nValue unchanged.
            if (nCount <= 0)
                return false;

            nValue = (ushort)(nSum / nCount);

            return true;
        }

        private void buttonLow0_Click(object sender, RoutedEventArgs e)
        {
            ushort nValue = 0;
            if (!CommandCalibration(0, 0, ref nValue))
                return;

            // The measured value is only shown in the box; it reaches the station when
            // buttonSetting_Click runs.
            textBoxLow0.Text = nValue.ToString();
        }

        private void buttonHigh0_Click(object sender, RoutedEventArgs e)
        {
            ushort nValue = 0;
            if (!CommandCalibration(0, 1, ref nValue))
                return;

            textBoxHigh0.Text = nValue.ToString();
        }

        private void buttonLow1_Click(object sender, RoutedEventArgs e)
        {
            ushort nValue = 0;
            if (!CommandCalibration(1, 0, ref nValue))
                return;

            textBoxLow1.Text = nValue.ToString();
        }

        private void buttonHigh1_Click(object sender, RoutedEventArgs e)
        {
            ushort nValue = 0;
            if (!CommandCalibration(1, 1, ref nValue))
                return;

            textBoxHigh1.Text = nValue.ToString();
        }

        private void buttonSetting_Click(object sender, RoutedEventArgs e)
        {
            // Two inputs give 2 + 2 * 5 = 12 bytes.
            int nLen = 2 + nAICount * 5;

            byte[] buf = new byte[nLen];

            buf[0] = (byte)(nAICount / 256);
            buf[1] = (byte)(nAICount % 256);

            for (int i = 0; i < nAICount; i++)
            {
                buf[2 + i * 5] = (checkBoxAI[i].IsChecked == true ? (byte)1 : (byte)0);
                int nValue = ConvertTool.ToInt32(textBoxLow[i].Text);
                // Split high byte first; for example 1000 becomes 3 and 232.
                buf[2 + i * 5 + 1] = (byte)(nValue / 256);
                buf[2 + i * 5 + 2] = (byte)(nValue % 256);

                nValue = ConvertTool.ToInt32(textBoxHigh[i].Text);
                buf[2 + i * 5 + 3] = (byte)(nValue / 256);
                buf[2 + i * 5 + 4] = (byte)(nValue % 256);
            }

            // Background communication is paused while the configuration is written and resumed
            // afterwards, whatever the result.
            App.MainModel.threadComm.PauseBasicComm(true);
            EnumProtocolReturnCode result = App.MainModel.myProtocol.SystemSetConfiguration(nStation, 19, nLen, buf);
            App.MainModel.threadComm.PauseBasicComm(false);

            // Only a failure is reported; a success shows nothing.
            if (result != EnumProtocolReturnCode.SUCCESS)
            {
                MessageBox.Show(Resource.SettingErrorMessage);
                return;
            }
        }
    }
}
