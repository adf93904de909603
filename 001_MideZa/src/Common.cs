/*
 * Runs a background polling loop that keeps a link to a controller alive and steps it through a
 * fixed cycle of requests, plus WPF drawing helpers that take colors as packed integers.
 * ThreadComm's worker thread calls MyThreadLoop about every millisecond, and each call performs
 * one step of the cycle selected by the static eCommOrder. Identification, firmware version and
 * date, status words, the registered view callbacks and a console read therefore happen on
 * successive passes. Results land in public and static fields (model, sub-model, link type,
 * firmware strings, temperature, uptime, CPU state, message text) that other code reads.
 * CheckVersionAndDownload and IsDownloadSize100Byte later judge the stored firmware version, while
 * WPFDrawTools builds a brush and pen on each call to draw shapes and text, tests points against
 * polygons and pushes a rectangular clip.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO.Ports;
using System.Linq;
using System.Resources;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Media;

namespace MideZa
{
    //데이타 스래드
    public class ThreadComm
    {
        /// <summary>
        /// Worker created by InitThread and joined by UnInitThread; bEndThread is the flag its loop
        /// polls to stop.
        /// </summary>
        Thread thread = null;
        bool bEndThread = false;
        /// <summary>
        /// Time of the last successful exchange or connect attempt; MyThreadLoop reconnects once
        /// more than 10 seconds (100,000,000 ticks of 100 ns) have passed since it.
        /// </summary>
        DateTime dateTimeBack = DateTime.Now;
        DateTime dateTime;
        /// <summary>
        /// When true, the next loop pass calls Connect at once regardless of the timer, then clears
        /// it; it starts true so the first pass connects.
        /// </summary>
        public bool bReconnect = true;
        /// <summary>
        /// Smooths the temperature from the Status step: each new sample goes through its CalcData,
        /// and fSystemTemperature holds the result.
        /// </summary>
        AverageValue aveTemp = new AverageValue(20);
        public double fSystemTemperature;
        public string strCpuStatus="";
        /// <summary>
        /// Uptime assembled from three 16-bit status words; see the Status step.
        /// </summary>
        public ulong nSystemUptime;
        /// <summary>
        /// Last status text for display: NotConnected, DebuggingStart after a successful request,
        /// or the protocol's error message after a failed one.
        /// </summary>
        public string sCommMessage="";
        public string sModeleName="";
        public string sFirmwareDate="";

        public delegate void CallBackComm();
        /// <summary>
        /// Hooks invoked from the worker thread, one per View step of the cycle, so any work they
        /// do runs off the UI thread; a null hook just lets the cycle move on.
        /// </summary>
        public static CallBackComm procViewMemory = null;
        public static CallBackComm procViewPhysicalMemory = null;
        public static CallBackComm procViewTest = null;
        public static CallBackComm procViewLogic = null;
        public static LogicViewModel debuggingLogicViewModel = null;

        //스래드
        public void InitThread()
        {
            // Restarts the shared cycle at identification, so model and firmware fields are
            // refreshed before any view hooks run.
            eCommOrder = EnumCommOrder.First;
            thread = new Thread(new ThreadStart(ThreadProc));
            thread.Start();
        }
        /// <summary>
        /// Thread body: polls until UnInitThread sets bEndThread and sleeps 1 ms between passes to
        /// yield the CPU; each pass does at most one protocol exchange.
        /// </summary>
        void ThreadProc()
        {
            bEndThread = false;
            while (!bEndThread)
            {
                Thread.Sleep(1);
                MyThreadLoop();
            }
        }
        /// <summary>
        /// Asks the loop to stop and waits up to 5 seconds for the current pass to finish; the
        /// reference is dropped afterwards whether or not the thread ended within that time.
        /// </summary>
        public void UnInitThread()
        {
            bEndThread = true;
            if (thread != null)
            {
                thread.Join(5000);
                thread = null;
            }
        }

        public void PauseBasicComm(bool flag)
        {
        }

        /// <summary>
        /// Steps of the polling cycle in execution order. The loop advances with ++, so the
        /// declared order is the order in which requests are sent, and reordering members changes
        /// the cycle.
        /// </summary>
        public enum EnumCommOrder
        {
            First,
            FirmwareVersion,
            FirmwareDate,
            Status,
            ViewMemory,
            ViewLogic,
            ViewPhysicalMemory,
            ViewTest,
            Debug,
        }
        /// <summary>
        /// Static, so it is shared by every ThreadComm instance and by any other code that sets it.
        /// </summary>
        static public EnumCommOrder eCommOrder = EnumCommOrder.First;

        /// <summary>
        /// Device description filled in by the First step from the model name; these defaults apply
        /// until that step succeeds.
        /// </summary>
        static public EnumModel eModel = EnumModel.PL17;
        static public EnumSubModel eSubModel = EnumSubModel.Normal;
        static public EnumComm eComm = EnumComm.RS232;
        static public string sFirmwareVersion = "";

        private void MyThreadLoop()
        {
            dateTime = DateTime.Now;
            // This check runs on every pass, even while connected, so a link that has been silent
            // for over 10 s is reconnected; successful steps refresh dateTimeBack to prevent that.
            if (dateTime.Ticks - dateTimeBack.Ticks > 100000000 || bReconnect)
            {
                dateTimeBack = DateTime.Now;
                App.MainModel.Connect();
                bReconnect = false;
            }

            // While disconnected, the cycle position is left unchanged, so polling resumes at the
            // same step after a reconnect.
            if (!App.MainModel.myDevice.Connected)
            {
                sCommMessage = Resource.NotConnected;
            }
            else
            {
                // Skipping the date step here, before the dispatch below, lets the same pass fall
                // through to the Status branch, because eCommOrder is already Status when the
                // else-if chain reaches that test.
                if (eCommOrder == EnumCommOrder.FirmwareDate)
                {
                    if (Config.bDisplayFirmwareDate == false)
                        eCommOrder++;
                }

                if (eCommOrder == EnumCommOrder.First)
                {
                    // Step First: request information 1, the model name string, and derive model,
                    // sub-model and link type from it.
                    if (App.MainModel.myProtocol.SystemGetInformation(Config.nStation, 1) == Galvefen.Comm.EnumProtocolReturnCode.Success)
                    {
                        dateTimeBack = DateTime.Now;
                        sCommMessage = Resource.DebuggingStart;
                        if (App.MainModel.myProtocol.ReturnData.GetType() == typeof(string))
                        {
                            sModeleName = (string)App.MainModel.myProtocol.ReturnData;
                            // Link type defaults to RS232 and is overridden only by a recognised
                            // two-character suffix below.
                            eComm = EnumComm.RS232;
                            int num = 7;
                            // Matches are tried in this order and the first contained substring
                            // wins; both DIO32R spellings give the same model, and a name matching
                            // none is treated as PL8.
                            if (sModeleName.IndexOf("ALRATRA-DIO32R-") != -1)
                            {
                                eModel = EnumModel.DIO32R;
                            } else if (sModeleName.IndexOf("ALRATRA-DIO32R(Rev.0)-") != -1)
                            {
                                eModel = EnumModel.DIO32R;
                            } else if (sModeleName.IndexOf("ALRATRA-PL42") != -1)
                            {
                                eModel = EnumModel.PL42;
                            } else if (sModeleName.IndexOf("ALRATRA-PL17") != -1)
                            {
                                eModel = EnumModel.PL17;
                                num = 8;
                            }
                            else
                            {
                                eModel = EnumModel.PL8;
                            }

                            // Position 7, or 8 for PL17, of the model name holds the sub-model
                            // letter; the name must be at least that long or Substring throws.
                            // eSubModel is set to Temperature for "T" and to Normal otherwise.
                            if (sModeleName.Substring(num, 1) == "T")
                                eSubModel = EnumSubModel.Temperature;
                            else
                                eSubModel = EnumSubModel.Normal;

                            // A name ending in "-E" or "-F" gives LAN, "-V" or "-W" gives WIFI and
                            // "-M" gives MASTER; a name ending in anything else keeps RS232.
                            string s1 = sModeleName.Substring(sModeleName.Length - 2);
                            if (s1 == "-E")
                            {
                                eComm = EnumComm.LAN;
                            } else if (s1 == "-F")
                            {
                                eComm = EnumComm.LAN;
                            } else if (s1 == "-V")
                            {
                                eComm = EnumComm.WIFI;
                            } else if (s1 == "-W")
                            {
                                eComm = EnumComm.WIFI;
                            } else if (s1 == "-M")
                            {
                                eComm = EnumComm.MASTER;
                            }
                        }
                        // Advances even when ReturnData was not a string, which leaves the
                        // previous model fields in place.
                        eCommOrder++;
                    }
                    else
                    {
                        sCommMessage = App.MainModel.myProtocol.sErrorMessage;
                        // A failure in this or any later request step restarts the cycle from
                        // identification.
                        eCommOrder = EnumCommOrder.First;
                    }
                }
                else if (eCommOrder == EnumCommOrder.FirmwareVersion)
                {
                    // Step FirmwareVersion: information 3, kept in the static sFirmwareVersion
                    // that the version checks below read.
                    if (App.MainModel.myProtocol.SystemGetInformation(Config.nStation, 3) == Galvefen.Comm.EnumProtocolReturnCode.Success)
                    {
                        dateTimeBack = DateTime.Now;
                        sCommMessage = Resource.DebuggingStart;
                        if (App.MainModel.myProtocol.ReturnData.GetType() == typeof(string))
                        {
                            sFirmwareVersion = (string)App.MainModel.myProtocol.ReturnData;
                        }
                        eCommOrder++;
                    }
                    else
                    {
                        sCommMessage = App.MainModel.myProtocol.sErrorMessage;
                        eCommOrder = EnumCommOrder.First;
                    }
                }
                else if (eCommOrder == EnumCommOrder.FirmwareDate)
                {
                    // Step FirmwareDate: information 2, stored in sFirmwareDate; this step is
                    // reached only when Config.bDisplayFirmwareDate is set.
                    if (App.MainModel.myProtocol.SystemGetInformation(Config.nStation, 2) == Galvefen.Comm.EnumProtocolReturnCode.Success)
                    {
                        dateTimeBack = DateTime.Now;
                        sCommMessage = Resource.DebuggingStart;
                        if (App.MainModel.myProtocol.ReturnData.GetType() == typeof(string))
                        {
                            sFirmwareDate = (string)App.MainModel.myProtocol.ReturnData;
                        }
                        eCommOrder++;
                    }
                    else
                    {
                        sCommMessage = App.MainModel.myProtocol.sErrorMessage;
                        eCommOrder = EnumCommOrder.First;
                    }
                }
                else if (eCommOrder == EnumCommOrder.Status)
                {
                    // Step Status: reads 10 words; the branch below uses words 0 to 3 and word 5.
                    if (App.MainModel.myProtocol.ReadBlock(Config.nStation, 255, 0, 10, Galvefen.Comm.ProtocolFrame.CMD_READ_WORD) == Galvefen.Comm.EnumProtocolReturnCode.Success)
                    {
                        dateTimeBack = DateTime.Now;
                        sCommMessage = Resource.DebuggingStart;

                        if (App.MainModel.myProtocol.ReturnData.GetType() == typeof(UInt16[]))
                        {
                            UInt16[] rgData = (UInt16[])App.MainModel.myProtocol.ReturnData;
                            // Word 0 is in hundredths of a degree, so 2534 becomes 25.34 before
                            // smoothing.
                            fSystemTemperature = aveTemp.CalcData((double)rgData[0] / (double)100);
                            // Word 1 fills bits 32 to 47, word 2 bits 16 to 31 and word 3 bits 0
                            // to 15: words 0x0001, 0x0002, 0x0003 give 0x100020003.
                            nSystemUptime = ((ulong)rgData[1]<<32) + ((ulong)rgData[2]<<16) + (ulong)rgData[3];
                            // Word 5 values 0 and 2 both show Stop; any other value shows Run.
                            if (rgData[5] == 0)
                                strCpuStatus = Resource.Stop;
                            else if (rgData[5] == 2)
                                strCpuStatus = Resource.Stop;
                            else
                                strCpuStatus = Resource.Run;
                        }
                        eCommOrder++;
                    }
                    else
                    {
                        sCommMessage = App.MainModel.myProtocol.sErrorMessage;
                        eCommOrder = EnumCommOrder.First;
                    }
                }
                else if (eCommOrder == EnumCommOrder.ViewMemory)
                {
                    // Each View step takes one pass and always advances, whether or not a hook is
                    // registered, so these steps never reset the cycle.
                    if (procViewMemory != null)
                        procViewMemory.Invoke();

                    eCommOrder++;
                }
                else if (eCommOrder == EnumCommOrder.ViewLogic)
                {
                    if (procViewLogic != null)
                        procViewLogic.Invoke();

                    eCommOrder++;
                }
                else if (eCommOrder == EnumCommOrder.ViewPhysicalMemory)
                {
                    if (procViewPhysicalMemory != null)
                        procViewPhysicalMemory.Invoke();

                    eCommOrder++;
                }
                else if (eCommOrder == EnumCommOrder.ViewTest)
                {
                    if (procViewTest != null)
                        procViewTest.Invoke();

                    eCommOrder++;
                }
                else if (eCommOrder == EnumCommOrder.Debug)
                {
                    // Step Debug: UserCommandZI with argument 0. A string reply is appended to the
                    // console through AddConsoleData, and the cycle wraps to First on success and
                    // failure alike.
                    if (App.MainModel.myProtocol.UserCommandZI(Config.nStation, 0) == Galvefen.Comm.EnumProtocolReturnCode.Success)
                    {
                        dateTimeBack = DateTime.Now;
                        sCommMessage = Resource.DebuggingStart;

                        if (App.MainModel.myProtocol.ReturnData.GetType() == typeof(string))
                        {
                            string s = (string)App.MainModel.myProtocol.ReturnData;
                            App.MainModel.AddConsoleData(s);
                        }
                        eCommOrder = EnumCommOrder.First;
                    }
                    else
                    {
                        sCommMessage = App.MainModel.myProtocol.sErrorMessage;
                        eCommOrder = EnumCommOrder.First;
                    }
                }
                else
                {
                    // Any value past Debug wraps back to First.
                    eCommOrder = EnumCommOrder.First;
                }
            }
        }

        /// <summary>
        /// Judges the firmware version read by the cycle before a download. It shows a message and
        /// returns false when the version has fewer than 3 characters, when its first 3 characters
        /// do not parse as a number, or when the major value reaches App.FIRMWARE_MAJOR_VERION + 1;
        /// otherwise it returns true. bOldVersion is cleared first, so it has a defined value on
        /// every return.
        /// </summary>
        public bool CheckVersionAndDownload(ref bool bOldVersion)
        {
            bOldVersion = false;
            if (sFirmwareVersion.Length < 3)
            {
                System.Windows.Forms.MessageBox.Show(Resource.DownloadErrorMessage1, "MideZa");
                return false;
            }

            string sMajorVersion = sFirmwareVersion.Substring(0, 3);
            try
            {
                double fValue = double.Parse(sMajorVersion, System.Globalization.CultureInfo.InvariantCulture);
                if (fValue < 2.1)
                    bOldVersion = true;

                // For example, if App.FIRMWARE_MAJOR_VERION were 2, versions from "3.0" upward
                // would be refused.
                if (fValue >= App.FIRMWARE_MAJOR_VERION + 1)
                {
                    System.Windows.Forms.MessageBox.Show(Resource.DownloadErrorMessage3, "MideZa");
                    return false;
                }
                return true;
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show(Resource.DownloadErrorMessage2, "MideZa");
                return false;
            }
        }
        public bool IsDownloadSize100Byte()
        {
            if (sFirmwareVersion.Length < 3)
                return false;

            if (sFirmwareVersion.CompareTo("2.1.1.0") < 0)
                return false;

            return true;
        }


    }
    /// <summary>
    /// Drawing helpers over a WPF DrawingContext, holding no state of their own. Every color
    /// argument is an int with red in bits 0 to 7, green in bits 8 to 15 and blue in bits 16 to 23;
    /// higher bits are ignored and alpha is always opaque, so 0x0000FF draws red and 0xFF0000 draws
    /// blue.
    /// </summary>
    static class WPFDrawTools
    {
        /// <summary>
        /// 선긋기
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="point1"></param>
        /// <param name="point2"></param>
        /// <param name="lColor"></param>
        /// <param name="nLineWidth"></param>
        /// <param name="bDash"></param>
        public static void DrawLine(System.Windows.Media.DrawingContext dc, System.Windows.Point point1, System.Windows.Point point2, int lColor, int nLineWidth = 1, bool bDash = false)
        {
            System.Windows.Media.Color color = System.Windows.Media.Color.FromRgb((byte)(lColor & 255), (byte)((lColor >> 8) & 255), (byte)((lColor >> 16) & 255));
            System.Windows.Media.Brush lineBrush = new System.Windows.Media.SolidColorBrush(color);
            System.Windows.Media.Pen lineStyle = new System.Windows.Media.Pen(lineBrush, nLineWidth);
            // Dashed pens use a dash of 4 and a gap of 3, which WPF scales by pen thickness, so a
            // width-2 pen draws 8-unit dashes and 6-unit gaps.
            if (bDash)
            {
                System.Windows.Media.DashStyle dashStyle = new System.Windows.Media.DashStyle();
                dashStyle.Dashes = System.Windows.Media.DoubleCollection.Parse("4, 3");
                lineStyle.DashStyle = dashStyle;
            }
            
            dc.DrawLine(lineStyle, point1, point2);
        }
        /// <summary>
        /// 사각형
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="rectPos"></param>
        /// <param name="lColor"></param>
        /// <param name="nLineWidth"></param>
        /// <param name="bDash"></param>
        public static void DrawRectangle(System.Windows.Media.DrawingContext dc, System.Windows.Rect rectPos, int lColor, int nLineWidth = 1, bool bDash = false)
        {
            System.Windows.Media.Color color = System.Windows.Media.Color.FromRgb((byte)(lColor & 255), (byte)((lColor >> 8) & 255), (byte)((lColor >> 16) & 255));
            System.Windows.Media.Brush lineBrush = new System.Windows.Media.SolidColorBrush(color);
            System.Windows.Media.Pen lineStyle = new System.Windows.Media.Pen(lineBrush, nLineWidth);
            if (bDash)
            {
                System.Windows.Media.DashStyle dashStyle = new System.Windows.Media.DashStyle();
                dashStyle.Dashes = System.Windows.Media.DoubleCollection.Parse("4, 3");
                lineStyle.DashStyle = dashStyle;
            }

            // A null brush draws only the outline and leaves the interior transparent.
            dc.DrawRectangle(null, lineStyle, rectPos);
        }
        /// <summary>
        /// 사각형
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="rectPos"></param>
        /// <param name="lLColor"></param>
        /// <param name="lFColor"></param>
        /// <param name="nLineWidth"></param>
        /// <param name="bDash"></param>
        public static void DrawRectangle(System.Windows.Media.DrawingContext dc, System.Windows.Rect rectPos, int lLColor, int lFColor, int nLineWidth, bool bDash = false)
        {
            // In this fill overload nLineWidth has no default, so a call passing only two colors
            // binds to the outline-only overload and treats the second int as the line width.
            System.Windows.Media.Color color = System.Windows.Media.Color.FromRgb((byte)(lFColor & 255), (byte)((lFColor >> 8) & 255), (byte)((lFColor >> 16) & 255));
            System.Windows.Media.Brush fillBrush = new System.Windows.Media.SolidColorBrush(color);
            color = System.Windows.Media.Color.FromRgb((byte)(lLColor & 255), (byte)((lLColor >> 8) & 255), (byte)((lLColor >> 16) & 255));
            System.Windows.Media.Brush lineBrush = new System.Windows.Media.SolidColorBrush(color);
            System.Windows.Media.Pen lineStyle = new System.Windows.Media.Pen(lineBrush, nLineWidth);
            if (bDash)
            {
                System.Windows.Media.DashStyle dashStyle = new System.Windows.Media.DashStyle();
                dashStyle.Dashes = System.Windows.Media.DoubleCollection.Parse("4, 3");
                lineStyle.DashStyle = dashStyle;
            }

            // The fill is painted first and the outline on top of it.
            dc.DrawRectangle(fillBrush, lineStyle, rectPos);
        }

        /// <summary>
        /// 원 그리기
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="center"></param>
        /// <param name="radiusX"></param>
        /// <param name="radiusY"></param>
        /// <param name="lColor"></param>
        /// <param name="nLineWidth"></param>
        /// <param name="bDash"></param>
        public static void DrawEllipse(System.Windows.Media.DrawingContext dc, System.Windows.Point center, double radiusX, double radiusY, int lColor, int nLineWidth = 1, bool bDash = false)
        {
            System.Windows.Media.Color color = System.Windows.Media.Color.FromRgb((byte)(lColor & 255), (byte)((lColor >> 8) & 255), (byte)((lColor >> 16) & 255));
            System.Windows.Media.Brush lineBrush = new System.Windows.Media.SolidColorBrush(color);
            System.Windows.Media.Pen lineStyle = new System.Windows.Media.Pen(lineBrush, nLineWidth);
            if (bDash)
            {
                System.Windows.Media.DashStyle dashStyle = new System.Windows.Media.DashStyle();
                dashStyle.Dashes = System.Windows.Media.DoubleCollection.Parse("4, 3");
                lineStyle.DashStyle = dashStyle;
            }
            // radiusX and radiusY are half-widths around center, so the shape spans 2·radiusX by
            // 2·radiusY.
            dc.DrawEllipse(null, lineStyle, center, radiusX, radiusY);
        }
        /// <summary>
        /// 원 그리기
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="center"></param>
        /// <param name="radiusX"></param>
        /// <param name="radiusY"></param>
        /// <param name="lLColor"></param>
        /// <param name="lFColor"></param>
        /// <param name="nLineWidth"></param>
        /// <param name="bDash"></param>
        public static void DrawEllipse(System.Windows.Media.DrawingContext dc, System.Windows.Point center, double radiusX, double radiusY, int lLColor, int lFColor, int nLineWidth = 1, bool bDash = false)
        {
            System.Windows.Media.Color color = System.Windows.Media.Color.FromRgb((byte)(lFColor & 255), (byte)((lFColor >> 8) & 255), (byte)((lFColor >> 16) & 255));
            System.Windows.Media.Brush fillBrush = new System.Windows.Media.SolidColorBrush(color);
            System.Windows.Media.Pen lineStyle = null;
            // When the outline and fill colors match, no pen is created, so the ellipse has no
            // stroke and nLineWidth and bDash have no effect.
            if (lLColor != lFColor)
            {
                color = System.Windows.Media.Color.FromRgb((byte)(lLColor & 255), (byte)((lLColor >> 8) & 255), (byte)((lLColor >> 16) & 255));
                System.Windows.Media.Brush lineBrush = new System.Windows.Media.SolidColorBrush(color);
                lineStyle = new System.Windows.Media.Pen(lineBrush, nLineWidth);
                if (bDash)
                {
                    System.Windows.Media.DashStyle dashStyle = new System.Windows.Media.DashStyle();
                    dashStyle.Dashes = System.Windows.Media.DoubleCollection.Parse("4, 3");
                    lineStyle.DashStyle = dashStyle;
                }
            }
            dc.DrawEllipse(fillBrush, lineStyle, center, radiusX, radiusY);
        }
        
        /// <summary>
        /// 다각형 그리기
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="points"></param>
        /// <param name="lLColor"></param>
        /// <param name="lFColor"></param>
        /// <param name="nLineWidth"></param>
        /// <param name="bDash"></param>
        public static void DrawPolygon(this System.Windows.Media.DrawingContext dc, System.Windows.Point[] points, int lLColor, int lFColor, int nLineWidth = 1, bool bDash = false)
        {
            // Declared as an extension on DrawingContext. points needs at least one element: the
            // figure starts at points[0] and is filled and closed back to it, so the caller need
            // not repeat the first point. The Nonzero rule also fills areas where a
            // self-intersecting outline overlaps itself.
            System.Windows.Media.StreamGeometry g1 = new System.Windows.Media.StreamGeometry() { FillRule = System.Windows.Media.FillRule.Nonzero };
            using (System.Windows.Media.StreamGeometryContext cxt = g1.Open())
            {
                cxt.BeginFigure(points[0], true, true);
                // Skip(1) passes the remaining vertices as a single stroked polyline segment; a
                // one-point array yields a figure with no segments.
                cxt.PolyLineTo(points.Skip(1).ToArray(), true, false);
            }

            System.Windows.Media.Color color = System.Windows.Media.Color.FromRgb((byte)(lFColor & 255), (byte)((lFColor >> 8) & 255), (byte)((lFColor >> 16) & 255) );
            System.Windows.Media.Brush fillBrush = new System.Windows.Media.SolidColorBrush(color);
            System.Windows.Media.Pen pen = null;

            // Same rule as the filled ellipse: equal colors mean fill only, with no stroke.
            if (lLColor != lFColor)
            {
                color = System.Windows.Media.Color.FromRgb((byte)(lLColor & 255), (byte)((lLColor >> 8) & 255), (byte)((lLColor >> 16) & 255) );
                System.Windows.Media.Brush lineBrush = new System.Windows.Media.SolidColorBrush(color);
                pen = new System.Windows.Media.Pen(lineBrush, nLineWidth);
                if (bDash)
                {
                    System.Windows.Media.DashStyle dashStyle = new System.Windows.Media.DashStyle();
                    dashStyle.Dashes = System.Windows.Media.DoubleCollection.Parse("4, 3");
                    pen.DashStyle = dashStyle;
                }
            }           
            dc.DrawGeometry(fillBrush, pen, g1);
        }
        /// <summary>
        /// 텍스트 출력
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="point"></param>
        /// <param name="strText"></param>
        /// <param name="lColor"></param>
        /// <param name="nFontSize"></param>
        public static void DrawText(System.Windows.Media.DrawingContext dc, System.Windows.Point point, string strText, int lColor, int nFontSize = 10)
        {
            // The typeface name here is fixed in code, unlike the rectangle overload, which uses
            // Resource.DefaultFontName. The initial size 32 and black brush are overridden by
            // SetFontSize and SetForegroundBrush below.
            System.Windows.Media.FormattedText text = new System.Windows.Media.FormattedText(
                strText,
                System.Globalization.CultureInfo.GetCultureInfo("en-us"),
                System.Windows.FlowDirection.LeftToRight,
                new System.Windows.Media.Typeface("맑은고딕"),
                32,
                System.Windows.Media.Brushes.Black);


            // Text wraps at 300 units wide and is cut off beyond 240 units tall, measured from
            // point.
            text.MaxTextWidth = 300;
            text.MaxTextHeight = 240;
            // nFontSize is taken in points and scaled by 4/3 into WPF's 1/96-inch units, so 10
            // becomes about 13.33.
            text.SetFontSize(nFontSize * 1.333333333);

            System.Windows.Media.Color color = System.Windows.Media.Color.FromRgb((byte)(lColor & 255), (byte)((lColor >> 8) & 255), (byte)((lColor >> 16) & 255));
            System.Windows.Media.Brush brush = new System.Windows.Media.SolidColorBrush(color);

            text.SetForegroundBrush(brush);

            // point is the top-left corner of the text block.
            dc.DrawText(text, point);
        }
        /// <summary>
        /// 텍스트 출력
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="rectPos"></param>
        /// <param name="strText"></param>
        /// <param name="lColor"></param>
        /// <param name="nFontSize"></param>
        /// <param name="textAlign"></param>
        /// <param name="bClip"></param>
        public static void DrawText(System.Windows.Media.DrawingContext dc, System.Windows.Rect rectPos, string strText, int lColor, int nFontSize = 10, System.Windows.TextAlignment textAlign = System.Windows.TextAlignment.Center, bool bClip = false)
        {
            System.Windows.Media.FormattedText text = new System.Windows.Media.FormattedText(
                strText,
                System.Globalization.CultureInfo.GetCultureInfo("en-us"),
                System.Windows.FlowDirection.LeftToRight,
                new System.Windows.Media.Typeface(Resource.DefaultFontName),
                32,
                System.Windows.Media.Brushes.Black);

            // With bClip, the layout box is the rectangle, so long text wraps to its width and is
            // trimmed at its height; without it, the 10000 limit effectively never wraps.
            if(bClip)
                text.MaxTextWidth = rectPos.Width;
            else
                text.MaxTextWidth = 10000;

            if (bClip)
                text.MaxTextHeight = rectPos.Height;
            else
                text.MaxTextHeight = 10000;

            text.SetFontSize(nFontSize*1.333333333);

            System.Windows.Media.Color color = System.Windows.Media.Color.FromRgb((byte)(lColor & 255), (byte)((lColor >> 8) & 255), (byte)((lColor >> 16) & 255) );
            System.Windows.Media.Brush brush = new System.Windows.Media.SolidColorBrush(color);

            text.SetForegroundBrush(brush);

            System.Windows.Point pointStart = new System.Windows.Point(0, 0);
            // Centers the block vertically: rect Y 20, height 30 and text height 16 give a top of
            // 20 + 15 − 8 = 27. Text taller than the rectangle starts above the rectangle's top.
            pointStart.Y = rectPos.Y + rectPos.Height / 2.0 - text.Height/2.0;
            // Left aligns to the rectangle's left edge and Right to its right edge minus the text
            // width; any other value, Justify included, centers. For example, rect X 10, width 100
            // and text width 40 give 10 + 50 − 20 = 40.
            if(textAlign == System.Windows.TextAlignment.Left)
                pointStart.X = rectPos.X;
            else if(textAlign == System.Windows.TextAlignment.Right)
                pointStart.X = rectPos.Right-text.Width;
            else
                pointStart.X = rectPos.X + rectPos.Width / 2.0 - text.Width/2.0;

            dc.DrawText(text, pointStart);
        }
        
        /// <summary>
        /// 폴리곤 내부에 점이 있는지 체크
        /// </summary>
        /// <param name="polygon"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static bool IsInPolygon(System.Windows.Point[] polygon, System.Windows.Point point)
        {
            // Even-odd ray test: counts polygon edges that cross the horizontal line through point
            // to its right, and an odd count means inside. A null polygon counts as outside, and
            // the array needs at least one vertex because the walk starts from the last one.
            if (polygon == null)
            {
                return false;
            }

            int numPoints = polygon.Length;
            int i = 0;
            Boolean oddNodes = false;
            double y = point.Y;
            double x = point.X;
            double polyY, polyYprev;
            double polyX, polyXprev;

            // Starting from the last vertex makes the first edge the closing edge from last to
            // first, so the polygon need not repeat its start point.
            System.Windows.Point point1 = polygon[numPoints - 1];
            polyX = point1.X;
            polyY = point1.Y;

            while (i < numPoints)
            {
                polyYprev = polyY;
                polyXprev = polyX;
                point1 = polygon[i++];
                polyX = point1.X;
                polyY = point1.Y;

                // The first clause holds only when the edge's endpoints lie on opposite sides of
                // y, which also excludes horizontal edges before the division by polyYprev −
                // polyY; the second compares x with the edge's x at height y. For the square
                // (0,0),(10,0),(10,10),(0,10) and point (5,5), only the edge at x=10 lies right of
                // 5, so one crossing gives true.
                oddNodes ^= (polyY > y ^ polyYprev > y) && (x - polyX < (y - polyY) * (polyXprev - polyX) / (polyYprev - polyY));
            }

            return (oddNodes);
        }

        /// <summary>
        /// Pushes a clip to the rectangle from (0,0) to (nWidth, nHeight); it stays in effect for
        /// later drawing on dc until the caller pops it with dc.Pop().
        /// </summary>
        public static void ClipDrawableRect(System.Windows.Media.DrawingContext dc, int nWidth, int nHeight)
        {
            System.Windows.Media.StreamGeometry g1 = new System.Windows.Media.StreamGeometry() { FillRule = System.Windows.Media.FillRule.Nonzero };
            // The four corners are walked clockwise in screen coordinates, and BeginFigure's
            // closed flag joins the last one back to the origin.
            System.Windows.Point[] points = new System.Windows.Point[4];

            points[0].X = 0;
            points[0].Y = 0;
            points[1].X = nWidth;
            points[1].Y = 0;
            points[2].X = nWidth;
            points[2].Y = nHeight;
            points[3].X = 0;
            points[3].Y = nHeight;
            using (System.Windows.Media.StreamGeometryContext cxt = g1.Open())
            {
                cxt.BeginFigure(points[0], true, true);
                cxt.PolyLineTo(points.Skip(1).ToArray(), true, false);
            }
            dc.PushClip(g1);
        }

    }
}
