using gregn6Lib;
using System;
using System.Runtime.InteropServices;
using System.Windows;
using RenneZa.Common.Util;


namespace RenneZa.His.Common.Helper
{
    /// <summary>
    /// FrmViewerEx.xaml 的交互逻辑
    /// </summary>
    public partial class PrintReportControlEx : Window
    {
        public PrintReportControlEx()
        {
            InitializeComponent();
            // The report object is the engine's coclass (GridppReportClass).
            PrintViewer.Report = new GridppReportClass();
        }

        /// <summary>
        /// 取得报表预览控件
        /// </summary>
        /// <returns></returns>
        public Axgregn6Lib.AxGRPrintViewer getPrinter()
        {
            return PrintViewer;
        }

        /// <summary>
        /// 窗口关闭并释放资源
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosed(EventArgs e)
        {
            // Dispose failures are only written to the console, so base.OnClosed still runs.
            try
            {
                this.PrintViewer.Dispose();
               
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            base.OnClosed(e);
        }
    }
}
