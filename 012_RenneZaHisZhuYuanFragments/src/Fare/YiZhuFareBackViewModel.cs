/*
 * Loads a patient's ward refund records from the HIS service, lets the user filter, select and
 * size them, and posts the refund request. InitDatas must run first: it sets the date window,
 * wires the commands, picks the query type from the user's rights and fills the lookup maps before
 * it sets haveInited, which every later load checks. Each load replaces FareDatas with the server
 * result and passes it through FilterFareDatas, which publishes the visible FareInfoDatas. The
 * filter key, the not-returned checkbox and the prescriptions found for a scanned tracing code
 * narrow that visible list without a new request.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using Renneza.Service.Client;

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    public class YiZhuFareBackViewModel : ListViewModel<ExpandoObject>
    {
        internal Fragment Fragment;

        /// <summary>
        /// Stays false until InitDatas has finished its setup. LoadFareDatas returns at once while
        /// it is false, so the BeginDate and EndDate setters called during setup send no request,
        /// and a user without the needed rights never triggers one.
        /// </summary>
        private bool haveInited;

        /// <summary>
        /// Maps each cached measurement-unit id, as its ToString() text, to its display name;
        /// LoadFareDatas looks up each row's Unit here to fill UnitName.
        /// </summary>
        public Dictionary<Object, Object> JiLiangUtilMap { get; private set; }

        public ZhuYuanRegisterInfo PatientInfo
        {
            get { return (ZhuYuanRegisterInfo)GetValue(nameof(PatientInfo)); }
            set { SetValue(value, nameof(PatientInfo)); }
        }


        /// <summary>
        /// Every set reloads from the server, so once haveInited is true, assigning both dates in
        /// turn sends two requests.
        /// </summary>
        public DateTime BeginDate
        {
            get { return GetDateTime(nameof(BeginDate)); }
            set { SetValue(value, nameof(BeginDate)); LoadFareDatas(null); }
        }
        public DateTime EndDate
        {
            get { return GetDateTime(nameof(EndDate)); }
            set { SetValue(value, nameof(EndDate)); LoadFareDatas(null); }
        }


        public ObservableCollection<ZyPrescriptionDetailExt> FareInfoDatas
        {
            get { return (ObservableCollection<ZyPrescriptionDetailExt>)GetValue(nameof(FareInfoDatas)); }
            set { SetValue(value, nameof(FareInfoDatas)); }
        }

        public ZyPrescriptionDetailExt FareInfoRow
        {
            get { return (ZyPrescriptionDetailExt)GetValue(nameof(FareInfoRow)); }
            set { SetValue(value, nameof(FareInfoRow)); }
        }

        /// <summary>
        /// Holds "0", "1" or "2" as chosen in InitDatas from the user's rights, and is sent as the
        /// "type" argument of the list request.
        /// </summary>
        public string QueryFareFlag { get; set; }

        /// <summary>
        /// The value is stored upper-cased. The setter re-filters the rows already loaded, with no
        /// server call.
        /// </summary>
        public string FilterKey
        {
            get { return GetString(nameof(FilterKey)); }
            set
            {
                SetValue(value?.ToUpper(), nameof(FilterKey));
                Loading?.Show();
                FilterFareDatas();
                Loading?.Hide();
            }
        }

        /// <summary>
        /// When true, FilterFareDatas keeps only rows whose FaDrugStatus is 2.
        /// </summary>
        public bool IsTuiYaoNotBack
        {
            get { return GetBool(nameof(IsTuiYaoNotBack)); }
            set
            {
                SetValue(value, nameof(IsTuiYaoNotBack));
                Loading?.Show();
                FilterFareDatas();
                Loading?.Hide();
            }
        }
        public bool UseTracingCode
        {
            get { return GetBool(nameof(UseTracingCode)); }
            set { SetValue(value, nameof(UseTracingCode)); }
        }

        public string TracingCode
        {
            get { return GetString(nameof(TracingCode)); }
            set { SetValue(value, nameof(TracingCode)); }
        }

        /// <summary>
        /// Maps each cached drug's MaterialGuid to its YaoPinDosageType.
        /// </summary>
        public Dictionary<Object, Object> MaterialModes
        {
            get { return (Dictionary<Object, Object>)GetValue(nameof(MaterialModes)); }
            set { SetValue(value, nameof(MaterialModes)); }
        }

        /// <summary>
        /// Holds the prescription records returned for the scanned tracing code; an empty list
        /// means no tracing-code restriction. TracingCodeLostFocus clears it and refills it.
        /// </summary>
        public List<Object> Prescriptions { get; set; }

        public ICommand CommandSelectedRows
        {
            get { return (ICommand)GetValue(nameof(CommandSelectedRows)); }
            set { SetValue(value, nameof(CommandSelectedRows)); }
        }
        public ICommand CommandZhuYuanFareBack
        {
            get { return (ICommand)GetValue(nameof(CommandZhuYuanFareBack)); }
            set { SetValue(value, nameof(CommandZhuYuanFareBack)); }
        }
        public ICommand CommandQueryFareDatas
        {
            get { return (ICommand)GetValue(nameof(CommandQueryFareDatas)); }
            set { SetValue(value, nameof(CommandQueryFareDatas)); }
        }

        public ICommand CommandRowCheckChange
        {
            get { return (ICommand)GetValue(nameof(CommandRowCheckChange)); }
            set { SetValue(value, nameof(CommandRowCheckChange)); }
        }

        public ICommand CommandCodeLostFocus
        {
            get { return (ICommand)GetValue(nameof(CommandCodeLostFocus)); }
            set { SetValue(value, nameof(CommandCodeLostFocus)); }
        }
        /// <summary>
        /// Order matters here: the dates are set while haveInited is still false, so they do not
        /// load, and haveInited is set only after JiLiangUtilMap exists, since LoadFareDatas reads
        /// it. Any exception is swallowed, which leaves haveInited false and the view empty.
        /// </summary>
        public void InitDatas()
        {
            try
            {
                // .Date drops the added time, so the window starts at midnight seven days back.
                // For example, run at 14:30 on the 10th, BeginDate is the 3rd at 00:00:00 and
                // EndDate is the 10th at 23:59:59.
                BeginDate = DateTime.Now.AddDays(-7).AddHours(0).AddMinutes(0).AddSeconds(1.1).Date;
                EndDate = DateTime.Now.Date.AddHours(23).AddMinutes(59).AddSeconds(59);

                UseTracingCode = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100322, "0", "1", false);

                InitCommand();

                // Right 5000000010 alone gives "1", and adding 5000000011 gives "2". Right
                // 5000000011 alone gives "0". With neither right the method warns and returns
                // before haveInited is set.
                if (RenneZa.His.Common.His.HaveRight(HisSysRight.SYS_Right_5000000010))
                {
                    // 医生+护士权限
                    QueryFareFlag = "1";
                    if (RenneZa.His.Common.His.HaveRight(HisSysRight.SYS_Right_5000000011))
                    {
                        //药剂不限制
                        QueryFareFlag = "2";
                    }
                }
                else if (RenneZa.His.Common.His.HaveRight(HisSysRight.SYS_Right_5000000011))
                {
                    // 药剂权限
                    QueryFareFlag = "0";
                }
                else
                {
                    Messager?.Warning("您没有医生/护士或药剂权限");
                    return;
                }

                var datas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.YiLiaoJiLiang_Info);
                JiLiangUtilMap = datas.ToDictionary(k => k.id.ToString(), v => v.Name);

                datas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.YaoPin_Info);
                MaterialModes = datas.ToDictionary(k => k.MaterialGuid, v => v.YaoPinDosageType);
                Prescriptions = new List<object>();

                haveInited = true;
                LoadFareDatas(null);
            }
            catch (Exception e)
            {

            }
        }

        private void InitCommand()
        {
            CommandSelectedRows = new ActionCommand(SelectedRows, 0);
            CommandZhuYuanFareBack = new ActionCommand(BackFareDatas, 500);
            CommandQueryFareDatas = new ActionCommand(LoadFareDatas, 500);
            CommandRowCheckChange=new ActionCommand(RowCheckChange, 0);
            CommandCodeLostFocus = new ActionCommand(TracingCodeLostFocus, 500);
        }

         /// <summary>
         /// The command parameter is not read; code calls it with null. The dates are checked
         /// first. The request is then limited to the patient, the rights-based type and the date
         /// window, with both dates sent as long timestamps in string form.
         /// </summary>
         async void LoadFareDatas(object obj)
        {
           
            if (!haveInited) return;
            var begin = BeginDate;
            var end = EndDate;
            if (BeginDate > EndDate)
            {
                WdWinUtils.Alert("开始日期不能晚于结束日期");
                return;
            }
            try
            {
                Loading?.Show("正在加载病区退费申请数据......");
                var begintime = DateTimeUtil.DateTimeToLongTimeStamp(BeginDate).ToString();
                var endtime = DateTimeUtil.DateTimeToLongTimeStamp(EndDate).ToString();
                var request = ServiceRequestV2.Get("api/ZhuYuanPrescription/ZhuYuanFareBackList")
                     .Arg("registerId", PatientInfo.RegisterId)
                     .Arg("type", QueryFareFlag)
                     .Arg("createTime1", begintime)
                     .Arg("createTime2", endtime);
                // When HaveHisParam reports parameter 100084 for the value "0", the request is
                // also limited to the current department.
                if (HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100084, "0", "", false))
                {
                    request.Arg("departmentId", His.Common.His.his.DepartmentId);
                }

                var currentDatas = await request.RequestList<ZyPrescriptionDetailExt>("HisCommonApiAddr");
            

                // A null result is treated as empty. Each row is reset to unselected and given its
                // refundable count before the view sees it.
                foreach (var fareinfo in currentDatas ?? new List<ZyPrescriptionDetailExt>())
                {
                    fareinfo.IsSelected = false;
                    fareinfo.IsTuiFeiCount = false;
                    // A row with Sign 0 and FaDrugStatus 2 takes the server's RefundQuantity.
                    // Every other row gets Quantity minus AlreadyRefundQuantity; for example, 10
                    // issued with 3 already refunded leaves 7. A null quantity makes .Value throw,
                    // which ends the whole load in the warning below.
                    if (fareinfo.Sign == 0 && fareinfo.FaDrugStatus == 2)
                    {
                        fareinfo.CanBackCount = fareinfo.RefundQuantity.Value;
                    }
                    else
                    {
                        fareinfo.CanBackCount = fareinfo.Quantity - fareinfo.AlreadyRefundQuantity.Value;
                    }
                    // BackCount starts at the full refundable count, and it is the quantity that
                    // BackFareDatas sends.
                    fareinfo.BackCount = fareinfo.CanBackCount;
                    // Sign 0 gives "物" when CostCategoryId is "3" and "输" otherwise; any other
                    // Sign gives "药".
                    fareinfo.SignName = fareinfo.Sign == 0 ? ("3".Equals(fareinfo.CostCategoryId) ? "物" : "输") : "药";

                    if (JiLiangUtilMap.ContainsKey(fareinfo.Unit))
                    {
                        fareinfo.UnitName = (dynamic)JiLiangUtilMap[fareinfo.Unit];
                    }
                }
                // FareDatas keeps the full server result, while the grid only shows the filtered
                // copy.
                FareDatas = currentDatas;
                FilterFareDatas();
                ShowErrorMsg($"共计查询到{currentDatas?.Count}条病区退费数据", IconType.Success);
            }
            catch (Exception e)
            {
                Messager?.Warning(e.Message);
              
            }
            finally
            {
                Loading?.Hide();
            }
        }

        private List<ZyPrescriptionDetailExt> FareDatas;
        /// <summary>
        /// Builds a fresh collection and assigns it to FareInfoDatas in one step. When the
        /// not-returned box is set, rows whose FaDrugStatus is not 2 are skipped first. With an
        /// empty key, all remaining rows pass.
        /// </summary>
        private void FilterFareDatas()
        {
            var curDatas = new ObservableCollection<ZyPrescriptionDetailExt>();
            var key = FilterKey;//转大写
            if ((FareDatas?.Count ?? 0) > 0)
            {
                foreach (var info in FareDatas)
                {
                    // An exception on one row, such as a null ItemName or PrescriptNo reaching
                    // Contains, drops only that row, and filtering goes on with the next one.
                    try
                    {
                        if (IsTuiYaoNotBack && info.FaDrugStatus != 2) continue;
                        if (string.IsNullOrEmpty(key))
                        {
                            curDatas.Add(info);
                        }
                        else
                        {
                            var code = info.ItemCode;
                            var name = info.ItemName;
                            var drugStockId = info.DrugStockId;
                            var pyCode = PyWbCode.getPyCode(name);
                            var wbCode = PyWbCode.getWbCode(name);
                            var strYzIndex = info.YzIndex?.ToString() ?? "";
                            //处方号
                            var cfCode = info.PrescriptNo;
                            // The key must occur in the prescription number, the YzIndex text, the
                            // name, or the codes that getPyCode and getWbCode produce from the
                            // name. string.Contains compares case-sensitively. ItemCode is not
                            // searched here; it is used only in the tracing-code match below.
                            if (cfCode.Contains(key) || strYzIndex.Contains(key) || name.Contains(key) || pyCode.Contains(key) || wbCode.Contains(key))
                            {
                                var ins = true;
                                var availablePrescription = Prescriptions;
                                 // 扫过跟踪条码时只保留与其处方记录相符的项目
                                if (availablePrescription.Count > 0)
                                {
                                    // A key-matching row is kept only if some tracing-code
                                    // prescription has the same ItemCode, PrescriptNo and
                                    // DrugStockId. This check runs only for rows reached with a
                                    // non-empty key.
                                    ins = availablePrescription.FirstOrDefault(f => code.Equals(((dynamic)f).ItemCode) && cfCode.Equals(((dynamic)f).PrescriptNo) && drugStockId.Equals(((dynamic)f).DrugStockId)) != null;
                                }

                                if (ins == true)
                                {
                                    curDatas.Add(info);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {

                    }
                }
            }
            FareInfoDatas = curDatas;
        }

        /// <summary>
        /// A parameter of "0" selects every visible row and sets its RefundQuantity to
        /// CanBackCount. Anything else, including null, clears the selection and sets
        /// RefundQuantity to 0. Rows hidden by the filter are not touched.
        /// </summary>
        private void SelectedRows(object obj)
        {
            var b = $"0".Equals(obj?.ToString());
            foreach (var data in FareInfoDatas ?? new ObservableCollection<ZyPrescriptionDetailExt>())
            {
                data.IsSelected = b;
                if (b)
                    data.RefundQuantity = data.CanBackCount;
                else
                    data.RefundQuantity = 0;
            }
        }

        /// <summary>
        /// Acts on FareInfoRow, the current grid row, not on a row passed in.
        /// </summary>
        private void RowCheckChange(object obj)
        {
            var info = FareInfoRow;
            if (info == null) return;

            // A value of "0" fills RefundQuantity and sets IsTuiFeiCount unless the row's
            // FaDrugStatus is 2. Any other value resets both.
            if ($"0".Equals(obj.ToString()))
            {
                info.RefundQuantity = FareInfoRow.CanBackCount;
                info.IsTuiFeiCount = !(info.FaDrugStatus == 2);
            }
            else
            {
                info.RefundQuantity = 0;
                info.IsTuiFeiCount = false;
            }


        }

        /// <summary>
        /// Asks for confirmation, then sends id and BackCount for each selected visible row to the
        /// billing endpoint. It reloads after both success and failure, so the grid then reflects
        /// the server's state.
        /// </summary>
        private async void BackFareDatas(object obj)
        {
            
            try
            {
                if (!WdWinUtils.WinConfirm("您确定要对下面选择的项目记录申请病区退费吗？")) return;
                Loading?.Show("正在申请病区退费...");
                // Selection is read from FareInfoDatas, so rows hidden by the current filter are
                // not sent, even if they were selected earlier.
                var fareinfos = FareInfoDatas.ToList().FindAll(i => i.IsSelected);
                if (fareinfos?.Count == 0)
                {
                    ShowErrorMsg("请选择要设置的项目", IconType.Error);
                    return;
                }
                var list = new List<object>();
                foreach (var fareinfo in fareinfos)
                {
                    dynamic v = new ExpandoObject();
                    v.id = fareinfo.Id;
                    v.backQuantity = fareinfo.BackCount;
                    list.Add(v);
                }

                await ServiceRequestV2.Post("api/Billing/DoFareBack").Json()
                                .Add("yzs", list)
                                .Add("registerId", PatientInfo.RegisterId)
                                .RequestAsync();

                LoadFareDatas(null);
            }
            catch (Exception e)
            {
                Messager.Warning(e.Message);
                LoadFareDatas(null);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Runs when the tracing-code box loses focus. A blank code re-filters with no restriction.
        /// A code with matches stores them and re-filters.
        /// </summary>
        private async void TracingCodeLostFocus(object obj)
        {
            // Cleared before any check, so even the early returns below leave no restriction in
            // place for the next filter.
            Prescriptions.Clear();
            if ((FareDatas?.Count ?? 0) == 0) return;
            if (!string.IsNullOrWhiteSpace(TracingCode))
            {
                try
                {
                    var list = await ServiceRequestV2.Get("api/HisInterface/Straight/GetPrescriptionOfTracingCode")
                        .Arg("registerId", PatientInfo.RegisterId)
                        .Arg("tracingCode", TracingCode)
                       .RequestList<dynamic>("HisCommonApiAddr");
                    // With no match, the user is alerted and TracingCode is blanked. The method
                    // returns without re-filtering, so the grid keeps its current rows until the
                    // next filter runs.
                    if (list == null || list.Count == 0)
                    {
                        WdMessageBox.Alert("跟踪条码查找不到相应的处方记录");
                        TracingCode = "";
                        return;
                    }

                    // Copied into a new list, so later Clear calls do not touch the list returned
                    // by the request.
                    Prescriptions = new List<object>(list);
                }
                catch (Exception e)
                {
                    Messager?.Warning(e.Message);
                    return;
                }
            }

            FilterFareDatas();
        }
    }
}
