namespace ViewModels
{
    /// <summary>
    /// Base of the pane view models: the visibility that Show/Hide All Panes sets.
    /// </summary>
    public abstract class AbstractPaneViewModel : AbstractViewModel
    {
        private bool isVisible = true;

        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                if (isVisible == value) return;
                isVisible = value;
                OnPropertyChanged("IsVisible");
            }
        }
    }
}
