// A stand-in for Hardcodet's WPF tray icon (Hardcodet.NotifyIcon.Wpf), which is not served here.
// It shows the program's icon in the notification area through Windows Forms' NotifyIcon, with
// the tooltip text set in XAML, until it is disposed.
using System;
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://www.hardcodet.net/taskbar", "Hardcodet.Wpf.TaskbarNotification")]

namespace Hardcodet.Wpf.TaskbarNotification
{
    public class TaskbarIcon : FrameworkElement, IDisposable
    {
        public static readonly DependencyProperty ToolTipTextProperty = DependencyProperty.Register("ToolTipText",
            typeof(string), typeof(TaskbarIcon), new PropertyMetadata("", (d, e) => ((TaskbarIcon)d).ShowText((string)e.NewValue)));

        private System.Windows.Forms.NotifyIcon notifyIcon;

        public TaskbarIcon()
        {
            Visibility = Visibility.Collapsed;
            Loaded += (s, e) => Show();
        }

        public string ToolTipText
        {
            get { return (string)GetValue(ToolTipTextProperty); }
            set { SetValue(ToolTipTextProperty, value); }
        }

        private void Show()
        {
            if (notifyIcon != null)
            {
                return;
            }
            notifyIcon = new System.Windows.Forms.NotifyIcon();
            string exe = System.Reflection.Assembly.GetEntryAssembly()?.Location;
            notifyIcon.Icon = exe != null ? System.Drawing.Icon.ExtractAssociatedIcon(exe) : System.Drawing.SystemIcons.Application;
            ShowText(ToolTipText);
            notifyIcon.Visible = true;
        }

        private void ShowText(string text)
        {
            if (notifyIcon != null)
            {
                // The notification area holds at most 63 characters of tooltip.
                text = text ?? "";
                notifyIcon.Text = text.Length > 63 ? text.Substring(0, 63) : text;
            }
        }

        public void Dispose()
        {
            if (notifyIcon != null)
            {
                notifyIcon.Visible = false;
                notifyIcon.Dispose();
                notifyIcon = null;
            }
        }
    }
}
