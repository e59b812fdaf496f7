using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Constant;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.ZhuYuan.Fragments.Cost;
using RenneZa.Service.Client;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Util;
using RenneZa.His.Models.Model;
using RenneZa.Controls.ViewModel;
using RenneZa.ThirdParty.Interface;
using System.Windows.Controls;
using RenneZa.ThirdParty.Interface.YST;

namespace RenneZa.His.ZhuYuan.Fragments
{
    /// <summary>
    /// 住院患者费用管理模块ViewModel
    /// </summary>
    public partial class ZhuYuanCostMgrFragmentVM : ModalViewModel
    {
        /// <summary>
        /// Set from SelectedCostColor only after a non-null list load, so it describes the colour
        /// of the rows on screen.
        /// </summary>
        public CostColorType CostColor
        {
            get { return GetValue<CostColorType>(); }
            set { SetValue(value); }
        }
        public String CostColorValue
        {
            get { return GetValue<String>(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 搜索列表
        /// </summary>
        public List<PatientCostModel> CostList
        {
            get { return GetValue<List<PatientCostModel>>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 选中列表
        /// </summary>
        public PatientCostModel Cost
        {
            get { return GetValue<PatientCostModel>(); }
            set
            {
                SetValue(value);
                // A null selection resets the button label and returns before any insurance
                // lookup, so nothing below runs without a patient.
                if(value == null) { JieSuanName = "结算"; return; }
                // A settled patient (IsSettlement == 1) turns the same button into settlement
                // reversal; OnJieSuanCommand branches on the same flag.
                if (this.Cost.IsSettlement == 1)
                    JieSuanName = "解除结算";
                else
                    JieSuanName = "结算";
                // MedicalTypeCode is checked for null before the int cast. Insurance details are
                // loaded only for insurance patients. The load is not awaited, so YibaoInfo,
                // Rislist and the settle and invoice records fill in after the setter returns.
                if (this.Cost.MedicalTypeCode != null)
                {
                    if (YBCommUtil.IsYbPatient((int)this.Cost.MedicalTypeCode))
                    {
                        IsInitYBPatient(this.Cost);
                    }
                }
            }
        }

        public ZhuYuanCostMgrFragment Fragment { get; internal set; }

        public Dictionary<string, string> KeShiMap
        {
            get { return GetValue<Dictionary<string, string>>(); }
            set { SetValue(value); }
        }
        public CostDomain Domain
        {
            get { return GetValue<CostDomain>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 病人费用选中菜单
        /// </summary>
        public List<WDMenuItemViewModel> PatientCostMenu
        {
            get { return GetValue<List<WDMenuItemViewModel>>(); }
            set { SetValue(value); }
        }

        public string JieSuanName
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public ICommand PrintDayCostCommand
        {
            get { return GetValue<ICommand>(); }
            set { SetValue(value); }
        }

        public ICommand SelectAllCommand
        {
            get { return GetValue<ICommand>(); }
            set { SetValue(value); }
        }
        public ICommand CleanCommand
        {
            get { return GetValue<ICommand>(); }
            set { SetValue(value); }
        }
        public ICommand TestCommand
        {
            get { return GetValue<ICommand>(); }
            set { SetValue(value); }
        }
        public ICommand UndoPayCommand
        {
            get { return GetValue<ICommand>(); }
            set { SetValue(value); }
        }
        
        public ICommand CopyPatientCommand
        {
            get { return GetValue<ICommand>(); }
            set { SetValue(value); }
        }
        public ICommand JWReportCommand
        {
            get { return GetValue<ICommand>(); }
            set { SetValue(value); }
        }
        public String DateTitle
        {
            get { return GetValue<String>(); }
            set 
            { 
                SetValue(value);
                // The title "选择时间" disables the date inputs, and any other title enables them.
                IsDateEnable = !"选择时间".Equals(value);
            }
        }
        public bool IsDateEnable
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }
        public bool IsShowYiShiTong
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }
        public ICommand RuYuanPingZhengCommand
        {
            get { return GetValue<ICommand>(); }
            set { SetValue(value); }
        }

        public Dictionary<string, string> PayTypeMap
        {
            get { return GetValue<Dictionary<string, string>>(); }
            set { SetValue(value); }
        }
        public string PayType
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
        public Dictionary<string, string> InsuTypeMap
        {
            get { return GetValue<Dictionary<string, string>>(); }
            set { SetValue(value); }
        }
        public string InsuType
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public ICommand FixSettlementCommand
        {
            get { return GetValue<ICommand>(); }
            set { SetValue(value); }
        }

        public Dictionary<string, string> AreaTypeMap
        {
            get { return GetValue<Dictionary<string, string>>(); }
            set { SetValue(value); }
        }
        public string AreaType
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
#if false // another version of the page's start (Domain.Service.Token, LoginCache, Domain.QueryKeShi/QueryEnumFeeType/InsuTypeMap/AreaTypeMap): the program's is .8's InitData, which fills the same maps from the local cache; the code-behind calls it
        /// <summary>
        /// 初始化数据，这个部分是独立的，模块加载时的数据逻辑全部写在这里
        /// </summary>
        public async void Init()
        {
            DateTitle = $"当日费用";
            // The service token must be set before the first query.
            this.Domain = new CostDomain();
            this.Domain.Service.Token = LoginCache.Token;
            await Domain.QueryKeShi();
            if (KeShiMap == null) KeShiMap = new Dictionary<string, string>();
            // The department map is merged into the existing dictionary. The other maps below are
            // replaced by the Domain's own dictionaries.
            KeShiMap.UpateMap(Domain.KeShiMap);

            await Domain.QueryEnumFeeType();
            if (PayTypeMap == null) PayTypeMap = new Dictionary<string, string>();
            PayTypeMap = Domain.PayTypeMap;

            if (InsuTypeMap == null) InsuTypeMap = new Dictionary<string, string>();
            InsuTypeMap = Domain.InsuTypeMap;

            if (AreaTypeMap == null) AreaTypeMap = new Dictionary<string, string>();
            AreaTypeMap = Domain.AreaTypeMap;

            // Runs after all maps are loaded so list rows can resolve names. LoadData is async
            // void and is not awaited.
            LoadData();
        }
#endif

#if false // repeat: the list load of another version (Domain.QueryInHospitalCostByDeptCode, LoginCache, SelectedCostColor); the copy built is .10's, on the page's patient filters
        private async void LoadData(String patientCode = "")
        {
            try
            {
                PatientCostModel[] list;
                // In this mode one extra argument, 1, is passed to the same query.
                if (IsShowYiShiTong)
                {
                    list = await Domain.QueryInHospitalCostByDeptCode(
                        SelectedPatCode, SelectedPatCodeEnd, SelectedCostColor, LoginCache.DeptCode, 1);
                }
                else
                {
                    list = await Domain.QueryInHospitalCostByDeptCode(
                        SelectedPatCode, SelectedPatCodeEnd, SelectedCostColor, LoginCache.DeptCode); ;
                }
                // A null result leaves the previous list, selection, totals and colour on screen.
                if (list != null)
                {
                    this.CostList = list.ToList();
                    // Reselects the given patient after a refresh. If the patient is no longer
                    // listed, Find returns null and the selection is cleared.
                    if (!string.IsNullOrEmpty(patientCode))
                    {
                        this.Cost = CostList.Find(item =>
                        {
                            return item.RegisterId.Equals(patientCode);
                        });
                    }
                    else
                    {
                        // Without a patient code, the first row is selected, or nothing when the
                        // list is empty.
                        if (CostList!=null && CostList.Count>0)
                            Cost = CostList[0];
                        else Cost = null;
                    }
                    // Totals cover the whole list. An empty list gives a sum of 0 and a count of
                    // 0.
                    TotalCostSum.Format(CostList.Sum(item => item.TotCost));
                    TotalCountSum.Format(CostList.Count);
                    CostColor = SelectedCostColor;
                    // A colour outside these four leaves CostColorValue at its previous text.
                    switch (SelectedCostColor)
                    {
                        case CostColorType.GREEN:
                            CostColorValue = "绿色";
                            break;
                        case CostColorType.RED:
                            CostColorValue = "红色";
                            break;
                        case CostColorType.YELLOW:
                            CostColorValue = "黄色";
                            break;
                        case CostColorType.BLUE:
                            CostColorValue = "蓝色";
                            break;
                    }
                }
                return;
            }catch(Exception e)
            {
                // Errors end here as an alert. Being async void, nothing reaches the caller.
                WdWinUtils.Alert($"费用列表查询异常：{e.Message}");
            }
        }
#endif

#if false // another version of the selected patient's insurance load (Domain.QueryYbRegInfo, ZyPatYbReg, ZyPatSettleInfo, CommHosConf, the host App's Logger): the program's is .10's IsInitYBPatient
        private async void LoadPatientYiBaoInfo(PatientCostModel cost)
        {
            try
            {
                //医保信息
                List<object> objs = await Domain.QueryYbRegInfo(cost.RegisterId);
                if (objs == null || objs.Count == 0)
                {
                }
                else
                {
                    // Matching uses the exact runtime type, so subclasses are not picked up. A
                    // type missing from the reply leaves the field null.
                    cost.YibaoInfo = objs.Find(t => t.GetType() == typeof(ZyPatYbReg)) as ZyPatYbReg;
                    cost.Rislist = objs.Where(t => t.GetType() == CommHosConf.YiBao.DataType.YD_Ris).ToList();
                    cost.ZyPatSettleInfo = objs.Find(t => t.GetType()== typeof(ZyPatSettleInfo)) as ZyPatSettleInfo;
                    cost.ZyPatInvoiceinfo = objs.Find(t => t.GetType()==typeof(ZyPatInvoiceinfo)) as ZyPatInvoiceinfo;
                }
            }
            catch (Exception ex)
            {
                ((App)Application.Current).Logger.Error("ZhuYuanCostMgrFragmentVM LoadPatientYiBaoInfo a1 --> ", ex);
            }
        }
#endif

        #region Action

        private void OnSearchCommand(object obj)
        {
            LoadData("");
        }

        /// <summary>
        /// 预缴金
        /// </summary>
        private void OnYuJiaoJinCommand(Object obj)
        {
            if(Cost == null) { ShowErrorMsg("请选择病人！"); return; }
            if (!String.IsNullOrEmpty(Cost.EnterDeptId) && Domain.KeShiMap.ContainsKey(Cost.EnterDeptId))
            {
                // The department name is filled in before the deposit screen opens so that screen
                // can show it.
                Cost.EnterDeptName = Domain.KeShiMap[Cost.EnterDeptId]?.ToString();
            }
            YuJiaoJinMgrFragment fgm = new YuJiaoJinMgrFragment();
            fgm.Model.Title = "住院预交金";
            fgm.Model.ZhuYuanNo = Cost.RegisterId;
            fgm.Model.PatientInfo = Cost;
            fgm.Model.Domain = Domain;
            fgm.Model.Init();
            // On close the list is reloaded and the same patient reselected by RegisterId.
            fgm.ClosedEventAction = (() =>
            {
                LoadData(Cost.RegisterId);
            });
            Fragment.FragmentStackPush(new FragmentHolder(fgm));
        }

        /// <summary>
        /// 费用明细
        /// </summary>
        private void OnCostDetailCommand(Object obj)
        {
            if (Cost == null) { ShowErrorMsg("请选择病人！"); return; }
            PatientCostQueryFgm fgm = new PatientCostQueryFgm();
            fgm.Model.ZhuYuanNo = Cost.RegisterId;
            fgm.Model.IsShowYiBao = true;
            fgm.Model.Init();
            Fragment.FragmentStackPush(new FragmentHolder(fgm, true) { Messager = Fragment.Messager });
        }

        private void OnJieSuanCommand(Object obj)
        {
            if (Cost == null) { ShowErrorMsg("请选择病人！"); return; }
            // Settlement is followed by an upload. Reversal uploads nothing.
            if (Cost.IsSettlement != 1)
            {
                AuditClickExecute(false);
                AreaCommanUtil.UploadZyToService(this.Cost.ZyCode,false);
            }
            else
            {
                RefundSettlement(); 
            }
        }
#if false // another version of the JW report command (a discharge list and prescription bill on App.piciNull, CommNetRule, DrugBillInfo, VMResMasInfo, CommPrint, LoginCache, PatientCostModel.ZyInfo0/ZyInfo1/JzInfo/Rislist/Chargelist): the menu entry opens the report through .12's ShowJWReport on JWSysPlug, which .8 initialises before adding the entry
        //出院办理清单
        private async void OnJWReportCommand(object obj)
        {
            try
            {
                // JzId from ZyInfo0 feeds the last two queries. A failure is logged and shown,
                // and printing stops.
                Cost.ZyInfo0 = await Domain.QueryZyInfo0(Cost.RegisterId);
                Cost.ZyInfo1 = await Domain.QueryZyInfo1(Cost.RegisterId);
                Cost.JzInfo = await Domain.QueryMzJzRec(Cost.ZyInfo0.JzId);
                Cost.DigList = await Domain.QueryMzDiagRecord(Cost.ZyInfo0.JzId);
            }
            catch (Exception ex)
            {
                ((App)Application.Current).Logger.Error("获取数据异常", ex);
                WdWinUtils.Alert($"获取数据异常：{ex.Message}");
                return;
            }


            #region 清除草稿箱内容

            // One print count is taken and used for both the discharge list and the prescription
            // send below.
            int lastPrintNo = await CommNetRule.GetPrintCount();
            var parms = this.getJWParams(Cost.JzInfo, Cost.DigList);
            // getJWParams returns null after its own alert when the fields cannot be built, for
            // example with an empty diagnosis list.
            if (parms == null)
            {
                WdWinUtils.Alert("获取表单信息失败，请联系后台服务人员！");
                return;
            }

            #endregion


            // Both the character '1' and the number 1 count as already printed. The third argument
            // is false for a reprint and true for a first print.
            if (Cost.ZyInfo1.IsPrinted == '1' || Cost.ZyInfo1.IsPrinted == 1)
            {
                RenneZa.His.Common.Printer.PaperPrinter.PrintPaperTemplate("出院办理清单", parms, false, lastPrintNo);
            }
            else
            {
                RenneZa.His.Common.Printer.PaperPrinter.PrintPaperTemplate("出院办理清单", parms, true, lastPrintNo);
                // After a first print the flag is stored and ZyInfo1 reloaded, so the next print
                // is a reprint. If marking fails, only a log entry is written and the next print
                // again counts as first.
                var rst = await Domain.UpdateZyInfo1PrintedSign(Cost.RegisterId);
                if (rst.Success)
                {
                    Cost.ZyInfo1 = await Domain.QueryZyInfo1(Cost.RegisterId);
                }
                else
                {
                    ((App)Application.Current).Logger.Error("标记出院办理清单失败");
                }
            }

            // Stays -1 unless the prescription is actually sent to a printer.
            int printCode = -1;
            #region 清除草稿箱内容
            MzPrescriptionRec rec = new MzPrescriptionRec();
            rec.Applicate = Cost.ZyInfo0.ZyDoctorId.ToString();
            rec.Auditor = LoginCache.UserCode;
            rec.Chemist = LoginCache.UserCode;
            rec.RegisterId = Cost.RegisterId;
            rec.DocName = LoginCache.UserCode;
            rec.RecCode = GetFunction.getFunctionGuid();
            rec.SickBedId = Cost.BedId;
            rec.SickDeptId = Cost.CurrentAreaId;

            DateTimeUtil t = new DateTimeUtil();
            DateTime date = t.GetTimeStamp();
            rec.ZyDate = date.ToString(DbKey.DateFormat);
            rec.Summ = Cost.SelfRealPay;
            rec.SummBx = Cost.ReimburseRmb;
            if (Cost.YibaoInfo != null)
            {
                rec.IdentifyCodeYB = Cost.YibaoInfo.MedicalCode;
            }
            ((App)Application.Current).piciNull = 0;
            DrugBillInfoSa sa = new DrugBillInfoSa();

            // One bill line per insurance record. Any record that is unmatched or is not a drug
            // aborts the whole print, and nothing is saved because SaveBill runs after the loop.
            for (int i = 0; i < Cost.Rislist.Count; i++)
            {
                dynamic subZq = Cost.Rislist[i];
                DrugBillInfo info = new DrugBillInfo();
                #region 调取库存医嘱信息接口

                string url = "";

                url = "/api/v2/yz/doc/order/ord-use-get";

                var parmss = new Dictionary<string, dynamic>()
                {
                    {"itemId",subZq.ItemId },
                    {"useId",subZq.UseId},
                };

                // The stock order details are looked up by the record's itemId and useId.
                var responses = await NetUtil.Get<dynamic>(url, parmss);
                Object responseObj = responses.ToObject();
                DataTable dt = IoUtil.GetJsonDataSet(responseObj.ToString());

                #endregion

                if (dt == null)
                {
                    new RenneZa.His.Common.Cmd.SimpleLogger().Debug($"WdCostFragmentVM\\OnJWReportCommand：医嘱信息传入失败：  url：{url},参数：{parmss},error:dt==null");
                    WdWinUtils.Alert($"{subZq.ItemName}未匹配到药库药品信息，无法打印");
                    return;
                }
                #region 获取药品信息
                // Only the first returned row is read, and only use types DRUG1 and DRUG2 are
                // accepted.
                if (dt.Rows[0]["useType"].ToString().Equals("DRUG1") || dt.Rows[0]["useType"].ToString().Equals("DRUG2"))
                {
                    string ministryCode = dt.Rows[0]["drugCode"].ToString();
                    var productInfo = await GetMedicineInfoByMinistryCode(ministryCode);

                    if (productInfo == null || productInfo.Rows.Count == 0)
                    {
                        new RenneZa.His.Common.Cmd.SimpleLogger().Debug($"WdCostFragmentVM\\OnJWReportCommand：请求国药准字信息失败：  url：{HisUrl.DictPackUrl},参数：{ministryCode},error");
                        WdWinUtils.Alert($"{subZq.ItemName}未匹配到药品信息，无法打印");
                        return;
                    }
                    else if (productInfo.Rows.Count > 0)
                    {
                        // Both batch fields take the same value and are overwritten on each pass,
                        // so the last drug that has product data sets them.
                        rec.Pici = productInfo.Rows[0]["BatchNumber"].ToString();
                        rec.Pihao = productInfo.Rows[0]["BatchNumber"].ToString();
                    }
                    // A stored record for this admission takes precedence. With no rows, usage and
                    // counts come from the insurance record itself.
                    DataTable dtZy0301 = await CommNetRule.GetZy0301InfoYb(Cost.ZyInfo0.ZyCode);
                    if (dtZy0301.Rows.Count == 0)
                    {
                        info.Useage = subZq.TakeMethodCode;
                        info.Useagename = subZq.TakeMethodName;
                        info.Statapply = Cost.ZyInfo0.ZyDoctorName;
                        info.Queryapply = Cost.ZyInfo0.ZyDoctorId;
                        info.Bar = subZq.ByStagesCounts;
                        info.Bartimes = subZq.ByStagesIndex;
                        info.Changedate = "";
                        info.Drugtype = subZq.UseType;

                    }
                    else
                    {
                        info.Useage = dtZy0301.Rows[0]["DrugUsage"].ToString();
                        info.Useagename = dtZy0301.Rows[0]["DrugUsageName"].ToString();
                        info.Statapply = dtZy0301.Rows[0]["DrugOperatorName"].ToString();
                        info.Queryapply = dtZy0301.Rows[0]["DrugOperator"].ToString();
                        info.Bar = dtZy0301.Rows[0]["UseCounts"].ToString();
                        info.Bartimes = dtZy0301.Rows[0]["UseCountsDay"].ToString();
                        info.Changedate = dtZy0301.Rows[0]["DrugOperatorDate"].ToString();
                        info.Drugtype = dtZy0301.Rows[0]["DrugType"].ToString();
                    }
                    info.Itemid = Cost.ZyInfo0.ZyDoctorId;
                    info.Itemname = dt.Rows[0]["drugName"].ToString();
                    info.Scdimc = productInfo.Rows[0]["Producer"].ToString();
                    info.Specifi = productInfo.Rows[0]["Specifi"].ToString();
                    info.Jl = productInfo.Rows[0]["Jl"].ToString();
                    info.Dosageform = productInfo.Rows[0]["Dosageform"].ToString();
                    info.Unit = productInfo.Rows[0]["UnitType"].ToString();
                    info.Number = subZq.DosageOnce;

                    // The line amount is always 0. Amounts are carried on rec.Summ and rec.SummBx
                    // instead.
                    info.Summ = 0;
                    info.Zxksbm = subZq.DeptCode;
                    info.Zxksmc = "";

                   
                    // The bill's department follows the last drug's executing department. This
                    // value later picks the printer in GetLYSPrintId.
                    if (rec.SickDeptId != subZq.DeptCode)
                    {
                        rec.SickDeptId = subZq.DeptCode;
                    }

                    // This overwrites the Changedate set in either branch above, so every line
                    // carries the print timestamp.
                    info.Changedate = date.ToString(DbKey.DateFormat);
                    info.WardArea = Cost.ZyInfo0.AreaCode;


                }
                #endregion
                else
                {
                    new RenneZa.His.Common.Cmd.SimpleLogger().Debug($"WdCostFragmentVM\\OnJWReportCommand：请求的医嘱医嘱类型错误：  Code:{Cost.Chargelist[i].ChargeItemCode},Name:Cost.Chargelist[i].ChargeItemName,{Cost.Chargelist[i].CosttypeCode},{Cost.Chargelist[i].CosttypeName},{Cost.Chargelist[i].ChargeTypeName}");
                    WdWinUtils.Alert($"{subZq.ItemName}不是药品，无法打印");
                    return;
                }

                sa.billnosa.Add(info);

            }
            #endregion
            var reserInfo = new VMResMasInfo();

            #region 清除草稿箱内容

            reserInfo.drugbill.Invoice = "3";
            reserInfo.drugbill.Invoicenature = "海寮单处方";
            reserInfo.drugbill.Idphone = "55500100";
            reserInfo.drugbill.Doctor = LoginCache.UserCode;
            reserInfo.drugbill.Sickname = Cost.JzInfo.SickName;
            reserInfo.drugbill.Sickid = Cost.JzInfo.IdentifyCode;
            reserInfo.drugbill.Sex = Cost.JzInfo.Sex;
            reserInfo.drugbill.Sickage = Cost.JzInfo.Age;
            reserInfo.drugbill.Sickaddr = CommMethod.GetDeptCodeName(Cost.JzInfo.LocalName1);
            reserInfo.drugbill.Sickdeptname = Cost.ZyInfo0.EnterDeptName;
            reserInfo.drugbill.Sickdeptid = Cost.ZyInfo0.EnterDeptId;
            reserInfo.drugbill.Sickwardname = Cost.ZyInfo0.AreaName;
            reserInfo.drugbill.Sickbedid = Cost.ZyInfo0.BedNo;
            reserInfo.drugbill.Diagnosis = "";
            // Batch is 1 only when piciNull is 1 at this point, otherwise 0.
            reserInfo.drugbill.Batch = ((App)Application.Current).piciNull == 1 ? 1 : 0;
            reserInfo.drugbill.Buscarcoin = Cost.ZyInfo0.BusCard;
            reserInfo.drugbill.RegCode = Cost.ZyInfo0.RegisterId;

            // Self-pay amounts come from the first insurance record only. MedicalTypeCode 1 uses
            // SelfFees and other types use ZfjeBx, and both fields get the same value.
            if (Cost.YibaoInfo != null && Cost.Rislist.Count > 0)
            {
                reserInfo.drugbill.Zfjebx = Cost.ZyInfo0.MedicalTypeCode != 1 ? Cost.Rislist[0].ZfjeBx.ToString() : Cost.Rislist[0].SelfFees.ToString();
                reserInfo.drugbill.Zfrmbx = Cost.ZyInfo0.MedicalTypeCode != 1 ? Cost.Rislist[0].ZfjeBx.ToString() : Cost.Rislist[0].SelfFees.ToString();
                reserInfo.drugbill.Zigransid = CommMethod.GetDdysDeptCodeDetail(Cost.ZyInfo0.MedicalTypeCode.ToString());
            }

            reserInfo.drugbill.Usage = "";
            reserInfo.drugbill.Cardno = CommMethod.GetDdysDeptCodeDetail("0");
            reserInfo.drugbill.Recipeno = CommMethod.GetDdysDeptCodeDetail("1");
            reserInfo.drugbill.Detailsa = sa;
            reserInfo.drugbill.RecCode = rec.RecCode;
            reserInfo.drugbill.ReMark = "示例院区打印海寮单处方";

            #endregion       


            // SaveBill is synchronous. Printing needs both Success and the exact message "成功"; any
            // other message is shown and printing stops.
            VMResMasInfo data = SaveBill(reserInfo, rec);

            if (!data.Success)
            {
                ((App)Application.Current).Logger.Error("获取数据异常");
                WdWinUtils.Alert($"{data.Message}");
                return;
            }
            else if (data.Message != "成功")
            {
                WdWinUtils.Alert($"{data.Message}");
                return;
            }
            else
            {
                BingLi binglihc = CreateHCBinglihc(data.DataValue.BllNo, Cost.JzInfo, data.DataValue.BllType.ToString(), rec.RecCode, Cost.ZyInfo0.EnterDeptId);
                int fId = await CommNetRule.GetLYSPrintId(rec.SickDeptId);
                // Only a positive printer id allows sending.
                if (fId > 0)
                {
                    dynamic printCodes = CommPrint.YsSend(data.DataValue.BllNo, rec.RecCode, binglihc, int.Parse(data.DataValue.BllType.ToString()), CommHosConf.Ghdj_HjyzCode == DbNullUtil.GetStringValue(data.DataValue.Chargetype), false, lastPrintNo);
                    // The send result may come back as a boxed int or another value. It is parsed
                    // through its text, and an unparsable result leaves printCode at 0. A positive
                    // code is shown but does not stop the flow.
                    int.TryParse((printCodes is Int32) ? "" + printCodes : printCodes.ToString(), out printCode);
                    if (printCode > 0)
                        WdWinUtils.Alert($"打印未知异常，已忽略。" + printCode);
                }
                else
                {
                    WdWinUtils.Alert($"没有发现最近可用打印机！");
                }
            }

        }
        /// <summary>
        /// Only the first diagnosis is used. Any exception, including a null visit or an empty
        /// diagnosis list, is shown as an alert, and null is returned.
        /// </summary>
        private Dictionary<string, object> getJWParams(MzJzRec jzInfo, List<MzDiagRecord> digList)
        {
            Dictionary<string, object> parms = null;
            try
            {
                parms = new Dictionary<string, object>
                {
                    {"DOCTOR_ID", jzInfo.JzDoctorId},
                    {"DOCTOR_NAME", HisUtils.FindDoctorNameById(jzInfo.JzDoctorId.ToString())},
                    {"IDENTIFY_CODE", jzInfo.IdentifyCode},
                    {"SICK_NAME", jzInfo.SickName},
                    {"ICD_COUNTRY", digList[0].IcdCountry},
                    {"ICD_NAME_COUNTRY", digList[0].IcdNameCountry}
                };
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message, "异常信息");
            }
            return parms;
        }
#endif
        /// <summary>
        /// 预结算
        /// </summary>
        private void OnYuJieSuanCommand(Object obj)
        {
            if (Cost == null) { ShowErrorMsg("请选择病人！"); return; }
            // Pre-settlement is refused for settled patients. JieSuan(true) runs the same path as
            // a trial.
            if (Cost.IsSettlement == 1) { ShowErrorMsg("病人已结算，无法预结算！"); return; }
            AuditClickExecute(true);

        }
        /// <summary>
        /// 查询结算记录
        /// </summary>
        private void OnJieSuanQueryCommand(Object obj)
        {
            // The settlement query needs no selected patient.
            JieSuanQueryFgm fgm = new JieSuanQueryFgm();
            fgm.Model.Init();
            Fragment.FragmentStackPush(new FragmentHolder(fgm, true) { Messager = Fragment.Messager });
        }
        #endregion
    }
}
