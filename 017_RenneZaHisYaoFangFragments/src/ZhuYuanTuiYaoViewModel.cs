/*
 * Backs the inpatient drug-return screen, with a patient's prescriptions on the left, the chosen
 * prescription's drug lines on the right and the lines picked for return in a list at the bottom.
 * InitData must run first: it creates TuiYaoDatas, loads the lookup dictionaries and sets
 * IsInited, and refresh is ignored until then. A search goes through LoadPrescriptionDatas, which
 * fills the left list and selects its first row. That selection loads the drug lines and works out
 * each line's returnable maximum. Choosing a drug line asks for a count, or takes the full maximum
 * when all rows are chosen, and adds a TuiYaoModel; selecting a bottom row caps its count at that
 * maximum.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Renneza.Service.Client;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Controls.Component;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Helper;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using Renneza.Service.Client.Data;
using RenneZa.ThirdParty.Api.GzHealthCode;
using System.Text;
using RenneZa.His.Models.View;
using RenneZa.Common.Util;
using RenneZa.His.Models.Model;

/// <summary>
/// 住院退药页面
/// </summary>
namespace RenneZa.His.YaoFang.Fragments
{
    public class ZhuYuanTuiYaoViewModel : ListViewModel<ExpandoObject> 
    {
        /// <summary>
        /// 搜索框激活状态
        /// </summary>
        public bool SearchKeyFocus
        {
            get { return this.GetBool(); }
            set { this.SetValue(value); }
        }

      

        internal Fragment Fragment { get; set; }

        /// <summary>
        /// 患者编码(门诊号/住院号)
        /// </summary>
        public string PatientCode
        {
            get { return this.GetString(); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// 患者姓名
        /// </summary>
        public string PatientName
        {
            get { return this.GetString(); }
            set { this.SetValue(value); }
        }
        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime BeginDate
        {
            get { return this.GetDateTime(DateTime.Now); }
            set { this.SetValue(value); }
        }
        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime EndDate
        {
            get { return this.GetDateTime(DateTime.Now); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// 左侧病人处方列表
        /// </summary>
        public List<PrescriptionBase> PatientPrescriptionDatas
        {
            get { return (List<PrescriptionBase>)this.GetValue(); }
            set { this.SetValue(value); }
        }
        /// <summary>
        /// 左侧病人处方列表当前项
        /// </summary>
        public PrescriptionBase PatientPrescriptionRow
        {
            get { return (PrescriptionBase)this.GetValue(); }
            set
            {
                this.SetValue(value);
                // Every assignment, including null, reloads the right-hand list. The call is async
                // void, so the setter returns before the request finishes.
                OnRowSelectLoadCommand(0);
            }

        }
        /// <summary>
        /// 数量框选中数据
        /// </summary>
        public string SboxParamOfControl
        {
            get { return this.GetString(); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// 右侧药品列表
        /// </summary>
        public List<ZyYaoFangPrescriptionDetail> PrescriptionDetailDatas
        {
            get { return (List<ZyYaoFangPrescriptionDetail>)this.GetValue(); }
            set { this.SetValue(value); }
        }
        /// <summary>
        /// 右侧药品列表当前项
        /// </summary>
        public ZyYaoFangPrescriptionDetail PrescriptionDetailRow
        {
            get { return (ZyYaoFangPrescriptionDetail)this.GetValue(); }
            set
            {
                this.SetValue(value);
                // Selecting a drug line starts adding it to the return list, which opens the count
                // input panel for that line.
                OnRowSelectCountCommand();
            }
        }

        public string ZhuYuanShowInfo
        {
            get { return (string)this.GetValue(); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// 选择退药处方药品后，最下面一行列表数据
        /// </summary>
        public ObservableCollection<TuiYaoModel> TuiYaoDatas
        {
            get { return (ObservableCollection<TuiYaoModel>)this.GetValue(); }
            set { this.SetValue(value); }
        }
        /// <summary>
        /// 退药处方药品后，最下面一行列表当前项
        /// </summary>
        public TuiYaoModel TuiYaoRowItem
        {
            get { return (TuiYaoModel)this.GetValue(); }
            set
            {
                this.SetValue(value);
                // The cap is checked only when a row is assigned here, not when its count is
                // edited. Example: MaxBackCoun 5 and DrugBackCount 8 gives a warning and resets
                // the count to 5.
                if (value != null)
                {
                    // A bottom row is matched back to its drug line by both ItemCode and Id,
                    // because the same drug code can appear on more than one line.
                    var dd = PrescriptionDetailDatas.FirstOrDefault(a => a.ItemCode == value.ItemCode&&a.Id==value.Id);
                    if (dd == null) return;
                    if (dd.MaxBackCoun < value.DrugBackCount)
                    {
                        WdWinUtils.Alert(this.Messager, "退药数量不能大于： " + dd.MaxBackCoun + " ！", IconType.Warning);
                        value.DrugBackCount = dd.MaxBackCoun;
                    }
                }
               
            }
        }



        /// <summary>
        /// 处方分组
        /// </summary>
        public string GboxChuFagn
        {
            get { return this.GetString(); }
            set { this.SetString(value); }
        }


        /// <summary>
        /// 药品单位
        /// </summary>
        public Dictionary<object, object> MedicinalUnit
        {
            get { return (Dictionary<object, object>)this.GetValue(); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// 物资方式
        /// </summary>
        public Dictionary<object, object> MaterialModes
        {
            get { return (Dictionary<object, object>)this.GetValue(); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// 药品的剂型
        /// </summary>
        public Dictionary<object, object> ContainerNumberMap
        {
            get { return (Dictionary<object, object>)this.GetValue(); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// 之外收费项目方式：药品剂型的单位转换
        /// </summary>
        public Dictionary<object, object> PackageSettings
        {
            get { return (Dictionary<object, object>)this.GetValue(); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// 当前登录人员角色  true管理员 false 非管理员
        /// </summary>
        public bool IsAdmin
        {
            // An unset value reads as false instead of failing the cast.
            get { return (bool)(this.GetValue() ?? false); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// 是否启用物资追溯
        /// </summary>
        internal bool UseTracingCode
        {
            get { return this.GetBool(); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// 是否启用退药免费明细
        /// </summary>
        public bool BackDrugAndFree { get; set; }

        public bool IsInited { get; set; }


        /// <summary>
        /// 清空列表命令
        /// </summary>
        public ICommand CommandClear
        {
            get { return (ICommand)this.GetValue(); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// 退药确认
        /// </summary>
        public ICommand CommandSubmit
        {
            get { return (ICommand)this.GetValue(); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// 选择全部药品
        /// </summary>
        public ICommand CommandAllRows
        {
            get { return (ICommand)this.GetValue(); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// 退药处方打印
        /// </summary>
        public ICommand CommandPrint
        {
            get { return (ICommand)this.GetValue(); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// 广州医保家庭共济结算二维码
        /// </summary>
        public ICommand CommandGzHealthCodeVerify
        {
            get { return (ICommand)this.GetValue(); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// 退药弹框中 退药数量回车 失去焦点命令
        /// </summary>
        public ICommand CommandLostFocus
        {
            get { return (ICommand)this.GetValue(); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// 加载初始化数据
        /// </summary>
        internal async void InitData()
        {
            try
            {
                // The collection is created here, so later calls to TuiYaoDatas.Clear() depend on
                // InitData having run.
                TuiYaoDatas = new ObservableCollection<TuiYaoModel>();
                // When this flag is set, loading stops here and IsInited stays false, so
                // OnCommandRefresh does nothing afterwards.
                if (RenneZa.His.Common.His.IsHospitalAdmin)
                {
                    IsAdmin = false;
                    WdWinUtils.Alert(this.Messager, "非管理员身份，请联系管理员设置权限", IconType.Warning);
                    return;
                }
                // The cached tables must finish loading before the LoadTableData reads below.
                await HisLocalCacheUtil.WaitCacheLoaded(this.Loading);
                IsAdmin = true;
                var medicinalUnit = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Project_Unit);
                // ToDictionary throws on a duplicate key. The catch below then reports the error,
                // and IsInited stays false.
                MedicinalUnit = medicinalUnit.ToDictionary(k => k.Id.ToString(), v => v.Name);

                var materialMode = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.YaoPin_Info,order:"");
                MaterialModes = materialMode.ToDictionary(k => k.Code, v => v.Mode);

                var containerNumber = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Basic_Jx,order:"");
                ContainerNumberMap = containerNumber.ToDictionary(k => k.Code, v => v.Name);

                // This and the two parameter flags below are read once and kept for the life of
                // the view model.
                PackageSettings = HisLocalCacheUtil.PackageSettingMap();
                UseTracingCode = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100322);
                BackDrugAndFree = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100093);

                IsInited = true;
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(this.Messager, "药房药库基础数据加载失败；" + ex.Message, IconType.Error);
            }
        }

        /// <summary>
        /// 刷新 查询
        /// </summary>
        /// <param name="parameter">0：刷新; 1:未清空列表查询;</param>
        public override void OnCommandRefresh(object parameter)
        {
            if (!IsInited)
                return; 
            // The parameter is used as the page index, and any value that is not an int gives page
            // 0. The return list is always cleared by LoadPrescriptionDatas.
            PageIndex = parameter as int? ?? 0;
            LoadPrescriptionDatas();
        }

        /// <summary>
        /// 左侧处方列表-当前处方列表选中后命令
        /// </summary>
        /// <param name="parameter">所有</param>
        public async void OnRowSelectLoadCommand(object parameter)
        {
            try
            {
                // Both right-hand and bottom lists are emptied before loading, so a null row
                // leaves the screen empty instead of showing the last prescription's lines.
                PrescriptionDetailDatas = null;
                TuiYaoDatas.Clear();
                var rowItem = PatientPrescriptionRow;
                if (rowItem == null)
                    return;

                GboxChuFagn = "处方分组--" + rowItem.Name + "的处方信息";
                this.Loading?.Show("数据处理中...");

                // backDrug=true asks the service for detail lines of this prescription number for
                // the return workflow.
                List<ZyYaoFangPrescriptionDetail> detailDatas = await ServiceRequestV2.Get("/his.inpatient.cash/prescription-details")
                    .Arg("prescriptNo", rowItem.PrescriptNo)
                    .Arg("backDrug", "true")
                    .RequestList<ZyYaoFangPrescriptionDetail>();

                foreach (var item in detailDatas)
                {
                    // The returnable maximum is the quantity minus what was already refunded and
                    // what is pending refund, each cast to int. Example: 10 - 3 - 2 = 5. A null
                    // refund value makes .Value throw, and the catch reports it.
                    item.MaxBackCoun = (int)item.Quantity - (int)item.AlreadyRefundQuantity.Value - (int)item.RefundQuantity.Value;
                    //医保项目
                    HisUtils.GetYbMatchItemByCode(item.ItemCode, item, Common.His.his.IsShowCountryInfo, Common.His.his.IsShowCountryInfo);
                }
                this.PrescriptionDetailDatas = detailDatas;

                // The header shows the prescription number in the 住院号 slot.
                ZhuYuanShowInfo = string.Format("姓名{0}-住院号{1}-金额{2}", rowItem.Name, rowItem.PrescriptNo, 
                    rowItem.Money);

                WdWinUtils.Alert(this.Messager,"已为您加载出"+ (detailDatas?.Count ?? 0).ToString()+ "条处方药品清单",IconType.Info);

            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(this.Messager, "获取药方清单失败：" + ex.Message, IconType.Error);
            }
            finally
            {
                // Runs on every path, including the early return before Show was called.
                this.Loading?.Hide();
            }
        }

        /// <summary>
        /// 退药 下面列表增加药品项
        /// </summary>
        /// <param name="isAllRows">是否全部</param>
        public void OnRowSelectCountCommand(bool isAllRows = false)
        {
            if (isAllRows)
            {
                // A null detail list is treated as empty, so selecting all rows does nothing
                // before a prescription is loaded.
                foreach (var item in PrescriptionDetailDatas ?? new List<ZyYaoFangPrescriptionDetail>())
                {
                    RowCountCommand(item, true);
                }
            }
            else 
            {
                RowCountCommand(PrescriptionDetailRow);
            }
           
        }

        /// <summary>
        /// 行选退药数量命令 详见描述
        /// </summary>
        /// <param name="detailRow"></param>
        /// <param name="returnAll">是否全部退药</param>
        private void RowCountCommand(ZyYaoFangPrescriptionDetail detailRow, bool returnAll = false)
        {
            if (detailRow == null)
                return;

            // The cap comes from the figure computed when the detail lines were loaded.
            int maxCount = detailRow.MaxBackCoun;
            // A line with nothing left to return is refused with a warning, both one by one and in
            // the select-all loop.
            if (maxCount <= 0)
            {
                this.Messager?.Warning("未领药量为0，不允许退药！");
                return;
            }

            TuiYaoModel tyRow = new TuiYaoModel(detailRow);
            string ypbm = detailRow.ItemCode;//药品编码
            long zdbm = detailRow.Id;//组单编码
            // A line already in the return list, with the same ItemCode and Id, is not added
            // again. Selecting it a second time therefore does nothing.
            TuiYaoModel item = TuiYaoDatas?.FirstOrDefault(a => a.ItemCode == ypbm &a.Id == zdbm);
            if (item != null) return;

            tyRow.ItemCode = (detailRow.ItemCode);
            tyRow.ItemName = (detailRow.ItemName);
            tyRow.Spec = (detailRow.Specs);
            tyRow.Price = (detailRow.Price?.ToString());
            tyRow.DrugStockId = (detailRow.DrugStockId);
            tyRow.Unit = (detailRow.Unit);
            tyRow.Id = (detailRow.Id);
            // The count defaults to the full maximum. Select-all uses it as is, and the input
            // panel starts with it filled in.
            tyRow.DrugBackCount = maxCount;

            if (returnAll)
            {
                TuiYaoDatas.Add(tyRow);
                
                return;
            }
            else
            {
                string title = "退药数输入";
                string tip = "请输入退药数量";
               TextInputPanel panel= new TextInputPanel(title,tip, maxCount + "")
                {
                    ActionSubmited = text =>
                    {
                        int count;
                        if (!int.TryParse(text, out count))
                        {
                            throw new Exception("请输入正确的退药数量！");
                        }
                        if (count > maxCount)
                        {
                            throw new Exception("退药数量不能大于：" + maxCount);
                        }
                        tyRow.DrugBackCount = count;
                        TuiYaoDatas.Add(tyRow);
                    }
                };

                // Fragment must be set before this runs, because the panel is pushed onto its
                // fragment stack.
                Fragment.FragmentStackPush(new FragmentHolder(panel, false), -1);
            }
        }



        /// <summary>
        /// 退药处方打印
        /// </summary>
        /// <param name="obj"></param>
        public async void OnCommandPrint(object obj)
        {
            // Printing needs a selected prescription with at least one loaded drug line.
            if (PatientPrescriptionRow == null || (PrescriptionDetailDatas?.Count ?? 0) == 0)
            {
                this.Messager?.Warning("未选择住院药方/住院药方是空的");
                return;
            }
            try
            {
                this.Loading?.Show();
                StringBuilder sb = new StringBuilder();
                foreach (var item in PrescriptionDetailDatas ?? new List<ZyYaoFangPrescriptionDetail>())
                {
                    // Lines come from the right-hand detail list's BackCount, not from
                    // TuiYaoDatas. Only lines with BackCount above zero are printed, one bullet
                    // per line.
                    if (item.BackCount > 0)
                    {
                        sb.AppendLine(string.Format("● {0}(规格：{1}，单价：{2}元),退药数量：{3}", item.ItemName, item.Specs, item.Price, item.BackCount));
                    }
                }
                var row = PatientPrescriptionRow;
                Dictionary<string, object> printData = new Dictionary<string, object>();
                printData.Add("PatientCode", row.PatientCode?.ToString());
                printData.Add("PatientName", row.Name?.ToString());
                printData.Add("PrescriptionNumber", row.PrescriptNo?.ToString());
                printData.Add("AmountPaid", row.Money);
                // The report template reads these key names, including CrrentDate, as they are
                // written.
                printData.Add("CrrentDate", row.PrescriptDate);
                printData.Add("MedicineInformation", sb.ToString());

                // The report layout is looked up by module and report name, then filled from
                // printData.
                await ReportHelper.PrintAsync(HisModule.HisReport(ModuleId, "InpatientDrugProcessTuiYaoPrint"), printData);

            }
            catch (Exception ex)
            {
                this.Messager.Warning(ex.Message);
            }
            finally
            {
                this.Loading?.Hide();
            }
        }

        /// <summary>
        /// 退药弹框中 退药数量回车 失去焦点命令
        /// </summary>
        internal void BackDrugLostFocus(object obj)
        {
            var rowItem = TuiYaoRowItem;
            if (rowItem == null)
                return;
            var tyDatas = TuiYaoDatas;
            // This moves the selection to the next row and wraps from the last row to the first.
            // Example: with 3 rows, index 2 goes to 0. A row not in the list gives -1, which
            // becomes 0.
            int i = tyDatas.IndexOf(rowItem);
            if (i == tyDatas.Count - 1)
                i = 0;
            else
                i++;
            // Assigning through the property also runs the setter's cap check on the newly
            // selected row.
            TuiYaoRowItem = tyDatas[i];
            TuiYaoRowItem.IsGotFocus = true;
        }

        internal async void GzHealthCodeVerify(object obj)
        {
            try
            {
                var verify = await HealthCodeUtil.HealthCodeVerify("___YAOFANG_RETUR_WO_KEY___");

                // The code ID from verification and the current user name are used to fetch a
                // cached card number.
                string gzCardNo = await HealthCodeUtil.FindGzHealthCodeCaseKey(verify.GzCodeID, Common.His.his.UserName);
                if (!string.IsNullOrEmpty(gzCardNo))
                {
                    //1、广州医保家庭成员共济二维码功能
                    PatientCode = gzCardNo;
                    PatientName = gzCardNo;
                    LoadPrescriptionDatas();

                }
                else
                {
                    this.Messager?.Warning("未获取到任何缓存的医保家庭账户");
                }
            }
            catch (Exception ex)
            {
                this.Messager?.Warning(ex.Message);
            }
        }

        private async void LoadPrescriptionDatas()
        {
            try
            {
                string patientCode = this.PatientCode;
                // An empty patient code stops the search. The finally block still clears the
                // return list and hides the loading indicator.
                if (string.IsNullOrEmpty(patientCode))
                {
                    this.Messager?.Info("请输入住院号！");
                    return;
                }
                this.Loading?.Show();
                var time1 = DateTimeUtil.DateTimeToLongTimeStamp(this.BeginDate);
                // The end date is stretched to the end of its day, so the whole last day is
                // included in the search.
                var time2 = DateTimeUtil.DateTimeToLongTimeStamp(DateTimeUtil.DayToEnd(this.EndDate));

                // When warehouse control is on, type 1 filters by the current user's ID and type 2
                // by the department ID. Otherwise 0 is sent, and the type is sent in every case.
                long controlKuFang = 0;
                var ckType = SysConstant.ControlKuFangType;
                if (SysConstant.IsControlKuFang)
                {
                    if (ckType == 1)
                        controlKuFang = Common.His.his.UserId;
                    else if (ckType == 2)
                        controlKuFang = Common.His.his.DepartmentIdInt;
                }
                var tupleList = await ServiceRequestV2.Get("/his.inpatient/page")
                                    .Arg("patientCode", patientCode)
                                    .Arg("backDrug", "true")
                                    .Arg("prescriptNo", "")
                                    .Arg("printStatus", "true")
                                    .Arg("controlKuFang", ckType)
                                    .Arg("controlKuFangSrc", controlKuFang)
                                    .Arg("startTime", time1)
                                    .Arg("endTime", time2)
                                    .Arg("page", this.PageIndex)
                                    .Arg("size", this.PageSize)
                                    .ListPage<PrescriptionBase>();

                this.PatientPrescriptionDatas = tupleList.DataList;
                int total = tupleList.Total;
                if (total > 0)
                {
                    // Selecting the first row triggers the detail load through the property
                    // setter.
                    PatientPrescriptionRow = tupleList.DataList[0];
                }
                else
                {
                    this.Messager.Success("未查询到该病人的相关药方记录");
                    // A null row clears the right-hand and bottom lists.
                    PatientPrescriptionRow = null;
                }
                this.PageTotal = total;
            }
            catch (Exception ex)
            {
                this.Messager?.Warning(ex.Message);
            }
            finally
            {
                // The return list is cleared whatever the outcome, so picks from an earlier search
                // never carry over.
                TuiYaoDatas.Clear();
                this.Loading?.Hide();
            }

        }
    }
}
