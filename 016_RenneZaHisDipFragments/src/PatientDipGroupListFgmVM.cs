/*
 * Backs a paged, filterable list of patients with their DIP grouping results, bound through
 * commands and properties. The constructor fills the filter option maps, sets their defaults and
 * loads the first page. Search and paging both go through LoadPatient, which sends the current
 * filter properties to DipGroupApi and replaces PatientList and the paging state with the reply.
 * Analyze sends the checked rows, or else the focused Patient, to the API one at a time and then
 * reloads the current page. Export and group detail depend on Fragment having been assigned,
 * because they use its grid and its tab host.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Input;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls.Excel;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.HisInterface;
using static System.Windows.MessageBoxResult;

namespace RenneZa.His.Dip.Fragments
{
    /// <summary>
    /// Rows are dynamic objects; the code reads and writes the members sel, patientId, patientName
    /// and groupName on them.
    /// </summary>
    public class PatientDipGroupListFgmVM : ListViewModel<dynamic>
    {
        /// <summary>
        /// The filter maps and their defaults are set before LoadPatient(0) runs, because it reads
        /// those properties. LoadPatient is async void, so the constructor returns before any rows
        /// arrive.
        /// </summary>
        public PatientDipGroupListFgmVM()
        {
            PageSize = 100;
            // Begin is midnight one month before today; at 14:30 on 15 March it becomes 15
            // February 00:00:00.
            var now = DateTime.Now;
            now = now.AddMonths(-1);
            Begin = now.Date;
            // End is the last second of today: today's date plus one day gives tomorrow 00:00:00,
            // and minus one second gives 23:59:59 today.
            now = DateTime.Now;
            now = now.Date;
            now = now.AddDays(1);
            End = now.AddSeconds(-1);

            SearchCommand = new ActionCommand(OnSearchCommand);
            CommandPage = new ActionCommand(OnCommandPage);
            ExportCommand = new ActionCommand(OnExportCommand);
            AnalyzeCommand = new ActionCommand(OnAnalyzeCommand);
            GroupDetailCommand = new ActionCommand(OnGroupDetailCommand);
            // Marks every row of the loaded page only; when PatientList is null nothing happens.
            SellectAllCommand = new ActionCommand(o => { PatientList?.ForEach(p => p.sel = true); });
            CleanCommand = new ActionCommand(o => { PatientList?.ForEach(p => p.sel = false); });
            InitCostTypeMap();
            InitGroupStatusMap();
            InitProfitMap();
            InitTimeTypeMap();
            InitSexMap();
            InitTypeMap();
            InitKeShiMap();
            InitDoctorMap();
            LoadPatient(0);
        }

        #region commands

        public ICommand SearchCommand
        {
            get => (ICommand) GetValue();

            set => SetValue(value);
        }

        public ICommand CommandPage
        {
            get => (ICommand) GetValue();

            set => SetValue(value);
        }

        public ICommand ExportCommand
        {
            get => (ICommand) GetValue();

            set => SetValue(value);
        }

        public ICommand AnalyzeCommand
        {
            get => (ICommand) GetValue();

            set => SetValue(value);
        }

        public ICommand GroupDetailCommand
        {
            get => (ICommand) GetValue();

            set => SetValue(value);
        }

        public ICommand SellectAllCommand
        {
            get => (ICommand) GetValue();

            set => SetValue(value);
        }

        public ICommand CleanCommand
        {
            get => (ICommand) GetValue();

            set => SetValue(value);
        }

        #endregion commands

        #region properties

        public List<dynamic> PatientList
        {
            get => (List<dynamic>) GetValue();

            set => SetValue(value);
        }

        public dynamic Patient
        {
            get => GetValue();

            set => SetValue(value, nameof(Patient));
        }

        public Dictionary<object, object> CostTypeMap
        {
            get => (Dictionary<object, object>) GetValue();

            set => SetValue(value);
        }

        public Dictionary<object, object> GroupStatusMap
        {
            get => (Dictionary<object, object>) GetValue();

            set => SetValue(value);
        }

        public Dictionary<object, object> ProfitMap
        {
            get => (Dictionary<object, object>) GetValue();

            set => SetValue(value);
        }

        public Dictionary<object, object> TimeTypeMap
        {
            get => (Dictionary<object, object>) GetValue();

            set => SetValue(value);
        }

        public Dictionary<object, object> SexMap
        {
            get => (Dictionary<object, object>) GetValue();

            set => SetValue(value);
        }

        public Dictionary<object, object> KeShiMap
        {
            get => (Dictionary<object, object>) GetValue();

            set => SetValue(value);
        }

        public Dictionary<object, object> DoctorMap
        {
            get =>(Dictionary<object, object>)GetValue();

            set => SetValue(value);
        }

        public Dictionary<object, object> TypeMap
        {
            get =>(Dictionary<object, object>)GetValue();

            set => SetValue(value);
        }

        public object TimeType
        {
            get => GetValue();

            set => SetValue(value);
        }

        public DateTime? Begin
        {
            get => (DateTime?) GetValue();

            set => SetValue(value);
        }

        public DateTime? End
        {
            get => (DateTime?) GetValue();

            set => SetValue(value);
        }

        public string CostType
        {
            get => GetString();

            set => SetValue(value);
        }

        public string GroupStatus
        {
            get => GetString();

            set => SetValue(value);
        }

        public string Profit
        {
            get => GetString();

            set => SetValue(value);
        }

        public string KeShiId
        {
            get => GetString();

            set => SetValue(value);
        }

        public string DoctorId
        {
            get => GetString();

            set => SetValue(value);
        }

        public string Key
        {
            get => GetString();

            set => SetValue(value);
        }

        #endregion properties

        #region 适配问题

        public PatientDipGroupListFgm Fragment { get; internal set; }

        private void InitCostTypeMap()
        {
            // The empty-string key, labelled "全部", is the default selection set below and is
            // passed to the API unchanged.
            CostTypeMap = new Dictionary<object, object>
            {
                {"", "全部"},
                {PatientListFragmentModel.CostType.自费, PatientListFragmentModel.CostType.自费.GetDescription()},
                {PatientListFragmentModel.CostType.医保, PatientListFragmentModel.CostType.医保.GetDescription()}
            };

            CostType = "";
        }

        private void InitGroupStatusMap()
        {
            GroupStatusMap = new Dictionary<object, object>
            {
                {"", "全部"},
                {PatientListFragmentModel.GroupStatus.分组成功, PatientListFragmentModel.GroupStatus.分组成功.GetDescription()},
                {PatientListFragmentModel.GroupStatus.分组失败, PatientListFragmentModel.GroupStatus.分组失败.GetDescription().Split(':')[0]}
            };

            GroupStatus = "";
        }

        private void InitProfitMap()
        {
            ProfitMap = new Dictionary<object, object>
            {
                {"", "全部"},
                {PatientListFragmentModel.Profit.盈, PatientListFragmentModel.Profit.盈.GetDescription()},
                {PatientListFragmentModel.Profit.亏, PatientListFragmentModel.Profit.亏.GetDescription()},
                {PatientListFragmentModel.Profit.平, PatientListFragmentModel.Profit.平.GetDescription()}
            };

            Profit = "";
        }

        private void InitTimeTypeMap()
        {
            TimeTypeMap = new Dictionary<object, object>
            {
                {PatientListFragmentModel.TimeType.入院, PatientListFragmentModel.TimeType.入院.GetDescription()},
                {PatientListFragmentModel.TimeType.出院, PatientListFragmentModel.TimeType.出院.GetDescription()}
            };

            // The enum value itself, not its description, ends up in the request's "timeType"
            // entry.
            TimeType = PatientListFragmentModel.TimeType.入院;
        }

        private void InitSexMap()
        {
            // No selected-value property or default is set for this map in the code shown.
            SexMap = new Dictionary<object, object>
            {
                {PatientListFragmentModel.Sex.男, PatientListFragmentModel.Sex.男.GetDescription()},
                {PatientListFragmentModel.Sex.女, PatientListFragmentModel.Sex.女.GetDescription()},
                {PatientListFragmentModel.Sex.未知, PatientListFragmentModel.Sex.未知.GetDescription()}
            };
        }

        private void InitTypeMap()
        {
            // Left empty; no entries are added anywhere in this class.
            TypeMap = new Dictionary<object, object>();
        }

        /// <summary>
        /// 科室查询
        /// </summary>
        private void InitKeShiMap()
        {
            // Keys are the Ids as strings so that they compare equal to the string KeShiId. A null
            // query result leaves the map null, and ToDictionary throws on a duplicate Id, which
            // would abort construction.
            var keshis = LocalCachedQuery<CachedDepartment>.New().Query();
            KeShiMap = keshis?.ToDictionary(k => (object) k.Id.ToString(), v => (object) v.Name);
        }

        /// <summary>
        /// 医生查询
        /// </summary>
        private void InitDoctorMap()
        {
            // Built the same way as the department map, with keys that match the string DoctorId.
            var doctors = LocalCachedQuery<CachedDoctor>.New().Query();
            DoctorMap = doctors?.ToDictionary(k => (object) k.Id.ToString(), v => (object) v.Name);
        }

        #endregion 适配问题

        #region private functions

        private void OnSearchCommand(object obj)
        {
            LoadPatient(0);
        }

        private void OnCommandPage(object obj)
        {
            // Only an int parameter triggers a load; any other parameter is ignored.
            if (obj is int index)
            {
                LoadPatient(index);
            }
        }

        #endregion private functions

        /// <summary>
        /// All failures are caught here and shown through Messager, because an exception escaping
        /// async void would not reach the caller. A null Begin or End makes .Value throw, and that
        /// also lands in the catch.
        /// </summary>
        private async void LoadPatient(int index)
        {
            try
            {
                var p = new Dictionary<string, dynamic>
                {
                    {"hospitalCode", Common.His.his.HospitalCode},
                    {"timeType", TimeType},
                    {"begin", DateTimeUtil.DateTimeToLongTimeStamp(Begin.Value).ToString()},
                    {"end", DateTimeUtil.DateTimeToLongTimeStamp(End.Value).ToString()},
                    {"costType", CostType},
                    {"groupStatus", GroupStatus},
                    {"profit", Profit},
                    {"keShiId", KeShiId},
                    {"doctorId", DoctorId},
                    {"key", Key}
                };

                // The page size is the 100 set in the constructor, and index is the zero-based
                // page that was asked for.
                var data = await DipGroupApi.GetPatientDipGroupList(p, PageSize, index);

                PatientList = data.DataList;
                // PageIndex changes only after a successful reply, so a failed load keeps the
                // previous page number.
                PageIndex = index;
                PageTotal = data.Total;
                // Clears the selection flags on the new rows so that checks from an earlier page
                // do not carry over.
                PatientList?.ForEach(x => x.sel = false);
            }
            catch (Exception ex)
            {
                Messager?.Error("数据加载出错：" + ex.Message);
            }
        }

        private void OnExportCommand(object obj)
        {
            // Cancelling the dialog returns without exporting anything.
            var dlg = new SaveFileDialog();
            dlg.Title = "导出为Excel表格";
            dlg.RestoreDirectory = true;
            dlg.Filter = "(*.xlsx)|*.xlsx";
            dlg.FileName = "导出数据.xlsx";
            if (dlg.ShowDialog() != DialogResult.OK)
                return;

            // Exports whatever Fragment.dgList currently shows, so Fragment must be set before
            // this command runs.
            ExcelExport.ExportExcelToFile(Fragment.dgList, dlg.FileName);
            ShowSuccessMsg("文档导出成功，文件名：" + dlg.FileName);
        }

        private async void OnAnalyzeCommand(object obj)
        {
            var isSelected = true;
            // Checked rows take priority. Only when none are checked does the focused Patient
            // become a one-item list, and then isSelected is false.
            var patients = PatientList?.FindAll(p => p.sel == true);

            if ((patients == null || !patients.Any()) && Patient != null)
            {
                patients = new List<dynamic> { Patient };
                isSelected = false;
            }

            if (patients == null || !patients.Any())
            {
                Messager?.Info("请至少选择一条数据进行病案分析");
                return;
            }

            // The confirmation is asked only in the single-row fallback, when that row's groupName
            // is non-empty and not "F99"; checked rows are analysed without asking.
            if (!isSelected)
            {
                var isOne = false;
                string groupName = patients[0].groupName?.ToString();
                if (!string.IsNullOrEmpty(groupName) && "F99" != groupName)
                {
                    isOne = true;
                }

                if (isOne)
                {
                    if (WdWinUtils.AskYesNo("当前已分组病例：" + groupName + "，是否再次分析？") != Yes)
                    {
                        return;
                    }
                }
            }

            // 成功个数
            var scount = 0;
            // 失败的病例
            var errIds = "";
            // Patients are analysed one after another, each call awaited before the next. The
            // progress text counts from 1, showing "1/3", then "2/3", then "3/3".
            for (var i = 0; i < patients.Count; i++)
            {
                var item = patients[i];
                try
                {
                    Loading?.Show($"当前正在病案分析：{i + 1}/{patients.Count}");
                    var hospitalCode = Common.His.his.HospitalCode;
                    var result = await DipGroupApi.Analyze(hospitalCode, (string) item.patientId);

                    // A reply without a GroupId counts as a failure just as an exception does.
                    // Both add the patient's name to errIds, and an exception also adds its
                    // message in brackets.
                    if (result.DipResult?.GroupId != null)
                    {
                        scount++;
                    }
                    else
                    {
                        errIds += $"{item.patientName}、";
                    }
                }
                catch (Exception ex)
                {
                    errIds += $"{item.patientName}[{ex.Message}]、";
                }
            }

            Loading?.Hide();
            // The failure count is the total minus the successes; with 5 patients and 3 successes
            // it reports 3 and 2. errIds keeps its trailing "、" separator.
            Messager?.Info($"病案分析完成，成功{scount}个，失败{patients.Count - scount}个, 失败病例：{errIds}");
            // Reloading the current page shows the new grouping results and, through LoadPatient,
            // clears every sel flag.
            LoadPatient(PageIndex);
        }

        private async void OnGroupDetailCommand(object obj)
        {
            // Only the focused Patient is used here; checked rows are ignored.
            if (Patient == null)
            {
                ShowErrorMsg("请选择一条数据进行分组详情查看", IconType.Error);
                return;
            }

            try
            {
                var fragment = new PatientDipGroupFgm();
                // Model.Init is awaited before OnShowData so the new fragment is initialised
                // before the patient's data is loaded into it.
                await fragment.Model.Init();

                await fragment.OnShowData(Common.His.his.HospitalCode, (string)Patient.patientId);
                // The tab is opened only after both awaits succeed. A failure in either shows an
                // error and opens no tab.
                Fragment.FragmentPushTab(fragment, $"{Patient.patientName}的分组详情");
            }
            catch (Exception ex)
            {
                ShowErrorMsg("分组详情查看出错：" + ex.Message, IconType.Error);
            }
        }
    }
}
