/*
 * Emits AND and OR instructions for branching connections between diagram objects, keeping
 * intermediate results in fixed data-memory slots. multiRightObjs is a stack with one
 * LogicalOperationObj per object that connects to several objects on its right, and orObjs stacks
 * objects waiting to be ORed. Check marks branches as ended while objects are visited, and MakeAnd
 * pops ended entries and ANDs their slots. MakeOr pushes OR levels and, on finish, folds them back
 * after pending ANDs. GetResultPos maps stack depths to slot addresses, so push and pop order
 * decides which slot each instruction uses.
 */
using System;
using System.IO;
using System.Windows;
using System.Collections;

namespace MideZa.Logic
{
    public class LogicalOperation
    {
        /// <summary>
        /// AND entry k (counting from 1) uses START_ADDR + k*UNIT_SIZE, so the first entry uses 44;
        /// OR levels start from UNIT_SIZE.
        /// </summary>
        public static readonly int START_ADDR = 40;
	    public static readonly int ADDR_COUNT = 10;

        public static readonly int UNIT_SIZE = 4;
	    private ArrayList multiRightObjs = new ArrayList();
	    private ArrayList orObjs = new ArrayList();
	    private DrawObjList objList = null;
		public LogicalOperation(DrawObjList objList)
        {
		    this.objList = objList;
	    }

        /// <summary>
        /// Clears only one stack: orObjs when bOr is true, otherwise multiRightObjs.
        /// </summary>
        public void Clear(bool bOr=false)
	    {
            if (bOr) orObjs.Clear();
            else multiRightObjs.Clear();
        }

        public int AndCount() { return multiRightObjs.Count; }
        public int OrCount() { return orObjs.Count; }

	    /// <summary>
	    /// Marks obj's own branch ended. Returns true only when every in-object branch is ended;
	    /// other branches are ignored, so an entry with no in-objects counts as ended.
	    /// </summary>
	    private bool SetCheckEnded(DrawObj obj, LogicalOperationObj logicalObj)
	    {
		    bool bChecked = true;
            int nCount = logicalObj.nextObjs.Count;
            DrawObj o;
		    for(int i=0; i<nCount; i++)
            {
                o = (DrawObj) logicalObj.nextObjs[i];
                if (!o.IsInObj()) continue;
                if (obj==o) o.bCheckEnded = true;
                if (!o.bCheckEnded) bChecked = false;
            }
            return bChecked;
	    }

	    /// <summary>
	    /// The target is obj's right neighbour if that is a function, else the next object in list
	    /// order. An entry is marked ended when its lastObj is the target and all its branches are
	    /// ended. Returns true only when the top entry matched in this call, and false on an empty
	    /// stack.
	    /// </summary>
	    private bool SetCheckEnded(DrawObj obj)
	    {
		    LogicalOperationObj logicalObj;
		    bool bLastObj = false;
            int nSize = multiRightObjs.Count;
            if (nSize <= 0) return false;
		    bool bChecked;
		    bool bLogicGate = false;
		    DrawObj o = obj.GetNextObj(0, DrawPoint.RR);
            if (o != null)
            {
                if (o.IsFunction()) bLogicGate = true;
            }
	        if (!bLogicGate) o = objList.GetNextObj(obj.nNumber);
		    for(int i=nSize-1; i>=0; i--)
            {
                logicalObj = (LogicalOperationObj) multiRightObjs[i];
                bChecked = SetCheckEnded(obj, logicalObj);
                if (logicalObj.lastObj==null) continue;
                if (logicalObj.lastObj==o && bChecked)
                {
                    if (i==nSize-1) bLastObj = true;
                    logicalObj.bCheckEnded = bChecked;
                }
		    }
		    return bLastObj;
	    }

        /// <summary>
        /// Runs backwards so RemoveAt does not shift branches not yet visited; returns whether any
        /// branch was removed.
        /// </summary>
        private bool RemoveCheckEnded(LogicalOperationObj logicalObj)
        {
            bool bRemoved = false;
		    int nCount = logicalObj.nextObjs.Count;
            DrawObj o;
		    for(int i=nCount-1; i>=0; i--)
            {
                o = (DrawObj) logicalObj.nextObjs[i];
                if (!o.bCheckEnded) continue;
                logicalObj.nextObjs.RemoveAt(i);
                bRemoved = true;
            }
		    return bRemoved;
	    }

	    /// <summary>
	    /// Keeps, on each entry, the highest-numbered right neighbour seen so far, which is the
	    /// object SetCheckEnded compares against.
	    /// </summary>
	    private void SetLastObj(DrawObj obj)
	    { 
		    DrawObj o = obj.GetNextObj(0, DrawPoint.RR);
		    if (o==null) return;

		    LogicalOperationObj logicalObj;
            int nSize = multiRightObjs.Count;
            if (nSize<=0) return;
		    for(int i=nSize-1; i>=0; i--)
            {
                logicalObj = (LogicalOperationObj) multiRightObjs[i];
                if (logicalObj.lastObj==null) logicalObj.lastObj = o;
                else if (logicalObj.lastObj.nNumber<o.nNumber) logicalObj.lastObj = o;
            }
	    }

        /// <summary>
        /// In AND mode, pushes an entry only for a value object with several right connections. The
        /// entry collects every later object whose right-side predecessor is obj. bNeedMakeAnd is
        /// set when any branch's right neighbour lacks multiple left connections. In OR mode it
        /// pushes obj and always returns false.
        /// </summary>
        public bool Add(DrawObj obj, bool bOr=false)
        {
            if (!bOr)
            {
                if (!obj.IsValueObj()) return false;
                if (!obj.bMultiConnectRight) return false;

                LogicalOperationObj logicalObj = new LogicalOperationObj();

                DrawObj o,p,q;
                
                int nCount = objList.Count;
                for(int i=obj.nNumber; i<nCount; i++)
                {
                    o = objList.Get(i);
                    p = o.GetBeforeObj(0, DrawPoint.RR);
                    if (obj!=p) continue;
                    logicalObj.AddNextObj(o);

                    q = o.GetNextObj(0, DrawPoint.RR);
                    if (q!=null)
                    {
                        if (!q.bMultiConnectLeft) logicalObj.bNeedMakeAnd = true;
                    }
                }
                multiRightObjs.Add(logicalObj);
                return true;
            }
            else
            {
                orObjs.Add(obj);
                return false;
            }
        }

        /// <summary>
        /// True when obj is last in list order or the next object has no right-side predecessor.
        /// </summary>
        public bool IsAndEnd(DrawObj obj)
        {
            DrawObj o = objList.GetNextObj(obj.nNumber);
            if (o!=null)
            {
                o = o.GetBeforeObj(0, DrawPoint.RR);
                if (o!=null) return false;
            }
            return true;
        }

        /// <summary>
        /// SetLastObj must run first, because SetCheckEnded matches entries against the lastObj it
        /// updates.
        /// </summary>
        public bool Check(DrawObj obj)
        {
            if (!obj.IsValueObj()) return false;

            if (multiRightObjs.Count<=0) return false;
            SetLastObj(obj);
            return SetCheckEnded(obj);
        }

        /// <summary>
        /// True for an object not yet marked bExecutedAnd whose right neighbour joins several lines
        /// while its left feeder has a single right connection.
        /// </summary>
        public bool IsExecuteAnd(DrawObj obj)
        {
            if (obj.bExecutedAnd) return false;

            DrawObj o = obj.GetNextObj(0, DrawPoint.RR);
            if (o!=null)
            {
                if (o.bMultiConnectLeft)
                {
                    o = obj.GetBeforeObj(0, DrawPoint.RR);
                    if (o!=null)
                    {
                        if (!o.bMultiConnectRight)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Follows left connections back to the first object with several right connections, or
        /// returns null if the chain ends first.
        /// </summary>
        private DrawObj GetOrConnector(DrawObj obj)
        {
            while (true)
            {
                DrawObj o = obj.GetBeforeObj(0, DrawPoint.L);
                if (o==null) return null;
                if (o.bMultiConnectRight) return o;
                obj = o;
            }
        }

        /// <summary>
        /// Two objects count as one OR group when their connectors share a left position; a missing
        /// object or connector counts as a match.
        /// </summary>
        private bool CheckOr(DrawObj obj1, DrawObj obj2)
        {
            if (obj1==null || obj2==null) return true;

            obj1 = GetOrConnector(obj1);
            obj2 = GetOrConnector(obj2);

            if (obj1==null || obj2==null) return true;

            Point p1 = obj1.GetLeftPos(0, new Point(0,0));
            Point p2 = obj2.GetLeftPos(0, new Point(0,0));

            if (p1.X==p2.X && p1.Y==p2.Y) return true;
            else return false;
        }

        /// <summary>
        /// Returns true when at least one OR level was folded.
        /// </summary>
        public bool MakeOr(DrawObj obj, BinaryWriter fileDat, TextWriter fileAsm, bool bFinish)
        {
            int nAddr1 = 0;
            int nAddr2 = 0;

            LogicObj logicObj1;

            DrawObj o = obj.GetNextObj(0, DrawPoint.RR);
            DrawObj q = objList.GetNextObj(obj.nNumber);

            // At a branch, pushes an OR level and emits a move between the AND result slot and the
            // new OR slot. With no AND entries and one OR level, those slots are 40 and 8.
            if (o!=q && !bFinish)
            {
                if (CheckOr(obj, q))
                {
                    Add(obj, true);
                    nAddr1 = GetResultPos();
                    nAddr2 = GetResultPos(true);
                    VarType varType = objList.varMap.GetVarType(obj.nVarPos);
                    logicObj1 = objList.MakeMove(RefMode.DataMemory, varType, nAddr1, RefMode.DataMemory, varType, nAddr2);
                    logicObj1.Write(fileDat, fileAsm, "");
                }
            }

            bool bExecuted = false;

            if (q!=null)
            {
                // The next object joins several lines, so pending OR levels are folded now.
                if (q.bMultiConnectLeft) bFinish = true;
            }
            if (bFinish)
            {
                DrawObj p;

                int nSize = orObjs.Count;

                VarType varType = objList.varMap.GetVarType(obj.nVarPos);

                if (nSize>0)
                {
                    if (objList.bStartedAnd)
                    {
                        if (IsExecuteAnd(obj))
                        {
                        }
                    }
                }

                // Folds from the top, recomputing both slots on each pass because CheckAndMakeAnd
                // may pop AND entries and RemoveAt pops an OR level. With two OR levels and no AND
                // entries, the first pass uses 40 and 12, the second 40 and 8.
                for(int i=nSize-1; i>=0; i--)
                {
                    p = (DrawObj) orObjs[i];
                    CheckAndMakeAnd(fileDat, fileAsm, p);

                    nAddr1 = GetResultPos();
                    nAddr2 = GetResultPos(true);

                    logicObj1 = LogicObj.MakeOr(RefMode.DataMemory, varType, nAddr1, 
                        RefMode.DataMemory, varType, nAddr2,
                        RefMode.DataMemory, varType, nAddr1);

                    logicObj1.Write(fileDat, fileAsm, "");
                    orObjs.RemoveAt(i);

                    bExecuted = true;
                }
            }
            return bExecuted;
        }

        /// <summary>
        /// The slot of entry nPos is START_ADDR + (nPos+1)*UNIT_SIZE, so entry 0 uses 44. An
        /// unfinished entry returns false unless bExecutePartial is set; then it emits an AND only
        /// if ended branches were removed, and keeps the entry. A finished entry is popped and
        /// ANDed. bReverse puts nVarAddr in the first and third operands instead of the slot.
        /// </summary>
        public bool MakeAnd(BinaryWriter fileDat, TextWriter fileAsm, 
            VarType varType, int nVarAddr, int nPos, bool bReverse = false, bool bExecutePartial = false)
        {
            LogicObj logicObj1;
            int nAddr;

            LogicalOperationObj logicalObj = (LogicalOperationObj) multiRightObjs[nPos];
            nAddr = START_ADDR+(nPos+1)*UNIT_SIZE;

            if (!logicalObj.bCheckEnded)
            {
                if (bExecutePartial)
                {
                    if (RemoveCheckEnded(logicalObj))
                    {
                        if (bReverse)
                            logicObj1 = LogicObj.MakeAnd(RefMode.DataMemory, varType, nVarAddr, 
                                RefMode.DataMemory, varType, nAddr,
                                RefMode.DataMemory, varType, nVarAddr);
                        else
                            logicObj1 = LogicObj.MakeAnd(RefMode.DataMemory, varType, nAddr, 
                                RefMode.DataMemory, varType, nVarAddr,
                                RefMode.DataMemory, varType, nAddr);
                        logicObj1.Write(fileDat, fileAsm, "");
                        return true;
                    }
                    return false;
                }
                else return false;
            }

            // After this removal, GetResultPos no longer counts this entry.
            multiRightObjs.Remove(logicalObj);

            if (bReverse)
                logicObj1 = LogicObj.MakeAnd(RefMode.DataMemory, varType, nVarAddr, 
                    RefMode.DataMemory, varType, nAddr,
                    RefMode.DataMemory, varType, nVarAddr);
            else
                logicObj1 = LogicObj.MakeAnd(RefMode.DataMemory, varType, nAddr, 
                    RefMode.DataMemory, varType, nVarAddr,
                    RefMode.DataMemory, varType, nAddr);
            logicObj1.Write(fileDat, fileAsm, "");

            return true;
        }

        private bool CheckAndMakeAnd(BinaryWriter fileDat, TextWriter fileAsm, DrawObj obj)
        {
            bool bExecuted = false;

            LogicalOperationObj logicalObj;
            int nCount;

            DrawObj o;

            // Goes from the top down and stops at the first unfinished or empty entry; the bound
            // check covers entries already popped by MakeAnd.
            int nSize = multiRightObjs.Count;
            for(int i=nSize-1; i>=0; i--)
            {
                if (i>=multiRightObjs.Count)
                {
                    break;
                }

                logicalObj = (LogicalOperationObj) multiRightObjs[i];
                if (!logicalObj.bCheckEnded)
                {
                    break;
                }

                nCount = logicalObj.nextObjs.Count;
                if (nCount<=0)
                {
                    break;
                }

                // o is the object feeding the entry's branches; only entries fed from an object
                // after obj in list order are ANDed here.
                o = (DrawObj) logicalObj.nextObjs[0];
                o = o.GetBeforeObj(0, DrawPoint.RR);
                if (o==null)
                {
                }
                else if (obj.nNumber<o.nNumber)
                {
                    VarType varType = objList.varMap.GetVarType(obj.nVarPos);
                    // GetResultPos() - UNIT_SIZE is the slot of the top open level before this AND
                    // removes it.
                    MakeAnd(fileDat, fileAsm, varType, GetResultPos() - UNIT_SIZE, i, true);
                }
            }
            return bExecuted;
        }

        /// <summary>
        /// ANDs from the top down and chains the results. With two finished entries and nVarAddr V,
        /// entry 1 emits (V, 48, V) reversed; nVarAddr then becomes 48 and entry 0 emits (44, 48,
        /// 44). Only the first call is reversed, and none when bExecutePartial is set. Returns true
        /// when nothing was emitted.
        /// </summary>
        public bool MakeAnd(BinaryWriter fileDat, TextWriter fileAsm, DrawObj obj, VarType varType, int nVarAddr, bool bExecutePartial=false)
        {
            LogicObj logicObj1;

            int nAddr = START_ADDR;

            bool bExecuted = false;
            bool bReverse = true;
            if (bExecutePartial) bReverse=false;

            int nSize = multiRightObjs.Count;

            if (nSize>0)
            {
                for(int i=nSize-1; i>=0; i--)
                {
                    nAddr = START_ADDR+(i+1)*UNIT_SIZE;
                    if (MakeAnd(fileDat, fileAsm, varType, nVarAddr, i, bReverse, bExecutePartial))
                    {
                        bExecuted = true;
                        nVarAddr = nAddr;
                    }
                    bReverse = false;
                }
            }
            if (!bExecuted)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks obj only against the branches of the top entry.
        /// </summary>
        public bool IsNextObj(DrawObj obj)
        {
            DrawObj o;
            int nSize = multiRightObjs.Count;
            if (nSize<=0) return false;
            LogicalOperationObj logicalObj = (LogicalOperationObj) multiRightObjs[nSize-1];

            int nCount = logicalObj.nextObjs.Count;
            for (int i = 0; i < nCount; i++)
            {
                o = (DrawObj) logicalObj.nextObjs[i];
                if (obj == o) return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the slot just above the current top: one pending OR gives 8, and two AND entries
        /// give 48.
        /// </summary>
        public int GetResultPos(bool bOr=false)
        {
            int nPos;
            if (bOr) nPos = (orObjs.Count+1)*UNIT_SIZE;
            else nPos = START_ADDR+multiRightObjs.Count*UNIT_SIZE;
            return nPos;
        }
    }
}
