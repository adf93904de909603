using System;

namespace MideZa
{
    /// <summary>
    /// Undo and redo of project changes.
    /// </summary>
    public class UndoRedo
    {
        public void Undo() { throw new NotImplementedException(); }
        public void Redo() { throw new NotImplementedException(); }
        public bool CanUndo() { throw new NotImplementedException(); }
        public bool CanRedo() { throw new NotImplementedException(); }
    }
}
