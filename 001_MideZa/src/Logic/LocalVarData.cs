/*
 * Keeps a named set of local variables and maps each name to a word offset by adding up the sizes
 * of the variables before it, in the set's own enumeration order. The same order is used by Write,
 * Get(int), the address lookup and SaveCsv, so stored files, CSV rows and computed offsets all
 * agree as long as nothing is inserted or removed in between. Read and LoadCsv each clear the set
 * before loading. Both loaders pass every entry through Add, which drops a name that is already
 * present.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MideZa.Logic;
using NetTools;

namespace MideZa.Logic
{
    [Serializable]
    public class LocalVarData
    {
        /// <summary>
        /// Reads an Int32 count and then that many LocalVarObj records, in the layout Write
        /// produces. It always returns true, even when entries were dropped as duplicates.
        /// </summary>
        public bool Read(BinaryReader file)
        {
            Clear();
            int count = file.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                LocalVarObj obj = new LocalVarObj();
                if (obj == null)
                    continue;

                obj.Read(file);
                Add(obj);
            }
            return true;
        }

        /// <summary>
        /// Writes the count and then each entry in dictionary enumeration order, which is the order
        /// that Get(int) and the offset lookup also follow.
        /// </summary>
        public bool Write(BinaryWriter file)
        {
            int count = varMap.Count;
            file.Write(count);

            foreach (var item in varMap)
            {
                item.Value.Write(file);
            }
            return true;
        }


        /// <summary>
        /// Keyed by strName, so each name can appear only once.
        /// </summary>
        Dictionary<String, LocalVarObj> varMap = new Dictionary<String, LocalVarObj>();

        /// <summary>
        /// Dictionary.Add throws on a duplicate or null key, and the empty catch swallows that. The
        /// entry already stored is kept and the new object is discarded without any notice.
        /// </summary>
        public void Add(LocalVarObj obj)
        {
            try
            {
                varMap.Add(obj.strName, obj);
            }
            catch
            {
            }
        }

        public void Clear()
        {
            varMap.Clear();
        }

        public void RemoveAll()
        {
            Clear();
        }

        public void Remove(String strName)
        {
            if (String.IsNullOrEmpty(strName)) return;
            varMap.Remove(strName);
        }

        public int Count
        {
            get
            {
                if (varMap == null) return 0;
                return varMap.Count;
            }
        }

        /// <summary>
        /// Copies the values into a new array on every call and indexes it in enumeration order. A
        /// loop that calls this for every index rebuilds the array each time.
        /// </summary>
        public LocalVarObj Get(int nPos)
        {
            if (nPos < 0 || nPos >= Count) return null;
            if (varMap == null) return null;

            LocalVarObj[] objs = varMap.Values.ToArray<LocalVarObj>();
            return objs[nPos];
        }

        /// <summary>
        /// The first lookup uses the exact name. When bCheckArray is set and the name is missing,
        /// an element reference such as "buf[3]" is reduced to "buf" and looked up again, so the
        /// element resolves to its whole array variable.
        /// </summary>
        public LocalVarObj Get(String strKey, bool bCheckArray = false)
        {
            try
            {
                return varMap[strKey];
            }
            catch
            {
                if (bCheckArray)
                {
                    int nPos = 0;
                    string strVarName = ValueInfo.CheckAndGetArrayVar(strKey, ref nPos);
                    try
                    {
                        return varMap[strVarName];
                    }
                    catch
                    {
                        return null;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Walks the entries in order and adds up the word size of each one before the match, so
        /// nMemAddr ends as the match's word offset. A scalar counts as one element. Units at or
        /// above DWord in UnitKind's order take two words each. Example: a (Word, count 0) takes 1
        /// word and b (DWord, count 3) takes 6, so c is found with nMemAddr 7. When the name is
        /// missing, null is returned and nMemAddr holds the total size.
        /// </summary>
        public LocalVarObj Get(String strKey, ref short nMemAddr)
        {
            nMemAddr = 0;
            foreach (var item in varMap)
            {
                if (item.Value.strName == strKey) 
                    return item.Value;

                short nWordCount = 1;
                if (item.Value.nUnit >= (byte)UnitKind.DWord) nWordCount = 2;

                nMemAddr += (short)((short)Math.Max(item.Value.nCount, (ushort)1) * nWordCount);
            }
            return null;
        }

        private void Add(String strName, byte nUnit, String strDescription)
        {
            LocalVarObj obj = new LocalVarObj();
            obj.strName = strName;
            obj.nUnit = nUnit;
            obj.strDescription = strDescription;

            Add(obj);
        }

        /// <summary>
        /// Uses the same sizing as the offset lookup, so the result equals the offset one past the
        /// last variable. With the example above plus c as a Word scalar, the total is 8.
        /// </summary>
        public int GetMemSize()
        {
            int size = 0;
            foreach (var item in varMap)
            {
                short nWordCount;
                if (item.Value.nUnit >= (byte)UnitKind.DWord)
                    nWordCount = 2;
                else
                    nWordCount = 1;
                size += Math.Max((int)item.Value.nCount, 1) * nWordCount;
            }

            return size;
        }

        /// <summary>
        /// The first ReadLine skips the header row that SaveCsv writes. Each following row supplies
        /// name, description, unit, count and kind in that order. Backticks are turned back into
        /// the commas that SaveCsv escaped.
        /// </summary>
        public void LoadCsv(String strPathFile)
        {
            CommaBlockString blockString = new CommaBlockString();
            if (File.Exists(strPathFile) == false) return;

            String strLine;
            TextReader file = new StreamReader(strPathFile, Encoding.Default);
            if (file == null)
                return;

            RemoveAll();
            strLine = file.ReadLine();
            while (true)
            {
                strLine = file.ReadLine();
                if (strLine == null) break;

                blockString.Set(strLine);
                LocalVarObj localVarObj = new LocalVarObj();
                localVarObj.strName = blockString.GetString();
                localVarObj.strName = localVarObj.strName.Replace('`', ',');
                localVarObj.strDescription = blockString.GetString();
                localVarObj.strDescription = localVarObj.strDescription.Replace('`', ',');
                localVarObj.nUnit = (byte)blockString.GetInt();
                localVarObj.nCount = (ushort)blockString.GetInt();
                localVarObj.nVarKind = (byte)blockString.GetInt();

                Add(localVarObj);
            }

            file.Close();
        }

        /// <summary>
        /// Commas inside names and descriptions are written as backticks so they do not split the
        /// comma-separated fields. LoadCsv reverses this.
        /// </summary>
        public void SaveCsv(String strPathFile)
        {
            TextWriter file = new StreamWriter(strPathFile, false, Encoding.Default);
            if (file == null)
                return;
            int index = 0;

            file.WriteLine("; Name, Description, Unit, Count, Kind");

            for (index = 0; index < Count; index++)
            {
                LocalVarObj localVarObj = Get(index);
                if (localVarObj == null)
                    continue;

                string strName = localVarObj.strName.Replace(',', '`');
                string strDescription = localVarObj.strDescription.Replace(',', '`');
                file.WriteLine("{0}, {1}, {2}, {3}, {4}", strName, strDescription, (int)localVarObj.nUnit, (int)localVarObj.nCount, (int)localVarObj.nVarKind);
            }

            file.Close();
        }

        /// <summary>
        /// Returns true as soon as any variable has an element count above zero, meaning any array
        /// variable is present.
        /// </summary>
        public bool IsUseNewVersionFunction()
        {
            LocalVarObj localVarObj;
            int index = 0;
            while (index < Count)
            {
                localVarObj = Get(index);
                if (localVarObj == null)
                { }
                else if (localVarObj.nCount > 0)
                    return true;
                index++;
            }
            return false;
        }

        /// <summary>
        /// Sets nVarPos to 0 on every variable. It always returns false.
        /// </summary>
        public bool InitVarPos()
        {
            LocalVarObj localVarObj;
            int index = 0;

            while (index < Count)
            {
                localVarObj = Get(index);
                if (localVarObj == null)
                { }

                else
                    localVarObj.nVarPos = 0;

                index++;
            }
            return false;
        }
    }
}
