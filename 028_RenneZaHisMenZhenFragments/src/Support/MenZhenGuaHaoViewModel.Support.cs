using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.YiBao.Model;
using Renneza.Service.Client;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// The registration screen's members its pieces use and none of them declares.
    /// </summary>
    public partial class MenZhenGuaHaoViewModel
    {
        /// <summary>API route that finds a patient's medical record number by ID number.</summary>
        public const string YLZH_BY_SFZ_API = "MzRegisterInfo/GetYlzhBySfz";

        /// <summary>The insurance prescription the drug lines are collected into.</summary>
        private YBMenZhenChuFang ybChuFang = new YBMenZhenChuFang { ChuFangItemDetails = new List<YBMenZhenChuFangDetails>() };

        /// <summary>The scanned health-code text (贵州健康码).</summary>
        public string ContentText { get => GetString(); set => SetValue(value); }

        /// <summary>The registration queue shown in the list.</summary>
        public ObservableCollection<object> ItemsSource { get => (ObservableCollection<object>)GetValue(); set => SetValue(value); }

        /// <summary>Parameters the screen was opened with (e.g. "补录费用").</summary>
        public string PageParameters { get => GetString() ?? ""; set => SetValue(value); }

        /// <summary>The screen's dispatcher (the UI thread's).</summary>
        public Dispatcher Dispatcher => System.Windows.Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher;

        /// <summary>The registration button runs the registration.</summary>
        internal void OnCommandRegister(object obj)
        {
            Register();
        }

        /// <summary>A local setting of this module, stored as JSON under "{ModuleId}.{key}".</summary>
        private T Config<T>(string key) where T : new()
        {
            string json = HisConfiguration.GetConfig(ModuleId + "." + key, "");
            return string.IsNullOrWhiteSpace(json) ? new T() : JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>Fills the medical record number from the server by the ID number.</summary>
        private BackgroundEventArgs ValidBySfz(string zjhm)
        {
            var resp = ServiceRequestV2.Get(YLZH_BY_SFZ_API)
                .Arg("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                .Arg("zjhm", zjhm).Request();
            if (!resp.Status) return new BackgroundEventArgs { Result = false, ErrorMessage = resp.ServiceResult };
            Ylzh = resp.ResponseEntity?.Data?.ToString();
            return new BackgroundEventArgs { Result = true };
        }

        /// <summary>
        /// The parameters the settlement pages (ZiFeiFragment, YiBaoJieSuanFragment) read for the
        /// registration fee: the patient, the amount, the settlement record, the fee rows and the
        /// (empty) prescriptions.
        /// </summary>
        private Dictionary<string, object> GetShoufeiParams(bool isYBPatient, decimal amount, MzSettlement settlement, MzRegisterInfo resultRegModel)
        {
            // Each of the page's fee rows (dynamic) becomes a cost row for the settlement screens: its name, money, cost
            // category, finance code, unit and insurance code, with sign 1.
            var prices = new List<MzSettCostViewModel>();
            foreach (dynamic item in RegisterFareDetailList ?? new ObservableCollection<object>())
            {
                prices.Add(new MzSettCostViewModel { ItemName = item.ItemName, Money = (decimal)item.Money, CostCategoryType = item.CostCategoryType,
                    FinanceCode = item.FinanceCode, Unit = item.Unit, YbCode = item.YbCode, Sign = 1 });
            }
            return new Dictionary<string, object>
            {
                [MzRegister.NAME] = resultRegModel.Name,
                [MzRegister.SEX] = resultRegModel.Sex,
                [MzRegister.MZHM] = resultRegModel.MzHm,
                [MzRegister.NO] = resultRegModel.RegisterId,
                ["RegisterKind"] = resultRegModel.RegKind,
                ["FlowNo"] = settlement.FlowNo,
                [FyRow.JE] = amount,
                [MzSettlement.TABLE_NAME] = settlement,
                [MzPrice.TABLE_NAME] = prices,
                [FeeCostViewRow.CONSUMER_ACCOUNT_PAYMENTS_QX] = "",
                ["name"] = resultRegModel.Name,
                ["sex"] = resultRegModel.Sex,
                ["mzhm"] = resultRegModel.MzHm,
                ["menZhenNo"] = settlement.FlowNo,
                ["insuranceTypeNo"] = isYBPatient ? SelBrlxValue : "0",
                ["zhenDuanCode"] = settlement.DiseaseCode,
                ["zhenDuanName"] = settlement.DiseaseName,
                ["zongFeiYong"] = amount,
                ["settMent"] = settlement,
                ["chuFangSetts"] = prices,
                // The insured settlement posts the prescriptions handed over; a registration has none.
                [BillFeeModule.HUANGJIAODAIS_FIELD] = new List<MzPrescription>(),
            };
        }

        /// <summary>
        /// Opens the settlement page for the registration fee once the registration, the patient
        /// type and the flow number are known.
        /// </summary>
        private void ToSettlementView(Dictionary<string, object> param)
        {
            var required = new[] { (MzRegister.NO, "病人信息为空，不允许结算"), ("RegisterKind", "病人类型为空，不允许结算"), ("FlowNo", "未选定流水号，不允许查看明细") };
            foreach (var (key, message) in required)
            {
                if (!param.TryGetValue(key, out var value) || string.IsNullOrWhiteSpace(value?.ToString()))
                {
                    Messager?.Warning(message);
                    return;
                }
            }
            ShowJieSuanFragment(param);
        }

        /// <summary>The insurance patient of a finished settlement, from the keys the insurance settlement hands back.</summary>
        private YBMenZhenPatient GetYBMenZhenPatient(Dictionary<string, object> param)
        {
            return new YBMenZhenPatient
            {
                YiBaoDjId = param[KeyConst.KEY_YIBAO_DJID].ToString(),
                YBPayType = param[KeyConst.KEY_YB_PAYTYPE].ToString(),
                InsureType = param[KeyConst.KEY_INSURE_TYPE].ToString(),
                YBJieSuanId = param[KeyConst.KEY_YIBAO_JSID].ToString(),
                GeRenCode = param[KeyConst.KEY_YB_GRBH].ToString(),
                AreaType = RenneZa.Common.Util.NumberUtil.ToInt(param[KeyConst.KEY_YIBAO_AREATYPE].ToString())
            };
        }
    }
}
