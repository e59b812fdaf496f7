// A stand-in for AvalonDock's layout model (Xceed's AvalonDock is not served for net48): a root
// holding a panel of document panes, each pane a list of documents with a selected one. A
// document can be closed (its Closing event may cancel) or floated into a window of its own.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/avalondock", "Xceed.Wpf.AvalonDock")]
[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/avalondock", "Xceed.Wpf.AvalonDock.Layout")]
[assembly: XmlnsPrefix("http://schemas.xceed.com/wpf/xaml/avalondock", "avalonDock")]

namespace Xceed.Wpf.AvalonDock.Layout
{
    [ContentProperty(nameof(RootPanel))]
    public class LayoutRoot
    {
        public LayoutPanel RootPanel { get; set; }
    }

    [ContentProperty(nameof(Children))]
    public class LayoutPanel
    {
        public System.Windows.Controls.Orientation Orientation { get; set; }

        public ObservableCollection<LayoutDocumentPane> Children { get; } = new ObservableCollection<LayoutDocumentPane>();
    }

    [ContentProperty(nameof(Children))]
    public class LayoutDocumentPane : INotifyPropertyChanged
    {
        private int _selectedContentIndex = -1;

        public LayoutDocumentPane()
        {
            Children.CollectionChanged += (s, e) =>
            {
                if (e.NewItems != null)
                {
                    foreach (LayoutContent item in e.NewItems)
                    {
                        item.Parent = this;
                    }
                }
                if (e.OldItems != null)
                {
                    foreach (LayoutContent item in e.OldItems)
                    {
                        if (item.Parent == this) item.Parent = null;
                    }
                }
                if (_selectedContentIndex >= Children.Count)
                {
                    SelectedContentIndex = Children.Count - 1;
                }
            };
        }

        public ObservableCollection<LayoutContent> Children { get; } = new ObservableCollection<LayoutContent>();

        /// <summary>Index of the document shown in front; -1 when none.</summary>
        public int SelectedContentIndex
        {
            get => _selectedContentIndex;
            set
            {
                if (_selectedContentIndex == value) return;
                _selectedContentIndex = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SelectedContentIndex)));
            }
        }

        public LayoutContent SelectedContent =>
            _selectedContentIndex >= 0 && _selectedContentIndex < Children.Count ? Children[_selectedContentIndex] : null;

        public event PropertyChangedEventHandler PropertyChanged;
    }

    [ContentProperty(nameof(Content))]
    public abstract class LayoutContent : INotifyPropertyChanged
    {
        private string _title;
        private Window _floatingWindow;

        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                if (_floatingWindow != null) _floatingWindow.Title = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Title)));
            }
        }

        private object _content;

        public object Content
        {
            get => _content;
            set
            {
                _content = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Content)));
            }
        }

        public bool IsMaximized { get; set; }

        /// <summary>Whether the tab shows its close button.</summary>
        public bool CanClose { get; set; } = true;

        /// <summary>The pane that holds the document; null while it floats or after it closed.</summary>
        public LayoutDocumentPane Parent { get; internal set; }

        public event EventHandler<CancelEventArgs> Closing;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Closes the document unless a Closing handler cancels: it leaves its pane, or its
        /// floating window closes.
        /// </summary>
        public void Close()
        {
            if (!RaiseClosing()) return;
            Parent?.Children.Remove(this);
            if (_floatingWindow != null)
            {
                var wnd = _floatingWindow;
                _floatingWindow = null;
                wnd.Content = null;
                wnd.Close();
            }
        }

        /// <summary>Moves the document out of its pane into a window of its own.</summary>
        public void Float()
        {
            if (_floatingWindow != null) return;
            Parent?.Children.Remove(this);
            var wnd = new Window { Title = Title, ShowInTaskbar = true };
            wnd.Closing += (s, e) =>
            {
                if (_floatingWindow == null) return;
                if (!RaiseClosing())
                {
                    e.Cancel = true;
                    return;
                }
                _floatingWindow = null;
                wnd.Content = null;
            };
            _floatingWindow = wnd;
            wnd.Content = Content;
            wnd.Show();
        }

        protected void OnPropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

        private bool RaiseClosing()
        {
            var args = new CancelEventArgs();
            Closing?.Invoke(this, args);
            return !args.Cancel;
        }
    }

    public class LayoutDocument : LayoutContent
    {
    }

    /// <summary>A side pane of tool windows (anchorables); DockWidth is its column width.</summary>
    public class LayoutAnchorablePane : LayoutDocumentPane
    {
        public GridLength DockWidth { get; set; } = new GridLength(1, GridUnitType.Star);
    }

    public class LayoutAnchorable : LayoutContent
    {
        private bool _isVisible = true;

        /// <summary>Whether the tool window's tab shows.</summary>
        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                _isVisible = value;
                OnPropertyChanged(nameof(IsVisible));
            }
        }
    }
}
