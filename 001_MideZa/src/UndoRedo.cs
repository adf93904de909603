using System;
using System.Collections;
using CommonLib;

namespace MideZa
{
    /// <summary>
    /// Undo and redo of project changes. It keeps copies of the project (Tools.CopyObject) and hands
    /// a fresh copy of the chosen state to procRestore, which puts it in place of the project.
    /// </summary>
    public class UndoRedo
    {
        public static int MAX_UNDO_COUNT = 20;

        public delegate void RestoreData(object data);

        private ArrayList undoList = new ArrayList();
        private ArrayList redoList = new ArrayList();
        // The project in use, and a copy of it as it was at the last Add (or Init, Undo, Redo).
        private object currentData = null;
        private object lastData = null;
        private RestoreData procRestore = null;

        /// <summary>
        /// Starts again with data as the only state; nothing can be undone or redone.
        /// </summary>
        public void Init(object data, RestoreData procRestore)
        {
            undoList.Clear();
            redoList.Clear();
            currentData = data;
            lastData = Tools.CopyObject(data);
            this.procRestore = procRestore;
        }

        /// <summary>
        /// Records a change; the editors call this just after they change the project. The state of
        /// the last Add is what Undo goes back to, and Undo keeps the state it leaves for Redo.
        /// </summary>
        public void Add(object data)
        {
            if (lastData == null)
            {
                Init(data, procRestore);
                return;
            }
            undoList.Add(lastData);
            if (undoList.Count > MAX_UNDO_COUNT)
                undoList.RemoveAt(0);
            redoList.Clear();
            currentData = data;
            lastData = Tools.CopyObject(data);
        }

        public void Undo()
        {
            if (!CanUndo()) return;
            redoList.Add(Tools.CopyObject(currentData));
            Restore(undoList);
        }

        public void Redo()
        {
            if (!CanRedo()) return;
            undoList.Add(Tools.CopyObject(currentData));
            Restore(redoList);
        }

        public bool CanUndo()
        {
            return undoList.Count > 0;
        }

        public bool CanRedo()
        {
            return redoList.Count > 0;
        }

        /// <summary>
        /// Takes the newest state from list; the kept copy stays untouched and a copy of it becomes
        /// the project.
        /// </summary>
        private void Restore(ArrayList list)
        {
            object data = list[list.Count - 1];
            list.RemoveAt(list.Count - 1);
            lastData = data;
            currentData = Tools.CopyObject(data);
            if (procRestore != null)
                procRestore(currentData);
        }
    }
}
