using RenneZa.Common.Interfaces;

namespace RenneZa.His.Common
{
    /// <summary>
    /// 全局对象
    /// </summary>
    public static class Global
    {
        /// <summary>
        /// 主窗体加载提示；主窗体把它的加载层交给 Loading
        /// </summary>
        public static MainLoadingDialog MainLoadingDialogControl { get; } = new MainLoadingDialog();
    }

    /// <summary>
    /// The main window's loading notice. Messages go to the loading layer the main window hands
    /// over; without one they are only kept in Message.
    /// </summary>
    public class MainLoadingDialog
    {
        public ILoading Loading { get; set; }

        public string Message { get; private set; }

        public void ShowOnDialog(string message)
        {
            Message = message;
            Loading?.Show(message);
        }

        public void CloseDialog()
        {
            Message = null;
            Loading?.Hide();
        }
    }

    /// <summary>
    /// 后台任务进度提示
    /// </summary>
    public static class RunWorkerAsync
    {
        public static void Run(string title, string message)
        {
            Global.MainLoadingDialogControl.ShowOnDialog(string.IsNullOrEmpty(title) ? message : title + "：" + message);
        }

        public static void Stop()
        {
            Global.MainLoadingDialogControl.CloseDialog();
        }
    }
}
