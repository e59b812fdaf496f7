/*
 * Shows a modal dialog that fills a report template with pending drug-order rows for a ward or a
 * department, then reports back to a service once printing ends. The view model turns the caller's
 * Params (work numbers, department ids, an extra condition and a validation value) plus the chosen
 * date range into a SQL filter string and template parameters, and the report control renders
 * them. When the report's PrintEnd event fires, ReportPrintEnd sends the same selection to the
 * service and invokes ClosedEventAction. Params must be assigned before the fragment loads,
 * because Init runs LoadData straight away.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using Axgregn6Lib;
using Renneza.Service.Client;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Emr.Main;
using RenneZa.Emr.Models;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.His.Models;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// LingYaoDanFgm.xaml 的交互逻辑
    /// </summary>
    public partial class LingYaoDanFgm : DialogFragmentModal
    {
        /// <summary>
        /// Module id that is copied into the model and used to look up which report template to
        /// load.
        /// </summary>
        public static int MODULE_ID = 804001;
        /// <summary>
        /// Invoked by the view model only after a print has finished and the follow-up service
        /// request has completed.
        /// </summary>
        public Action ClosedEventAction;

        public LingYaoDanFgm()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
            // Binds the helper to the report control first, so that later template and data calls
            // draw on this control.
            Model.Reporter.Binding(PrintReport);
            // The model's ReportPrintEnd is subscribed here, so every finished print triggers the
            // service call.
            PrintReport.Report.PrintEnd += Model.ReportPrintEnd;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // Loading starts here rather than in the constructor, so the caller has time to fill
            // Params after creating the fragment.
            this.Model.Init();

        }

        public override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

        }
    }

    public class LingYaoDanFgmVM : ModalViewModel
    {
        public LingYaoDanFgmVM()
        {
            this.Title = "预领药单打印";
            // Begin and End default to the whole of today, for example 00:00:00 to 23:59:59 on the
            // current date.
            this.Begin = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd") + " 00:00:00");
            this.End = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd") + " 23:59:59");
            this.Reporter = ReportHelper.New();
            this.KeShiParams = RenneZa.His.Common.His.his.HospitalCode;
            // minInterval 500 throttles repeated clicks on the search button.
            this.SearchCommand = new ActionCommand(OnSearchCommand, minInterval: 500);
        }

        #region 属性绑定
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime? Begin
        {
            get { return (DateTime?)GetValue(nameof(Begin)); }
            set { SetValue(value, nameof(Begin)); }
        }

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime? End
        {
            get { return (DateTime?)GetValue(nameof(End)); }
            set { SetValue(value, nameof(End)); }
        }

        public Dictionary<string, string> QeuryTypeMap
        {
            get { return (Dictionary<string, string>)GetValue(nameof(QeuryTypeMap)); }
            set { SetValue(value, nameof(QeuryTypeMap)); }
        }

        public string QeuryType
        {
            get { return GetString(nameof(QeuryType)); }
            set { SetValue(value, nameof(QeuryType)); }
        }

        public string KeShiParams
        {
            get { return GetString(nameof(KeShiParams)); }
            set { SetValue(value, nameof(KeShiParams)); }
        }

        public string KeShi
        {
            get { return GetString(nameof(KeShi)); }
            set { SetValue(value, nameof(KeShi)); }
        }

        public string KeShiId
        {
            get { return GetString(nameof(KeShiId)); }
            set { SetValue(value, nameof(KeShiId)); }
        }

        public ReportHelper Reporter { get; set; }

        /// <summary>
        /// Caller-supplied inputs read by LoadData and ReportPrintEnd: "workNos" as
        /// List&lt;string&gt;, "deptIds" as List&lt;long&gt;, plus "select_where" and "Validate"; a
        /// missing key or a list of the wrong type throws, and the error is shown to the user.
        /// </summary>
        public Dictionary<string, object> Params { get; set; }
        /// <summary>
        /// Filled only after the report data loads successfully; ReportPrintEnd skips the service
        /// call while it is null.
        /// </summary>
        public Dictionary<string, object> ReportRequestParam { get; set; }

        public bool IsChooseDrug
        {
            get { return GetBool(nameof(IsChooseDrug)); }
            set { SetValue(value, nameof(IsChooseDrug)); }
        }



        public ICommand SearchCommand
        {
            get
            {
                return (ICommand)GetValue(nameof(SearchCommand));
            }
            set
            {
                SetValue(value, nameof(SearchCommand));
            }
        }

        public LingYaoDanFgm Fragment { get; internal set; }



        /// <summary>
        /// Write-only shortcut: a date string such as "2020-01-05" sets the range to that day from
        /// 00:00:00 to 23:59:59 and sets IsChooseDrug; an empty or null value changes nothing.
        /// </summary>
        public string QueryDate { 
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    Begin = DateTime.Parse(value + " 00:00:00");
                    End = DateTime.Parse(value + " 23:59:59");
                    IsChooseDrug = true;
                }
            } 
        }
        #endregion




        public void Init()
        {

            #region 初始化就诊类型下拉框
            try
            {
                // Key "0" selects ward mode and key "1" selects department mode; LoadData compares
                // QeuryType against these keys.
                this.QeuryTypeMap = new Dictionary<string, string>
                {
                    {"0", "病区"},
                    {"1", "科室"}
                };
                LoadData();

            }
            catch (Exception ex)
            {
                ShowErrorMsg("初始化就诊类型下拉框失败：" + ex.Message, IconType.Error);
            }
            #endregion

        }

        async void LoadData()
        {
            try
            {
                Dictionary<string, object> strParams = new Dictionary<string, object>();
                string reportId = "";
                StringBuilder works = new StringBuilder(100);
                List<string> workNos = Params["workNos"] as List<string>;
                // For ["A","B'C"] this produces " AND Ord.sbxmNo IN ( 'A','B''C' ) ": quotes are
                // doubled, then the trailing comma is removed; an empty list adds nothing.
                if (workNos.Count > 0)
                {
                    works.Append(" AND Ord.sbxmNo IN ( ");
                    foreach (var ar in workNos)
                    {
                        works.Append("'" + ar?.Replace("'", "''") + "',");
                    }
                    works.Length -= 1;
                    works.Append(" ) ");
                }

                List<long> deptIdss = Params["deptIds"] as List<long>;
                if (deptIdss.Count > 0)
                {
                    works.Append(" AND Ord.deptId IN ( ");
                    foreach (var ar in deptIdss)
                    {
                        // For [3,5] this produces " AND Ord.deptId IN ( 3,5 ) ".
                        works.Append(string.Format("{0},", ar));
                    }
                    works.Length -= 1;
                    works.Append(" ) ");
                }


                if (Params["select_where"].ToString().Length > 0)
                {
                    // The extra condition is inserted as-is, wrapped in parentheses.
                    works.Append(string.Format(" AND ({0}) ", Params["select_where"]));
                }

                strParams["SHUJU_Where"] = works.ToString();

                if ("0".Equals(this.QeuryType))
                {
                    // In ward mode every entry of Params is passed on to the template as well; a
                    // key of "iSaveBegin" or "iSaveEnd" would make the later Add calls throw.
                    foreach (var ar in Params)
                    {
                        strParams.Add(ar.Key, ar.Value);
                    }
                    reportId = HisModule.HisReport(this.ModuleId, "BINGQUID", "");
                }
                else if ("1".Equals(this.QeuryType))
                {
                    // In department mode nothing is loaded until a department id is chosen.
                    if (string.IsNullOrEmpty(this.KeShiId)) {
                        WdWinUtils.Alert("请先选择科室", "操作提示");
                        return;
                    }

                    strParams.Add("KEshiID", this.KeShi);
                    strParams.Add("KeShiId", this.KeShiId);
                    strParams.Add("BingQu", "");
                    strParams.Add("userName", RenneZa.His.Common.His.his.UserName);
                    strParams.Add("Validate", Params["Validate"]);
                    reportId = HisModule.HisReport(this.ModuleId, "KeShi", "");
                }


                // If QeuryType matches neither key, reportId stays empty and only the filter and
                // the dates are sent.
                strParams.Add("iSaveBegin", this.Begin?.ToString("yyyy-MM-dd HH:mm:ss"));
                strParams.Add("iSaveEnd", this.End?.ToString("yyyy-MM-dd HH:mm:ss"));
                Reporter.SetTemplateId(reportId);
                await Reporter.FillDataByTemplate(strParams);

                // This records exactly the range and department that were rendered, so that the
                // later service call matches what was printed.
                ReportRequestParam = new Dictionary<string, object>
                {
                    {"beginDate", this.Begin },
                    {"endDate", this.End },
                    {"deptId", this.KeShiId }
                };
            }
            catch (Exception ex)
            {
                ShowErrorMsg("加载数据失败：" + ex.Message, IconType.Error);
            }


        }

        internal async void ReportPrintEnd()
        {
            try
            {
                if (ReportRequestParam != null && ReportRequestParam.Count > 0)
                {
                    // The lists and the condition come from Params again, while the dates come
                    // from the saved snapshot; each date is converted to a long timestamp, and a
                    // null date fails the cast and is reported through the alert.
                    Renneza.Service.Client.ServiceRequestV2 service = ServiceRequestV2.Post("SZY_JKZL_002").Json()
                    .Add("parentWorkNoList", Params["workNos"], false)
                    .Add("deptList", Params["deptIds"], false)
                    .Add("deptType", Params["select_where"], false)
                    .Add("beginDate", RenneZa.Common.Util.DateTimeUtil.DateTimeToLongTimeStamp((DateTime)ReportRequestParam["beginDate"]), false)
                     .Add("endDate", RenneZa.Common.Util.DateTimeUtil.DateTimeToLongTimeStamp((DateTime)ReportRequestParam["endDate"]), false);

                    // A department id is sent only in department mode, as in LoadData.
                    if ("1".Equals(this.QeuryType))
                    {
                        service.Add("deptId", ReportRequestParam["deptId"], false);
                    }


                    await service.RequestAsync();

                    // The close callback runs only after the request has completed; any failure
                    // goes to the alert instead.
                    Fragment.ClosedEventAction?.Invoke();
                }

            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message,"操作提示");
            }
        }

        void OnSearchCommand(object obj)
        {
            // Search rebuilds all parameters from the current Begin, End, mode and department, and
            // it fills the report again.
            LoadData();
        }
    }
}
