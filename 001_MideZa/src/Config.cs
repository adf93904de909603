/*
 * Holds application settings in static fields and persists them through RegistryTool under the
 * application name. The static constructor calls Load once, before any member is first used, so
 * readers see registry values. Save writes most fields back and must be called explicitly after
 * they change. SetBackupIpAddress, SetBackupFunctionName and SetBackupCommPort maintain three
 * most-recent-first history lists, which Load and Save carry with the other values. GetPointCount
 * maps a point kind to its count.
 */
using System;
using System.Linq;
using System.Windows;
using NetTools;

using System.Net.Sockets;
using System.Diagnostics;
using System.Windows.Controls;
using ViewModels;


namespace MideZa
{
    class Config
    {
        // Device connection 
        public static int DEVICE_TYPE_SERIAL = 0;
        public static int DEVICE_TYPE_LAN = 1;
        public static int DEVICE_TYPE_SIMULATOR = 2;
        /// <summary>
        /// Compared against the three DEVICE_TYPE values; the status pane treats any value other
        /// than serial or LAN as the simulator.
        /// </summary>
        public static int nDeviceType = DEVICE_TYPE_SERIAL;
        public static string sComPort;
        public static int nComBaud;
        public static string sTcpIP;
        public static int nTcpPort;
        public static int nStation;

        // Point Count
        public static int nDICount = 32;
        public static int nDOCount = 32;
        public static int nAICount = 16;
        public static int nAOCount = 8;

        // Operation        
        public static bool bDownloadSource;

        // Communication message
        public static bool bViewPhysicalMemory;

        // Runtime
        public static bool bUseViewNumber;
        public static bool bDisplayFirmwareDate;

        // Status window
        public static bool bViewNumber;

        // Window position
        public static Rect windowPos;
        public static WindowState windowState;

        // Dock localtion
        public static int nVarTabPos = 0;

        // Add Variable
        public static bool bAddVariable = true;

        // Last Opened strings 
        public static readonly int BACKUP_STRING_COUNT = 10;
        /// <summary>
        /// Slot 0 holds the most recent entry. An empty or null string marks an unused slot, which
        /// SetBackupString treats as the end of the list.
        /// </summary>
        public static string[] ipAddresses = new string[BACKUP_STRING_COUNT];
        public static string[] functionNames = new string[BACKUP_STRING_COUNT];
        public static string[] commPorts = new string[BACKUP_STRING_COUNT];


        // etc
        public static string strOpendPath = "";

        public const string sAppName = "MideZa";

        /// <summary>
        /// C# runs the static field initializers before this body, so the values loaded here
        /// replace the initial ones.
        /// </summary>
        static Config()
        {
            Load();            
        }

        private static void Load()
        {
            // Any exception silently abandons the rest of the load: fields read before the failure
            // keep their registry values, and the rest keep their initializers.
            try
            {            
                 nDeviceType = RegistryTool.LoadConfig(sAppName, "Config", "DeviceType", DEVICE_TYPE_SERIAL);
                        
                 sComPort = RegistryTool.LoadConfig(sAppName, "Config", "ComPort", "COM1");
                 nComBaud = RegistryTool.LoadConfig(sAppName, "Config", "ComBaud", 115200);

                 sTcpIP = RegistryTool.LoadConfig(sAppName, "Config", "TcpIP", "192.168.0.100");
                 nTcpPort = RegistryTool.LoadConfig(sAppName, "Config", "TcpPort", 7516);
                 nStation = RegistryTool.LoadConfig(sAppName, "Config", "Station", 255);
                  
                 bDownloadSource = RegistryTool.LoadConfig(sAppName, "Config", "DownloadSource", true);

                 // Runtime
                 bViewNumber = RegistryTool.LoadConfig(sAppName, "Runtime", "ViewNumber", false);

                 // Window position
                 windowPos.X = RegistryTool.LoadConfig(sAppName, "Runtime", "WindowPosLeft", 0);
                 // windowPos is a Rect field, so these lines assign its members in place. If it
                 // became a property, the assignments would not compile.
                 windowPos.Y = RegistryTool.LoadConfig(sAppName, "Runtime", "WindowPosTop", 0);
                 windowPos.Width = RegistryTool.LoadConfig(sAppName, "Runtime", "WindowPosWidth", 0);
                 windowPos.Height = RegistryTool.LoadConfig(sAppName, "Runtime", "WindowPosHeight", 0);
                 windowState = (WindowState)RegistryTool.LoadConfig(sAppName, "Runtime", "WindowState", (int)WindowState.Maximized);

                 // Korean and non-Korean runs use separate opened-path keys. Save picks the key by
                 // the same test, so each language remembers its own path.
                 if(App.bKorean)
                     strOpendPath = RegistryTool.LoadConfig(sAppName, "Runtime", "OpenedPath", "");
                 else
                     strOpendPath = RegistryTool.LoadConfig(sAppName, "Runtime", "OpenedPathEnglish", "");
                 nVarTabPos = RegistryTool.LoadConfig(sAppName, "Runtime", "VarTabPos", 0);
                 bAddVariable = RegistryTool.LoadConfig(sAppName, "Runtime", "AddVariable", true);
                 
                 // Keys are suffixed with the slot number, ipAddress0 through ipAddress9, and
                 // likewise for the other two lists.
                 for (int i = 0; i< BACKUP_STRING_COUNT; i++)
                 {                   
                    ipAddresses[i] = RegistryTool.LoadConfig(sAppName, "Runtime", "ipAddress" + i.ToString(), "");
                    functionNames[i] = RegistryTool.LoadConfig(sAppName, "Runtime", "functionName" + i.ToString(), "");
                    commPorts[i] = RegistryTool.LoadConfig(sAppName, "Runtime", "commPort" + i.ToString(), "");
                 }

                 // bViewPhysicalMemory comes from the Debug key named Debug and is not written by
                 // Save. The Debug section's ViewNumber key, loaded into bUseViewNumber, is
                 // separate from the Runtime key of the same name that feeds bViewNumber.
                 bViewPhysicalMemory = RegistryTool.LoadConfig(sAppName, "Debug", "Debug", false);
                
                 // Runtime
                 bUseViewNumber = RegistryTool.LoadConfig(sAppName, "Debug", "ViewNumber", false);
                 bDisplayFirmwareDate = RegistryTool.LoadConfig(sAppName, "Debug", "DisplayFirmwareDate", false);
                
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes to the same sections and keys that Load reads. Like Load, it swallows exceptions,
        /// so a failure can leave only part of the settings written.
        /// </summary>
        public static void Save()
        {
            try
            {
                RegistryTool.SaveConfig(sAppName, "Config", "DeviceType", nDeviceType );
                RegistryTool.SaveConfig(sAppName, "Config", "ComPort", sComPort);
                RegistryTool.SaveConfig(sAppName, "Config", "ComBaud", nComBaud);
                RegistryTool.SaveConfig(sAppName, "Config", "TcpIP", sTcpIP);
                RegistryTool.SaveConfig(sAppName, "Config", "TcpPort", nTcpPort);
                RegistryTool.SaveConfig(sAppName, "Config", "Station", nStation);

                RegistryTool.SaveConfig(sAppName, "Config", "DownloadSource", bDownloadSource);
                
                // Runtime
                RegistryTool.SaveConfig(sAppName, "Runtime", "ViewNumber", bViewNumber);

                // Window position
                RegistryTool.SaveConfig(sAppName, "Runtime", "WindowPosLeft", windowPos.X);
                RegistryTool.SaveConfig(sAppName, "Runtime", "WindowPosTop", windowPos.Y);
                RegistryTool.SaveConfig(sAppName, "Runtime", "WindowPosWidth", windowPos.Width);
                RegistryTool.SaveConfig(sAppName, "Runtime", "WindowPosHeight", windowPos.Height);
                RegistryTool.SaveConfig(sAppName, "Runtime", "WindowState", (int) windowState );

                if(App.bKorean)
                    RegistryTool.SaveConfig(sAppName, "Runtime", "OpenedPath", strOpendPath);
                else
                    RegistryTool.SaveConfig(sAppName, "Runtime", "OpenedPathEnglish", strOpendPath);
                RegistryTool.SaveConfig(sAppName, "Runtime", "VarTabPos", nVarTabPos);
                RegistryTool.SaveConfig(sAppName, "Runtime", "AddVariable", bAddVariable);


                for (int i = 0; i < BACKUP_STRING_COUNT; i++)
                {
                    RegistryTool.SaveConfig(sAppName, "Runtime", "ipAddress" + i.ToString(), ipAddresses[i]);
                    RegistryTool.SaveConfig(sAppName, "Runtime", "functionName" + i.ToString(), functionNames[i]);
                    RegistryTool.SaveConfig(sAppName, "Runtime", "commPort" + i.ToString(), commPorts[i]);
                }

                // Debug
                RegistryTool.SaveConfig(sAppName, "Debug", "ViewNumber", bUseViewNumber);
                RegistryTool.SaveConfig(sAppName, "Debug", "DisplayFirmwareDate", bDisplayFirmwareDate);
                
                
            }
            catch
            {               
            }
        }

        /// <summary>
        /// The counts come only from the field initializers, since Load and Save never touch them.
        /// Kinds other than I, Q, AI and AO yield 0.
        /// </summary>
        public static int GetPointCount(Logic.PointKind kind)
        {
            if (kind == Logic.PointKind.I)
                return nDICount;
            else if (kind == Logic.PointKind.Q)
                return nDOCount;
            else if (kind == Logic.PointKind.AI)
                return nAICount;
            else if (kind == Logic.PointKind.AO)
                return nAOCount;
            else
                return 0;
        }

        /// <summary>
        /// Moves strName to the front of a history list and shifts older entries down one slot,
        /// dropping slot 9 when the list is full. strName must not be null, because it is trimmed
        /// first. After trimming, the match is exact and case-sensitive.
        /// </summary>
        private static void SetBackupString(string [] stringNames, string strName)
        {
            strName = strName.Trim();

            // string to be inserted at index
            int index = BACKUP_STRING_COUNT - 2;
            for (int i = 0; i < BACKUP_STRING_COUNT; i++)
            {
                // At each slot the match test runs before the empty test, so whichever comes
                // first, a match or an empty slot, decides index.
                if( stringNames[i] == strName)
                {
                    // It was already exist                    
                    if( i == 0)
                        return;   
                    // Shifting only the slots above the match overwrites the old copy, so no
                    // duplicate remains. For [A, B, C, D] and C, index is 1: B moves to slot 2, A
                    // to slot 1, and C lands in slot 0.
                    index = i - 1;
                    break;
                }

                // insert
                if (string.IsNullOrEmpty(stringNames[i]))
                {
                    index = i;
                    break;
                }
            }

            // Clamping keeps i + 1 inside the array when the first empty slot is the last one (9
            // becomes 8). The starting value of 8 covers a full list with no match: slots 0 to 8
            // shift down and the oldest entry in slot 9 is lost.
            index = Math.Min(index, BACKUP_STRING_COUNT - 2);


            // push down;
            for (int i = index; i >= 0; i--)
            {
                stringNames[i + 1] = stringNames[i];
            }

            stringNames[0] = strName;
        }

        /// <summary>
        /// Each wrapper updates only the in-memory list; Save is needed to persist it.
        /// </summary>
        public static void SetBackupIpAddress(string strName)
        {
            SetBackupString(ipAddresses, strName);
        }

        public static void SetBackupFunctionName(string strName)
        {
            SetBackupString(functionNames, strName);
        }

        public static void SetBackupCommPort(string strName)
        {
            SetBackupString(commPorts, strName);
        }
    }
}
