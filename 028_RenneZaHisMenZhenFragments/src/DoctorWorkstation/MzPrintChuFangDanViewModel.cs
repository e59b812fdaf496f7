/*
 * Shows the prescriptions of one outpatient visit, loads the drug lines of the selected one,
 * prints the ticked or all prescriptions, and opens a form to bind an agent. InitData must run
 * first, because it fills the drug cache that Print and HaveDrugJs search. LoadData then fills
 * ChuFangList for a flow number. Selecting an item through SelChuFangItem starts LoadDetail, which
 * fills ChuFangDetailList and IsJmYp. BindAgent reads that selection and detail list and pushes
 * its form onto Fragment, which the host must set beforehand.
 */
namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using RenneZa.Api.V2.His.Api;
    using RenneZa.Common.Command;
    using RenneZa.Common.Fragments;
    using RenneZa.His.Common;
    using RenneZa.His.Common.Fragments;
    using RenneZa.His.Common.HisCache;
    using RenneZa.His.Common.Util;
    using RenneZa.His.Models.Db;
    using RenneZa.His.MenZhen.Util;
    using Renneza.Service.Client;
    using static RenneZa.His.Common.HisModule;

    /// <summary>
    /// 门诊处方打印
    /// </summary>
    public class MzPrintChuFangDanViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Set by LoadData and sent as "flowno" in every print call, while each prescription's own
        /// FlowNo is sent as processInstanceId.
        /// </summary>
        string flowNo;
        /// <summary>
        /// Host fragment that receives the bind-agent form; DrugSendBindAgent pushes onto it
        /// without a null check.
        /// </summary>
        internal Fragment Fragment;
        /// <summary>
        /// Drug cache rows matched by ItemCode; a row with a non-empty ProName or Tradename marks
        /// the drug as flagged in both Print and HaveDrugJs.
        /// </summary>
        List<dynamic> YaoPinDatas;

        /// <summary>
        /// 处方列表
        /// </summary>
        public ObservableCollection<dynamic> ChuFangList { get => (ObservableCollection<dynamic>)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 选中的处方
        /// </summary>
        public dynamic SelChuFangItem { get => GetValue(); set { SetValue(value, nameof(SelChuFangItem)); if (value != null) { this.LoadDetail(value); } } }

        #region 打印相关
        /// <summary>
        /// 打印样式
        /// </summary>
        public Dictionary<object, object> PrintTypeDict { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 打印样式
        /// </summary>
        public string SelPrintTypeValue { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// 打印样式
        /// </summary>
        public int SelPrintTypeIndex { get => GetInt(); set => SetValue(value); }

        /// <summary>
        /// 打印份数
        /// </summary>
        public Dictionary<object, object> PrintNumDict { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 打印份数
        /// </summary>
        public string SelPrintNumValue { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// 打印份数
        /// </summary>
        public int SelPrintNumIndex { get => GetInt(); set => SetValue(value); }

        /// <summary>
        /// 处方药品明细
        /// </summary>
        public List<MzPrescriptionDetail> ChuFangDetailList { get => (List<MzPrescriptionDetail>)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 单位
        /// </summary>
        public Dictionary<object, object> DwDict { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }
        /// <summary>
        /// 处方状态
        /// </summary>
        public Dictionary<object, object> StatusDict { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 是否禁忌药品
        /// </summary>
        public bool IsJmYp { get => GetBool(); set => SetValue(value); }

        /// <summary>
        /// 绑定代办人
        /// </summary>
        public ICommand CommandBindAgent { get => (ICommand)GetValue(); set => SetValue(value); }

        #endregion

        /// <summary>
        /// 初始化
        /// </summary>
        internal void InitData()
        {
            // Key "是" maps to an empty string and "否" maps to "否".
            PrintTypeDict = new Dictionary<object, object>
            {
                { "是",""},
                { "否","否"}
            };

            // Copies 1 to 5; Print passes the selected value to int.Parse to get the number of
            // times to print.
            PrintNumDict = new Dictionary<object, object>
            {
                {"1","1" },
                {"2","2" },
                {"3","3" },
                {"4","4" },
                {"5","5" },
            };

            // A saved configuration value becomes the default copy count, and a blank or missing
            // value leaves SelPrintNumValue as it was.
            var SelPrintNum = HisConfiguration.GetConfig("MzPrintChuFangDan_PrintNum", "");
            if (!string.IsNullOrWhiteSpace(SelPrintNum))
            {
                SelPrintNumValue = SelPrintNum;
            }

            YaoPinDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.YaoPin_Info);

            // Keyed by the code as a string; the result is null when CommDataCache.ProjectUnit is
            // null.
            DwDict = CommDataCache.ProjectUnit?.ToDictionary(a => a.Code.ToString(), a => a.Name);

            this.StatusDict = new Dictionary<object, object>() {
                { "1","待处理"},
                { "2","已打印"},
                { "3","已发药"}
            };

            // The command runs BindAgent, which discards the true/false result of
            // DrugSendBindAgent.
            this.CommandBindAgent = new ActionCommand(BindAgent, 500);
        }

        /// <summary>
        /// 加载处方列表
        /// </summary>
        internal async Task LoadData(string flowNo)
        {
            // A blank flow number returns early, leaving both the list and the stored flowNo
            // unchanged.
            if (string.IsNullOrWhiteSpace(flowNo)) return;

            this.flowNo = flowNo;

            // The system parameter value is sent as the ysUserdefinedBy argument of the list
            // request.
            var data = HisParam(ModuleId, HisSysParam.SYS_PA_100052);

            var datasS = await ServiceRequestV2.Get("MzChufangRESTService.loadDrugsendMzbyflowno")
                .Arg("FlowNO", flowNo)
                .Arg("ysUserdefinedBy", data)
                .Arg("hospitalCode", His.his.HospitalCode)
                .RequestAsync();

            var datas = datasS.List<dynamic>("Datas");

            ChuFangList = new ObservableCollection<dynamic>(datas);

            // Value acts as each row's print checkbox; setting it to false means a fresh list
            // starts with nothing ticked.
            ChuFangList?.ToList().ForEach(c =>
            {
                c.Value = false;
            });
        }

        //打印处方（处方id 打印格式）
        internal async Task Print(bool isPrintAll, bool isPreview)
        {
            // A null or empty list returns without any alert.
            if (this.ChuFangList == null || !this.ChuFangList.Any()) return;

            var sbCfh = new System.Text.StringBuilder();

            // Collects flow numbers as a comma-terminated string; for rows A (unticked) and B
            // (ticked) with isPrintAll false, the result is "B,".
            this.ChuFangList.ToList().ForEach(c =>
            {
                //是否选中打印
                if (isPrintAll)
                {
                    sbCfh.Append($"{c.FlowNo},");
                    return;
                }
                if (c.Value == true)
                {
                    sbCfh.Append($"{c.FlowNo},");
                }
            });


            // Reached only when no row was ticked and isPrintAll is false.
            if (sbCfh.Length <= 0)
            {
                RenneZa.His.Common.WdWinUtils.Alert("请勾选需要打印的处方.", "提示");
                return;
            }

            // RemoveEmptyEntries drops the empty piece after the trailing comma, so "A,B," becomes
            // ["A","B"].
            var cfChecks = sbCfh.ToString().Split(new[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
            var cfCode = string.Empty;
            // Each prescription is fetched and printed in turn, with one await per request, in
            // list order.
            foreach (var item in cfChecks)
            {
                //处方详细
                var prescriptionS = await ServiceRequestV2.Get("MzChufangRESTService.loadDrugsendMzbyflowno")
                    .Arg("FlowNO", item)
                    .Arg("hospitalCode", His.his.HospitalCode)
                    .RequestAsync();

                // Only the first detail row decides the cost category and the drug lookup for the
                // whole prescription.
                var prescriptionDetail = prescriptionS.List<MzPrescriptionDetail>("Datas").FirstOrDefault();
                
                // A prescription that returns no rows is skipped without a message.
                if (prescriptionDetail != null)
                {
                    cfCode = prescriptionDetail.CostCategoryType;
                    // Report parameters; SYS_PA_100070 falls back to "CM" when the parameter is
                    // blank.
                    var yptsms = new Dictionary<string, object>
                    {
                        {"processInstanceId",item },
                        {"flowno",flowNo },
                        {"SYS_PA_100045",HisParam(ModuleId, HisSysParam.SYS_PA_100045) },
                        {"SYS_PA_100070",string.IsNullOrWhiteSpace(
                            HisParam(ModuleId, HisSysParam.SYS_PA_100070)) ?
                            "CM" : HisParam(ModuleId, HisSysParam.SYS_PA_100070) }
                    };

                    // Uses the first detail row's ItemCode; with no cache match, both names become
                    // empty strings.
                    var yp = this.YaoPinDatas.FirstOrDefault(c => prescriptionDetail.ItemCode.Equals(c.ItemCode));
                    var proName = yp?.ProName.ToString() ?? "";
                    var tradename = yp?.Tradename.ToString() ?? "";
                    // The boolean result chooses between two report variants in each of the
                    // branches below.
                    var bSysParam100074 = RenneZa.His.Common.HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100074, "2", "1", false);

                    var reportKey = "";
                    // With both names empty, the KL reports apply; for example, a true flag and
                    // cost category "3" give HisReport(ModuleId, MzChuFangDan_A5_KL). Otherwise,
                    // the CY constants are used directly without HisReport.
                    if ("".Equals(proName) && "".Equals(tradename))
                    {
                        if (bSysParam100074)
                        {
                            reportKey = string.Equals("3", cfCode) ?
                               HisReport(ModuleId, HisReportData.MzChuFangDan_A5_KL) : HisReport(ModuleId, HisReportData.MzChuFangDan_KL);
                        }
                        else
                        {
                            reportKey = string.Equals("3", cfCode) ?
                               HisReport(ModuleId, HisReportData.MzChuFangDan_A5_KL_CM) : HisReport(ModuleId, HisReportData.MzChuFangDan_KL_CM);
                        }
                    }
                    else if (bSysParam100074)
                    {
                        reportKey = HisReportData.MzChuFangDan_CY;
                    }
                    else
                    {
                        reportKey = HisReportData.MzChuFangDan_CY_CM;
                    }

                    // A preview opens once, while printing repeats the call once per copy, so a
                    // value of "3" makes three calls.
                    if (isPreview)
                    {
                        MzReportUtil.MzChuFangPrint(reportKey, yptsms, isPreview);
                    }
                    else
                    {
                        for (int i = 0; i < int.Parse(this.SelPrintNumValue); i++)
                        {
                            MzReportUtil.MzChuFangPrint(reportKey, yptsms, isPreview);
                        }

                    }
                }
            }
        }

        //加载明细数据
        private async void LoadDetail(dynamic value)
        {
            // Runs as async void, so the setter does not wait for it, and any error goes to
            // Messager rather than to the caller.
            try
            {
                // Cleared first so the flag from the previous selection does not remain while the
                // request is running.
                IsJmYp = false;
                var flowNo = value.FlowNo;

                //处方明细
                var j = await ServiceRequestV2.Get("MzChufangRESTService.loadDrugsendMzbyflowno")
                        .Arg("FlowNO", flowNo)
                        .Arg("hospitalCode", His.his.HospitalCode)
                        .RequestAsync();

                var data = j.List<MzPrescriptionDetail>();

                // The flag is computed before the list is assigned, so it is already set when
                // ChuFangDetailList changes.
                IsJmYp = HaveDrugJs(data);

                ChuFangDetailList = data;
            }
            catch (System.Exception e)
            {
                Messager?.Error(e.Message);
            }
        }

        /// <summary>
        /// 绑定代办人
        /// </summary>
        /// <param name="obj"></param>
        internal async void BindAgent(object obj)
        {
            // The true/false result is discarded; callers cannot tell whether a form was shown.
            await this.DrugSendBindAgent();
        }

        /// <summary>
        /// 绑定代办人
        /// </summary>
        async Task<bool> DrugSendBindAgent()
        {
            // Returns false when nothing is selected.
            var cfValue = this.SelChuFangItem;
            if (cfValue == null)
            {
                return false;
            }
            //处方明细
            var prescriptionDetails = this.ChuFangDetailList;
            // An agent is bound only when the loaded details contain a flagged drug. Otherwise the
            // method returns false without opening the form. A null ChuFangDetailList counts as
            // having no flagged drug.
            string cfCode = prescriptionDetails != null && HaveDrugJs(prescriptionDetails) ? cfValue.FlowNo : "";

            if (string.IsNullOrEmpty(cfCode))
            {
                return false;
            }

            // The record Id and the flow number together select the patient information used to
            // fill the form.
            string id = cfValue.Id;

            //处方详细
            dynamic patient = await ServiceRequestV2.Get("MzChufangRESTService.loadDrugsendMzInfo")
               .Arg("id", id)
               .Arg("cfCode", cfCode)
               .RequestOne();

            //处方就诊信息
            var data = new BindAgentFragment(patient.BqCode, patient.PatientId, patient.CardNo, patient.Name, patient.Sex, patient.PhoneNumber);
            // On submit, the agent's name, phone and ID number are saved with type 1 under the
            // prescription's flow number.
            data.ActionSubmited = async (name, phone, idNo) => await YfBindAgentApi.Save(1, cfCode, name, phone, idNo);
            // The method returns true as soon as the form is shown, not after the agent has been
            // saved.
            this.Fragment.FragmentStackPush(new FragmentHolder(data));
            return true;
        }

        ///处方是否存在禁忌药品
        internal bool HaveDrugJs(List<MzPrescriptionDetail> datas)
        {
            // The list must not be null, because foreach on a null list throws; an empty list
            // returns false.
            var bav = false;
            foreach (var prescriptionDetail in datas)
            {
                var itemCode = prescriptionDetail.ItemCode;
                // Detail lines whose ItemCode has no cache row are ignored.
                var yp = YaoPinDatas.FirstOrDefault(c => itemCode.Equals(c.ItemCode));

                if (yp != null)
                {
                    // One non-empty name is enough, so ProName "" with Tradename "X" counts as
                    // flagged and ends the loop.
                    if (!("".Equals(yp.ProName.ToString()) && "".Equals(yp.Tradename.ToString())))
                    {
                        bav = true;
                        break;
                    }
                }
            }

            return bav;
        }
    }

}
