/*
 * Status-pane view model that attaches a handler to App.MainModel's ActiveDocumentChanged event
 * when it is constructed.
 */
using System;

namespace MideZa
{
    public sealed class CommStatusPaneViewModel : ViewModels.AbstractPaneViewModel
    {
        public CommStatusPaneViewModel()
        {
            // App.MainModel must already exist here, or the constructor throws
            // NullReferenceException.
            App.MainModel.ActiveDocumentChanged += new EventHandler<EventArgs>(MainWindowViewModel_ActiveDocumentChanged);            
        }

        void MainWindowViewModel_ActiveDocumentChanged(object sender, EventArgs e)
        {

        }

    }
}
