using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Media;

using CommonLib;

namespace MideZa.Logic
{
    /// <summary>
    /// One program (task) or user function sheet: its drawing objects, the sheet's own properties
    /// and local variables, and the editing, file, check and compile work done over them.
    /// ConnectChain keeps the objects in evaluation order: each object comes after everything that
    /// feeds it, wires just before the object they feed, and nNumber is the index in that order.
    /// </summary>
    [Serializable]
    public class DrawObjList
    {
        /// <summary>
        /// Version of the file being read; LogicData.Load and Load set it before Read.
        /// </summary>
        public static double fileVersion = 3.6;
        /// <summary>
        /// Set once monitor values have arrived, so the objects show their values.
        /// </summary>
        public static bool IsReceivedData = false;

        private static readonly string strFunctionHeader = "Logic Function File";
        /// <summary>
        /// Data memory below this address is scratch space shared by every sheet: function results
        /// from 0, the edge buffer at 4, OR slots from 8 and AND slots from LogicalOperation.START_ADDR.
        /// </summary>
        private static readonly int RESERVED_DATA_SIZE = LogicalOperation.START_ADDR + (LogicalOperation.ADDR_COUNT + 1) * LogicalOperation.UNIT_SIZE;
        private static readonly int VAR_SIZE = 4;

        public ArrayList objList = new ArrayList();

        public string strLogicName = "";
        public string strDescription = "";
        public uint nPeriod = 100;
        public UserFunctionKind userFunctionKind = UserFunctionKind.LD;
        public string strCLanguage = "";
        public LocalVarData varData = new LocalVarData();

        /// <summary>
        /// Not stored: LogicData sets it for the sheets it reads from its user function list.
        /// </summary>
        public bool bUserFunction = false;
        /// <summary>
        /// Position in LogicData.logicList, set by SetLogicPos.
        /// </summary>
        public int nPos = 0;
        public bool bNumberVisible = false;
        public bool bDebugging = false;

        // Compile: variable slots, memory positions and user function call information.
        [NonSerialized]
        public VarMap varMap = null;
        public int nStartMemoryPos = 0;
        public int nOrgMemorySize = 0;
        public int nStartLocalMemPos = 0;
        public int nStartUserFunctionDebugLocalMemPos = 0;
        public int nLastUseArrayCount = 0;
        public bool bStartedAnd = false;
        public bool bUserFunctionUsed = false;
        /// <summary>
        /// Line where this user function's code starts in each task's output, by task number.
        /// </summary>
        public int[] userFunctionStartLinePos = new int[LogicData.MAX_LOGIC_DATA_COUNT];

        // Data memory layout from nStartDataPos: variable slots, function pin slots, extra data
        // (edge memory, function state) and array elements, VAR_SIZE bytes each; a C function's
        // static locals follow.
        private int nStartDataPos = RESERVED_DATA_SIZE;
        private int nVarCount = 0;
        private int nFunctionVarCount = 0;
        private int nExtVarCount = 0;
        private int nArrayVarCount = 0;
        private int nDataEndPos = RESERVED_DATA_SIZE;
        // Slots that take a user function's inputs and outputs.
        private int[] inputVarPos = new int[0];
        private int[] outputVarPos = new int[0];
        [NonSerialized]
        private Dictionary<int, VarType> functionVarTypes = null;
        [NonSerialized]
        private ArrayList tagObjs = null;

        public DrawObjList()
        {
        }

        #region List

        public void Add(DrawObj obj)
        {
            objList.Add(obj);
        }

        /// <summary>
        /// An out-of-range position appends and returns false, like ConnectedObjList.Insert.
        /// </summary>
        public bool Insert(int nPos, DrawObj obj)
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
                return objList.Count;
            }
        }

        /// <summary>
        /// Returns null for any out-of-range position.
        /// </summary>
        public DrawObj Get(int nPos)
        {
            if (nPos < 0 || nPos >= Count)
                return null;
            return (DrawObj)objList[nPos];
        }

        public int GetPos(DrawObj obj)
        {
            return objList.IndexOf(obj);
        }

        /// <summary>
        /// The next block after list position nNumber, skipping wires and comments. nNumber is the
        /// list index, which is what ConnectChain stores in DrawObj.nNumber.
        /// </summary>
        public DrawObj GetNextObj(int nNumber)
        {
            for (int i = nNumber + 1; i < Count; i++)
            {
                DrawObj obj = Get(i);
                if (obj.drawKind == DrawKind.Connector || obj.drawKind == DrawKind.Comment)
                    continue;
                return obj;
            }
            return null;
        }

        #endregion

        #region File

        /// <summary>
        /// Fields that came with later file versions are read only from those versions on; Write
        /// always writes the newest layout. Each object is stored as its kind and its own record.
        /// </summary>
        public void Read(BinaryReader file)
        {
            objList.Clear();
            strLogicName = file.ReadString();
            if (fileVersion >= 3.2)
                strDescription = file.ReadString();
            if (fileVersion >= 3.3)
                varData.Read(file);
            if (fileVersion >= 3.4)
                nPeriod = file.ReadUInt32();
            if (fileVersion >= 3.6)
            {
                userFunctionKind = (UserFunctionKind)file.ReadInt32();
                strCLanguage = file.ReadString();
            }

            int nCount = file.ReadInt32();
            for (int i = 0; i < nCount; i++)
            {
                DrawObj obj = NewObj((DrawKind)file.ReadInt32());
                obj.Read(file);
                objList.Add(obj);
            }
            // Links are not stored; they come back from the positions.
            ConnectChain(new Point(0, 0), false);
        }

        public void Write(BinaryWriter file)
        {
            file.Write(strLogicName);
            file.Write(strDescription);
            varData.Write(file);
            file.Write(nPeriod);
            file.Write((int)userFunctionKind);
            file.Write(strCLanguage);

            file.Write(Count);
            foreach (DrawObj obj in objList)
            {
                file.Write((int)obj.drawKind);
                obj.Write(file);
            }
        }

        /// <summary>
        /// A .Func file holds one user function: a header, the version and the sheet record.
        /// </summary>
        public void Save(string strPathFile)
        {
            Stream stream = null;
            BinaryWriter file = null;
            try
            {
                // OpenOrCreate does not truncate, so an older, longer file is deleted first.
                if (File.Exists(strPathFile))
                    File.Delete(strPathFile);
                stream = new FileStream(strPathFile, FileMode.OpenOrCreate);
                file = new BinaryWriter(stream, Encoding.Default);
                file.Write(strFunctionHeader);
                file.Write(LogicData.strVersion);
                Write(file);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            finally
            {
                if (file != null)
                    file.Close();
                if (stream != null)
                    stream.Close();
            }
        }

        public bool Load(string strPathFile)
        {
            Stream stream = null;
            BinaryReader file = null;
            try
            {
                stream = new FileStream(strPathFile, FileMode.Open);
                file = new BinaryReader(stream, Encoding.Default);
                if (file.ReadString() != strFunctionHeader)
                {
                    MessageBox.Show("File Header Error");
                    return false;
                }
                string strVer = file.ReadString();
                if (!LogicData.CheckVersionHistory(strVer))
                {
                    MessageBox.Show("File Version Error");
                    return false;
                }
                fileVersion = Number.StringToDouble(strVer);
                Read(file);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return false;
            }
            finally
            {
                if (file != null)
                    file.Close();
                if (stream != null)
                    stream.Close();
            }
            return true;
        }

        #endregion

        #region Editing

        /// <summary>
        /// A new object of the kind a drawing tool places; null for the select tool.
        /// </summary>
        public DrawObj NewObj(DrawKind drawKind)
        {
            DrawObj obj;
            switch (drawKind)
            {
                case DrawKind.Connector:
                    obj = new DrawConnector();
                    break;
                case DrawKind.Contact:
                case DrawKind.ContactNC:
                case DrawKind.ContactPTS:
                case DrawKind.ContactNTS:
                case DrawKind.Coil:
                case DrawKind.CoilNC:
                case DrawKind.LabelIn:
                case DrawKind.LabelOut:
                    obj = new DrawBasic();
                    break;
                case DrawKind.Function:
                case DrawKind.UserFunction:
                    obj = new DrawFunction();
                    break;
                case DrawKind.Comment:
                    obj = new DrawComment();
                    break;
                default:
                    return null;
            }
            obj.drawKind = drawKind;
            obj.SetInfo();
            return obj;
        }

        /// <summary>
        /// Adds a placed object and wires it up: a straight wire it was put on is cut at its pins,
        /// each free input is joined to the nearest free output on its left (to the left rail when
        /// nothing is there and the block stands in the first column), each free output to the
        /// nearest free input on its right, and a coil with nothing on its right to the right rail.
        /// </summary>
        public void MakeConnectorAndInsert(DrawObj obj, Point scrollPos)
        {
            Point ptOrg = new Point(0, 0);
            if (obj.drawKind != DrawKind.Comment && obj.drawKind != DrawKind.Connector && obj.nInputCount > 0 && obj.nOutputCount > 0)
            {
                Point ptLeft = obj.GetLeftPos(0, ptOrg);
                Point ptRight = obj.GetRightPos(0, ptOrg);
                foreach (DrawObj o in objList.ToArray())
                {
                    if (o.drawKind != DrawKind.Connector) continue;
                    DrawConnector connector = (DrawConnector)o;
                    if (connector.drawPoints == null || connector.drawPoints.Length != 2) continue;
                    Point ptStart = connector.GetDrawPoint(0, ptOrg);
                    Point ptEnd = connector.GetDrawPoint(1, ptOrg);
                    if (ptStart.Y != ptLeft.Y || ptEnd.Y != ptLeft.Y) continue;
                    if (ptStart.X > ptLeft.X || ptEnd.X < ptRight.X) continue;
                    connector.SetDrawPoint(ptLeft, 1, ptOrg);
                    AddConnector(ptRight, ptEnd, ptOrg);
                }
            }

            objList.Add(obj);
            obj.valueInfo.nLogicPos = nPos;
            if (obj.drawKind != DrawKind.Comment && obj.drawKind != DrawKind.Connector)
            {
                for (int i = 0; i < obj.nInputCount; i++)
                    ConnectToLeft(obj, i);
                for (int i = 0; i < obj.nOutputCount; i++)
                    ConnectToRight(obj, i);
            }
            ConnectChain(scrollPos, false);
        }

        private void ConnectToLeft(DrawObj obj, int nPin)
        {
            Point ptOrg = new Point(0, 0);
            Point pt = obj.GetLeftPos(nPin, ptOrg);
            if (HasConnectorAt(pt, false)) return;

            DrawObj objLeft = null;
            Point ptLeft = new Point(0, 0);
            foreach (DrawObj o in objList)
            {
                if (o == obj || o.drawKind == DrawKind.Connector || o.drawKind == DrawKind.Comment) continue;
                if (o.GetDistance(obj, ptOrg) <= 0) continue;
                if (objLeft != null && o.GetDistance(obj, ptOrg) >= objLeft.GetDistance(obj, ptOrg)) continue;
                for (int i = 0; i < o.nOutputCount; i++)
                {
                    Point ptOut = o.GetRightPos(i, ptOrg);
                    if (ptOut.Y != pt.Y || ptOut.X > pt.X) continue;
                    objLeft = o;
                    ptLeft = ptOut;
                }
            }
            if (objLeft != null)
            {
                if (!HasConnectorAt(ptLeft, true))
                    AddConnector(ptLeft, pt, ptOrg);
            }
            else if (pt.X <= DrawObj.UnitWidth && (nPin == 0 || !obj.IsFunction()))
                AddConnector(new Point(0, pt.Y), pt, ptOrg);
        }

        private void ConnectToRight(DrawObj obj, int nPin)
        {
            Point ptOrg = new Point(0, 0);
            Point pt = obj.GetRightPos(nPin, ptOrg);
            if (HasConnectorAt(pt, true)) return;

            DrawObj objRight = null;
            Point ptRight = new Point(0, 0);
            foreach (DrawObj o in objList)
            {
                if (o == obj || o.drawKind == DrawKind.Connector || o.drawKind == DrawKind.Comment) continue;
                if (obj.GetDistance(o, ptOrg) <= 0) continue;
                if (objRight != null && obj.GetDistance(o, ptOrg) >= obj.GetDistance(objRight, ptOrg)) continue;
                for (int i = 0; i < o.nInputCount; i++)
                {
                    Point ptIn = o.GetLeftPos(i, ptOrg);
                    if (ptIn.Y != pt.Y || ptIn.X < pt.X) continue;
                    objRight = o;
                    ptRight = ptIn;
                }
            }
            if (objRight != null)
            {
                if (!HasConnectorAt(ptRight, false))
                    AddConnector(pt, ptRight, ptOrg);
            }
            else if (obj.IsCoil())
                AddConnector(pt, new Point(DrawObj.SCREEN_WIDTH, pt.Y), ptOrg);
        }

        /// <summary>
        /// True when a wire starts (bStart) or ends at the point, in unscrolled coordinates.
        /// </summary>
        private bool HasConnectorAt(Point point, bool bStart)
        {
            Point ptOrg = new Point(0, 0);
            foreach (DrawObj o in objList)
            {
                if (o.drawKind != DrawKind.Connector) continue;
                DrawConnector connector = (DrawConnector)o;
                if (connector.drawPoints == null || connector.drawPoints.Length == 0) continue;
                Point pt = connector.GetDrawPoint(bStart ? 0 : connector.drawPoints.Length - 1, ptOrg);
                if (pt.X == point.X && pt.Y == point.Y)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// A wire from ptFrom (left) to ptTo (right): straight on one row, otherwise bent in the
        /// horizontal middle as DrawObj.AutoPlaceConnector does.
        /// </summary>
        private void AddConnector(Point ptFrom, Point ptTo, Point scrollPos)
        {
            DrawConnector connector = (DrawConnector)NewObj(DrawKind.Connector);
            connector.drawPoints = new Point[ptFrom.Y == ptTo.Y ? 2 : 4];
            connector.SetDrawPoint(ptFrom, 0, scrollPos);
            connector.SetDrawPoint(ptTo, connector.drawPoints.Length - 1, scrollPos);
            if (connector.drawPoints.Length == 4)
            {
                double dMiddleX = connector.drawPoints[0].X + (connector.drawPoints[3].X - connector.drawPoints[0].X) / 2;
                connector.drawPoints[1] = new Point(dMiddleX, connector.drawPoints[0].Y);
                connector.drawPoints[2] = new Point(dMiddleX, connector.drawPoints[3].Y);
            }
            objList.Add(connector);
        }

        /// <summary>
        /// Wires the port chosen on objStart to the one chosen on objEnd (their nConnectorPos); the
        /// output side is the wire's start.
        /// </summary>
        public void MakeConnector(DrawObj objStart, DrawObj objEnd, Point scrollPos)
        {
            DrawObj objLeft = objStart;
            DrawObj objRight = objEnd;
            if (objStart.nConnectorPos < DrawObj.RIGHT_BASE_POS)
            {
                objLeft = objEnd;
                objRight = objStart;
            }
            AddConnector(objLeft.GetConnectorPoint(scrollPos), objRight.GetConnectorPoint(scrollPos), scrollPos);
            ConnectChain(scrollPos, false);
        }

        /// <summary>
        /// Wires the port chosen on objStart to a rail point.
        /// </summary>
        public void MakeConnector(DrawObj objStart, Point pointTo, Point scrollPos)
        {
            Point pt = objStart.GetConnectorPoint(scrollPos);
            if (pointTo.X < pt.X)
                AddConnector(pointTo, pt, scrollPos);
            else
                AddConnector(pt, pointTo, scrollPos);
            ConnectChain(scrollPos, false);
        }

        /// <summary>
        /// Removes the object; the wires joined to a deleted block go with it.
        /// </summary>
        public void DeleteObj(DrawObj obj, Point scrollPos)
        {
            if (!objList.Contains(obj)) return;
            objList.Remove(obj);
            if (obj.drawKind == DrawKind.Connector) return;

            for (int i = objList.Count - 1; i >= 0; i--)
            {
                DrawObj o = Get(i);
                if (o.drawKind != DrawKind.Connector) continue;
                if (o.GetBeforeObj(0) == obj || o.GetNextObj(0) == obj)
                    objList.RemoveAt(i);
            }
        }

        /// <summary>
        /// True when obj would overlap another block of the sheet; wires do not count.
        /// </summary>
        public bool IsOverlayObj(DrawObj obj, Point scrollPos)
        {
            foreach (DrawObj o in objList)
            {
                if (o == obj || o.drawKind == DrawKind.Connector) continue;
                if (o.IsOverlay(obj, new Point(0, 0), scrollPos))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// True when a block of objs moved by pointMove would overlap a block of the sheet that is
        /// not in exceptObjs.
        /// </summary>
        public bool IsOverlayObj(DrawObjList objs, Point pointMove, Point scrollPos, DrawObjList exceptObjs)
        {
            foreach (DrawObj obj in objs.objList)
            {
                if (obj.drawKind == DrawKind.Connector) continue;
                foreach (DrawObj o in objList)
                {
                    if (o.drawKind == DrawKind.Connector) continue;
                    if (exceptObjs != null && exceptObjs.GetPos(o) >= 0) continue;
                    if (o.IsOverlay(obj, pointMove, scrollPos))
                        return true;
                }
            }
            return false;
        }

        public bool IsOutofScreen(Point pointMove)
        {
            foreach (DrawObj obj in objList)
            {
                if (obj.IsOutofScreen(pointMove))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Drops from this selection the wires whose blocks at both ends are not selected, so they
        /// stay where they are.
        /// </summary>
        public void RemoveIsolatedConnector()
        {
            for (int i = objList.Count - 1; i >= 0; i--)
            {
                DrawObj obj = Get(i);
                if (obj.drawKind != DrawKind.Connector) continue;
                DrawObj objBefore = obj.GetBeforeObj(0);
                DrawObj objNext = obj.GetNextObj(0);
                if ((objBefore == null || !objList.Contains(objBefore)) && (objNext == null || !objList.Contains(objNext)))
                    objList.RemoveAt(i);
            }
        }

        public Rect GetRectPos(Point scrollPos)
        {
            Rect rect = new Rect(0, 0, 0, 0);
            for (int i = 0; i < Count; i++)
            {
                if (i == 0)
                    rect = Get(i).GetRectPos(scrollPos);
                else
                    rect.Union(Get(i).GetRectPos(scrollPos));
            }
            return rect;
        }

        /// <summary>
        /// The area of the objects together with the blocks they are joined to (DrawObj.GetRelativeRect).
        /// </summary>
        public Rect GetRelativeRect(Point scrollPos)
        {
            Rect rect = new Rect(0, 0, 0, 0);
            for (int i = 0; i < Count; i++)
            {
                DrawObj obj = Get(i);
                Rect rectObj = obj.drawKind == DrawKind.Connector ? obj.GetRectPos(scrollPos) : obj.GetRelativeRect(this, scrollPos);
                if (i == 0)
                    rect = rectObj;
                else
                    rect.Union(rectObj);
            }
            return rect;
        }

        public void Move(Point pointMove, Point scrollPos)
        {
            foreach (DrawObj obj in objList)
                obj.Move(pointMove);
        }

        /// <summary>
        /// Sets the multiple-connection marks from the links: several wires into one input, or out
        /// of one output (nMultiRightCount is the most wires leaving one output).
        /// </summary>
        public void SetMultiConnectInfo()
        {
            foreach (DrawObj obj in objList)
            {
                obj.bMultiConnectLeft = false;
                obj.bMultiConnectRight = false;
                obj.nMultiRightCount = 0;
                if (obj.drawKind == DrawKind.Connector || obj.drawKind == DrawKind.Comment) continue;

                for (int i = 0; i < obj.nInputCount; i++)
                {
                    if (GetConnectors(obj, i, true).Count > 1)
                        obj.bMultiConnectLeft = true;
                }
                for (int i = 0; i < obj.nOutputCount; i++)
                {
                    int nCount = GetConnectors(obj, i, false).Count;
                    if (nCount > 1)
                    {
                        obj.bMultiConnectRight = true;
                        obj.nMultiRightCount = Math.Max(obj.nMultiRightCount, nCount);
                    }
                }
            }
        }

        /// <summary>
        /// Re-routes the wires of the moved blocks in objs from their pins to the far ends
        /// (DrawObj.AutoPlaceConnector); bRight handles the right side first. With bConnect the
        /// links are built again from the new positions.
        /// </summary>
        public void AutoPlaceConnector(DrawObjList objs, bool bRight, bool bConnect, Point scrollPos)
        {
            foreach (DrawObj obj in objs.objList)
            {
                if (obj.drawKind == DrawKind.Connector || obj.drawKind == DrawKind.Comment) continue;
                PlaceConnectors(obj, !bRight, scrollPos);
                PlaceConnectors(obj, bRight, scrollPos);
            }
            if (bConnect)
                ConnectChain(scrollPos, false);
        }

        private void PlaceConnectors(DrawObj obj, bool bLeft, Point scrollPos)
        {
            int nCount = bLeft ? obj.nInputCount : obj.nOutputCount;
            for (int i = 0; i < nCount; i++)
            {
                foreach (DrawObj connector in GetConnectors(obj, i, bLeft))
                {
                    DrawObj[] objs = new DrawObj[i + 1];
                    objs[i] = connector;
                    obj.AutoPlaceConnector(objs, i + 1, bLeft, scrollPos);
                }
            }
        }

        /// <summary>
        /// Wires that were moved with the selection are routed again from the block they start at
        /// (or, from the left rail, from the block they end at); then the links are rebuilt and
        /// wires left joined to nothing are dropped.
        /// </summary>
        public void AutoPlaceConnectorForMoved(DrawObjList objs, Point scrollPos)
        {
            foreach (DrawObj obj in objs.objList)
            {
                if (obj.drawKind != DrawKind.Connector) continue;
                DrawConnector connector = (DrawConnector)obj;
                DrawObj objBefore = connector.GetBeforeObj(0);
                DrawObj objNext = connector.GetNextObj(0);
                if (objBefore != null)
                {
                    DrawObj[] connectors = new DrawObj[connector.nBeforePos + 1];
                    connectors[connector.nBeforePos] = connector;
                    objBefore.AutoPlaceConnector(connectors, connector.nBeforePos + 1, false, scrollPos);
                }
                else if (objNext != null)
                {
                    DrawObj[] connectors = new DrawObj[connector.nNextPos + 1];
                    connectors[connector.nNextPos] = connector;
                    objNext.AutoPlaceConnector(connectors, connector.nNextPos + 1, true, scrollPos);
                }
            }
            ConnectChain(scrollPos, true);
        }

        /// <summary>
        /// The first block (not in exceptObjs) that a block at rectPos would come before
        /// (DrawObj.ComparePos), or null.
        /// </summary>
        public DrawObj GetDestObj(Rect rectPos, DrawObjList exceptObjs, Point scrollPos)
        {
            foreach (DrawObj obj in objList)
            {
                if (obj.drawKind == DrawKind.Connector) continue;
                if (exceptObjs != null && exceptObjs.GetPos(obj) >= 0) continue;
                if (obj.ComparePos(this, rectPos, scrollPos) < 0)
                    return obj;
            }
            return null;
        }

        public DrawObj GetDestObj(Point pointPos, Point scrollPos)
        {
            foreach (DrawObj obj in objList)
            {
                if (obj.drawKind == DrawKind.Connector) continue;
                if (obj.ComparePos(pointPos, scrollPos) < 0)
                    return obj;
            }
            return null;
        }

        /// <summary>
        /// Moves objs in the list to just before objDest (after it with bAfter; to the end when
        /// objDest is null); with bConnect the chain is rebuilt.
        /// </summary>
        public void MoveObjects(DrawObjList objs, DrawObj objDest, bool bAfter, bool bConnect, Point scrollPos)
        {
            ArrayList moved = new ArrayList();
            foreach (DrawObj obj in objs.objList)
            {
                if (obj == objDest || !objList.Contains(obj)) continue;
                objList.Remove(obj);
                moved.Add(obj);
            }
            int nInsertPos = objDest == null ? -1 : GetPos(objDest);
            if (nInsertPos >= 0 && bAfter)
                nInsertPos++;
            foreach (DrawObj obj in moved)
            {
                if (Insert(nInsertPos, obj))
                    nInsertPos++;
            }
            if (bConnect)
                ConnectChain(scrollPos, false);
        }

        /// <summary>
        /// Top of the first free band of nHeightCount rows at or below the top of the view, in
        /// view coordinates; 0 when none is free.
        /// </summary>
        public int GetEmptyPosY(int nHeightCount, int nViewHeight, Point scrollPos)
        {
            int nHeight = Math.Max(1, nHeightCount) * DrawObj.UnitHeight;
            int nScrollY = (int)scrollPos.Y * DrawObj.UnitHeight;
            for (int nPosY = 0; nScrollY + nPosY + nHeight <= DrawObj.SCREEN_HEIGHT; nPosY += DrawObj.UnitHeight)
            {
                Rect rectBand = new Rect(0, nPosY + 1, DrawObj.SCREEN_WIDTH, nHeight - 2);
                bool bUsed = false;
                foreach (DrawObj obj in objList)
                {
                    if (obj.GetRectPos(scrollPos).IntersectsWith(rectBand))
                    {
                        bUsed = true;
                        break;
                    }
                }
                if (!bUsed)
                    return nPosY;
            }
            return 0;
        }

        /// <summary>
        /// Number of rows the objects span.
        /// </summary>
        public int GetHeightCount()
        {
            if (Count == 0) return 0;
            Rect rect = GetRectPos(new Point(0, 0));
            int nTop = (int)rect.Top / DrawObj.UnitHeight * DrawObj.UnitHeight;
            return Math.Max(1, (int)Math.Ceiling((rect.Bottom - nTop) / DrawObj.UnitHeight));
        }

        /// <summary>
        /// Opens an empty row at the row of point (sheet coordinates): everything from that row down
        /// moves one row lower. Refused when a block spans the row's top edge or would leave the
        /// sheet.
        /// </summary>
        public bool LineInsert(Point point)
        {
            Point ptOrg = new Point(0, 0);
            int nPosY = (int)point.Y / DrawObj.UnitHeight * DrawObj.UnitHeight;
            foreach (DrawObj obj in objList)
            {
                if (obj.drawKind == DrawKind.Connector) continue;
                Rect rect = obj.GetRectPos(ptOrg);
                if (rect.Top < nPosY && rect.Bottom > nPosY)
                    return false;
                if (rect.Top >= nPosY && rect.Bottom + DrawObj.UnitHeight > DrawObj.SCREEN_HEIGHT)
                    return false;
            }

            MoveRows(nPosY, DrawObj.UnitHeight);
            ConnectChain(ptOrg, false);
            return true;
        }

        /// <summary>
        /// Removes the row at point (sheet coordinates) when no block stands in it: wires lying in
        /// the row go and everything below moves one row up.
        /// </summary>
        public bool LineDelete(Point point)
        {
            Point ptOrg = new Point(0, 0);
            int nPosY = (int)point.Y / DrawObj.UnitHeight * DrawObj.UnitHeight;
            Rect rectLine = new Rect(0, nPosY, DrawObj.SCREEN_WIDTH, DrawObj.UnitHeight);
            foreach (DrawObj obj in objList)
            {
                if (obj.drawKind == DrawKind.Connector) continue;
                if (obj.IsInRectLine(rectLine, ptOrg))
                    return false;
            }

            for (int i = objList.Count - 1; i >= 0; i--)
            {
                DrawObj obj = Get(i);
                if (obj.drawKind != DrawKind.Connector) continue;
                Rect rect = obj.GetRectPos(ptOrg);
                if (rect.Top >= nPosY && rect.Bottom < nPosY + DrawObj.UnitHeight)
                    objList.RemoveAt(i);
            }
            MoveRows(nPosY + DrawObj.UnitHeight, -DrawObj.UnitHeight);
            ConnectChain(ptOrg, true);
            return true;
        }

        /// <summary>
        /// Moves every block whose top and every wire point at or below nPosY by nMoveY.
        /// </summary>
        private void MoveRows(int nPosY, int nMoveY)
        {
            foreach (DrawObj obj in objList)
            {
                if (obj.drawKind == DrawKind.Connector)
                {
                    DrawConnector connector = (DrawConnector)obj;
                    if (connector.drawPoints == null) continue;
                    for (int i = 0; i < connector.drawPoints.Length; i++)
                    {
                        if (connector.drawPoints[i].Y >= nPosY)
                            connector.drawPoints[i].Y += nMoveY;
                    }
                }
                else if (obj.drawPos.Y >= nPosY)
                    obj.Move(new Point(0, nMoveY));
            }
        }

        /// <summary>
        /// The block under point (view coordinates); wires are not picked.
        /// </summary>
        public DrawObj GetPtInObj(Point point, Point scrollPos)
        {
            foreach (DrawObj obj in objList)
            {
                if (obj.PtInObj(point, false, scrollPos))
                    return obj;
            }
            return null;
        }

        /// <summary>
        /// While monitoring: the contact, coil or label under point or under its value text.
        /// </summary>
        public DrawObj GetControlObj(Point point, Point scrollPos)
        {
            foreach (DrawObj obj in objList)
            {
                if (!obj.IsValueObj()) continue;
                if (obj.PtInObj(point, false, scrollPos) || obj.PtInValueRect(point, scrollPos))
                    return obj;
            }
            return null;
        }

        public void ResetChecked()
        {
            foreach (DrawObj obj in objList)
                obj.bChecked = false;
        }

        /// <summary>
        /// Paints every object in black; numbers show the evaluation order when bNumberVisible is
        /// set, and while debugging each contact, coil and label shows its monitored value.
        /// </summary>
        public void Draw(DrawingContext dc, Point scrollPos)
        {
            int nColor = Rgb.RGB(0, 0, 0);
            Point ptMove = new Point(0, 0);
            for (int i = 0; i < Count; i++)
            {
                DrawObj obj = Get(i);
                obj.nNumber = bNumberVisible ? i : 0;
                if (bDebugging && obj.IsValueObj())
                {
                    Rect rect = obj.GetRectPos(scrollPos);
                    obj.rectValue = new Rect(rect.X, rect.Y + DrawObj.DRAW_TITLE_HEIGHT, DrawObj.UnitWidth - DrawObj.DRAW_MARGIN_SIZE * 2, DrawObj.DRAW_UNIT_SIZE_Y);
                    obj.valueTextAlign = TextAlignment.Right;
                }
                else
                    obj.rectValue = new Rect(0, 0, 0, 0);
                obj.Draw(dc, ptMove, nColor, scrollPos);
            }
        }

        #endregion

        #region Links and order

        /// <summary>
        /// The wires that end at (bInput) or start from pin nPin of obj, as linked by ConnectChain.
        /// </summary>
        private ArrayList GetConnectors(DrawObj obj, int nPin, bool bInput)
        {
            ArrayList connectors = new ArrayList();
            foreach (DrawObj o in objList)
            {
                if (o.drawKind != DrawKind.Connector) continue;
                DrawConnector connector = (DrawConnector)o;
                if (bInput)
                {
                    if (connector.GetNextObj(0) == obj && connector.nNextPos == nPin)
                        connectors.Add(connector);
                }
                else
                {
                    if (connector.GetBeforeObj(0) == obj && connector.nBeforePos == nPin)
                        connectors.Add(connector);
                }
            }
            return connectors;
        }

        /// <summary>
        /// Rebuilds the links from the positions: a wire starting at an output pin and ending at an
        /// input pin joins the two blocks (a block's own link array keeps the first wire of each
        /// pin, the upper one); a wire end on no pin is a rail or open end. Then the multiple
        /// connection marks are set and the list is put in evaluation order and numbered. With
        /// bRemoveIsolated, wires joined to no block at either end are removed.
        /// </summary>
        public void ConnectChain(Point scrollPos, bool bRemoveIsolated)
        {
            Point ptOrg = new Point(0, 0);
            List<DrawConnector> connectors = new List<DrawConnector>();
            foreach (DrawObj obj in objList)
            {
                obj.beforeObjs = null;
                obj.nextObjs = null;
                if (obj.drawKind == DrawKind.Connector)
                    connectors.Add((DrawConnector)obj);
            }
            connectors.Sort(delegate (DrawConnector a, DrawConnector b)
            {
                return a.ComparePos(GetEndPoint(a), GetEndPoint(b), ptOrg);
            });

            foreach (DrawConnector connector in connectors)
            {
                connector.nBeforePos = 0;
                connector.nNextPos = 0;
                if (connector.drawPoints == null || connector.drawPoints.Length == 0)
                {
                    if (bRemoveIsolated)
                        objList.Remove(connector);
                    continue;
                }
                Point ptStart = connector.GetDrawPoint(0, ptOrg);
                Point ptEnd = GetEndPoint(connector);
                foreach (DrawObj obj in objList)
                {
                    if (obj.drawKind == DrawKind.Connector || obj.drawKind == DrawKind.Comment) continue;
                    for (int i = 0; i < obj.nOutputCount; i++)
                    {
                        if (obj.GetRightPos(i, ptOrg) != ptStart) continue;
                        connector.SetBeforeObj(obj, 0);
                        connector.nBeforePos = i;
                        if (obj.GetNextObj(i) == null)
                            obj.SetNextObj(connector, i);
                    }
                    for (int i = 0; i < obj.nInputCount; i++)
                    {
                        if (obj.GetLeftPos(i, ptOrg) != ptEnd) continue;
                        connector.SetNextObj(obj, 0);
                        connector.nNextPos = i;
                        if (obj.GetBeforeObj(i) == null)
                            obj.SetBeforeObj(connector, i);
                    }
                }
                if (bRemoveIsolated && connector.GetBeforeObj(0) == null && connector.GetNextObj(0) == null)
                    objList.Remove(connector);
            }

            SetMultiConnectInfo();
            SortByChain();
        }

        private static Point GetEndPoint(DrawConnector connector)
        {
            if (connector.drawPoints == null || connector.drawPoints.Length == 0)
                return new Point(0, 0);
            return connector.GetDrawPoint(connector.drawPoints.Length - 1, new Point(0, 0));
        }

        /// <summary>
        /// Evaluation order. Starting from the blocks that feed no other block (and the comments),
        /// taken from the top of the sheet, each block is placed after the blocks feeding its
        /// inputs, input by input, the sources of one input from the top.
        /// </summary>
        private void SortByChain()
        {
            List<DrawObj> roots = new List<DrawObj>();
            foreach (DrawObj obj in objList)
            {
                if (obj.drawKind == DrawKind.Connector) continue;
                if (obj.drawKind == DrawKind.Comment || !HasNextObj(obj))
                    roots.Add(obj);
            }
            roots.Sort(delegate (DrawObj a, DrawObj b)
            {
                return a.ComparePos(a.drawPos, b.drawPos, new Point(0, 0));
            });

            ArrayList result = new ArrayList(objList.Count);
            HashSet<DrawObj> added = new HashSet<DrawObj>();
            foreach (DrawObj obj in roots)
                AddByChain(obj, result, added);
            foreach (DrawObj obj in objList)
            {
                if (!added.Contains(obj))
                    result.Add(obj);
            }
            objList = result;
            for (int i = 0; i < objList.Count; i++)
                Get(i).nNumber = i;
        }

        private void AddByChain(DrawObj obj, ArrayList result, HashSet<DrawObj> added)
        {
            if (added.Contains(obj)) return;
            added.Add(obj);
            if (obj.drawKind != DrawKind.Comment)
            {
                for (int i = 0; i < obj.nInputCount; i++)
                {
                    List<DrawObj> connectors = new List<DrawObj>();
                    foreach (DrawObj connector in GetConnectors(obj, i, true))
                        connectors.Add(connector);
                    connectors.Sort(delegate (DrawObj a, DrawObj b)
                    {
                        return a.ComparePos(((DrawConnector)a).GetDrawPoint(0, new Point(0, 0)), ((DrawConnector)b).GetDrawPoint(0, new Point(0, 0)), new Point(0, 0));
                    });
                    foreach (DrawObj connector in connectors)
                    {
                        DrawObj objBefore = connector.GetBeforeObj(0);
                        if (objBefore != null)
                            AddByChain(objBefore, result, added);
                        if (added.Add(connector))
                            result.Add(connector);
                    }
                }
            }
            result.Add(obj);
            // Wires to the right rail or open on the right follow their block.
            for (int i = 0; i < obj.nOutputCount; i++)
            {
                foreach (DrawObj connector in GetConnectors(obj, i, false))
                {
                    if (connector.GetNextObj(0) == null && added.Add(connector))
                        result.Add(connector);
                }
            }
        }

        private bool HasNextObj(DrawObj obj)
        {
            for (int i = 0; i < obj.nOutputCount; i++)
            {
                foreach (DrawObj connector in GetConnectors(obj, i, false))
                {
                    if (connector.GetNextObj(0) != null)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when the power leaving obj is read after other blocks: its output has several
        /// wires, or a wire to an input that other wires join too.
        /// </summary>
        private bool KeepsPower(DrawObj obj)
        {
            if (obj.bMultiConnectRight) return true;
            foreach (DrawConnector connector in GetConnectors(obj, 0, false))
            {
                DrawObj objNext = connector.GetNextObj(0);
                if (objNext != null && GetConnectors(objNext, connector.nNextPos, true).Count > 1)
                    return true;
            }
            return false;
        }

        #endregion

        #region Check

        /// <summary>
        /// Adds a ResultData for each fault of the sheet to errorList (nObjPos is the list index)
        /// and returns true when none was found: open pins, unknown variables, contacts that lead
        /// nowhere, unknown functions and functions wired straight to another function.
        /// </summary>
        public bool Check(ref ArrayList errorList, int nLogicPos)
        {
            if (bUserFunction && userFunctionKind == UserFunctionKind.C)
                return CompileCLanguage(null, null, nLogicPos, errorList);

            ConnectChain(new Point(0, 0), false);
            int nErrorCount = errorList.Count;
            string strError;
            for (int i = 0; i < Count; i++)
            {
                DrawObj obj = Get(i);
                strError = obj.Check();
                if (!string.IsNullOrEmpty(strError))
                    AddErrorList(ref errorList, strError, nLogicPos, i, bUserFunction);
                strError = obj.CheckPoint(varData);
                if (!string.IsNullOrEmpty(strError))
                    AddErrorList(ref errorList, strError, nLogicPos, i, bUserFunction);
                strError = obj.CheckContactEnd();
                if (!string.IsNullOrEmpty(strError))
                    AddErrorList(ref errorList, strError, nLogicPos, i, bUserFunction);

                if (!obj.IsFunction()) continue;
                DrawFunction function = (DrawFunction)obj;
                if (obj.drawKind == DrawKind.UserFunction)
                {
                    if (App.MainModel.logicData.GetUserFunction(function.Name) == null)
                        AddErrorList(ref errorList, Resource.NotExistFunctionUsedError, nLogicPos, i, bUserFunction);
                }
                else if (FunctionInfo.GetFunction((int)function.nFunctionNumber) == null)
                    AddErrorList(ref errorList, Resource.NotExistFunction, nLogicPos, i, bUserFunction);
                function.CheckDirectConnectFunction(ref errorList, nLogicPos, i, new Point(0, 0), this);
            }
            return errorList.Count == nErrorCount;
        }

        public void AddErrorList(ref ArrayList errorList, string strError, int nLogicPos, int nObjPos, bool bUserFunction)
        {
            ResultData resultData = new ResultData();
            resultData.strError = strError;
            resultData.nLogicPos = nLogicPos;
            resultData.nObjPos = nObjPos;
            resultData.bUserFunction = bUserFunction;
            errorList.Add(resultData);
        }

        #endregion

        #region Monitoring

        /// <summary>
        /// The tags of the sheet's contacts, coils and labels, one per object in list order;
        /// SetValues hands the read values back to the same objects.
        /// </summary>
        public TagData[] GetTagDatas()
        {
            ArrayList tagDatas = new ArrayList();
            tagObjs = new ArrayList();
            foreach (DrawObj obj in objList)
            {
                if (!obj.IsValueObj()) continue;
                TagData tagData = obj.valueInfo.GetTagData(varData);
                if (tagData == null) continue;
                tagData.nLogicPos = (ushort)nPos;
                if (tagData.nTableNo == (byte)PointKind.LOCAL)
                    tagData.nAddress += (short)nStartUserFunctionDebugLocalMemPos;
                tagDatas.Add(tagData);
                tagObjs.Add(obj);
            }
            return (TagData[])tagDatas.ToArray(typeof(TagData));
        }

        public void SetValues(TagData[] tagDatas)
        {
            if (tagDatas == null || tagObjs == null) return;
            for (int i = 0; i < tagDatas.Length && i < tagObjs.Count; i++)
            {
                if (tagDatas[i] == null) continue;
                ((DrawObj)tagObjs[i]).dValue = tagDatas[i].dValue;
            }
        }

        #endregion

        #region Task and user function information

        /// <summary>
        /// Sets the task number, which the objects' tags carry.
        /// </summary>
        public void SetLogicPos(int nLogicPos)
        {
            nPos = nLogicPos;
            foreach (DrawObj obj in objList)
                obj.valueInfo.nLogicPos = nLogicPos;
        }

        public void InitUserFunctionInfo()
        {
            userFunctionStartLinePos = new int[LogicData.MAX_LOGIC_DATA_COUNT];
            nStartDataPos = RESERVED_DATA_SIZE;
        }

        /// <summary>
        /// Refreshes the pins of the blocks that call user function strName from its local
        /// variables; true when there was such a block.
        /// </summary>
        public bool ModifyFunctionTmpl(string strName, LocalVarData localVarData)
        {
            bool bModified = false;
            foreach (DrawObj obj in objList)
            {
                if (obj.drawKind != DrawKind.UserFunction || obj.Name != strName) continue;
                ((DrawFunction)obj).SetFunctionTmpl(localVarData);
                bModified = true;
            }
            if (bModified)
                ConnectChain(new Point(0, 0), false);
            return bModified;
        }

        /// <summary>
        /// The nIndex-th input (bInput) or output local variable of a user function; InOut counts
        /// as both.
        /// </summary>
        private LocalVarObj GetParamVar(int nIndex, bool bInput)
        {
            int n = 0;
            for (int i = 0; i < varData.Count; i++)
            {
                LocalVarObj localVarObj = varData.Get(i);
                bool bParam = localVarObj.nVarKind == (byte)VarKind.InOut;
                if (bInput && localVarObj.nVarKind == (byte)VarKind.Input) bParam = true;
                if (!bInput && localVarObj.nVarKind == (byte)VarKind.Output) bParam = true;
                if (!bParam) continue;
                if (n == nIndex)
                    return localVarObj;
                n++;
            }
            return null;
        }

        private int GetParamCount(bool bInput)
        {
            int n = 0;
            while (GetParamVar(n, bInput) != null)
                n++;
            return n;
        }

        /// <summary>
        /// The type in which a calling block passes the nIndex-th input or output of this user
        /// function.
        /// </summary>
        public VarType GetUserFunctionVarType(int nIndex, bool bInput)
        {
            LocalVarObj localVarObj = GetParamVar(nIndex, bInput);
            if (localVarObj == null)
                return VarType.FloatType;
            return VarMap.ConvertUnitKind((UnitKind)localVarObj.nUnit);
        }

        #endregion

        #region Memory

        /// <summary>
        /// Lays out the sheet's memory. Local variables take their place in the task's local memory
        /// (a user function's from nStartMemoryPos, after the task's own, nOrgMemorySize words);
        /// contacts, coils and labels get variable slots from the VarMap, functions their pin slots,
        /// edge contacts and functions with extra data their extra slots. A user function keeps
        /// slot 0 for its return line and slot 1 for its local memory start, followed by slots for
        /// its inputs and outputs; a C function's code reads and writes data memory only, so each
        /// of its local variables gets slots there instead (nVarPos) and its inputs and outputs are
        /// those slots. Given writers, a user function's code that takes the passed values is
        /// written too.
        /// </summary>
        public void SetVarDataInfo(BinaryWriter fileDat, TextWriter fileAsm)
        {
            nStartLocalMemPos = bUserFunction ? nStartMemoryPos : 0;
            nStartUserFunctionDebugLocalMemPos = nStartLocalMemPos;
            nOrgMemorySize = varData.GetMemSize();
            if (varMap == null)
                varMap = new VarMap(varData);
            varMap.Clear();
            inputVarPos = new int[0];
            outputVarPos = new int[0];
            if (bUserFunction)
            {
                varMap.nVarPos = 2;
                if (userFunctionKind == UserFunctionKind.C)
                    for (int i = 0; i < varData.Count; i++)
                        varData.Get(i).nVarPos = AddVarSlot(varData.Get(i));
                inputVarPos = AddParamVar(true);
                outputVarPos = AddParamVar(false);
            }

            nFunctionVarCount = 0;
            nExtVarCount = 0;
            nArrayVarCount = 0;
            foreach (DrawObj obj in objList)
            {
                if (obj.IsValueObj())
                {
                    int nVarPos = 0;
                    obj.nVarPos = 0;
                    obj.nArrayRefPos = -1;
                    bool bAdded = varMap.GetVarPos(ref nVarPos, obj);
                    bool bArray = (obj.nVarPos & (int)VarType.IsArray) != 0;
                    if (bArray)
                        nArrayVarCount = Math.Max(nArrayVarCount, (obj.nVarPos & (int)VarType.IsValueMask) + obj.GetResultDataCount(varData));
                    // The slot that keeps the power leaving the block; VarMap reserves it next to
                    // a newly added scalar with several wires on its right.
                    if (KeepsPower(obj))
                        obj.nMultiConnectVarPos = (bAdded && !bArray && obj.bMultiConnectRight) ? obj.nVarPos + 1 : varMap.nVarPos++;
                    if (obj.drawKind == DrawKind.ContactPTS || obj.drawKind == DrawKind.ContactNTS)
                        obj.SetDataPos(nExtVarCount++);
                }
                else if (obj.IsFunction())
                {
                    DrawFunction function = (DrawFunction)obj;
                    function.nFunctionVarPos = nFunctionVarCount;
                    nFunctionVarCount += function.SetParamDataCount(varData);
                    if (function.nExtDataParamCount > 0)
                    {
                        function.SetDataPos(nExtVarCount);
                        nExtVarCount += FunctionInfo.EXT_DATA_BASE_COUNT + function.nExtDataCount;
                    }
                }
            }
            nVarCount = varMap.nVarPos;
            nDataEndPos = nStartDataPos + (nVarCount + nFunctionVarCount + nExtVarCount + nArrayVarCount) * VAR_SIZE;

            if (bUserFunction && fileDat != null)
                CompileParameter(fileDat, fileAsm);
        }

        private int[] AddParamVar(bool bInput)
        {
            int[] varPos = new int[GetParamCount(bInput)];
            for (int i = 0; i < varPos.Length; i++)
            {
                LocalVarObj localVarObj = GetParamVar(i, bInput);
                varPos[i] = userFunctionKind == UserFunctionKind.C ? localVarObj.nVarPos : AddVarSlot(localVarObj);
            }
            return varPos;
        }

        private int AddVarSlot(LocalVarObj localVarObj)
        {
            int nVarPos = varMap.nVarPos;
            varMap.AddVarTypeMap(nVarPos, (UnitKind)localVarObj.nUnit);
            varMap.nVarPos += Math.Max(1, (int)localVarObj.nCount);
            return nVarPos;
        }

        /// <summary>
        /// Data memory address of a slot. A slot marked as an array is placed among the array
        /// elements whatever the kind asked for; an unmarked one asked for as ArrayVar (an array
        /// input of a user function, in the slots it was popped into) is a variable slot.
        /// </summary>
        public int GetVarAddr(int nVarPos, VarAddrType varAddrType)
        {
            int nFunctionStart = nStartDataPos + nVarCount * VAR_SIZE;
            int nExtStart = nFunctionStart + nFunctionVarCount * VAR_SIZE;
            int nArrayStart = nExtStart + nExtVarCount * VAR_SIZE;
            if ((nVarPos & (int)VarType.IsArray) != 0)
                return nArrayStart + (nVarPos & (int)VarType.IsValueMask) * VAR_SIZE;
            if (varAddrType == VarAddrType.FunctionVar)
                return nFunctionStart + nVarPos * VAR_SIZE;
            if (varAddrType == VarAddrType.ExtVar || varAddrType == VarAddrType.EdgeVar)
                return nExtStart + nVarPos * VAR_SIZE;
            return nStartDataPos + nVarPos * VAR_SIZE;
        }

        /// <summary>
        /// As GetVarAddr; with bApplyRefPos a variable slot of an array element ("name[n]") points
        /// at that element.
        /// </summary>
        public int GetVarAddr(ValueInfo valueInfo, int nVarPos, VarAddrType varAddrType, bool bApplyRefPos)
        {
            int nAddr = GetVarAddr(nVarPos, varAddrType);
            if (!bApplyRefPos || valueInfo == null || varAddrType != VarAddrType.Var)
                return nAddr;
            TagData tagData = valueInfo.GetTagData(varData);
            if (tagData != null && tagData.nArrayRefPos > 0)
                nAddr += tagData.nArrayRefPos * VAR_SIZE;
            return nAddr;
        }

        /// <summary>
        /// Type last stored in a function pin slot; float when none was.
        /// </summary>
        public VarType GetFunctionVarType(int nPos)
        {
            VarType varType;
            if (functionVarTypes != null && functionVarTypes.TryGetValue(nPos, out varType))
                return varType;
            return VarType.FloatType;
        }

        public void SetFunctionVarType(int nPos, VarType varType)
        {
            if (functionVarTypes == null)
                functionVarTypes = new Dictionary<int, VarType>();
            functionVarTypes[nPos] = varType;
        }

        public LogicObj MakeMove(RefMode refMode1, VarType varType1, float dValue1, RefMode refMode2, VarType varType2, float dValue2)
        {
            return LogicObj.MakeMove(refMode1, varType1, dValue1, refMode2, varType2, dValue2);
        }

        #endregion

        #region Compile

        /// <summary>
        /// Writes the sheet's instructions (.bin), C-like text (.c) and listing (.asm). A task first
        /// sizes its code and the user functions it calls, so each call can jump to the line where
        /// LogicData appends that function after the task's End.
        /// </summary>
        public bool Compile(BinaryWriter fileDat, TextWriter fileC, TextWriter fileAsm, int nLogicPos)
        {
            if (bUserFunction && userFunctionKind == UserFunctionKind.C)
            {
                SetVarDataInfo(null, null);
                return CompileCLanguage(fileDat, fileAsm, nLogicPos, null);
            }

            ConnectChain(new Point(0, 0), false);
            SetVarDataInfo(fileDat, fileAsm);
            if (!bUserFunction)
                SetUserFunctionStartLinePos(nLogicPos);
            CompileObjects(fileDat, fileC, fileAsm, nLogicPos);
            if (bUserFunction)
                CompileReturn(fileDat, fileAsm);
            return true;
        }

        /// <summary>
        /// The one place where a C user function goes through CCompiler: for Compile (writers
        /// given, code from LogicObj.linePos) and for Check (errorList given). The local variables
        /// are the code's globals at their data slots. The entry and the end are the ladder
        /// function's; between them the code gets a frame of its own (the line of the end and RBP
        /// pushed, RBP set just above them), so its epilogue, at its end or at any return, comes
        /// back to the end.
        /// </summary>
        private bool CompileCLanguage(BinaryWriter fileDat, TextWriter fileAsm, int nLogicPos, ArrayList errorList)
        {
            CCompiler cCompiler = new CCompiler();
            cCompiler.nLogicPos = nLogicPos;
            cCompiler.CreateDefaultVariable();
            for (int i = 0; i < varData.Count; i++)
            {
                LocalVarObj localVarObj = varData.Get(i);
                string strType = cCompiler.Type2String((int)VarMap.ConvertUnitKind((UnitKind)localVarObj.nUnit));
                cCompiler.AddVarDef(localVarObj.strName, localVarObj.nCount, 0, strType, 0, GetVarAddr(localVarObj.nVarPos, VarAddrType.Var));
            }
            if (fileDat != null)
                CompileParameter(fileDat, fileAsm);
            int nCodeLinePos = LogicObj.linePos + 3;
            FuncDef funcDef = new FuncDef();
            cCompiler.nStaticAddr = nDataEndPos;
            cCompiler.CompileCFunction(strCLanguage, funcDef, 0, nCodeLinePos, nLogicPos);
            if (errorList != null)
                errorList.AddRange(cCompiler.arrayErrors);
            if (fileDat == null)
                return cCompiler.arrayErrors.Count == 0;
            nDataEndPos = (cCompiler.nStaticAddr + VAR_SIZE - 1) / VAR_SIZE * VAR_SIZE;

            LogicObj.MakePush(RefMode.Immediate, VarType.IntType, nCodeLinePos + funcDef.FuncCodeCount).Write(fileDat, fileAsm, "");
            LogicObj.MakePush(RefMode.REG, VarType.ByteType, (float)RegisterID.RBP).Write(fileDat, fileAsm, "");
            LogicObj.MakeAdd(RefMode.REG, VarType.ByteType, (float)RegisterID.RSP, RefMode.Immediate, VarType.IntType, 4, RefMode.REG, VarType.ByteType, (float)RegisterID.RBP).Write(fileDat, fileAsm, "");
            foreach (LogicObj logicObj in funcDef.FuncCode)
                logicObj.Write(fileDat, fileAsm, "");
            CompileReturn(fileDat, fileAsm);
            return cCompiler.arrayErrors.Count == 0;
        }

        /// <summary>
        /// Sizes the task's code without writing it, then places the user functions it uses (and
        /// those they use) after its End in LogicData's order: start line, local memory (from
        /// nOrgMemorySize) and data memory (after the task's). Passes repeat until no further user
        /// function turns up.
        /// </summary>
        private void SetUserFunctionStartLinePos(int nLogicPos)
        {
            ArrayList userFunctionList = App.MainModel.logicData.GetUserFunctionList();
            BinaryWriter fileNull = new BinaryWriter(Stream.Null);
            int nLinePos = LogicObj.linePos;
            int nUsedCount = -1;
            while (true)
            {
                LogicObj.linePos = nLinePos;
                CompileObjects(fileNull, TextWriter.Null, TextWriter.Null, nLogicPos);
                int nStartLinePos = LogicObj.linePos + 1;
                int nMemoryPos = nOrgMemorySize;
                int nDataPos = nDataEndPos;
                int nCount = 0;
                foreach (DrawObjList function in userFunctionList)
                {
                    if (!function.bUserFunctionUsed) continue;
                    nCount++;
                    function.userFunctionStartLinePos[nLogicPos] = nStartLinePos;
                    function.nStartMemoryPos = nMemoryPos;
                    function.nStartDataPos = nDataPos;
                    LogicObj.linePos = nStartLinePos;
                    function.Compile(fileNull, TextWriter.Null, TextWriter.Null, nLogicPos);
                    nStartLinePos = LogicObj.linePos;
                    nMemoryPos += function.varData.GetMemSize();
                    nDataPos = function.nDataEndPos;
                }
                if (nCount == nUsedCount) break;
                nUsedCount = nCount;
            }
            LogicObj.linePos = nLinePos;
        }

        /// <summary>
        /// Walks the sheet in evaluation order. The power of the rung being worked on is kept at
        /// LogicalOperation.GetResultPos(); a block whose power is read later (KeepsPower) keeps it
        /// in nMultiConnectVarPos, and an OR join is computed at the input where its wires meet.
        /// </summary>
        private void CompileObjects(BinaryWriter fileDat, TextWriter fileC, TextWriter fileAsm, int nLogicPos)
        {
            LogicalOperation logicalOperation = new LogicalOperation(this);
            functionVarTypes = new Dictionary<int, VarType>();
            nLastUseArrayCount = 0;

            DrawObj objBefore = null;
            for (int i = 0; i < Count; i++)
            {
                DrawObj obj = Get(i);
                if (obj.drawKind == DrawKind.Connector || obj.drawKind == DrawKind.Comment) continue;
                if (obj.IsFunction())
                    CompileFunction((DrawFunction)obj, logicalOperation, fileDat, fileC, fileAsm, nLogicPos);
                else if (obj.IsValueObj())
                    CompileValueObj(obj, objBefore, logicalOperation, fileDat, fileC, fileAsm);
                objBefore = obj;
            }
        }

        private void CompileValueObj(DrawObj obj, DrawObj objBefore, LogicalOperation logicalOperation, BinaryWriter fileDat, TextWriter fileC, TextWriter fileAsm)
        {
            int nResultPos = logicalOperation.GetResultPos();
            VarType varType = varMap.GetVarType(obj.nVarPos);
            int nVarAddr = GetVarAddr(obj.valueInfo, obj.nVarPos, VarAddrType.Var, true);
            int nDataCount = obj.GetResultDataCount(varData);

            if (obj.IsInObj())
            {
                obj.valueInfo.Compile(this, fileC, obj, true, obj.drawKind);
                obj.valueInfo.Compile(this, fileDat, fileAsm, obj, true, obj.drawKind, false);

                // An input label wired to a value pin of a function only hands its value over.
                if (obj.drawKind == DrawKind.LabelIn && IsFunctionValueSource(obj))
                {
                    foreach (DrawObj connector in GetConnectors(obj, 0, false))
                    {
                        DrawObj objNext = connector.GetNextObj(0);
                        if (objNext == null || !objNext.IsFunction()) continue;
                        obj.nFunctionVarPos = ((DrawFunction)objNext).GetFunctionVarPos(((DrawConnector)connector).nNextPos);
                        MoveValue(nVarAddr, varType, GetVarAddr(obj.nFunctionVarPos, VarAddrType.FunctionVar), varType, nDataCount, fileDat, fileAsm);
                        SetFunctionVarType(obj.nFunctionVarPos, varType);
                        if (nDataCount > 0)
                            nLastUseArrayCount = nDataCount;
                    }
                    return;
                }

                if (LoadPower(obj, objBefore, nResultPos, fileDat, fileAsm))
                    LogicObj.MakeAnd(RefMode.DataMemory, varType, nResultPos, RefMode.DataMemory, varType, nVarAddr,
                        RefMode.DataMemory, varType, nResultPos).Write(fileDat, fileAsm, "");
                else
                    MakeMove(RefMode.DataMemory, varType, nVarAddr, RefMode.DataMemory, varType, nResultPos).Write(fileDat, fileAsm, "");
            }
            else
            {
                ArrayList connectors = GetConnectors(obj, 0, true);
                DrawConnector connector = connectors.Count == 1 ? (DrawConnector)connectors[0] : null;
                DrawObj objSource = connector == null ? null : connector.GetBeforeObj(0);
                if (objSource != null && objSource.IsFunction() && connector.nBeforePos > 0)
                {
                    // A result output of a function: the value itself.
                    int nFunctionVarPos = ((DrawFunction)objSource).GetFunctionVarPos(objSource.nInputCount + connector.nBeforePos);
                    obj.nFunctionVarPos = nFunctionVarPos;
                    MoveValue(GetVarAddr(nFunctionVarPos, VarAddrType.FunctionVar), GetFunctionVarType(nFunctionVarPos), nVarAddr, varType, nDataCount, fileDat, fileAsm);
                }
                else
                {
                    if (!LoadPower(obj, objBefore, nResultPos, fileDat, fileAsm))
                        LogicObj.MakeMove(RefMode.Immediate, varType, 1, RefMode.DataMemory, varType, nResultPos).Write(fileDat, fileAsm, "");
                    if (obj.drawKind == DrawKind.CoilNC)
                        LogicObj.MakeNot(RefMode.DataMemory, varType, nResultPos, RefMode.DataMemory, varType, nVarAddr).Write(fileDat, fileAsm, "");
                    else
                        MakeMove(RefMode.DataMemory, varType, nResultPos, RefMode.DataMemory, varType, nVarAddr).Write(fileDat, fileAsm, "");
                }
                obj.valueInfo.Compile(this, fileC, obj, false, obj.drawKind);
                obj.valueInfo.Compile(this, fileDat, fileAsm, obj, false, obj.drawKind, false);
            }

            if (KeepsPower(obj))
                MakeMove(RefMode.DataMemory, varType, nResultPos, RefMode.DataMemory, varType,
                    GetVarAddr(obj.nMultiConnectVarPos, VarAddrType.Var)).Write(fileDat, fileAsm, "");
            PassPower(obj, varType, logicalOperation, fileDat, fileAsm);
        }

        private bool IsFunctionValueSource(DrawObj obj)
        {
            foreach (DrawObj connector in GetConnectors(obj, 0, false))
            {
                DrawObj objNext = connector.GetNextObj(0);
                if (objNext != null && objNext.IsFunction() && ((DrawConnector)connector).nNextPos > 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Puts the power reaching input 0 of obj at nResultPos. False when it comes straight from
        /// the left rail (or nothing), so the caller starts the rung. Otherwise the power is already
        /// there when the single source is the block just compiled, or it is loaded (LoadJoin).
        /// </summary>
        private bool LoadPower(DrawObj obj, DrawObj objBefore, int nResultPos, BinaryWriter fileDat, TextWriter fileAsm)
        {
            ArrayList connectors = GetConnectors(obj, 0, true);
            if (connectors.Count == 0)
                return false;
            DrawConnector connector = (DrawConnector)connectors[0];
            if (connectors.Count == 1 && connector.GetBeforeObj(0) == null)
                return false;
            if (connectors.Count > 1 || connector.GetBeforeObj(0) != objBefore || connector.nBeforePos != 0)
                LoadJoin(connectors, nResultPos, fileDat, fileAsm);
            return true;
        }

        /// <summary>
        /// Puts at nDestAddr the power of the wires that meet at one input, ORed: the power a
        /// source block kept, or a function's output. A wire from the left rail makes it on.
        /// Returns the type it is left in.
        /// </summary>
        private VarType LoadJoin(ArrayList connectors, int nDestAddr, BinaryWriter fileDat, TextWriter fileAsm)
        {
            foreach (DrawObj o in connectors)
            {
                if (o.GetBeforeObj(0) != null) continue;
                LogicObj.MakeMove(RefMode.Immediate, VarType.DWordType, 1, RefMode.DataMemory, VarType.DWordType, nDestAddr).Write(fileDat, fileAsm, "");
                return VarType.DWordType;
            }
            VarType resultType = VarType.DWordType;
            for (int i = 0; i < connectors.Count; i++)
            {
                DrawConnector connector = (DrawConnector)connectors[i];
                DrawObj objSource = connector.GetBeforeObj(0);
                VarType varType;
                int nAddr;
                if (objSource.IsFunction())
                {
                    int nFunctionVarPos = ((DrawFunction)objSource).GetFunctionVarPos(objSource.nInputCount + connector.nBeforePos);
                    varType = GetFunctionVarType(nFunctionVarPos);
                    nAddr = GetVarAddr(nFunctionVarPos, VarAddrType.FunctionVar);
                }
                else
                {
                    varType = varMap.GetVarType(objSource.nVarPos);
                    nAddr = GetVarAddr(objSource.nMultiConnectVarPos, VarAddrType.Var);
                }
                if (i == 0)
                {
                    resultType = varType;
                    MakeMove(RefMode.DataMemory, varType, nAddr, RefMode.DataMemory, varType, nDestAddr).Write(fileDat, fileAsm, "");
                }
                else
                    LogicObj.MakeOr(RefMode.DataMemory, resultType, nDestAddr, RefMode.DataMemory, varType, nAddr,
                        RefMode.DataMemory, resultType, nDestAddr).Write(fileDat, fileAsm, "");
            }
            return resultType;
        }

        /// <summary>
        /// Hands the power leaving obj (at the result position) on to the function inputs it is
        /// wired to.
        /// </summary>
        private void PassPower(DrawObj obj, VarType varType, LogicalOperation logicalOperation, BinaryWriter fileDat, TextWriter fileAsm)
        {
            ArrayList connectors = GetConnectors(obj, 0, false);
            int nResultPos = logicalOperation.GetResultPos();
            foreach (DrawObj o in connectors)
            {
                DrawConnector connector = (DrawConnector)o;
                DrawObj objNext = connector.GetNextObj(0);
                if (objNext == null || !objNext.IsFunction()) continue;
                obj.nFunctionVarPos = ((DrawFunction)objNext).GetFunctionVarPos(connector.nNextPos);
                MakeMove(RefMode.DataMemory, varType, nResultPos, RefMode.DataMemory, varType,
                    GetVarAddr(obj.nFunctionVarPos, VarAddrType.FunctionVar)).Write(fileDat, fileAsm, "");
                SetFunctionVarType(obj.nFunctionVarPos, varType);
            }
        }

        /// <summary>
        /// Moves a value; an array of nCount elements moves whole (the count rides in the source
        /// address's high word, see LogicObj.MakeMove).
        /// </summary>
        private void MoveValue(int nSrcAddr, VarType srcVarType, int nDestAddr, VarType destVarType, int nCount, BinaryWriter fileDat, TextWriter fileAsm)
        {
            float fSrc = nSrcAddr;
            if (nCount > 1)
                LogicObj.ModifyArrayCount(ref fSrc, nCount);
            MakeMove(RefMode.DataMemory, srcVarType, fSrc, RefMode.DataMemory, destVarType, nDestAddr).Write(fileDat, fileAsm, "");
        }

        /// <summary>
        /// Pins wired straight from the left rail are set on, pins that several wires join get their
        /// OR (LoadJoin); the other inputs were filled by the blocks that feed them.
        /// DrawFunction.Compile writes the call; its Je skips a fixed number of lines past its own
        /// code when EN is off (one per result output, two without one, and one per extra wire on a
        /// branching output), which are filled here, and when ENO is wired on, a jump over a line
        /// that clears ENO for the skipped case. ENO then becomes the rung's power.
        /// </summary>
        private void CompileFunction(DrawFunction function, LogicalOperation logicalOperation, BinaryWriter fileDat, TextWriter fileC, TextWriter fileAsm, int nLogicPos)
        {
            for (int i = 0; i < function.nInputCount; i++)
            {
                ArrayList connectors = GetConnectors(function, i, true);
                if (connectors.Count > 1 || connectors.Count == 1 && ((DrawObj)connectors[0]).GetBeforeObj(0) == null)
                {
                    int nFunctionVarPos = function.GetFunctionVarPos(i);
                    SetFunctionVarType(nFunctionVarPos, LoadJoin(connectors, GetVarAddr(nFunctionVarPos, VarAddrType.FunctionVar), fileDat, fileAsm));
                }
            }
            for (int i = 1; i < function.nOutputCount; i++)
            {
                foreach (DrawObj connector in GetConnectors(function, i, false))
                {
                    DrawObj objNext = connector.GetNextObj(0);
                    if (objNext != null && objNext.GetResultDataCount(varData) > 0)
                        nLastUseArrayCount = objNext.GetResultDataCount(varData);
                }
            }

            int nStartLocalMemPos = 0;
            if (function.drawKind == DrawKind.UserFunction)
            {
                DrawObjList userFunction = App.MainModel.logicData.GetUserFunction(function.Name);
                if (userFunction != null)
                    nStartLocalMemPos = userFunction.nStartMemoryPos;
            }
            function.Compile(fileC);
            function.Compile(fileDat, fileAsm, this, nLogicPos, nStartLocalMemPos);

            int nSkipLines = 3 + 2 * Math.Max(0, function.nOutputCount - 2) - function.nOutputCount;
            if (function.bMultiConnectRight)
                nSkipLines += function.nMultiRightCount - 1;
            for (int i = 0; i < nSkipLines; i++)
                LogicObj.MakeCommand(Opcode.Nop).Write(fileDat, fileAsm, "");

            if (function.GetNextObj(0, DrawPoint.RR) == null)
                return;
            int nEnoPos = function.GetFunctionVarPos(function.nInputCount);
            int nEnoAddr = GetVarAddr(nEnoPos, VarAddrType.FunctionVar);
            VarType varType = GetFunctionVarType(nEnoPos);
            int nResultPos = logicalOperation.GetResultPos();
            LogicObj.MakeCommand(Opcode.Jmp, RefMode.Immediate, VarType.IntType, LogicObj.linePos + 2).Write(fileDat, fileAsm, "");
            LogicObj.MakeMove(RefMode.Immediate, varType, 0, RefMode.DataMemory, varType, nEnoAddr).Write(fileDat, fileAsm, "");
            MakeMove(RefMode.DataMemory, varType, nEnoAddr, RefMode.DataMemory, varType, nResultPos).Write(fileDat, fileAsm, "");
            PassPower(function, varType, logicalOperation, fileDat, fileAsm);
        }

        /// <summary>
        /// Start of a user function. The calling block (DrawFunction.Compile) pushed the return
        /// line, the local memory start, its base pointer, the inputs and the return line again;
        /// they are taken off the stack in reverse and each input is stored in its local variable
        /// (a C function's input slots are its variables).
        /// </summary>
        private void CompileParameter(BinaryWriter fileDat, TextWriter fileAsm)
        {
            LogicObj.MakeCommand(Opcode.Pop, RefMode.DataMemory, VarType.IntType, GetVarAddr(0, VarAddrType.Var)).Write(fileDat, fileAsm, "");
            for (int i = inputVarPos.Length - 1; i >= 0; i--)
                LogicObj.MakeCommand(Opcode.Pop, RefMode.DataMemory, varMap.GetVarType(inputVarPos[i]), GetVarAddr(inputVarPos[i], VarAddrType.Var)).Write(fileDat, fileAsm, "");
            LogicObj.MakeCommand(Opcode.Pop, RefMode.REG, VarType.ByteType, (float)RegisterID.RBP).Write(fileDat, fileAsm, "");
            LogicObj.MakeCommand(Opcode.Pop, RefMode.DataMemory, VarType.IntType, GetVarAddr(1, VarAddrType.Var)).Write(fileDat, fileAsm, "");
            LogicObj.MakeCommand(Opcode.Pop, RefMode.DataMemory, VarType.IntType, GetVarAddr(0, VarAddrType.Var)).Write(fileDat, fileAsm, "");
            for (int i = 0; i < inputVarPos.Length && userFunctionKind == UserFunctionKind.LD; i++)
                GetParamVar(i, true).GetValueInfo().Compile(this, fileDat, fileAsm, inputVarPos[i], -1, false, DrawKind.Coil, false);
        }

        /// <summary>
        /// End of a user function: the outputs are read from their local variables (a C function's
        /// are in their slots already) and left from data address 0 on, where the calling block
        /// takes them, then it returns to the line the caller pushed.
        /// </summary>
        private void CompileReturn(BinaryWriter fileDat, TextWriter fileAsm)
        {
            for (int i = 0; i < outputVarPos.Length && userFunctionKind == UserFunctionKind.LD; i++)
                GetParamVar(i, false).GetValueInfo().Compile(this, fileDat, fileAsm, outputVarPos[i], -1, true, DrawKind.LabelIn, false);
            int nAddr = 0;
            for (int i = 0; i < outputVarPos.Length; i++)
            {
                VarType varType = varMap.GetVarType(outputVarPos[i]);
                int nCount = GetParamVar(i, false).nCount;
                MoveValue(GetVarAddr(outputVarPos[i], VarAddrType.Var), varType, nAddr, varType, nCount, fileDat, fileAsm);
                nAddr += Math.Max(1, nCount) * VAR_SIZE;
            }
            LogicObj.MakePush(RefMode.DataMemory, VarType.IntType, GetVarAddr(0, VarAddrType.Var)).Write(fileDat, fileAsm, "");
            LogicObj.MakeCommand(Opcode.Return).Write(fileDat, fileAsm, "");
        }

        #endregion
    }
}
