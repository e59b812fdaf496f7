using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using RenneZa.Common.Fragments;

namespace RenneZa.Common.WDDriver.Fragments
{
    /// <summary>
    /// Dialog page that hosts a form of a data-driver work: the work binds its node view into
    /// ContentPanel, Model carries the title and messages, and the page's submit goes to
    /// ActionSubmited (which runs the work; the work's submit handler closes the dialog).
    /// </summary>
    public class EditFragment : DialogFragmentModal
    {
        public EditFragment()
        {
            Model = new ModalViewModel();
            DataContext = Model;
            ContentPanel = new ContentControl();

            var title = new TextBlock { Margin = new Thickness(8), FontSize = 14 };
            title.SetBinding(TextBlock.TextProperty, new Binding("Title"));
            DockPanel.SetDock(title, Dock.Top);

            var message = new TextBlock { Margin = new Thickness(8, 0, 8, 0), TextWrapping = TextWrapping.Wrap };
            message.SetBinding(TextBlock.TextProperty, new Binding("Message"));
            DockPanel.SetDock(message, Dock.Bottom);

            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(8) };
            var ok = new Button { Content = "确定", Width = 80, Margin = new Thickness(4, 0, 4, 0) };
            ok.SetBinding(Button.CommandProperty, new Binding("CommandSubmit"));
            var cancel = new Button { Content = "取消", Width = 80, Margin = new Thickness(4, 0, 4, 0) };
            cancel.SetBinding(Button.CommandProperty, new Binding("CommandCancel"));
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            DockPanel.SetDock(buttons, Dock.Bottom);

            var root = new DockPanel();
            root.Children.Add(title);
            root.Children.Add(buttons);
            root.Children.Add(message);
            root.Children.Add(new ScrollViewer { Content = ContentPanel, VerticalScrollBarVisibility = ScrollBarVisibility.Auto });
            Content = root;
        }

        /// <summary>
        /// The page's view model: Title shows on top, ShowErrorMsg shows below the form.
        /// </summary>
        public ModalViewModel Model { get; }

        /// <summary>
        /// Where the work places the form of its node.
        /// </summary>
        public ContentControl ContentPanel { get; }
    }
}
