/*
 * Log viewer fragment whose view model fills the Log text on refresh and reports problems through
 * ShowErrorMsg. The fragment runs a refresh as soon as it is constructed and keeps the text box
 * scrolled to the newest text.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;

namespace RenneZa.Admin.Fragments
{
    public class LogViewModel : ModalViewModel
    {
        public string Log { get => GetString("Log"); set => SetValue(value, "Log"); }
        public override void OnCommandRefresh(object parameter)
        {

            try
            {
                WaitMessage = "正在加载……";
                Log = "这是日志";
                ShowErrorMsg("日志为空", Common.Constant.IconType.Warning);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("错误：" + ex.Message, Common.Constant.IconType.Error);
            }
            finally
            {
                // Clearing WaitMessage in finally removes the waiting message whether the refresh
                // succeeds or throws.
                WaitMessage = null;
            }
        }
    }
    /// <summary>
    /// LogFragment.xaml 的交互逻辑
    /// </summary>
    public partial class LogFragment : FragmentModal
    {
        public LogFragment()
        {
            InitializeComponent();
            if (Model.CommandRefresh.CanExecute(null))
            {
                Model.CommandRefresh.Execute(null);
            }
        }

        private void TxtLog_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Scrolling on every text change keeps the latest lines in view as Log grows.
            txtLog.ScrollToEnd();
        }
    }
}
