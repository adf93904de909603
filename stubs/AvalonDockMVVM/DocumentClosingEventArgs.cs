// Stand-in for the event arguments of the docking host's DocumentClosing event: the document
// (view model) about to close, and Cancel to keep it open.
using System;

namespace AvalonDockMVVM
{
    public class DocumentClosingEventArgs : EventArgs
    {
        public DocumentClosingEventArgs(object document)
        {
            Document = document;
        }

        public object Document { get; private set; }

        public bool Cancel { get; set; }
    }
}
