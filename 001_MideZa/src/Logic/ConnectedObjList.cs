/*
 * Keeps an ordered list of ConnectedObj entries in an untyped ArrayList. Each entry pairs a
 * drawing object with an integer connector position. Entries are appended or inserted, read back
 * by index with a cast, and cleared.
 */
using System;
using System.Collections;
using System.Windows;

namespace MideZa.Logic
{
    public class ConnectedObj
    {
        public DrawObj obj = new DrawObj();		//그리기 객체
        public int nConnectorPos = 0;				//연결 코드 위치
    }

    public class ConnectedObjList
    {
        public System.Collections.ArrayList objList = new System.Collections.ArrayList();

        public void Add(ConnectedObj obj)
        {
            objList.Add(obj);
        }

        /// <summary>
        /// A position that is negative or not below Count appends instead and returns false. For
        /// example, with Count 3, nPos 3 appends at index 3 and returns false, and nPos 1 inserts
        /// before the old index 1 and returns true.
        /// </summary>
        public bool Insert(int nPos, ConnectedObj obj)
        {
            if (nPos < 0 || nPos >= objList.Count)
            {
                objList.Add(obj);
                return false;
            }
            objList.Insert(nPos, obj);
            return true;
        }

        public void Clear()
        {
            objList.Clear();
        }

        public void RemoveAll()
        {
            Clear();
        }

        public int Count
        {
            get
            {
                if (objList == null)
                    return 0;
                else
                    return objList.Count;
            }
        }

        /// <summary>
        /// Returns null for any index outside 0..Count-1, so callers must check the result before
        /// using it.
        /// </summary>
        public ConnectedObj Get(int nPos)
        {
            if (nPos < 0 || nPos >= Count)
                return null;

            if (objList == null)
                return null;

            return (ConnectedObj)objList[nPos];
        }
    }
}
