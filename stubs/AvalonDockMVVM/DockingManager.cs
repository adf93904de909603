// Stand-in for AvalonDock's DockingManager, as far as the main window uses it: saving and
// restoring the layout of the docking host (width of the pane column, visibility of each pane)
// as a small XML file.
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using AvalonDockMVVM;

namespace AvalonDock
{
    public class DockingManager
    {
        private readonly AvalonDockHost host;

        internal DockingManager(AvalonDockHost host)
        {
            this.host = host;
        }

        public void SaveLayout(string strPath)
        {
            XElement root = new XElement("DockLayout", new XAttribute("PaneWidth", host.PaneWidth));
            foreach (ContentPresenter pane in host.PanePresenters)
            {
                root.Add(new XElement("Pane",
                    new XAttribute("Type", pane.Content.GetType().FullName),
                    new XAttribute("Visible", pane.Visibility == Visibility.Visible)));
            }
            root.Save(strPath);
        }

        public void RestoreLayout(string strPath)
        {
            using (Stream stream = File.OpenRead(strPath))
            {
                RestoreLayout(stream);
            }
        }

        public void RestoreLayout(Stream stream)
        {
            XElement root = XElement.Load(stream);
            host.PaneWidth = (double)root.Attribute("PaneWidth");
            // Panes are matched by the type of their view model, each saved entry to one pane.
            var panes = host.PanePresenters.ToList();
            foreach (XElement item in root.Elements("Pane"))
            {
                ContentPresenter pane = panes.FirstOrDefault(p => p.Content.GetType().FullName == (string)item.Attribute("Type"));
                if (pane == null) continue;
                panes.Remove(pane);
                // The visibility binding is two-way, so this also reaches the view model's IsVisible.
                pane.SetCurrentValue(UIElement.VisibilityProperty,
                    (bool)item.Attribute("Visible") ? Visibility.Visible : Visibility.Collapsed);
            }
        }
    }
}
