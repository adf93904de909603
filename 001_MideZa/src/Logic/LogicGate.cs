/*
 * Builds a tree of AND and OR links over a range of diagram objects. Each LogicGateObj node wraps
 * one DrawObj. nextAnd chains objects that follow each other in series, and nextOr hangs a
 * parallel branch off a node. MakeTree walks the object list, appends AND nodes to the current
 * tail, and attaches OR nodes to the root or to the node of the object that feeds the branch.
 */
using System.Windows;

namespace MideZa.Logic
{
    public class LogicGateObj
    {
        #region -- Variables --

        public DrawObj drawObj = null;
        public LogicGateObj nextAnd = null;
        public LogicGateObj nextOr = null;

        #endregion -- Variables --

        #region -- Public Methods --

        /// <summary>
        /// Walks the nextOr chain to its tail and appends the new node there, so repeated calls on
        /// one node build a single flat OR chain; returns the new node.
        /// </summary>
        public LogicGateObj AddOr(DrawObj obj)
        {
            LogicGateObj start = this;
            LogicGateObj newObj = LogicGateObj.New(obj);
            while (true)
            {
                if (start.nextOr == null)
                {
                    start.nextOr = newObj;
                    return newObj;
                }
                start = start.nextOr;
            }
        }

        /// <summary>
        /// Works like AddOr but along nextAnd; MakeTree calls it on the current tail, so the loop
        /// ends at once.
        /// </summary>
        public LogicGateObj AddAnd(DrawObj obj)
        {
            LogicGateObj start = this;
            LogicGateObj newObj = LogicGateObj.New(obj);
            while (true)
            {
                if (start.nextAnd == null)
                {
                    start.nextAnd = newObj;
                    return newObj;
                }
                start = start.nextAnd;
            }
        }

        /// <summary>
        /// Depth-first search that follows nextAnd before nextOr, so an OR chain hanging
        /// off a node with an AND successor is searched as well.
        /// </summary>
        public LogicGateObj Find(DrawObj obj)
        {
            if (drawObj == obj)
                return this;
            LogicGateObj found = nextAnd != null ? nextAnd.Find(obj) : null;
            if (found == null && nextOr != null)
                found = nextOr.Find(obj);
            return found;
        }

        public static LogicGateObj New(DrawObj obj)
        {
            LogicGateObj logicGateObj = new LogicGateObj();
            logicGateObj.drawObj = obj;
            return logicGateObj;
        }

        #endregion -- Public Methods --
    }

    public class LogicGate
    {
        #region -- Variables --

        private LogicGateObj objStart = null;

        #endregion -- Variables --

        #region -- Public Methods --

        /// <summary>
        /// Returns the index where building stopped or -1 at the list end. Building stops at a
        /// function, at the last object, or at an in-object whose feeder is not in the tree. A
        /// start at or past Count returns -1 with an empty tree.
        /// </summary>
        public int MakeTree(int nStart, DrawObjList objList)
        {
            objStart = null;
            DrawObj obj;
            DrawObj o,p,q;
            int nSize = objList.Count;
            LogicGateObj start = objStart;

            for (int i = nStart; i < nSize; i++)
            {
                obj = objList.Get(i);
                if (obj.IsFunction()) return i;
                if (obj.IsLastObj()) return i;
                if (obj.IsInObj())
                {
                    q = objList.GetNextObj(i);
                    p = obj.GetNextObj(0, DrawPoint.RR);
                    // q == p means the right-connected object is also next in list order, so obj
                    // continues the series as root or AND tail.
                    if (q == p)
                    {
                        if (objStart == null)
                        {
                            objStart = LogicGateObj.New(obj);
                            start = objStart;
                        }
                        else
                        {
                            start = start.AddAnd(obj);
                        }
                    }
                    else
                    {
                        // Otherwise obj opens a branch. Without a feeder it joins the root's OR
                        // chain and becomes the tail; with one it hangs off that feeder's node and
                        // the tail stays.
                        q = p.GetBeforeObj(0, DrawPoint.RR);
                        if (q == null)
                        {
                            start = objStart.AddOr(obj);
                        }
                        else
                        {
                            LogicGateObj startMov = objStart.Find(q);
                            if (startMov == null) return i;
                            startMov.AddOr(obj);
                        }
                    }
                }
            }
            return -1;
        }

        #endregion -- Public Methods --
    }
}
