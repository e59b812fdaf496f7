using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using RenneZa.Common.Fragments;

namespace RenneZa.Emr.Main.Controls
{
    /// <summary>
    /// Tab item whose header shows its Title and a close button. Closing asks a Fragment content
    /// first; it refuses by setting Cancel.
    /// </summary>
    public class SelfCloseTabItem : TabItem
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(SelfCloseTabItem), new PropertyMetadata(null));

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public SelfCloseTabItem()
        {
            var text = new TextBlock { VerticalAlignment = VerticalAlignment.Center };
            text.SetBinding(TextBlock.TextProperty, new Binding("Title") { Source = this });
            var close = new Button { Content = "×", Margin = new Thickness(6, 0, 0, 0), Padding = new Thickness(3, 0, 3, 0), BorderThickness = new Thickness(0), Background = null, ToolTip = "关闭" };
            close.Click += (s, e) => OnSelfClose();
            var header = new StackPanel { Orientation = Orientation.Horizontal };
            header.Children.Add(text);
            header.Children.Add(close);
            Header = header;
        }

        /// <summary>
        /// Runs when the header's close button is pressed: removes the tab from its TabControl
        /// unless the content refuses.
        /// </summary>
        protected virtual void OnSelfClose()
        {
            if (Content is Fragment fragment)
            {
                var e = new CancelEventArgs();
                fragment.OnClosing(e);
                if (e.Cancel)
                {
                    return;
                }
            }
            (ItemsControl.ItemsControlFromItemContainer(this) as TabControl ?? Parent as TabControl)?.Items.Remove(this);
        }
    }
}
