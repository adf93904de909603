/*
 * Holds one logic-editor project in memory: device model, password, name and description, global
 * variables, memory data, a list of task diagrams and a list of user functions. It moves that
 * project between a binary project file and compiled output. Load checks a header string and a
 * version string, decrypts the password, then Read fills fields in an order gated by the static
 * fileVersion; Save writes the same order at the current version through Write. Compile makes two
 * passes, old firmware first and then new. Each pass writes a .dat memory file, then .bin, .c and
 * .asm files for every task, with the user functions it uses appended after it. File paths resolve
 * through App.strProjectPath, which GetProjectPath caches on first use, and the public static
 * fileVersion and bOldFirmware stay set between calls.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows;
using System.Text;
using CommonLib;

namespace MideZa.Logic
{
    /// <summary>
    /// Pairs a drawing object with an integer connector position; the defaults are null and zero.
    /// </summary>
    public class NextObj
    {
        public DrawObj obj = null;
        public int nConnectorPos = 0;

        public NextObj()
        {
        }
    }

    [Serializable()]
    public class LogicData
    {
        /// <summary>
        /// Size of the scratch array allocated in GetUnssignedPoint.
        /// </summary>
        private static readonly int MAX_VALU_INFO_POS = 10000;
        /// <summary>
        /// Written first in every saved file; Load refuses any file whose first string differs.
        /// </summary>
        public static string strHeader = "Logic Editor File";
        /// <summary>
        /// Written after the header on Save; a loaded file whose version string differs from this
        /// gets a backup copy before it is read.
        /// </summary>
        public static string strVersion = "3.6";
        /// <summary>
        /// Every version string Load accepts. A string absent here is refused; for example "3.7"
        /// gets the new-version message because 3.7 &gt; 3.6, while "0.9" gets the version error.
        /// </summary>
        public static string[] versionHistory = { "1.0", "2.0", "3.0", "3.1", "3.2", "3.3", "3.4", "3.5", "3.6", };
        /// <summary>
        /// Version of the file being read. Read tests it for each optional section, and it keeps
        /// the last loaded file's value after Load returns.
        /// </summary>
        public static double fileVersion = 3.6;
        public static int MAX_LOGIC_DATA_COUNT = 3;
        /// <summary>
        /// True only during the first Compile pass; the finally block of Compile puts it back to
        /// false.
        /// </summary>
        public static bool bOldFirmware = false;

        /// <summary>
        /// Passed to varData.Init and memoryData.Init; a file supplies it only from version 3.1 on.
        /// </summary>
        public EnumModel deviceKind = EnumModel.PL17;
        /// <summary>
        /// Kept as plain text in memory; Save stores EncryptData of it, and Load decrypts only when
        /// the stored string is non-empty.
        /// </summary>
        public string strPassword = "";
        public string strProjectName = "";
        public string strDescription = "";
        public VarData varData = new VarData();
        public MemoryData memoryData = new MemoryData();
        /// <summary>
        /// Task diagrams as DrawObjList entries; the index of each is its logic position from
        /// SetLogicPos and the task number passed to its Compile.
        /// </summary>
        public ArrayList logicList = new ArrayList();
        /// <summary>
        /// User functions as DrawObjList entries; the file stores them before logicList.
        /// </summary>
        public ArrayList userFunctionList = new ArrayList();
        /// <summary>
        /// Cleared by Load when the .logic file compares newer than task 0's .bin, and set only
        /// after a Compile that finishes without an exception.
        /// </summary>
        public bool bCompiled = true;

       
        public LogicData()
        {
            InitData();
        }
        public void InitData()
        {
            // Config.bAddVariable decides between the device's default variables and an empty
            // variable set; the memory data is reset for the device in both cases.
            if (Config.bAddVariable)
                varData.Init(deviceKind);
            else
                varData.RemoveAll();
            memoryData.Init(deviceKind);
        }
        public void InitVarData()
        {
            varData.Init(deviceKind);
        }

        /// <summary>
        /// Task count, or 0 when logicList is null.
        /// </summary>
        public int Count
        {
            get
            {
                if (logicList == null)
                    return 0;
                return logicList.Count;
            }
        }
        public int GetCount(bool bUserFunction)
        {
            ArrayList listTarget;
            if (bUserFunction)
                listTarget = userFunctionList;
            else
                listTarget = logicList;
            if (listTarget == null)
                return 0;
            return listTarget.Count;
        }

        /// <summary>
        /// Returns null when nPos is outside the chosen list; for example, nPos 3 with three tasks
        /// gives null.
        /// </summary>
        public DrawObjList Get(int nPos, bool bUserFunction)
        {
            ArrayList listTarget;
            if (bUserFunction)
                listTarget = userFunctionList;
            else
                listTarget = logicList;
            if (nPos < 0 || nPos >= listTarget.Count)
                return null;
            if (listTarget == null)
                return null;
            return (DrawObjList)listTarget[nPos];
        }
        /// <summary>
        /// Returns false and changes nothing when nPos is out of range. Later entries shift down
        /// one place, so their logic positions are stale until SetLogicPos runs.
        /// </summary>
        public bool Delete(int nPos, bool bUserFunction)
        {
            ArrayList listTarget;
            if (bUserFunction)
                listTarget = userFunctionList;
            else
                listTarget = logicList;
            if (nPos < 0 || nPos >= listTarget.Count)
                return false;
            if (listTarget == null)
                return false;
            listTarget.RemoveAt(nPos);
            return true;
        }
        public void Clear(bool bUserFunction)
        {
            if (bUserFunction)
                userFunctionList.Clear();
            else
                logicList.Clear();
        }
        public void Clear()
        {
            userFunctionList.Clear();
            logicList.Clear();

        }
        /// <summary>
        /// Empty string when Get finds no diagram at that position.
        /// </summary>
        public string GetTaskName(int nPos, bool bUserFunction)
        {
            DrawObjList drawObjList = Get(nPos, bUserFunction);
            if (drawObjList == null)
                return "";
            return drawObjList.strLogicName;
        }

        /// <summary>
        /// Project folder under the application path, with the Korean or the English folder name
        /// picked by App.bKorean.
        /// </summary>
        public static string GetBasePath()
        {
            if (App.bKorean)
                return App.strAppPath + "Project\\";
            else
                return App.strAppPath + "Project_en\\";
        }
        /// <summary>
        /// Once App.strProjectPath is set, the argument is ignored. The first call builds base path
        /// + name + backslash and caches it in App.strProjectPath.
        /// </summary>
        public static string GetProjectPath(string strProjectName)
        {
            if (!String.IsNullOrEmpty(App.strProjectPath))
                return App.strProjectPath;
            App.strProjectPath = GetBasePath() + strProjectName + "\\";
            return App.strProjectPath;
        }
        /// <summary>
        /// Adds a trailing backslash if it is missing; "C:\Work" becomes "C:\Work\", and with
        /// strProjectName "Demo" the stored path becomes "C:\Work\Demo\".
        /// </summary>
        public void SetProjectPath(string strPath, string strProjectName="")
        {
            string strChar = strPath.Substring(strPath.Length - 1);
            if (strChar != "\\")
                strPath += "\\";
            App.strProjectPath = strPath;
            if (!String.IsNullOrEmpty(strProjectName))
                App.strProjectPath = strPath + strProjectName + "\\";
        }
        /// <summary>
        /// A null or empty strFile means the project's own file, strProjectName + ".logic". With
        /// bMakePath the target's directory is created, including any subfolder named inside
        /// strFile.
        /// </summary>
        public string GetPathFile(string strFile = null, bool bMakePath = false)
        {
            string strFileName;
            if (string.IsNullOrEmpty(strFile))
                strFileName = strProjectName + ".logic";
            else
                strFileName = strFile;

            string strTarget = GetProjectPath(strProjectName) + strFileName;
            if (bMakePath)
            {
                string strPath = Path.GetDirectoryName(strTarget);
                Directory.CreateDirectory(strPath);
            }

            return strTarget;
        }

        /// <summary>
        /// Reads the body that follows header, version and password, and its order must mirror
        /// Write. By fileVersion: description from 3.2, device kind from 3.1, variables and memory
        /// from 2.0, user functions from 3.3. Before 2.0, variables and memory are reset to the
        /// defaults for deviceKind, and files older than 3.3 leave the user function list empty.
        /// </summary>
        private bool Read(BinaryReader file)
        {
            DrawObjList drawObjList = null;

            strProjectName = file.ReadString();
            if (fileVersion >= 3.2)
                strDescription = file.ReadString();
            if (fileVersion >= 3.1)
                deviceKind = (EnumModel)file.ReadInt32();

            if (fileVersion >= 2.0)
            {
                varData.Read(file);
                memoryData.Read(file);
                // Runs after both sections are read, since the conversion takes the memory data as
                // input.
                varData.VersionConvert(memoryData);
            }
            else
            {
                varData.Init(deviceKind);
                memoryData.Init(deviceKind);
            }
            int nLen;

            if (fileVersion >= 3.3)
            {
                nLen = file.ReadInt32();
                for (int i = 0; i < nLen; i++)
                {
                    drawObjList = new DrawObjList();
                    drawObjList.Read(file);
                    // Set after Read so every entry in this list carries the user-function flag
                    // whatever Read restored.
                    drawObjList.bUserFunction = true;
                    userFunctionList.Add(drawObjList);
                }
            }

            nLen = file.ReadInt32();
            for (int i = 0; i < nLen; i++)
            {
                drawObjList = new DrawObjList();
                drawObjList.Read(file);
                logicList.Add(drawObjList);
            }
            return true;
        }
        /// <summary>
        /// Writes every section unconditionally, so a saved file always has the layout that Read
        /// expects at the newest version.
        /// </summary>
        private bool Write(BinaryWriter file)
        {
            DrawObjList drawObjList = null;

			file.Write(strProjectName);
            file.Write(strDescription);
            file.Write((int)deviceKind);
            varData.Write(file);
            memoryData.Write(file);

            int nLen = userFunctionList.Count;
            file.Write(nLen);
            for (int i = 0; i < nLen; i++)
            {
                drawObjList = (DrawObjList)userFunctionList[i];
                drawObjList.Write(file);
            }

            nLen = logicList.Count;
            file.Write(nLen);
            for (int i = 0; i < nLen; i++)
            {
                drawObjList = (DrawObjList)logicList[i];
                drawObjList.Write(file);
            }
            return true;
        }
        /// <summary>
        /// Exact string match, so "3.60" or " 3.6" is not accepted.
        /// </summary>
        public static bool CheckVersionHistory(string strVersion)
        {
            for (int i = 0; i < versionHistory.Length; i++)
            {
                if (strVersion == versionHistory[i])
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Target is the file's folder + "Backup\" + file name + "_" + version with dots changed to
        /// underscores + the extension; version "3.4" adds the suffix "_3_4". The backup name and
        /// the loaded file's path are then passed to FileEx.CopyFile.
        /// </summary>
        public void BackFile(string strPathFile, string strVersion)
        {
            string strPath = FileEx.GetPath(strPathFile);
            string strName = FileEx.GetFileName(strPathFile, false);
            string strExt = FileEx.GetExtName(strPathFile);
            strVersion = strVersion.Replace(".", "_");
            string strFile = strPath + "Backup\\" + strName + "_" + strVersion + strExt;

            FileEx.CopyFile(strFile, strPathFile);
        }

        /// <summary>
        /// Both lists are cleared first, so a load that fails leaves them empty or partly filled.
        /// On success the file name replaces the stored project name, and task positions are
        /// renumbered.
        /// </summary>
        public bool Load(string strPathFile)
        {
            string strInputFile = strPathFile;

            Clear(false);
            Clear(true);
            Stream stream = null;
            BinaryReader file = null;
            try
            {
                stream = new FileStream(strInputFile, FileMode.Open, FileAccess.Read, FileShare.Read);
                file = new BinaryReader(stream, Encoding.Default);

                string strHead = file.ReadString();
                if (strHead != strHeader)
                {
                    stream.Close();
                    MessageBox.Show("File Header Error", "ALRATRA Studio");
                    return false;
                }
                string strVer = file.ReadString();
                if (!CheckVersionHistory(strVer))
                {
                    stream.Close();
                    bool bNewVersion = false;
                    // The version is unlisted. It is reported as newer only when it parses as a
                    // number greater than strVersion; anything else, non-numeric text included,
                    // gets the generic version error.
                    if (Number.IsNumber(strVer, true))
                    {
                        // fileVersion is overwritten here even though this load is then refused.
                        fileVersion = Number.StringToDouble(strVer);
                        double dpreVersion = Number.StringToDouble(strVersion);
                        if (dpreVersion < fileVersion)
                            bNewVersion = true;
                    }
                    if (bNewVersion)
                        MessageBox.Show(Resource.NewFileVersionMessage, "ALRATRA Studio");
                    else
                        MessageBox.Show("File Version Error", "ALRATRA Studio");
                    return false;
                }
                fileVersion = Number.StringToDouble(strVer);
                // DrawObjList keeps its own static copy, so the task and user-function reads can
                // gate their fields on the same version.
                DrawObjList.fileVersion = fileVersion;
                // An older accepted version is backed up before reading; the next Save rewrites
                // the file at strVersion.
                if (strVer != strVersion)
                    BackFile(strPathFile, strVer);

                // The password field is always present in the file, but it may be an empty string.
                string strPasswordTmp = file.ReadString();
                if (!String.IsNullOrEmpty(strPasswordTmp))
                    strPassword = Encryption.DecryptData(strPasswordTmp);

                Read(file);
                // The name comes from the file name, overriding the one Read took from the file,
                // so a renamed file keeps its new name.
                strProjectName = FileEx.GetFileName(strPathFile, false);
                SetLogicPos();
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.ToString(), "ALRATRA Studio");
                return false;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
                if (file != null)
                    file.Close();
            }
            // GetFileName(-1) gives the project's .logic file and GetFileName(0) gives task 0's
            // .bin, or the .logic again when there are no tasks. A positive CompareFileTime result
            // for the first file against the second marks the project as not compiled.
            strInputFile = GetFileName(-1);
            string strLogicFile = GetPathFile(strInputFile);
            strInputFile = GetFileName(0);
            string strFile = GetPathFile(strInputFile);
            if (FileEx.CompareFileTime(strLogicFile, strFile) > 0)
                bCompiled = false;

            return true;
        }
        /// <summary>
        /// File layout: header, version, encrypted password, then the body from Write.
        /// </summary>
        public bool Save()
        {
            string strOutPutFile = GetPathFile(null, true);
            if (string.IsNullOrEmpty(strOutPutFile))
                return false;

            try
            {
                // FileMode.OpenOrCreate does not truncate, so the old file is deleted first;
                // otherwise a shorter save would keep old trailing bytes. A failure to delete is
                // ignored.
                if (File.Exists(strOutPutFile))
                    File.Delete(strOutPutFile);
            }
            catch
            {

            }

            Stream stream = null;
            BinaryWriter file = null;
            try
            {
                string strPath = Path.GetDirectoryName(strOutPutFile);
                Directory.CreateDirectory(strPath);
                stream = new FileStream(strOutPutFile, System.IO.FileMode.OpenOrCreate);
                file = new BinaryWriter(stream, Encoding.Default);

                file.Write(strHeader);
                file.Write(strVersion);
                string strPasswordTmp = Encryption.EncryptData(strPassword);
                file.Write(strPasswordTmp);
                Write(file);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.ToString(), "ALRATRA Studio");
                return false;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
                if (file != null)
                    file.Close();
            }
            return true;
        }

        /// <summary>
        /// Runs every check without stopping, so errorList gathers all problems, user functions
        /// first and then tasks. The index passed is the position within its own list, so user
        /// function 0 and task 0 both report 0.
        /// </summary>
        public bool Check(ref ArrayList errorList)
        {
            DrawObjList drawObjList = null;
            bool bResult = true;

            if (!varData.Check(ref errorList))
                bResult = false;

            int len;
            ArrayList[] listAll = new ArrayList[]
            {
                userFunctionList,
                logicList,
            };
            for (int k = 0; k < 2; k++)
            {
                len = listAll[k].Count;
                for (int i = 0; i < len; i++)
                {
                    drawObjList = (DrawObjList)listAll[k][i];
                    if (!drawObjList.Check(ref errorList, i))
                        bResult = false;
                }
            }
            if (!CheckPointDuplicate(ref errorList))
                bResult = false;

            return bResult;
        }
        public bool CheckPointDuplicate(ref ArrayList errorList)
        {
            return true;
        }
        public bool CheckPointDuplicate(ref ArrayList errorList, DrawObj obj, int nLogicPos)
        {
            return false;
        }

        private void InitUserFunctions()
        {
            int len = userFunctionList.Count;
            for (int i = 0; i < len; i++)
            {
                ((DrawObjList)userFunctionList[i]).InitUserFunctionInfo();
            }
        }
        private void ClearUserFunctionUsed()
        {
            int len = userFunctionList.Count;
            for (int i = 0; i < len; i++)
            {
                ((DrawObjList)userFunctionList[i]).bUserFunctionUsed = false;
            }
        }
        /// <summary>
        /// Appends each user function marked as used into the current task's output streams,
        /// packing their memory one after another. For example, start 100 with sizes 8 and 4 places
        /// them at 100 and 108.
        /// </summary>
        private void CompileUserFunction(BinaryWriter fileDat, TextWriter fileC, TextWriter fileAsm, int nLogicPos, int nStartMemoryPos, int nStartLocalMemPos)
        {
            int len = userFunctionList.Count;
            DrawObjList drawObjList;
            int nUserFunctionMemSize;
            for (int i = 0; i < len; i++)
            {
                drawObjList = (DrawObjList)userFunctionList[i];
                if (!drawObjList.bUserFunctionUsed)
                    continue;

                drawObjList.nStartMemoryPos = nStartMemoryPos;
                drawObjList.Compile(fileDat, fileC, fileAsm, nLogicPos);
                nUserFunctionMemSize = drawObjList.varData.GetMemSize();
                nStartMemoryPos += nUserFunctionMemSize;
            }
        }

        /// <summary>
        /// Writes &lt;project&gt;.dat, or &lt;project&gt;_old.dat for the old firmware. It works on
        /// a deep copy of memoryData, so the old-version conversion leaves the project's data
        /// unchanged.
        /// </summary>
        private void SaveDataFile(bool bOldVersion)
        {
            string strPath;
            string strOutPutFile;
            MemoryData memoryDataTmp = (MemoryData)CommonLib.Tools.CopyObject(memoryData);
            if (bOldVersion)
                strOutPutFile = strProjectName+"_old.dat";
            else
                strOutPutFile = strProjectName + ".dat";
            
            strPath = GetPathFile(strOutPutFile, true);

            if (bOldVersion)
                memoryDataTmp.VersionConvert(varData);

            // Each block has a 2-byte count header. The old format is count + memory bytes; the
            // new one adds count + init-value bytes and count + save-data bytes. For example, 40
            // memory, 12 init and 8 save bytes give 2+40+2+12+2+8 = 66.
            int nByteSize = 2;
            int nMemoryByteSize = memoryDataTmp.GetByteSize(bOldVersion);
            nByteSize += nMemoryByteSize;
            int nVariableByteSize;
            if (!bOldVersion)
            {
                nByteSize += 2;
                nVariableByteSize = varData.GetByteSize(true);
                nByteSize += nVariableByteSize;
                
                nByteSize += 2;
                nVariableByteSize = varData.GetByteSize(false);
                nByteSize += nVariableByteSize;
            }
            byte[] totalData = new byte[nByteSize];
            byte[] data;
            byte[] tempByte = memoryDataTmp.GetBytes(bOldVersion);
            int nPos = 0;
            // Clipped to the bytes actually produced, so the count header never claims more
            // objects than are present. For example, 10 objects of 4 bytes with only 36 bytes
            // returned gives 36 bytes and a count of 9.
            ushort nByteCount = (ushort)Math.Min(memoryDataTmp.Count * MemoryObj.GetByteSize(bOldVersion), tempByte.Length);
            data = BytesData.Get((ushort)(nByteCount / MemoryObj.GetByteSize(bOldVersion)), true);
            BytesData.SetData(totalData, data, ref nPos, 0);
            BytesData.SetData(totalData, tempByte, ref nPos, nByteCount);
            
            if (!bOldVersion)
            {
                tempByte = varData.GetBytes(true);
                nByteCount = (ushort)varData.GetByteSize(true);
                // Counts are the byte lengths divided by the fixed per-variable sizes from VarObj.
                data = BytesData.Get((ushort)(tempByte.Length / VarObj.INIT_VALUE_BYTE_SIZE), true);
                BytesData.SetData(totalData, data, ref nPos, 0);
                BytesData.SetData(totalData, tempByte, ref nPos, nByteCount);

                tempByte = varData.GetBytes(false);
                nByteCount = (ushort)varData.GetByteSize(false);
                data = BytesData.Get((ushort)(tempByte.Length / VarObj.SAVE_DATA_BYTE_SIZE), true);
                BytesData.SetData(totalData, data, ref nPos, 0);
                BytesData.SetData(totalData, tempByte, ref nPos, nByteCount);
            }

            FileEx.SaveFile(strPath, totalData);
        }


        // Logic 파일 compile
        public bool Compile()
        {
            // Pass k=0 has bOldFirmware true and writes "_old" files; pass k=1 writes the current
            // files. Each pass writes the data file first, then every task.
            Stream stream = null;
            BinaryWriter file = null;
            TextWriter fileC = null;
            TextWriter fileAsm = null;
            try
            {
                bOldFirmware = true;
                SetLogicPos();
                InitUserFunctions();

                DrawObjList drawObjList;
                string strFile;
                string strName;
                string strPathFile;

                int nCount = logicList.Count;
                int nMemSize = 0;
                for (int k = 0; k < 2; k++)
                {
                    if (k == 1)
                        bOldFirmware = false;
                    SaveDataFile(bOldFirmware);
                    for (int i = 0; i < nCount; i++)
                    {
                        // Only user functions whose flag is true after this task's Compile are
                        // appended, so the flags are cleared before each task.
                        ClearUserFunctionUsed();

                        drawObjList = (DrawObjList)logicList[i];
                        strName = drawObjList.strLogicName;
                        if (bOldFirmware)
                            strName += "_old";

                        strFile = strName + ".bin";
                        strPathFile = GetPathFile(strFile, true);
                        // Deleted first for the same reason as in Save: OpenOrCreate would keep
                        // the tail of a longer old file.
                        File.Delete(strPathFile);
                        stream = new FileStream(strPathFile, System.IO.FileMode.OpenOrCreate);
                        file = new BinaryWriter(stream, Encoding.Default);

                        strFile = strName + ".c";
                        strPathFile = GetPathFile(strFile, true);
                        fileC = new StreamWriter(strPathFile);

                        strFile = strName + ".asm";
                        strPathFile = GetPathFile(strFile, true);
                        fileAsm = new StreamWriter(strPathFile);

                        // Line numbering restarts for every task's output.
                        LogicObj.linePos = 0;
                        drawObjList.Compile(file, fileC, fileAsm, i);

                        // The End opcode closes the task's own code before the user function
                        // bodies are appended after it.
                        LogicObj logicObj = LogicObj.MakeCommand(Opcode.End);
                        logicObj.Write(file, fileAsm, "");

                        nMemSize = drawObjList.varData.GetMemSize();
                        // User function memory starts at the task's nOrgMemorySize.
                        CompileUserFunction(file, fileC, fileAsm, i, drawObjList.nOrgMemorySize, nMemSize);

                        // Closed per task and set to null, so the finally block does not close
                        // them a second time.
                        if (file != null)
                        {
                            file.Close();
                            file = null;
                        }
                        if (fileC != null)
                        {
                            fileC.Close();
                            fileC = null;
                        }
                        if (fileAsm != null)
                        {
                            fileAsm.Close();
                            fileAsm = null;
                        }
                    }
                }
                
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.ToString(), "ALRATRA Studio");
                return false;
            }
            finally
            {
				// After an exception, closes whichever outputs are still open; bOldFirmware is
				// always false when Compile returns.
				if (file != null)
                    file.Close();
                if (fileC != null)
                    fileC.Close();
                if (fileAsm != null)
                    fileAsm.Close();
                if (stream != null)
                    stream.Close();
                bOldFirmware = false;
            }
            bCompiled = true;
            
            return true;
        }

        /// <summary>
        /// A valid task index gives "&lt;task&gt;.bin" or "&lt;task&gt;_old.bin"; any other index,
        /// such as the default -1 or Count itself, gives "&lt;project&gt;.logic".
        /// </summary>
        private string GetFileName(int nTaskPos = -1, bool bOldVersion = false)
        {
            string strFile = "";
            if (nTaskPos >= 0 && nTaskPos < Count)
            {
                DrawObjList drawObjList = Get(nTaskPos, false);
                if (bOldVersion)
                    strFile = drawObjList.strLogicName + "_old.bin";
                else
                    strFile = drawObjList.strLogicName + ".bin";
            }
            else
                strFile = strProjectName + ".logic";

            return strFile;
        }
        /// <summary>
        /// Reads the file picked by GetFileName from the project folder.
        /// </summary>
        public byte[] LoadFile(int nTaskPos = -1, bool bOldVersion = false)
        {
            string strFile;
            strFile = GetFileName(nTaskPos, bOldVersion);

            string strInputFile = GetPathFile(strFile);
            return FileEx.LoadFile(strInputFile, true);
        }
        /// <summary>
        /// Always uses the new-firmware name for a task, never the "_old" one.
        /// </summary>
        public int GetFileSize(int nTaskPos = -1)
        {
            string strFile;
            strFile = GetFileName(nTaskPos);

            string strInputFile = GetPathFile(strFile);
            return FileEx.GetFileSize(strInputFile);
        }


        public int GetUnssignedPoint(PointKind pointKind)
        {
            byte[] IsLone = new byte[MAX_VALU_INFO_POS];
            int nPos;
            for (int i = 0; i < MAX_VALU_INFO_POS; i++)
                IsLone[i] = 0;
            nPos = 0;

            return nPos;
        }

        public ValueInfo MakeInitvalueData(DrawObj obj)
        {
            ValueInfo valueInfo = new ValueInfo();
            return valueInfo;
        }
        /// <summary>
        /// Gives each task its list index as its logic position; needed after loading, deleting or
        /// reordering.
        /// </summary>
        public void SetLogicPos()
        {
            DrawObjList drawObjList;
            int nLen = logicList.Count;
            for (int i = 0; i < nLen; i++)
            {
                drawObjList = (DrawObjList)logicList[i];
                drawObjList.SetLogicPos(i);
            }
        }

        /// <summary>
        /// Stops at the first feature found and shows its message prefixed with strVersion. The
        /// order is arrays among global variables, any user function at all, arrays among a task's
        /// local variables, then function blocks that report new-version use. Returns false only
        /// when nothing is found.
        /// </summary>
        public bool IsUseNewVersionFunction(string strVersion)
        {
            if (varData != null)
            {
                if (varData.IsUseNewVersionFunction())
                {
                    MessageBox.Show(strVersion + Resource.UseArrayInGlobalVariableError);
                    return true;
                }
            }
            if (userFunctionList.Count > 0)
            {
                MessageBox.Show(strVersion + Resource.UseUserFunctionError);
                return true;
            }

            DrawObjList drawObjList;
            DrawObj drawObj;
            for (int i = 0; i < Count; i++)
            {
                drawObjList = Get(i, false);
                if (drawObjList.varData != null)
                {
                    if (drawObjList.varData.IsUseNewVersionFunction())
                    {
                        MessageBox.Show(strVersion + Resource.UseArrayInLocalVariableError);
                        return true;
                    }
                }
                for (int j = 0; j < drawObjList.Count; j++)
                {
                    drawObj = drawObjList.Get(j);
                    if (!drawObj.IsFunction())
                        continue;
                    if (((DrawFunction)drawObj).IsUseNewVersionFunction())
                    {
                        MessageBox.Show(strVersion + Resource.UserNewVersionFunctionError1 + drawObj.Name + Resource.UserNewVersionFunctionError2);
                        return true;
                    }
                }
            }
            return false;
        }

        public ArrayList GetUserFunctionList()
        {
            // Returns the live list, so changes made by the caller affect this project.
            return userFunctionList;
        }

        /// <summary>
        /// First user function whose name matches exactly, case included; null when none does.
        /// </summary>
        public DrawObjList GetUserFunction(string strName)
        {
            ArrayList list = userFunctionList;
            DrawObjList drawObjList;
            for (int i = 0; i < list.Count; i++)
            {
                drawObjList = (DrawObjList)list[i];
                if (strName != drawObjList.strLogicName)
                    continue;

                return drawObjList;
            }
            return null;
        }

        /// <summary>
        /// Same exact-name search over tasks instead of user functions.
        /// </summary>
        public DrawObjList Get(string strName)
        {
            ArrayList list = logicList;
            DrawObjList drawObjList;
            for (int i = 0; i < list.Count; i++)
            {
                drawObjList = (DrawObjList)list[i];
                if (strName != drawObjList.strLogicName)
                    continue;

                return drawObjList;
            }
            return null;
        }
        /// <summary>
        /// Updates every task's uses of the named user function with that function's variable data.
        /// The active view is redrawn only when some task changed and a view exists.
        /// </summary>
        public void ModifyFunctionTmpl(string strName)
        {
            bool bModified = false;
            DrawObjList drawObjList;
            int nCount = logicList.Count;
            DrawObjList drawObjListUser = GetUserFunction(strName);
            if (drawObjListUser == null)
                return;

            for (int i = 0; i < nCount; i++)
            {
                drawObjList = (DrawObjList)logicList[i];
                if (drawObjList.ModifyFunctionTmpl(strName, drawObjListUser.varData))
                    bModified = true;
            }
            if (bModified && App.MainModel.ActiveViewModel != null && App.MainModel.ActiveViewModel.View != null)
                App.MainModel.ActiveViewModel.View.InvalidateVisual();
        }
        /// <summary>
        /// Uses the same sequential layout as CompileUserFunction, so the sizes set here match the
        /// compiled placement.
        /// </summary>
        public void SetUserFunctionDataMemorySize(int nStartMemoryPos)
        {
            int len = userFunctionList.Count;
            DrawObjList drawObjList;
            int nSize;
            for (int i = 0; i < len; i++)
            {
                drawObjList = (DrawObjList)userFunctionList[i];
                if (!drawObjList.bUserFunctionUsed)
                    continue;
                drawObjList.nStartMemoryPos = nStartMemoryPos;

                drawObjList.SetVarDataInfo(null, null);
                nSize = drawObjList.varData.GetMemSize();
                nStartMemoryPos += nSize;
            }
        }
        /// <summary>
        /// Marks every user function that any task references. Lookup goes through
        /// App.MainModel.logicData rather than this instance, and names with no matching user
        /// function are skipped.
        /// </summary>
        private void SetUserFunctionUsed()
        {
            ClearUserFunctionUsed();

            DrawObjList drawObjList;
            DrawObjList userFunction;
            DrawObj drawObj;
            int nCount = logicList.Count;
            for (int i = 0; i < nCount; i++)
            {
                drawObjList = (DrawObjList)logicList[i];
                int nCountTmp = drawObjList.Count;
                for (int j = 0; j < nCountTmp; j++)
                {
                    drawObj = drawObjList.Get(j);
                    if (drawObj.drawKind != DrawKind.UserFunction)
                        continue;
                    userFunction = App.MainModel.logicData.GetUserFunction(drawObj.Name);
                    if (userFunction == null)
                        continue;
                    userFunction.bUserFunctionUsed = true;
                }
            }
        }
        /// <summary>
        /// The used flags are set once across all tasks, not per task as in Compile. Each task then
        /// lays out its variables, used user functions are placed from its nOrgMemorySize, and the
        /// task's SetVarDataInfo runs again after that placement.
        /// </summary>
        public void SetDataMemorySize()
        {
            SetUserFunctionUsed();

            DrawObjList drawObjList;
            int nCount = logicList.Count;
            for (int i = 0; i < nCount; i++)
            {
                drawObjList = (DrawObjList)logicList[i];
                drawObjList.SetVarDataInfo(null, null);
                SetUserFunctionDataMemorySize(drawObjList.nOrgMemorySize);

                drawObjList.SetVarDataInfo(null, null);
            }
        }
    }
}
