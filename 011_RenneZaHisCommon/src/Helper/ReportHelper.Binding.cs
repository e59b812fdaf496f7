using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using Axgregn6Lib;
using gregn6Lib;

namespace RenneZa.His.Common.Helper
{
    public partial class ReportHelper
    {
        public ReportHelper()
        {
            Params = new Dictionary<string, object>();
            Report = new GridppReportClass();
        }

        /// <summary>
        /// Shows the report in a preview control; the report becomes the control's. isPrinter lets
        /// Print/PrintPreview run through this helper.
        /// </summary>
        public ReportHelper Binding(AxGRDisplayViewer viewer, bool isPrinter = false, string templateId = "")
        {
            AxGRDisplayViewer = viewer;
            Report = viewer.Report;
            viewer.CustomButtonClick += AxGRDisplayViewer_CustomButtonClick;
            return Bound(isPrinter, templateId);
        }

        /// <summary>
        /// Binds the print-preview control; printing is on unless isPrinter is false.
        /// </summary>
        public ReportHelper Binding(AxGRPrintViewer viewer, bool isPrinter = true, string templateId = "")
        {
            AxGRPrintViewer = viewer;
            Report = viewer.Report;
            viewer.CustomButtonClick += AxGRPrintViewer_CustomButtonClick;
            return Bound(isPrinter, templateId);
        }

        /// <summary>
        /// Binds a print window (PrintReportControlEx): its preview control shows the report, and
        /// the window is shown by PrintPreview and closed after printing.
        /// </summary>
        public ReportHelper Binding(Window window, bool isPrinter = true, string templateId = "")
        {
            _PrintWindow = window;
            AxGRPrintViewer viewer = null;
            window?.Dispatcher.Invoke(() => viewer = (window as PrintReportControlEx)?.getPrinter());
            if (viewer != null) return Binding(viewer, isPrinter, templateId);
            return Bound(isPrinter, templateId);
        }

        private ReportHelper Bound(bool isPrinter, string templateId)
        {
            IsViewer = AxGRDisplayViewer != null || AxGRPrintViewer != null;
            IsPrinter = isPrinter;
            if (!string.IsNullOrEmpty(templateId)) TemplateId = templateId;
            return this;
        }

        private void FillDataNotStop(DataTable dt)
        {
            FillData(Report, dt);
        }

        /// <summary>
        /// Loads the template, fills it with the data its own SQL builds from data (child reports
        /// from childReportData: name -> DataTable) and prints it, or shows the preview, on
        /// printerName when one is given. exportOnly stops once the report is filled (for export).
        /// </summary>
        public static void Print(ReportHelper printHelper, string templateId, IDictionary<string, object> data, bool isShowPreview, Action<object> onPrintEnd, string printerName, Dictionary<string, object> childReportData, bool exportOnly)
        {
            printHelper.SetTemplateId(templateId);
            printHelper.LoadTemplate();
            var dict = data as Dictionary<string, object> ?? new Dictionary<string, object>(data ?? new Dictionary<string, object>());
            printHelper.FillXmlData(BuildReportData(long.Parse(templateId), dict));
            if (childReportData != null)
            {
                foreach (var child in childReportData)
                {
                    if (child.Value is DataTable table) printHelper.FillData(printHelper.GetChildReport(child.Key), table);
                }
            }
            if (!string.IsNullOrEmpty(printerName)) printHelper.Report.Printer.PrinterName = printerName;
            if (exportOnly) return;
            if (isShowPreview) printHelper.PrintPreview(true);
            else printHelper.Print(false);
            printHelper.OnPrintEnd();
            onPrintEnd?.Invoke(printHelper);
        }
    }
}
