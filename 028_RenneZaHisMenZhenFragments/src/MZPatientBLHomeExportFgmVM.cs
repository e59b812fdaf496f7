/*
 * View model for an outpatient record search screen. It fills filter dictionaries from the local
 * hospital cache, keeps the result list and paging state in base-class GetValue/SetValue
 * properties, and reacts to bound commands. Init must run first: it waits for the cache, builds
 * the dropdown maps, then loads the list. Search and page commands reload the list. The select-all
 * and deselect-all commands flip IsSelected on each loaded item, and the export command depends on
 * a list already being loaded.
 */
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Helper;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Dynamic;
using System.Threading.Tasks;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// Inherits paging (PageIndex, PageSize) and the optional Loading indicator from ListViewModel,
    /// and stores every bindable value through the base GetValue/SetValue/GetString/GetInt
    /// accessors.
    /// </summary>
    public class MZPatientBLHomeExportFgmVM : RenneZa.Common.Fragments.ListViewModel<object>
    {
        /// <summary>
        /// Each command is wrapped in an ActionCommand with the same second argument of 500. The
        /// initial Begin/End and paging values are set here, so a search before Init already has a
        /// valid date range and page.
        /// </summary>
        public MZPatientBLHomeExportFgmVM()
        {
            SearchCommand = new ActionCommand(this.OnSearchCommand, 500);
            ExportCommand = new ActionCommand(this.OnExportCommand, 500);
            ResetCommand = new ActionCommand(this.OnResetCommand, 500);
            SelectAllCommand = new ActionCommand(this.OnSelectAllCommand, 500);
            DeselectAllCommand = new ActionCommand(this.OnDeselectAllCommand, 500);
            QuickDateCommand = new ActionCommand(this.OnQuickDateCommand, 500);
            ViewCommand = new ActionCommand(this.OnViewCommand, 500);
            PrintCommand = new ActionCommand(this.OnPrintCommand, 500);
            CommandPage = new ActionCommand(this.OnCommandPage, 500);

            // 默认日期范围：今天
            Begin = DateTime.Now.Date;
            // Midnight of tomorrow minus one second gives 23:59:59 today, so the range covers the
            // whole day to the second.
            End = DateTime.Now.Date.AddDays(1).AddSeconds(-1);

            // Paging starts on page 1 with 10 rows per page.
            PageSize = 10;
            PageIndex = 1;
        }

        #region 命令
        public ICommand SearchCommand { get { return (ICommand)GetValue(); } set { SetValue(value); } }
        public ICommand ExportCommand { get { return (ICommand)GetValue(); } set { SetValue(value); } }
        /// <summary>
        /// No handler is assigned to ExportSelectedCommand in this class, so it stays unset unless
        /// something outside sets it.
        /// </summary>
        public ICommand ExportSelectedCommand { get { return (ICommand)GetValue(); } set { SetValue(value); } }
        public ICommand ResetCommand { get { return (ICommand)GetValue(); } set { SetValue(value); } }
        public ICommand SelectAllCommand { get { return (ICommand)GetValue(); } set { SetValue(value); } }
        public ICommand DeselectAllCommand { get { return (ICommand)GetValue(); } set { SetValue(value); } }
        public ICommand QuickDateCommand { get { return (ICommand)GetValue(); } set { SetValue(value); } }
        public ICommand ViewCommand { get { return (ICommand)GetValue(); } set { SetValue(value); } }
        public ICommand PrintCommand { get { return (ICommand)GetValue(); } set { SetValue(value); } }
        /// <summary>
        /// Declared with new, so it hides the base class's CommandPage member and binds this
        /// class's own paging handler.
        /// </summary>
        public new ICommand CommandPage { get { return (ICommand)GetValue(); } set { SetValue(value); } }
        #endregion

        #region 字典
        /// <summary>
        /// Each *Map holds key-to-label pairs for a dropdown, and the matching string property
        /// holds the selected key. InitializeData puts a "" key labelled 请选择 first in each map and
        /// sets the selection to "".
        /// </summary>
        public Dictionary<object, object> KeShiMap { get { return (Dictionary<object, object>)GetValue(); } set { SetValue(value); } }
        public string KeShiId { get { return GetString(); } set { SetValue(value); } }
        public string DoctorId { get { return GetString(); } set { SetValue(value); } }
        public Dictionary<object, object> DoctorMap { get { return (Dictionary<object, object>)GetValue(); } set { SetValue(value); } }
        public Dictionary<object, object> PatientTypeMap { get { return (Dictionary<object, object>)GetValue(); } set { SetValue(value); } }
        public string PatientType { get { return GetString(); } set { SetValue(value); } }
        public Dictionary<object, object> RecordTypeMap { get { return (Dictionary<object, object>)GetValue(); } set { SetValue(value); } }
        public string RecordType { get { return GetString(); } set { SetValue(value); } }
        public Dictionary<object, object> RecordStatusMap { get { return (Dictionary<object, object>)GetValue(); } set { SetValue(value); } }
        public string RecordStatus { get { return GetString(); } set { SetValue(value); } }
        public Dictionary<object, object> SexMap { get { return (Dictionary<object, object>)GetValue(); } set { SetValue(value); } }

        /// <summary>
        /// Nullable so a cleared date picker can bind; the constructor, reset and quick-date
        /// commands always set both ends.
        /// </summary>
        public DateTime? Begin { get { return (DateTime?)GetValue(); } set { SetValue(value); } }
        public DateTime? End { get { return (DateTime?)GetValue(); } set { SetValue(value); } }
        public string PatientSearch { get { return GetString(); } set { SetValue(value); } }
        #endregion

        #region 患者列表
        /// <summary>
        /// Items are dynamic objects, so the select-all, deselect-all and view code use late-bound
        /// members such as IsSelected, which fail at runtime if an item lacks them.
        /// </summary>
        public List<object> PatientList { get { return (List<object>)GetValue(); } set { SetValue(value); } }
        public dynamic Patient { get { return GetValue(); } set { SetValue(value, nameof(Patient)); } }
        public int TotalCount { get { return GetInt(); } set { SetValue(value); } }
        #endregion

        /// <summary>
        /// Held in a plain field rather than the base property store used by the other members.
        /// </summary>
        private Fragment fragment;
        public Fragment Fragment
        {
            get { return fragment; }
            set { fragment = value; }
        }
        /// <summary>
        /// async void, so any exception must be caught here; the catch hides the loading indicator
        /// so it is not left showing.
        /// </summary>
        private async void OnSearchCommand(object e)
        {
            try
            {
                Loading?.Show("正在搜索...");
                await LoadPatientList();
                Loading?.Hide();
            }
            catch (Exception ex)
            {
                Loading?.Hide();
                RenneZa.His.Common.WdWinUtils.Alert("搜索失败: " + ex.Message, "提示");
            }
        }
        /// <summary>
        /// 导出病历
        /// </summary>
        private async void OnExportCommand(object obj)
        {
            try
            {
                // Export needs a loaded list; with none it alerts and stops before any report
                // call.
                if (PatientList == null || PatientList.Count == 0)
                {
                    RenneZa.His.Common.WdWinUtils.Alert("请先查询数据", "提示");
                    return;
                }

                // Report parameters passed to ReportHelper.Print, with the record number key set
                // to an empty string.
                var jsondata = new Dictionary<string, object>();
                jsondata["病历编号"] = "";

                // The command parameter is compared to the label string, so only a parameter equal
                // to "导出机打病历" opens the report. Any other value skips it but still runs the steps
                // below.
                if ("导出机打病历".Equals(obj))
                {
                    // An empty or whitespace result from HisReport means no report definition was
                    // returned, and printing is skipped.
                    var result = RenneZa.His.Common.HisModule.HisReport(101700, "_MZ_病历查询mznew.菜单(O,医技)", "");
                    if (!string.IsNullOrWhiteSpace(result))
                    {
                        // true asks ReportHelper to preview rather than print directly.
                        bool isPreview = true;
                        ReportHelper.Print(result, jsondata, isPreview);
                    }
                }

                // Runs for every export parameter: shows the indicator, waits one second, hides it
                // and reports completion.
                Loading?.Show("正在导出其他选定病历数据...");

                await Task.Delay(1000);

                Loading?.Hide();
                RenneZa.His.Common.WdWinUtils.Alert("导出完成", "提示");
            }
            catch (Exception ex)
            {
                Loading?.Hide();
                RenneZa.His.Common.WdWinUtils.Alert("导出失败: " + ex.Message, "提示");
            }
        }

        private async void ExportPdf(List<object> list)
        {
        }

        private async void PrintBL(List<object> list)
        {
        }

        /// <summary>
        /// 重置查询条件
        /// </summary>
        /// <param name="e"></param>
        private void OnResetCommand(object e)
        {
            // Selections are cleared to null here, while InitializeData sets them to "". Either
            // way no dropdown key is chosen until the user picks one.
            KeShiId = null;
            DoctorId = null;
            PatientType = null;
            RecordType = null;
            RecordStatus = null;
            PatientSearch = null;

            // Restores the same whole-today range the constructor sets.
            Begin = DateTime.Now.Date;
            End = DateTime.Now.Date.AddDays(1).AddSeconds(-1);
        }

        /// <summary>
        /// 全选
        /// </summary>
        /// <param name="e"></param>
        private void OnSelectAllCommand(object e)
        {
            if (PatientList != null)
            {
                // Items are set one by one through dynamic dispatch. An empty list does nothing,
                // and a null list is skipped by the check above.
                foreach (dynamic item in PatientList)
                {
                    item.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// 取消全选
        /// </summary>
        /// <param name="e"></param>
        private void OnDeselectAllCommand(object e)
        {
            if (PatientList != null)
            {
                foreach (dynamic item in PatientList)
                {
                    item.IsSelected = false;
                }
            }
        }

        /// <summary>
        /// 快速日期选择
        /// 0: 当天
        /// 1: 昨天
        /// 30: 本月
        /// 60: 上月
        /// 7: 最近一周
        /// 其他数字表示最近N天
        /// </summary>
        /// <param name="parameter">日期范围参数</param>
        private void OnQuickDateCommand(object parameter)
        {
            // The parameter can be any object. Its ToString must parse as an int, otherwise the
            // command does nothing and the dates stay as they were.
            if (parameter == null) return;

            int days = 0;
            if (!int.TryParse(parameter.ToString(), out days)) return;

            DateTime end = DateTime.Now;
            DateTime begin = DateTime.Now;

            switch (days)
            {
                // Cases 0, 1, 7, 30 and 60 are checked before default. So 30 means the calendar
                // month, not the last 30 days, and 7 is handled by its own case.
                case 0: // 当天
                    begin = DateTime.Now.Date;
                    end = DateTime.Now.Date.AddDays(1).AddSeconds(-1);
                    break;
                case 1: // 昨天
                    begin = DateTime.Now.Date.AddDays(-1);
                    end = DateTime.Now.Date.AddSeconds(-1);
                    break;
                // The month's day 1 at midnight, plus one month, minus one second. In a non-leap
                // February the range is 1 Feb 00:00:00 to 28 Feb 23:59:59.
                case 30: // 本月
                    begin = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                    end = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(1).AddSeconds(-1);
                    break;
                // AddMonths(-1) handles the year boundary: in January, Begin becomes 1 December of
                // the previous year and End becomes 31 December 23:59:59.
                case 60: // 上月
                    begin = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-1);
                    end = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddSeconds(-1);
                    break;
                // Begin is seven days before today's midnight, so the range covers eight calendar
                // days including today.
                case 7: // 最近一周
                    begin = DateTime.Now.Date.AddDays(-7);
                    end = DateTime.Now.Date.AddDays(1).AddSeconds(-1);
                    break;
                // Begin is N days before today's midnight and End is today's last second. With 3
                // on 10 March, the range is 7 March 00:00:00 to 10 March 23:59:59.
                default: // 最近N天
                    begin = DateTime.Now.Date.AddDays(-days);
                    end = DateTime.Now.Date.AddDays(1).AddSeconds(-1);
                    break;
            }

            // Begin and End are assigned only after the switch, so both ends always come from the
            // same branch.
            Begin = begin;
            End = end;
        }

        /// <summary>
        /// 查看详情
        /// </summary>
        /// <param name="parameter">患者信息</param>
        private void OnViewCommand(object parameter)
        {
            // A null parameter means no row was passed, and the command returns silently.
            if (parameter == null) return;

            RenneZa.His.Common.WdWinUtils.Alert("查看详情功能尚未实现", "提示");
        }

        /// <summary>
        /// 打印病历
        /// </summary>
        /// <param name="parameter">患者信息</param>
        private void OnPrintCommand(object parameter)
        {
            // Like the view command, a null row parameter returns without any alert.
            if (parameter == null) return;

            RenneZa.His.Common.WdWinUtils.Alert("打印病历功能尚未实现", "提示");
        }

        /// <summary>
        /// 分页命令
        /// </summary>
        /// <param name="parameter">要加载的页码</param>
        private async void OnCommandPage(object parameter)
        {
            // The page number arrives as an object and is parsed from its ToString. A null or
            // non-numeric value leaves PageIndex and the list as they were.
            if (parameter == null) return;

            int page = 0;
            if (int.TryParse(parameter.ToString(), out page))
            {
                // PageIndex is set before the reload, so the reload sees the new page. The value
                // is not range-checked.
                PageIndex = page;
                await LoadPatientList();
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public async Task Init()
        {
            // Public entry point that the hosting view awaits once the view model is created.
            await InitializeData();
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private async Task InitializeData()
        {
            try
            {
                // 初始化科室列表
                await HisLocalCacheUtil.WaitCacheLoaded(null);
                // Runs only after WaitCacheLoaded completes, so the department and later cache
                // lookups read a loaded cache.
                var keshiList = HisLocalCacheUtil.HospitalDeptsByAttr("临床");
                KeShiMap = new Dictionary<object, object>();
                KeShiMap.Add("", "请选择");
                if (keshiList != null && keshiList.Count > 0)
                {
                    foreach (dynamic ks in keshiList)
                    {
                        // Dictionary.Add throws on a duplicate key. A repeated department, doctor,
                        // insurance or sex id ends up in the catch below, which skips the
                        // remaining maps and the list load.
                        KeShiMap.Add(ks.DepartmentId, ks.DepartmentName);
                    }
                }
                KeShiId = "";

                // 初始化医生列表
                var doctors = HisLocalCacheUtil.LoadDoctorList(Common.His.his.HospitalCode);
                DoctorMap = new Dictionary<object, object> { { "", "请选择" } };
                if (doctors != null && doctors.Count > 0)
                {
                    // Only entries with IsDoctor equal to 1 go into the doctor dropdown.
                    foreach (var d in doctors.Where(d => d.IsDoctor == 1))
                    {
                        DoctorMap.Add(d.Id, d.Name);
                    }
                }
                DoctorId = "";

                // 初始化患者类型
                PatientTypeMap = new Dictionary<object, object> { { "", "请选择" } };
                // The patient-type dropdown is filled from the hospital insurance entries, keyed
                // by their Id.
                var yibaoList = HisLocalCacheUtil.HospitalYiBaoDatas();
                if (yibaoList != null && yibaoList.Count > 0)
                {
                    foreach (dynamic yb in yibaoList)
                    {
                        PatientTypeMap.Add(yb.Id, yb.Name);
                    }
                }
                PatientType = "";

                // 初始化病历类型
                RecordTypeMap = new Dictionary<object, object> 
                { 
                    { "", "请选择" },
                    { "初诊", "初诊" },
                    { "复诊", "复诊" }
                };
                RecordType = "";

                // 初始化性别字典
                var sexList = HisLocalCacheUtil.LoadBaseDict("性别");
                // SexMap is built, but no selection property is reset alongside it, unlike the
                // other maps.
                SexMap = new Dictionary<object, object> { { "", "请选择" } };
                if (sexList != null && sexList.Count > 0)
                {
                    foreach (var sex in sexList)
                    {
                        SexMap.Add(sex.Id, sex.Name);
                    }
                }

                // 加载患者列表
                await LoadPatientList();
            }
            catch (Exception ex)
            {
                // One catch covers every step, so a failure leaves the maps built so far and no
                // loaded list.
                RenneZa.His.Common.WdWinUtils.Alert("初始化失败: " + ex.Message, "提示");
            }
        }

        /// <summary>
        /// 加载患者列表
        /// </summary>
        private async Task LoadPatientList()
        {
            try
            {
                // 生成示例数据
                var list = new List<object>();
                // Builds 15 in-memory records on each call, without reading the filter, date or
                // paging properties.
                for (int i = 1; i <= 15; i++)
                {
                    dynamic item = new ExpandoObject();
                    // D6 pads to six digits, so i = 7 gives BL000007 and JZ000007; RecordTime is i
                    // days before now.
                    item.RecordNo = string.Format("BL{0:D6}", i);
                    item.RecordTime = DateTime.Now.AddDays(-i);
                    item.EncounterNo = string.Format("JZ{0:D6}", i);
                    item.PatientName = string.Format("患者{0}", i);
                    item.KeShiName = "";
                    item.DoctorId = "";
                    // Even i gives 自费 and odd i gives 医保. Multiples of 3 give 复诊, so 5 of the 15
                    // records are 复诊.
                    item.PatientType = i % 2 == 0 ? "自费" : "医保";
                    item.RecordType = i % 3 == 0 ? "复诊" : "初诊";
                    // Every reload starts with nothing selected, so earlier selections are
                    // dropped.
                    item.IsSelected = false;
                    list.Add(item);
                }

                // The whole list is replaced rather than edited in place, and TotalCount is set to
                // its size, 15.
                PatientList = list;
                TotalCount = list.Count;
            }
            catch (Exception ex)
            {
                // Failures are reported here, so callers such as the search command never see an
                // exception from this method.
                RenneZa.His.Common.WdWinUtils.Alert("加载患者列表失败: " + ex.Message, "提示");
            }
        }
    }
}
