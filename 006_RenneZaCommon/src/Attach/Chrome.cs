/*
 * Declares attached properties that window chrome can read for its title bar: title and logo
 * visibility, title margin, caption-button visibility, title brush, a fill flag and any
 * function-bar content. All but IsAttach only store a value with a default and react to nothing.
 * IsAttach is the one with behavior: turning it on for a Window adds command bindings so the four
 * system caption commands change that window's state or close it, and turning it off removes them.
 * On any element other than a Window the change callback does nothing.
 */
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace RenneZa.Common.Attach
{
    public class Chrome
    {
        // 是否显示标题
        public static readonly DependencyProperty IsShowTitleProperty =
            DependencyProperty.RegisterAttached("IsShowTitle", typeof(bool), typeof(Chrome), new PropertyMetadata(true));
        public static bool GetIsShowTitle(DependencyObject obj) { return (bool)obj.GetValue(IsShowTitleProperty); }

        public static void SetIsShowTitle(DependencyObject obj, bool value)
        {
            obj.SetValue(IsShowTitleProperty, value);
        }
        // 是否显示LOGO
        public static readonly DependencyProperty IsShowLogoProperty =
            DependencyProperty.RegisterAttached("IsShowLogo", typeof(bool), typeof(Chrome), new PropertyMetadata(true));

        public static bool GetIsShowLogo(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsShowLogoProperty);
        }
        public static void SetIsShowLogo(DependencyObject obj, bool value)
        {
            obj.SetValue(IsShowLogoProperty, value);
        }
        // 标题空隙
        public static readonly DependencyProperty TitleMarginProperty =
            DependencyProperty.RegisterAttached("TitleMargin", typeof(Thickness), typeof(Chrome), new PropertyMetadata(new Thickness(5, 0, 5, 0)));

        public static Thickness GetTitleMargin(DependencyObject obj)
        {
            return (Thickness)obj.GetValue(TitleMarginProperty);
        }

        public static void SetTitleMargin(DependencyObject obj, Thickness value)
        {
            obj.SetValue(TitleMarginProperty, value);
        }
        // 是否填充窗口
        public static readonly DependencyProperty FitSystemWindowProperty =
            DependencyProperty.RegisterAttached("FitSystemWindow", typeof(bool), typeof(Chrome), new PropertyMetadata(true));

        public static bool GetFitSystemWindow(DependencyObject obj)
        {
            return (bool)obj.GetValue(FitSystemWindowProperty);
        }
        public static void SetFitSystemWindow(DependencyObject obj, bool value)
        {
            obj.SetValue(FitSystemWindowProperty, value);
        }
        // 是否显示按钮
        public static readonly DependencyProperty IsShowButtonsProperty =
            DependencyProperty.RegisterAttached("IsShowButtons", typeof(bool), typeof(Chrome), new PropertyMetadata(true));

        public static bool GetIsShowButtons(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsShowButtonsProperty);
        }

        public static void SetIsShowButtons(DependencyObject obj, bool value)
        {
            obj.SetValue(IsShowButtonsProperty, value);
        }
        // 标题的颜色
        public static readonly DependencyProperty TitleForegroundProperty =
            DependencyProperty.RegisterAttached("TitleForeground", typeof(Brush), typeof(Chrome), new PropertyMetadata(Brushes.White));

        public static Brush GetTitleForeground(DependencyObject obj)
        {
            return (Brush)obj.GetValue(TitleForegroundProperty);
        }

        public static void SetTitleForeground(DependencyObject obj, Brush value)
        {
            obj.SetValue(TitleForegroundProperty, value);
        }
        // 功能栏按钮
        public static readonly DependencyProperty FunctionBarProperty =
            DependencyProperty.RegisterAttached("FunctionBar", typeof(object), typeof(Chrome), new PropertyMetadata(null));

        public static object GetFunctionBar(DependencyObject obj)
        {
            return obj.GetValue(FunctionBarProperty);
        }

        public static void SetFunctionBar(DependencyObject obj, object value)
        {
            obj.SetValue(FunctionBarProperty, value);
        }
        // 是否支持标题区域的按钮
        public static readonly DependencyProperty IsAttachProperty =
            DependencyProperty.RegisterAttached("IsAttach", typeof(bool), typeof(Chrome), new PropertyMetadata(false, OnAttachChanged));

        public static bool GetIsAttach(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsAttachProperty);
        }

        public static void SetIsAttach(DependencyObject obj, bool value)
        {
            obj.SetValue(IsAttachProperty, value);
        }

        /// <summary>
        /// Adds or removes the caption command bindings on the window whose IsAttach changed;
        /// e.NewValue holds the new bool.
        /// </summary>
        private static void OnAttachChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is Window window)
            {
                if ((bool)e.NewValue)
                {
                    // Only the Minimize binding is checked: if one is already present, none of the
                    // four bindings are added, so a window that already handles Minimize keeps its
                    // own bindings and gets none of these.
                    foreach (var comand in window.CommandBindings)
                    {
                        if ((comand as CommandBinding).Command == SystemCommands.MinimizeWindowCommand)
                        {
                            return;
                        }
                    }
                    // Each handler closes over this window, so the binding acts on the window it
                    // was added to regardless of the sender.
                    window.CommandBindings.Add(new CommandBinding(SystemCommands.MinimizeWindowCommand, (sender, args) => window.WindowState = WindowState.Minimized));
                    window.CommandBindings.Add(new CommandBinding(SystemCommands.MaximizeWindowCommand, (sender, args) => window.WindowState = WindowState.Maximized));
                    window.CommandBindings.Add(new CommandBinding(SystemCommands.RestoreWindowCommand, (sender, args) => window.WindowState = WindowState.Normal));
                    window.CommandBindings.Add(new CommandBinding(SystemCommands.CloseWindowCommand, (sender, args) => window.Close()));
                }
                else
                {
                    // After RemoveAt the next binding shifts into index i, so i-- makes the loop
                    // recheck it; e.g. with [Copy, Minimize, Maximize] the match at 1 is removed,
                    // i goes back to 0, then to 1, which is now Maximize.
                    for (int i = 0; i < window.CommandBindings.Count; i++)
                    {
                        // Any binding for these four commands is removed, including ones the
                        // window registered itself rather than through the branch above.
                        if (new ICommand[]
                        {
                            SystemCommands.MinimizeWindowCommand,
                            SystemCommands.MaximizeWindowCommand,
                            SystemCommands.RestoreWindowCommand,
                            SystemCommands.CloseWindowCommand,
                        }.Contains(window.CommandBindings[i].Command))
                        {
                            window.CommandBindings.RemoveAt(i--);
                        }
                    }
                }
            }
        }
    }
}
