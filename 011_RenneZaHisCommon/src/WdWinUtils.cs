/*
 * Wraps modal WPF prompts. Every confirm, alert and yes/no call goes through ShowAlertWindow to
 * WdMessageBox, passing isAgree for two-button dialogs; the callers differ only in how they read
 * its bool.
 */
using System;
using System.Runtime.CompilerServices;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Interfaces;
using RenneZa.His.Common.Fragments;

namespace RenneZa.His.Common;

public class WdWinUtils
{
    /// <summary>
    /// 是否确认的标题
    /// </summary>
    public const string YesOrNo = "请确认";

    /// <summary>
    /// 确认或者取消
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool AlertConfirm(string msg, string title = "操作提示")
    {
        // Inverts the dialog result, so this returns the opposite of WinConfirm for the same
        // click.
        return !ShowAlertWindow(title, msg, true, "");
    }

    /// <summary>
    /// 确认或者取消
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool WinConfirm(string msg, string title = "操作提示")
    {
        return ShowAlertWindow(title, msg, true, "");
    }

    /// <summary>
    /// 信息提醒-为了保持和原有代码兼容使用弹出窗体模式
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void Alert(string msg, string title = "操作提示")
    {
        // Invoke blocks until the dialog closes on the UI thread, so any thread may call this, but
        // Application.Current must exist.
        System.Windows.Application.Current.Dispatcher.Invoke(() =>
        {
            try
            {
                ShowAlertWindow(title, msg, false, "");
            }
            catch (Exception e)
            {
                Console.WriteLine(e.StackTrace);
                // Falls back to a WinForms box that shows the message only, without the title.
                System.Windows.Forms.MessageBox.Show(msg);
            }
        });
    }

    /// <summary>
    /// 信息提醒-仅适用新的Message提示方式
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void Alert(IMessager messager, string msg, IconType iconType = IconType.Warning, string title = "操作提示")
    {
        // A null messager falls back to the modal Alert, and iconType is then dropped.
        if (messager == null) { Alert(msg, title); return; }
        messager.Send(msg, iconType);
    }

    /// <summary>
    /// 是或者否
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static System.Windows.MessageBoxResult AskYesNo(string msg, string title = "询问")
    {
        if (!ShowAlertWindow(title, msg, true, "confirm"))
        {
            return System.Windows.MessageBoxResult.No;
        }
        else
        {
            return System.Windows.MessageBoxResult.Yes;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetInputWindowValue(string title, string remark, System.Windows.Window owner = null)
    {
        InputWindow inputWindow = new InputWindow(title, remark);
        inputWindow.Owner = owner;
        // Only a true result returns the text, so cancelling or closing yields null rather than an
        // empty string.
        if (inputWindow.ShowDialog() == true)
        {
            return inputWindow.InputText;
        }

        return null;
    }

    /// <summary>
    /// 弹出窗体模式
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static bool ShowAlertWindow(string title, string msg, bool isAgree, string imageType="")
    {
        return WdMessageBox.ShowAlertWindow(title, msg, isAgree, imageType);
    }  
}
