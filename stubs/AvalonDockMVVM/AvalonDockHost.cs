// Stand-in for the AvalonDock MVVM docking host of the main window. Documents are shown as tabs
// (each with a close button that raises DocumentClosing), panes in a column beside them; every
// item is shown through the application's DataTemplates, with its view model as the content.
// A pane view model's IsVisible property, where it has one, is bound to the pane's visibility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using AvalonDock;

namespace AvalonDockMVVM
{
    public class AvalonDockHost : ContentControl
    {
        public static readonly DependencyProperty PanesProperty = DependencyProperty.Register(
            "Panes", typeof(IEnumerable), typeof(AvalonDockHost),
            new FrameworkPropertyMetadata(null, OnItemsChanged));

        public static readonly DependencyProperty DocumentsProperty = DependencyProperty.Register(
            "Documents", typeof(IEnumerable), typeof(AvalonDockHost),
            new FrameworkPropertyMetadata(null, OnItemsChanged));

        public static readonly DependencyProperty ActiveDocumentProperty = DependencyProperty.Register(
            "ActiveDocument", typeof(object), typeof(AvalonDockHost),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((AvalonDockHost)d).SelectActiveDocument()));

        /// <summary>Raised once, when the host is first loaded; the layout can be restored then.</summary>
        public event EventHandler AvalonDockLoaded;

        /// <summary>Raised by a tab's close button; the document is removed unless Cancel is set.</summary>
        public event EventHandler<DocumentClosingEventArgs> DocumentClosing;

        private readonly TabControl tabs = new TabControl();
        /// <summary>
        /// All panes share one column of equal rows left of the tabs. In AvalonDock, panes can be
        /// docked to other sides, floated or auto-hidden; this stub offers none of that.
        /// </summary>
        private readonly UniformGrid paneArea = new UniformGrid { Columns = 1 };
        private readonly ColumnDefinition paneColumn = new ColumnDefinition();
        private readonly GridSplitter splitter = new GridSplitter();
        private double paneWidth = 250;
        private bool bLoaded = false;

        public AvalonDockHost()
        {
            Focusable = false;
            IsTabStop = false;
            DockingManager = new DockingManager(this);

            paneColumn.Width = new GridLength(paneWidth);
            splitter.Width = 5;
            splitter.HorizontalAlignment = HorizontalAlignment.Stretch;
            splitter.ResizeBehavior = GridResizeBehavior.PreviousAndNext;
            Grid.SetColumn(splitter, 1);
            Grid.SetColumn(tabs, 2);

            Grid grid = new Grid();
            grid.ColumnDefinitions.Add(paneColumn);
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.Children.Add(paneArea);
            grid.Children.Add(splitter);
            grid.Children.Add(tabs);
            Content = grid;

            tabs.SelectionChanged += (s, e) =>
            {
                if (e.Source != tabs) return;
                TabItem tab = tabs.SelectedItem as TabItem;
                SetCurrentValue(ActiveDocumentProperty, tab == null ? null : tab.Tag);
            };
            Loaded += (s, e) =>
            {
                if (bLoaded) return;
                bLoaded = true;
                if (AvalonDockLoaded != null) AvalonDockLoaded(this, EventArgs.Empty);
            };
        }

        public IEnumerable Panes
        {
            get { return (IEnumerable)GetValue(PanesProperty); }
            set { SetValue(PanesProperty, value); }
        }

        public IEnumerable Documents
        {
            get { return (IEnumerable)GetValue(DocumentsProperty); }
            set { SetValue(DocumentsProperty, value); }
        }

        public object ActiveDocument
        {
            get { return GetValue(ActiveDocumentProperty); }
            set { SetValue(ActiveDocumentProperty, value); }
        }

        public DockingManager DockingManager { get; private set; }

        /// <summary>Width of the pane column; kept while all panes are hidden.</summary>
        internal double PaneWidth
        {
            get { return paneColumn.Width.Value > 0 ? paneColumn.Width.Value : paneWidth; }
            set
            {
                paneWidth = value;
                if (paneColumn.Width.Value > 0) paneColumn.Width = new GridLength(value);
            }
        }

        internal IEnumerable<ContentPresenter> PanePresenters
        {
            get { return paneArea.Children.OfType<ContentPresenter>(); }
        }

        private static void OnItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            AvalonDockHost host = (AvalonDockHost)d;
            INotifyCollectionChanged oldItems = e.OldValue as INotifyCollectionChanged;
            if (oldItems != null) oldItems.CollectionChanged -= host.Items_CollectionChanged;
            INotifyCollectionChanged newItems = e.NewValue as INotifyCollectionChanged;
            if (newItems != null) newItems.CollectionChanged += host.Items_CollectionChanged;
            host.SyncPanes();
            host.SyncDocuments();
        }

        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (sender == Panes) SyncPanes();
            if (sender == Documents) SyncDocuments();
        }

        /// <summary>Makes the tabs follow Documents, keeping the tab (and view) of each document that stays.</summary>
        private void SyncDocuments()
        {
            List<object> docs = Documents == null ? new List<object>() : Documents.Cast<object>().ToList();
            foreach (TabItem tab in tabs.Items.Cast<TabItem>().ToList())
            {
                if (!docs.Contains(tab.Tag)) tabs.Items.Remove(tab);
            }
            for (int i = 0; i < docs.Count; i++)
            {
                TabItem tab = tabs.Items.Cast<TabItem>().FirstOrDefault(t => t.Tag == docs[i]);
                if (tab == null) tabs.Items.Insert(i, MakeTab(docs[i]));
                else if (tabs.Items.IndexOf(tab) != i)
                {
                    tabs.Items.Remove(tab);
                    tabs.Items.Insert(i, tab);
                }
            }
            SelectActiveDocument();
        }

        private TabItem MakeTab(object document)
        {
            TextBlock title = new TextBlock { VerticalAlignment = VerticalAlignment.Center };
            title.SetBinding(TextBlock.TextProperty, new Binding("Title") { Source = document, FallbackValue = document.ToString() });
            Button close = new Button { Content = "x", Margin = new Thickness(6, 0, 0, 0), Padding = new Thickness(3, 0, 3, 0), Focusable = false };
            close.Click += (s, e) => CloseDocument(document);
            StackPanel header = new StackPanel { Orientation = Orientation.Horizontal };
            header.Children.Add(title);
            header.Children.Add(close);
            return new TabItem { Tag = document, Header = header, Content = new ContentPresenter { Content = document } };
        }

        private void CloseDocument(object document)
        {
            DocumentClosingEventArgs args = new DocumentClosingEventArgs(document);
            if (DocumentClosing != null) DocumentClosing(this, args);
            IList list = Documents as IList;
            if (!args.Cancel && list != null) list.Remove(document);
        }

        private void SelectActiveDocument()
        {
            // A document that has no tab yet is selected when it is added to Documents.
            TabItem tab = tabs.Items.Cast<TabItem>().FirstOrDefault(t => t.Tag == ActiveDocument);
            if (tab != null) tabs.SelectedItem = tab;
            else if (ActiveDocument == null) tabs.SelectedIndex = -1;
        }

        /// <summary>Makes the pane column follow Panes, keeping the view of each pane that stays.</summary>
        private void SyncPanes()
        {
            List<ContentPresenter> old = PanePresenters.ToList();
            paneArea.Children.Clear();
            if (Panes != null)
            {
                foreach (object pane in Panes)
                {
                    paneArea.Children.Add(old.FirstOrDefault(p => p.Content == pane) ?? MakePane(pane));
                }
            }
            UpdatePaneColumn();
        }

        private ContentPresenter MakePane(object pane)
        {
            ContentPresenter presenter = new ContentPresenter { Content = pane };
            presenter.SetBinding(VisibilityProperty, new Binding("IsVisible")
            {
                Source = pane,
                Mode = BindingMode.TwoWay,
                Converter = new BooleanToVisibilityConverter(),
                FallbackValue = Visibility.Visible
            });
            DependencyPropertyDescriptor.FromProperty(VisibilityProperty, typeof(ContentPresenter))
                .AddValueChanged(presenter, (s, e) => UpdatePaneColumn());
            return presenter;
        }

        /// <summary>Folds the pane column away while no pane is visible and opens it again at its last width.</summary>
        private void UpdatePaneColumn()
        {
            bool bShown = PanePresenters.Any(p => p.Visibility == Visibility.Visible);
            if (bShown)
            {
                if (paneColumn.Width.Value == 0) paneColumn.Width = new GridLength(paneWidth);
            }
            else if (paneColumn.Width.Value > 0)
            {
                paneWidth = paneColumn.Width.Value;
                paneColumn.Width = new GridLength(0);
            }
            splitter.Visibility = bShown ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
