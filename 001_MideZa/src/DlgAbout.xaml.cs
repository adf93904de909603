/*
 * Modal About box centred on its owner. A window-level PreviewKeyDown handler closes it on Escape
 * even while a child control has focus.
 */
using System.Windows;
using System.Windows.Input;

namespace MideZa
{
    public partial class DlgAbout : Window
    {        
        public DlgAbout(Window parent)
        {
            InitializeComponent();
            Owner = parent;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            this.PreviewKeyDown += new KeyEventHandler(HandleKeyDown);            
        }

        void HandleKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                this.Close();
        }       
    }
}
