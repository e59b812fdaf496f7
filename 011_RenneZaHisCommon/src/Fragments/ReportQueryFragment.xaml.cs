/*
 * Hosts a report-query page in which double-clicking a detail row of the displayed report can open
 * a child report in a new window. The constructor wires the viewer event and binds the
 * view-model's query and print reports to the two viewer controls. On the first double-click the
 * report's "childconf" parameter is read once as JSON giving a child template id and a
 * field-to-parameter mapping. Each later double-click copies the current record's field values and
 * passes them, with the parent's request parameters, to OpenChildReport, which builds a fresh
 * fragment and shows it in its own window.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;

namespace RenneZa.His.Common.Fragments
{
    [DesignTimeVisible(false)]
    public partial class ReportQueryFragment
    {
        public ReportQueryFragment()
        {
            InitializeComponent();
            // The handler is removed again in OnClosed, so a closed fragment no longer reacts to
            // viewer clicks.
            DisplayReport.ContentCellDblClick += DisplayReport_ContentCellDblClick;
            Model.QueryGrid = QueryGrid;
            #region 绑定view-model
            Model.QueryReport.Binding(DisplayReport);
            Model.PrintReport.Binding(PrintReport);
            #endregion
        }

        private void DisplayReport_ContentCellDblClick(object sender, Axgregn6Lib._IGRDisplayViewerEvents_ContentCellDblClickEvent e)
        {
            var report = DisplayReport.Report;
            var model = Model;
            // The flag is set before parsing, so the config is read at most once per model; when
            // it is missing or fails to parse, ChildTemplateId stays empty and every later
            // double-click returns at the template check below.
            if (!model.ChildConfInited)
            {
                model.ChildConfInited = true;
                var childconfParam = report.ParameterByName("childconf");
                if (childconfParam == null || string.IsNullOrEmpty(childconfParam.AsString)) return;
                try
                {
                    // Expects an object with a "templateId" string and a "params" object whose
                    // keys are report field names and whose values are child parameter names.
                    var childconf = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(childconfParam.AsString);
                    model.ChildTemplateId = childconf.Value<string>("templateId");
                    var pm = childconf.Value<Newtonsoft.Json.Linq.JObject>("params");
                    model.ChildParamsMapping = pm.ToObject<Dictionary<string, string>>(); ;
                }
                catch (Exception)
                {
                    WdWinUtils.Alert("子报表配置解析失败", "查询");
                }
            }
            if (string.IsNullOrEmpty(model.ChildTemplateId)) return;
            try
            {
                // oldpms gets every field of the record under its own name, while pms gets only
                // mapped fields, renamed; with params {"PatId":"patientId"} and PatId = 42, pms
                // holds patientId = 42.
                var oldpms = new Dictionary<string, object>();
                var pms = new Dictionary<string, object>();
                foreach (gregn6Lib.IGRField field in report.DetailGrid.Recordset.Fields)
                {
                    oldpms[field.Name] = DisplayReport.Report.FieldByName(field.Name).Value;
                    if (model.ChildParamsMapping.ContainsKey(field.Name))
                    {
                        pms[model.ChildParamsMapping[field.Name]] = oldpms[field.Name];
                    }
                }
                // 打开子报表
                OpenChildReport(Model.ChildTemplateId, Model.BuildRequestParams(), oldpms, pms);
            }
            catch (Exception ex)
            {
                this.Model.ShowErrorMsg("子报表打开失败，" + ex.Message, RenneZa.Common.Constant.IconType.Error);
            }
        }

        public void PostParams(object type)
        {
            // Anything that is not a NameValueCollection, including null, is treated as an empty
            // set of parameters.
            NameValueCollection pms = type as NameValueCollection;
            if (pms == null) pms = new NameValueCollection();
            this.Model.Init(pms);
        }

        /// <summary>
        /// Gives an alert and opens nothing when templateId is null or empty; the new fragment's
        /// template is passed to its Init as "pageId".
        /// </summary>
        public static void OpenChildReport(string templateId, IDictionary<string, object> parentParams, IDictionary<string, object> selectedParams, IDictionary<string, object> fillData)
        {
            if (string.IsNullOrEmpty(templateId))
            {
                WdWinUtils.Alert("报表信息不存在", "查询");
                return;
            }
            var pms = new System.Collections.Specialized.NameValueCollection();
            pms["pageId"] = templateId;
            var fragment = new ReportQueryFragment();
            // The parent parameters and the child flag are assigned before Init is called, so Init
            // sees them together with fillData.
            fragment.Model.ParentReportParams = parentParams;
            fragment.Model.ParentReportSelectedParams = selectedParams;
            fragment.Model.IsChildReport = true;
            fragment.Model.Init(pms, fillData);
            var window = new Window();
            // The window title follows the child report's name through a binding whose source is
            // the DataContext set on the next line.
            window.SetBinding(Window.TitleProperty, "Model.QueryReport.ReportName");
            window.DataContext = fragment.Model;
            window.Owner = Application.Current.MainWindow;
            window.ShowInTaskbar = true;
            window.ResizeMode = ResizeMode.CanResize;
            window.WindowState = WindowState.Maximized;
            window.Content = fragment;
            window.Show();
        }

        public override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Pairs with the subscription in the constructor.
            DisplayReport.ContentCellDblClick -= DisplayReport_ContentCellDblClick;
        }
    }
}
