/*
 * Drives a report query dialog. Init finds a report by code, loads its template into a query
 * report and a print report, and builds a XAML panel from the stored query configuration, with its
 * controls bound to keys of the dynamic QueryData bag. A search turns QueryData into request
 * parameters, fetches report data as a string and fills the query report with it. That string
 * waits in ReportData until the print tab (SeletecIndex 1) is shown or already selected, and is
 * then handed to the print report once and cleared. QueryGrid must be set before Init reaches
 * InitControls, or adding the panel throws and Init shows the error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Dynamic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Xml;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.Fragments.Report;
using RenneZa.His.Common.Helper;
using RenneZa.His.Common.Api;
using RenneZa.His.Models.Db;

namespace RenneZa.His.Common.Fragments
{
    public class ReportQueryFragmentVM : ModalViewModel
    {
        public ReportQueryFragmentVM()
        {
            // ExpandoObject lets the generated XAML bind to any key, such as QueryData.{propKey}.
            // The code casts it to IDictionary<string, object> to read and write those keys.
            QueryData = new ExpandoObject();
            QueryReport = ReportHelper.New();
            PrintReport = ReportHelper.New();
            SearchCommand = new ActionCommand(OnSearchCommand, 500);
            WaittingVisibility = Visibility.Collapsed;
        }

        public Grid QueryGrid { get; internal set; }

        public ICommand SearchCommand
        {
            get => (ICommand)GetValue(nameof(SearchCommand));
            set => SetValue(value, nameof(SearchCommand));
        }

        public dynamic QueryData
        {
            get => GetValue(nameof(QueryData));
            set => SetValue(value, nameof(QueryData));
        }

        /// <summary>
        /// 面板选择 0 查询 1 打印
        /// </summary>
        public int SeletecIndex
        {
            get => GetInt(nameof(SeletecIndex));
            set
            {
                SetValue(value, nameof(SeletecIndex));
                // Only switching to 1 does more than store the value: it pushes any pending search
                // result into PrintReport.
                if (value == 1)
                {
                    SetPrintReportData();
                }
            }
        }

        public ReportHelper QueryReport { get; set; }

        public ReportHelper PrintReport { get; set; }

        public string TemplateId { get; set; }

        public long Id { get; set; }

        /// <summary>
        /// Holds the latest search result only until SetPrintReportData uses it, and is null after
        /// that.
        /// </summary>
        private string ReportData { get; set; }

        public bool IsSearching
        {
            get => GetBool(nameof(IsSearching));
            set
            {
                SetValue(value, nameof(IsSearching));
                // Keeps the waiting indicator in step with the flag, so it shows just while a
                // search runs.
                WaittingVisibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Visibility WaittingVisibility
        {
            get => (Visibility)GetValue(nameof(WaittingVisibility));
            set => SetValue(value, nameof(WaittingVisibility));
        }

        public string ChildTemplateId { get; set; }
        public Dictionary<string, string> ChildParamsMapping { get; set; }
        public bool ChildConfInited { get; set; }

        public bool IsChildReport { get; set; }
        public IDictionary<string, object> ParentReportParams { get; set; }
        public IDictionary<string, object> ParentReportSelectedParams { get; set; }

        /// <summary>
        /// This is async void, so no caller can await it, and errors from fetching or filling are
        /// caught here and shown as a message. The finally block hides the indicator on both
        /// success and failure.
        /// </summary>
        private async void OnSearchCommand(object obj)
        {
            try
            {
                IsSearching = true;
                var data = await ReportHelper.BuildReportDataAsync(Id, BuildRequestParams());
                ReportData = data;
                QueryReport.FillXmlData(ReportData);
                // If the print tab is already selected, its setter will not fire again, so the new
                // data is copied here. Otherwise it waits in ReportData until the tab is chosen.
                if(SeletecIndex == 1)
                {
                    SetPrintReportData();
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg($"查询数据出错：{ex.Message}", IconType.Error);
            }
            finally
            {
                IsSearching = false;
            }
        }

        /// <summary>
        /// Copies QueryData into a plain dictionary. True and false become "1" and "0", and null
        /// values or values whose ToString is empty become null. For example, {flag=true, name="",
        /// n=5} gives {flag="1", name=null, n=5}.
        /// </summary>
        public Dictionary<string, object> BuildRequestParams()
        {
            var param = (IDictionary<string, object>)QueryData;
            var p = new Dictionary<string, object>();
            foreach (var item in param)
            {
                if (item.Value is bool booleanValue)
                {
                    p[item.Key] = booleanValue ? "1" : "0";
                }
                else
                {
                    p[item.Key] = item.Value != null ? string.IsNullOrEmpty(item.Value.ToString()) ? null : item.Value : null;
                }
            }
            // A child report also sends its parent's parameters under these two keys, overwriting
            // any query field with the same name.
            if (IsChildReport)
            {
                p["parentParams"] = ParentReportParams;
                p["parentSelectedParams"] = ParentReportSelectedParams;
            }
            return p;
        }

        /// <summary>
        /// Needs the Id entry in param; without it a message box is shown and nothing loads. The
        /// report is looked up by hospital code and id, its content goes into both report helpers,
        /// and controls are built before initData overrides their defaults. A child report then
        /// searches at once with the merged values.
        /// </summary>
        public async void Init(NameValueCollection param, IDictionary<string, object> initData = null)
        {
            var id = param[QueryParamConst.Id];
            if (string.IsNullOrEmpty(id))
            {
                MessageBox.Show("没有找到要打开的相应报表");
                return;
            }
            Console.WriteLine($"打开的报表ID是：{id}");
            TemplateId = id;
            try
            {
                BaseReport report = await BaseReportApi.FindByCode(His.his.HospitalCode, id);
                if (report == null)
                {
                    WdWinUtils.Alert("后台数据错误", "没有找到相应的报表");
                    return;
                }
                Id = report.Id;
                Title = report.Name;
                QueryReport.LoadTemplate(report.ReportContent);
                PrintReport.LoadTemplate(report.ReportContent);
                var queryConf = report.QueryConf;
                InitControls(queryConf);
                // This runs after InitControls so that caller values replace control defaults.
                // Keys that match no control are still added and sent with the request.
                if (initData != null)
                {
                    var queryData = (IDictionary<string, object>)QueryData;
                    foreach (var item in initData)
                    {
                        queryData[item.Key] = item.Value;
                    }
                }
                if (IsChildReport)
                {
                    OnSearchCommand(this);
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg($"打开报表出错：{ex.Message}", IconType.Error);
            }
        }
        
        /// <summary>
        /// BuildPanelXaml calls the callback once per configured control with its element, type and
        /// XAML fragment. The callback seeds a default in QueryData and replaces the {ctrlName}
        /// placeholder with a binding. prescDoctor, pharmacist and unknown types come back
        /// unchanged.
        /// </summary>
        private void InitControls(string ctrlJson)
        {
            var queryData = (IDictionary<string, object>)QueryData;
            string xaml = ReportQueryDesignFgmVM.BuildPanelXaml(ctrlJson, out string initControlXaml, (item, type, ctrlXaml) =>
                {
                    var propKey = item.Attribute("propKey").Value;
                    var defaultValue = item.Attribute("defaultValue")?.Value;

                    if (!type.Equals("prescDoctor") && !"pharmacist".Equals(type))
                    {
                        if (type.Equals("date") || "year".Equals(type))
                        {
                            // Date and year controls start at today's date with time 00:00.
                            queryData[propKey] = DateTime.Now.Date;
                            //进行替换xaml
                            ctrlXaml = ctrlXaml.Replace("{ctrlName}", $"{{Binding Path=QueryData.{propKey}}}");
                        }
                        else if (type.Equals("b_org") || "inner_org".Equals(type))
                        {
                            // Org controls bind to the orgId member of the stored value, which
                            // starts as the configured defaultValue or an empty string.
                            queryData[propKey] = defaultValue ?? "";
                            ctrlXaml = ctrlXaml.Replace("{ctrlName}", $"{{Binding Path=QueryData.{propKey}.orgId}}");
                        }
                        else if (type.Equals("daterange"))
                        {
                            //进行替换xaml
                            ctrlXaml = ctrlXaml.Replace("{ctrlName}", "{Binding Path=QueryData}");
                        }
                        else if (type.Equals("switch"))
                        {
                            var isChecked = item.Attribute("checked")?.Value;
                            // Only the exact text "true" starts the switch checked; a missing or
                            // different value gives false.
                            queryData[propKey] = !string.IsNullOrEmpty(isChecked) && "true".Equals(isChecked);
                            ctrlXaml = ctrlXaml.Replace("{ctrlName}", $"{{Binding Path=QueryData.{propKey}}}");
                        }
                        else if (type.Equals("text"))
                        {
                            // Unlike the other types, no default value is stored for a text
                            // control.
                            ctrlXaml = ctrlXaml.Replace("{ctrlName}", $"{{Binding Mode=TwoWay, Path=QueryData.{propKey}}}");
                        }
                        else if ("select".Equals(type))
                        {
                            queryData[propKey] = "";
                            ctrlXaml = FillParams(ctrlXaml);
                            // The binding is OneWayToSource, so the combo box only writes its
                            // selection into QueryData. FillParams first replaces the session
                            // placeholders inside this control's XAML.
                            ctrlXaml = ctrlXaml.Replace("{ctrlName}", $"{{Binding Mode=OneWayToSource, Path=QueryData.{propKey}}}");
                        }
                        else if (type.Equals("datetimerange"))
                        {
                            // Two keys are set: propKey starts at today 00:00:00 and propKey_end
                            // at today 23:59:59.
                            queryData[propKey] = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 00:00:00"));
                            queryData[$"{propKey}_end"] = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 23:59:59"));
                            // The replacement closes the first attribute's quote and opens an End
                            // attribute, so {ctrlName} must sit inside a quoted attribute value in
                            // the template.
                            ctrlXaml = ctrlXaml.Replace("{ctrlName}", $"{{Binding Path=QueryData.{propKey}}} \" End=\"{{Binding Path=QueryData.{propKey}_end}}");
                        }
                        else if (type.Equals("checkbox"))
                        {
                            queryData[propKey] = false;
                            ctrlXaml = ctrlXaml.Replace("{ctrlName}", $"{{Binding Path=QueryData.{propKey}}}");
                        }
                    }

                    return ctrlXaml;
                }
            );
            // Placeholders across the whole panel are filled only when BuildPanelXaml reports
            // PanelControl through its out value.
            if ("PanelControl".Equals(initControlXaml))
            {
                xaml = FillParams(xaml);
            }

            StringReader stringReader = new StringReader(xaml);
            XmlReader xmlReader = new XmlTextReader(stringReader);
            // Parsing comes after all replacements. Malformed XAML throws here, and Init's catch
            // reports it.
            var element = XamlReader.Load(xmlReader);
            if (element is Panel panel)
            {
                foreach (var child in panel.Children)
                {
                    // Only direct children of a root Panel are checked. A named combo box has its
                    // initial selection copied into QueryData, so the request carries it before
                    // the user makes any change.
                    if (child is ComboBox comboBox && !string.IsNullOrEmpty(comboBox.Name))
                    {
                        queryData[comboBox.Name] = comboBox.SelectedItem;
                    }
                }
            }
            QueryGrid.Children.Add((UIElement)element);
        }

        /// <summary>
        /// Plain text substitution of session and clock values. {date} gives yyyy-MM-dd and {time}
        /// gives yyyy-MM-dd HH:mm:ss.
        /// </summary>
        private string FillParams(string str)
        {
            return str.Replace("{hospitalCode}", His.his.HospitalCode)
                .Replace("{hospitalName}", His.his.HospitalName)
                .Replace("{deptId}", His.his.DepartmentId)
                .Replace("{deptName}", His.his.DepartmentName)
                .Replace("{userId}", His.his.UserId.ToString())
                .Replace("{userName}", His.his.UserName)
                .Replace("{date}", DateTime.Now.ToString("yyyy-MM-dd"))
                .Replace("{time}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        }

        private void SetPrintReportData()
        {
            // Fills the print report once per search. Clearing ReportData means that returning to
            // the print tab later does not refill it until a new search runs.
            if (!string.IsNullOrEmpty(ReportData))
            {
                PrintReport.FillXmlData(ReportData);
                ReportData = null;
            }
        }
    }
}
