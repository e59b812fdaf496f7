/*
 * View model for a modal query screen that compares settlement records returned by the insurance
 * interface with settlement records stored by the hospital API over a date range. Init loads the
 * insurance types and, when system parameter SYS_PA_100166 is "Y", builds a context panel whose
 * view model feeds later service calls. OnSearchCommand fetches both lists and marks each row with
 * HIS_BINGLIH "Y" when the other side holds the same settlement id; the two IsLook flags then
 * narrow the shown lists to unmatched rows from the kept full copies. Undo needs a completed
 * search, a selected patient and a card read that matches that patient, then reruns the search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Controls.Excel;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Fragments
{
    public class YiBaoJieSuanQueryFgmVM : ModalViewModel
    {
        /// <summary>
        /// Set to "Y" only at the end of a successful search; OnJieSuanUndoCommand refuses to run
        /// until then.
        /// </summary>
        public string LoadType { get; set; }

        public YiBaoJieSuanQueryFgm Fragment { get; set; }

        /// <summary>
        /// Unfiltered insurance-side patients, kept because QueryResult.PatientList may be swapped
        /// for a filtered subset and must be restorable.
        /// </summary>
        public List<YBZhuYuanPatientQueryPatient> PatientListAll { get; set; }
        public YiBaoJieSuanQueryFgmVM()
        {
            // Begin is one month back at the current time of day, since the zero Add calls change
            // nothing. End adds 23:59:59 to now, so a call at 10:00 gives End at 09:59:59 the next
            // day.
            Begin = DateTime.Now.AddMonths(-1).AddHours(0).AddMinutes(0).AddSeconds(0);
            End = DateTime.Now.AddHours(23).AddMinutes(59).AddSeconds(59);

            SearchCommand = new ActionCommand(OnSearchCommand);
            JieSuanUndoCommand = new ActionCommand(OnJieSuanUndoCommand);
            SearchYbJieSuanCommand = new ActionCommand(OnSearchYbJieSuanCommand);
            ExcelCommand = new ActionCommand(OnExcelCommand);

        }

        public ICommand SearchCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand JieSuanUndoCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand SearchYbJieSuanCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand ExcelCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Filled at the end of Init, so it stays null if Init returns early or throws first.
        /// </summary>
        public Dictionary<dynamic, dynamic> MzOrZyDict
        {
            get { return (Dictionary<dynamic, dynamic>)GetValue(); }
            set { SetValue(value); }
        }


        /// <summary>
        /// Setter re-filters only once a search has filled PatientListAll; true keeps patients
        /// whose ResultData.HIS_BINGLIH is "" (no hospital record matched), false restores the full
        /// list. Before a search the flag is only stored and OnSearchCommand applies it later.
        /// </summary>
        public bool IsLookCenterMore
        {
            get { return GetBool(); }
            set
            {
                SetValue(value);
                if (PatientListAll != null && PatientListAll.Count > 0)
                {
                    QueryResult.PatientList = value ? PatientListAll.FindAll(t => string.Equals(t.ResultData.HIS_BINGLIH, "")) : PatientListAll;
                    Fragment.ShowPatient(QueryResult);
                    TjFmtStr = string.Format("共 {0} 条记录", QueryResult.PatientList.Count);
                }
            }
        }

        /// <summary>
        /// Same filtering for the hospital list, using each dynamic row's HIS_BINGLIH; TjFmtStr is
        /// not touched, so the count text always reflects the patient list.
        /// </summary>
        public bool IsLookHisMore
        {
            get { return GetBool(); }
            set
            {
                SetValue(value);
                if (JieSuanListAll != null && JieSuanListAll.Count > 0)
                {
                    JieSuanList = value ? JieSuanListAll.FindAll(t => string.Equals(t.HIS_BINGLIH, "")) : JieSuanListAll;
                }
            }
        }

        public List<dynamic> JieSuanList
        {
            get { return (List<dynamic>)GetValue(); } // 结算单列表
            set { SetValue(value); }
        }

        /// <summary>
        /// Full hospital list behind JieSuanList, so IsLookHisMore can switch between filtered and
        /// unfiltered views.
        /// </summary>
        public List<dynamic> JieSuanListAll
        {
            get { return (List<dynamic>)GetValue(); } // 结算单列表
            set { SetValue(value); }
        }

        /// <summary>
        /// Dynamic hospital row whose fields OnSearchYbJieSuanCommand copies into the command
        /// parameter.
        /// </summary>
        public dynamic SelJieSuanItem
        {
            get { return GetValue(); }
            set { SetValue(value, "SelJieSuanItem"); }
        }

        public DateTime? Begin
        {
            get { return (DateTime?)GetValue(); }
            set { SetValue(value); }
        }

        public DateTime? End
        {
            get { return (DateTime?)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Insurance-side patient chosen for undo; InitYBService writes the card's center code into
        /// it.
        /// </summary>
        public YBZhuYuanPatientQueryPatient YBPatient
        {
            get { return (YBZhuYuanPatientQueryPatient)GetValue(); }
            set { SetValue(value); }
        }

        public Dictionary<dynamic, dynamic> YBTypeMap
        {
            get { return (Dictionary<dynamic, dynamic>)GetValue(); }
            set { SetValue(value); }
        }

        public string YBType
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// Only assigned when SYS_PA_100166 is "Y"; otherwise it stays null and YBService.New
        /// receives a null context through the ?. calls.
        /// </summary>
        private YBContextVM YBPanelVM;

        public YBZhuYuanPatientQueryResult QueryResult { get; set; }

        /// <summary>
        /// 关键字查询
        /// </summary>
        public string Key
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                // The filter delegate lives on QueryResult, so before any search the whole chain
                // yields null and ShowPatient receives null.
                Fragment?.ShowPatient(QueryResult?.OnQueryResultFilterEvent?.Invoke(value));
            }
        }

        public string TjFmtStr
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// async void, so all failures are caught here; WaitMessage is cleared in finally even on
        /// the early return.
        /// </summary>
        public async void Init()
        {
            try
            {
                var ybTypeMap = await YbDictSubApi.GetUseMap(RenneZa.His.Common.His.his.HospitalCode);
                if (ybTypeMap == null || ybTypeMap.Count == 0)
                {
                    WdWinUtils.Alert("没有匹配的医保数据！", "提示");
                    return;
                }

                var typeMap = new Dictionary<dynamic, dynamic>();
                foreach (var item in ybTypeMap)
                {
                    // Copied into a dynamic-keyed dictionary to match the YBTypeMap property type.
                    typeMap[item.Key] = item.Value;
                }
                YBTypeMap = typeMap;

                // First entry becomes the default type. int.Parse below throws if that key is not
                // numeric, and the catch shows the message.
                YBType = typeMap.First().Key.ToString();

                if (string.Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100166, ""), "Y"))
                {
                    var ids = new List<int>() { int.Parse(YBType) };
                    // Panel is built and attached through the dispatcher; any earlier panel is
                    // removed first, so only one is shown.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        YBContextPanel panel = YBService.CreateYbContextPanel(ids);
                        YBPanelVM = panel.Model;
                        Fragment.ybPanel.Children.Clear();
                        Fragment.ybPanel.Children.Add(panel);
                    });
                }

                MzOrZyDict = new Dictionary<dynamic, dynamic>()
                {
                    {"Y","门诊" },
                    {"N","住院" }
                };
            }
            catch (Exception ex)
            {
                ShowErrorMsg("初始化异常：" + ex.Message, IconType.Warning);
            }
            finally
            {
                WaitMessage = null;
            }
        }

        /// <summary>
        /// Order matters: insurance list first, hospital list second, then cross-marking both, then
        /// applying filters and display.
        /// </summary>
        private async void OnSearchCommand(object obj)
        {

            try
            {
                QueryResult = null;
                Fragment.Loading?.Show("正在初始化...");
                // Short delay lets the loading overlay render before the interface call below
                // runs.
                await Task.Delay(100);
                if (!int.TryParse(YBType, out int ybType) || ybType <= 0)
                {
                    ShowErrorMsg("请选择医保类型！", IconType.Warning);
                    return;
                }

                var yBZhuYuanPatientQueryParams = new YBZhuYuanPatientQueryParams();
                // Begin.Value and End.Value throw if a date was cleared; the catch reports it.
                yBZhuYuanPatientQueryParams.Begin = Begin.Value;
                yBZhuYuanPatientQueryParams.End = End.Value;

                YBService service = YBService.New(ybType, YBPanelVM?.NewContext());
                QueryResult = service.Interface.PatientJieSuanQuery(yBZhuYuanPatientQueryParams);
                if (QueryResult == null || QueryResult.PatientList == null || QueryResult.PatientList.Count == 0)
                {
                    // Throwing routes the empty result to the catch message and skips the hospital
                    // query; QueryResult stays null.
                    throw new Exception("病人列表查询结果：无数据。");
                }

                PatientListAll = QueryResult.PatientList;
                Fragment.Loading?.Show("正在查询医保结算单据...");

                var createMode = "N";
                // CREATE_MODE is read from the panel context only when the parameter is on, which
                // is also the only case where YBPanelVM was assigned.
                if (string.Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100166, ""), "Y")
                && YBPanelVM.NewContext().ContainsKey("CREATE_MODE"))
                {
                    createMode = Equals(YBPanelVM.NewContext()["CREATE_MODE"], "Y") ? "Y" : "N";
                }


                JieSuanListAll = await PatientCostApi.ListYbSettlementRec(YBType, "", "", Begin.Value, End.Value, RenneZa.His.Common.His.his.HospitalCode, "", createMode, "");
                if (JieSuanListAll == null || JieSuanListAll.Count == 0)
                {
                    throw new Exception("结算单病人查询结果：无数据。");
                }


                // Cross-marking: a hospital row with JieSuanDanId 123 and a patient with
                // YBJieSuanId "123" both get "Y"; rows with no partner get "", which is what the
                // IsLook filters select. The second loop compares through JieSuanDanId.ToString().
                foreach (var item in JieSuanListAll)
                {
                    YBZhuYuanPatientQueryPatient itemPatient = QueryResult.PatientList.Find(t => string.Equals(t.YBJieSuanId, item.JieSuanDanId));
                    item.HIS_BINGLIH = itemPatient != null ? "Y" : "";
                }
                foreach (var item in QueryResult.PatientList)
                {
                    var itemJieSuan = JieSuanListAll.Find(t => string.Equals(t.JieSuanDanId.ToString(), item.YBJieSuanId));
                    item.ResultData.HIS_BINGLIH = itemJieSuan != null ? "Y" : "";
                }

                // Reapplies a flag set before this search; PatientListAll keeps the full list.
                if (IsLookCenterMore)
                {
                    QueryResult.PatientList = PatientListAll.FindAll(t => string.Equals(t.ResultData.HIS_BINGLIH, ""));
                }

                JieSuanList = IsLookHisMore ? JieSuanListAll.FindAll(t => string.Equals(t.HIS_BINGLIH, "")) : JieSuanListAll;
                Fragment.ShowPatient(QueryResult);
                // Enables undo only now, after both lists loaded and displayed.
                LoadType = "Y";
                TjFmtStr = string.Format("共 {0} 条记录", QueryResult.PatientList.Count);
                ShowErrorMsg(string.Format("查询成功[{0}条记录]。", QueryResult.PatientList.Count), IconType.Success);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("查询异常：" + ex.Message, IconType.Warning);
            }
            finally
            {
                Fragment.Loading?.Hide();
            }

        }

        /// <summary>
        /// Guards run in order: search done, patient selected, user confirmed; each failure returns
        /// without calling the service.
        /// </summary>
        private void OnJieSuanUndoCommand(object obj)
        {
            if (!"Y".Equals(LoadType))
            {
                ShowErrorMsg("请先查询！", IconType.Warning);
                return;
            }
            if (YBPatient == null)
            {
                ShowErrorMsg("请选择要撤销的结算单！", IconType.Warning);
                return;
            }
            if (WdWinUtils.AskYesNo("撤销结算将删除该患者的医保操作记录，是否确认撤销“" + YBPatient.PatientName + "”结算单？", "提示") != MessageBoxResult.Yes)
            {
                return;
            }
            try
            {
                // Null means InitYBService already showed the reason.
                YBService service = InitYBService();
                if (service == null)
                {
                    return;
                }

                // Takes no arguments; the patient and CREATE_MODE were put into service.Context by
                // InitYBService.
                service.Interface.JieSuanUndo();
                WdWinUtils.Alert("撤销结算成功！", "提示");
                // Reruns the search to refresh both lists; OnSearchCommand is async void, so this
                // returns before it finishes.
                SearchCommand.Execute(null);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("撤销结算异常：" + ex.Message, IconType.Warning);
            }
        }


        private async void OnSearchYbJieSuanCommand(object obj)
        {
            if (SelJieSuanItem == null)
            {
                ShowErrorMsg("请选择要查询的结算项目!", IconType.Warning);
                return;
            }
            try
            {
                YBCommandParameter parameter = new YBCommandParameter();

                // HID_WAI_TYPE "Y" builds the outpatient model, anything else the inpatient one;
                // the same row fields feed differently named properties in each.
                if (string.Equals(SelJieSuanItem.HID_WAI_TYPE, "Y"))
                {
                    parameter.Data = new YBMenZhenPatient
                    {
                        YiBaoDjId = SelJieSuanItem.YB_JIUZH_ID,
                        YBPayType = SelJieSuanItem.YIBAO_PAY_TYPE,
                        InsureType = SelJieSuanItem.YIBAO_KIND,
                        YBJieSuanId = SelJieSuanItem.JieSuanDanId,
                        YBCenterCode = SelJieSuanItem.YIBAO_ZHONGXIN,
                    };
                }
                else
                {
                    parameter.Data = new YBZhuYuanPatient
                    {
                        YiBaoId = SelJieSuanItem.YB_JIUZH_ID,
                        YiLiaoType = SelJieSuanItem.YIBAO_PAY_TYPE,
                        InsureType = SelJieSuanItem.YIBAO_KIND,
                        YBJieSuanId = SelJieSuanItem.JieSuanDanId,
                        YBCenterCode = SelJieSuanItem.YIBAO_ZHONGXIN,
                    };
                }

                parameter.Option = YBCommand.结算信息查询;
                Fragment.Loading?.Show("正在查询医保结算单据...");
                await Task.Delay(100);
                // Uses the YBService.New overload with true rather than the panel context;
                // int.Parse throws for a non-numeric YBType, caught below.
                YBService.New(int.Parse(YBType), true).Interface.OnYiBaoCommand(parameter);
                parameter = null;
            }
            catch (Exception ex)
            {
                ShowErrorMsg(ex.Message, IconType.Warning);
            }
            finally
            {
                Fragment.Loading?.Hide();
            }

        }


        private void OnExcelCommand(object obj)
        {
            // "bbh" exports the insurance patient grid; any other value, including null, exports
            // the hospital grid.
            switch (obj?.ToString() ?? "")
            {
                case "bbh":
                    ExcelExport.ExportExcel(Fragment, Fragment.dgPatients, "医保结算单");
                    break;
                default:
                    ExcelExport.ExportExcel(Fragment, Fragment.dgHisPatients, "已结算单据");
                    break;
            }

        }
        /// <summary>
        /// Builds the service for undo; every failure shows a warning and returns null so the
        /// caller stops.
        /// </summary>
        private YBService InitYBService()
        {
            if (!int.TryParse(YBType, out int ybType) || ybType <= 0)
            {
                ShowErrorMsg("请选择医保类型！", IconType.Warning);
                return null;
            }


            YBService service = YBService.New(ybType, YBPanelVM?.NewContext());
            // A null result is treated as no card having been read.
            YBPatient personInfo = service.GetPatient();
            if (personInfo == null)
            {
                ShowErrorMsg("请先读卡？", IconType.Warning);
                return null;
            }

            // Caller already ensured YBPatient is not null; the card holder must be the selected
            // patient.
            if (!personInfo.Id.Equals(YBPatient.YiBaoPatientId))
            {
                ShowErrorMsg("请刷您的医保卡“" + YBPatient.YiBaoPatientId + "”的医保卡“" + personInfo.Id + "”与病人“" + YBPatient.PatientName + "”不符！", IconType.Warning);
                return null;
            }
            // Context values are set before returning, so JieSuanUndo runs with this patient and
            // CREATE_MODE "Y".
            YBPatient.YBCenterCode = personInfo.CenterCode;
            service.Context["CREATE_MODE"] = "Y";
            service.Context["YBPatient"] = YBPatient;
            service.Input(InputProperty.UserName, RenneZa.His.Common.His.his.UserName);
            return service;
        }
    }
}
