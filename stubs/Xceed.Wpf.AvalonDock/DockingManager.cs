// A stand-in for AvalonDock's DockingManager (Xceed's AvalonDock is not served for net48): a plain
// docking host that shows each document pane of its layout as a tab control, side by side, with a
// close button on each tab. Floating documents live in windows of their own (LayoutContent.Float).
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Xceed.Wpf.AvalonDock.Layout;

namespace Xceed.Wpf.AvalonDock
{
    [ContentProperty(nameof(Layout))]
    public class DockingManager : ContentControl
    {
        private LayoutRoot _layout;

        public LayoutRoot Layout
        {
            get => _layout;
            set
            {
                _layout = value;
                var grid = new Grid();
                var panes = value?.RootPanel?.Children.ToList() ?? new System.Collections.Generic.List<LayoutDocumentPane>();
                for (int i = 0; i < panes.Count; i++)
                {
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = (panes[i] as LayoutAnchorablePane)?.DockWidth ?? new GridLength(1, GridUnitType.Star) });
                    var view = CreatePaneView(panes[i]);
                    Grid.SetColumn(view, i);
                    grid.Children.Add(view);
                }
                Content = grid;
            }
        }

        private static TabControl CreatePaneView(LayoutDocumentPane pane)
        {
            var tabs = new TabControl();
            bool syncing = false;
            void Rebuild()
            {
                syncing = true;
                foreach (TabItem old in tabs.Items)
                {
                    old.Content = null;
                }
                tabs.Items.Clear();
                foreach (var doc in pane.Children)
                {
                    tabs.Items.Add(CreateTab(doc));
                }
                tabs.SelectedIndex = pane.SelectedContentIndex;
                syncing = false;
            }
            pane.Children.CollectionChanged += (s, e) => Rebuild();
            ((INotifyPropertyChanged)pane).PropertyChanged += (s, e) =>
            {
                if (!syncing && e.PropertyName == nameof(LayoutDocumentPane.SelectedContentIndex))
                {
                    tabs.SelectedIndex = pane.SelectedContentIndex;
                }
            };
            tabs.SelectionChanged += (s, e) =>
            {
                if (!syncing && e.OriginalSource == tabs)
                {
                    pane.SelectedContentIndex = tabs.SelectedIndex;
                }
            };
            Rebuild();
            return tabs;
        }

        private static TabItem CreateTab(LayoutContent doc)
        {
            var title = new TextBlock { Text = doc.Title, VerticalAlignment = VerticalAlignment.Center };
            var close = new Button { Content = "×", Visibility = doc.CanClose ? Visibility.Visible : Visibility.Collapsed, Margin = new Thickness(6, 0, 0, 0), Padding = new Thickness(3, 0, 3, 0) };
            close.Click += (s, e) => doc.Close();
            var header = new StackPanel { Orientation = Orientation.Horizontal };
            header.Children.Add(title);
            header.Children.Add(close);
            var tab = new TabItem { Header = header, Content = doc.Content };
            if (doc is LayoutAnchorable a && !a.IsVisible) tab.Visibility = Visibility.Collapsed;
            ((INotifyPropertyChanged)doc).PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(LayoutContent.Title)) title.Text = doc.Title;
                else if (e.PropertyName == nameof(LayoutContent.Content)) tab.Content = doc.Content;
                else if (e.PropertyName == nameof(LayoutAnchorable.IsVisible)) tab.Visibility = ((LayoutAnchorable)doc).IsVisible ? Visibility.Visible : Visibility.Collapsed;
            };
            return tab;
        }
    }
}
