/*
 * Static entry points for alert and confirm dialogs. Each modal path goes through ShowAlertWindow,
 * which on the UI dispatcher builds a ShowAlertMsgFragment inside a borderless, topmost
 * FragmentDialogWindow, blocks until it closes and returns whether the user agreed. The other
 * methods differ only in flags, icon kind and how they read that result. Alert with a messager
 * sends a toast instead, and falls back to the modal alert when the messager is null.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Interfaces;
using RenneZa.Common.Constant;

namespace RenneZa.Common.Fragments
{
    public class WdMessageBox
    {
        /// <summary>
        /// 弹出一个仅表示确认的弹框
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="title"></param>
        /// <returns></returns>
        public static bool AlertConfirm(string msg, string title = "操作提示")
        {
           
            // Inverts the agree result: agreeing yields false, while disagreeing or closing the
            // window yields true.
            return !ShowAlertWindow(title, msg, true, "Warning");
        }

        /// <summary>
        /// 弹出一个 确认 或 取消 弹框，只有确认值将返回.
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="title"></param>
        /// <returns></returns>
        public static bool WinConfirm(string msg, string title = "操作提示")
        {
            return ShowAlertWindow(title, msg, true, "Warning");
        }


        /// <summary>
        /// 弹出一个操作窗口
        /// </summary>
        /// <param name="title"></param>
        /// <param name="msg"></param>
        /// <param name="isAgree"></param>
        /// <returns></returns>
        public static bool ShowAlertWindow(string title, string msg, bool isAgree, string imageType  = "")
        {
            // Dispatcher.Invoke runs the body on the UI thread and waits for it, so callers on any
            // thread get the answer synchronously; on the UI thread itself the body runs directly.
            return Application.Current.Dispatcher.Invoke(() =>
            {
                System.Media.SystemSounds.Hand.Play();
                // Stays false unless the agree command fires, so closing the window any other way
                // counts as not agreed.
                bool resultAgree = false;
                ShowAlertMsgFragment fragment = new ShowAlertMsgFragment(title, msg, isAgree, imageType);
                FragmentDialogWindow dialog = new FragmentDialogWindow(fragment);
                fragment.OnSubmitAction = agree => {
                    resultAgree = agree;
                    // Setting DialogResult on the modal window ends ShowDialog.
                    dialog.DialogResult = true;
                };
                dialog.WindowStyle = WindowStyle.None;
                dialog.MouseMove += (s, e) =>
                {
                    // Mouse moves over a TextBox are left to the TextBox; anywhere else, a held
                    // left button drags the borderless window.
                    if (e.Source is TextBox)
                    {
                        return;
                    }
                    e.Handled = true;
                    if (e.LeftButton == MouseButtonState.Pressed)
                    {
                        dialog.DragMove();
                    }
                };
                dialog.KeyDown += (s, e) =>
                {
                    // Every key is marked handled; only Ctrl+C does anything, copying the raw
                    // message text.
                    e.Handled = true;
                    if((System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Control) == System.Windows.Forms.Keys.Control && e.Key == Key.C)
                    {
                        System.Media.SystemSounds.Hand.Play();
                        Clipboard.SetText(msg);
                    }
                };
                dialog.Topmost = true;
                dialog.ShowDialog();
                return resultAgree;
            });
        }

        public static void Alert(string msg, string title = "操作提示")
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    ShowAlertWindow(title, msg, false);
                }
                catch (Exception e)
                {
                    // If the dialog cannot be built or shown, the stack trace goes to the console
                    // and a plain Windows Forms box shows the message.
                    Console.WriteLine(e.StackTrace);
                    System.Windows.Forms.MessageBox.Show(msg);
                }
            });
        }

        /// <summary>
        /// 在窗口右下角 TOAST 弹出消息
        /// </summary>
        /// <param name="messager"></param>
        /// <param name="msg"></param>
        /// <param name="iconType"></param>
        /// <param name="title"></param>
        public static void Alert(IMessager messager,string msg, IconType iconType = IconType.Warning, string title = "操作提示")
        {

            if (messager == null)
            {
                Alert(msg, title);
                return;
            }
                Application.Current.Dispatcher.Invoke(() =>
                {
                    messager.Send(msg, iconType);
                });
        }

        public static MessageBoxResult AskYesNo(string msg, string title = "询问")
        {
            if (!ShowAlertWindow(title, msg, true, "Question"))
            {
                return MessageBoxResult.No;
            }
            else
            {
                return MessageBoxResult.Yes;
            }
        }
    }
}
