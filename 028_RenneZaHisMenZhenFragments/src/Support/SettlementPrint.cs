using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.His.Models.Model;
using RenneZa.His.MenZhen.Util;
using RenneZa.His.YiBao.Model;
using Renneza.Service.Client;

namespace RenneZa.His.MenZhen
{
    /// <summary>A charged visit as it is reprinted: patient, fee rows and invoice.</summary>
    public class SettlementData
    {
        public dynamic PatientInfo { get; set; }
        public ObservableCollection<MzSettCostViewModel> FareList { get; set; }
        public SettlementInvoice FPInfo { get; set; }
        public dynamic GhType { get; set; }
        public dynamic SettleTime { get; set; }
    }

    /// <summary>The invoice a settlement was charged on.</summary>
    public class SettlementInvoice
    {
        public string Id { get; set; }
        /// <summary>发票号</summary>
        public string InvoiceNo { get; set; }
        /// <summary>发票代码</summary>
        public string InvoiceCode { get; set; }
        /// <summary>凭证号</summary>
        public string VoucherNo { get; set; }
    }

    /// <summary>The charged settlements' invoices and insurance patients, read from the API server.</summary>
    public class SettlementService
    {
        public const string INVOICE_API = "mz.sett.invoice";
        public const string YB_PATIENT_API = "mz.sett.ybpatient";

        public static SettlementService New()
        {
            return new SettlementService();
        }

        public async Task<SettlementInvoice> GetInvoiceInfoByBillId(string billId)
        {
            var resp = await ServiceRequestV2.Get(INVOICE_API).Arg("billId", billId)
                .Arg("HospitalCode", RenneZa.His.Common.His.his.HospitalCode).RequestAsync();
            return resp.One<SettlementInvoice>();
        }

        public async Task<YBMenZhenPatient> GetPatientInfoById(string invoiceId)
        {
            var resp = await ServiceRequestV2.Get(YB_PATIENT_API).Arg("invoiceId", invoiceId)
                .Arg("HospitalCode", RenneZa.His.Common.His.his.HospitalCode).RequestAsync();
            return resp.One<YBMenZhenPatient>();
        }
    }

    /// <summary>The fee rows of a charged settlement.</summary>
    public class MzSettDataSource
    {
        public async Task<ObservableCollection<MzSettCostViewModel>> GetFareInfo(string settlementId)
        {
            var list = await ServiceRequestV2.Get("mz.sett.detail.list").Arg("mainId", settlementId)
                .Arg("HospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                .RequestList<MzSettCostViewModel>("select");
            return new ObservableCollection<MzSettCostViewModel>(list ?? new List<MzSettCostViewModel>());
        }
    }

    /// <summary>Print choices of a hospital's charging desk.</summary>
    public class PrintCommandsVM
    {
        public PrintCommandsVM(string companyId)
        {
            CompanyId = companyId;
        }

        public string CompanyId { get; }

        /// <summary>Show the preview instead of printing at once.</summary>
        public bool IsPreview { get; set; }
    }

    /// <summary>Prints a charged settlement's invoice (MzReportUtil.MzFyFaPiaoPrint).</summary>
    public class PrintFlow
    {
        public PrintFlow(SettlementData data, PrintCommandsVM commands)
        {
            Data = data;
            Commands = commands;
        }

        public SettlementData Data { get; }

        public PrintCommandsVM Commands { get; }

        /// <summary>Whether the visit was settled through the insurer.</summary>
        protected virtual bool IsInsured => false;

        protected virtual string YbCode => "";

        public Dictionary<string, object> BuildParams()
        {
            var fares = Data.FareList?.ToList() ?? new List<MzSettCostViewModel>();
            decimal total = fares.Sum(f => f.Num * (f.Price ?? 0));
            dynamic p = Data.PatientInfo;
            return new Dictionary<string, object>
            {
                ["sfxmmc"] = string.Join(",", fares.Select(f => f.ItemName).Distinct()),
                ["patientId"] = p?.PatientId,
                ["sex"] = p?.Sex?.ToString() ?? "",
                ["ages"] = p?.Age,
                ["prescriptCount"] = fares.Sum(f => f.Num),
                ["totalFee"] = total,
                ["accountedFee"] = 0m,
                ["cashTotalFee"] = IsInsured ? 0m : total,
                ["cardTotalFee"] = 0m,
                ["medicalInsuranceTotalFee"] = IsInsured ? total : 0m,
                ["ypMedicalInsuranceTotalFee"] = IsInsured ? total : 0m,
                ["ybCode"] = YbCode,
                ["patientKindCode"] = p?.MedicalTypeCode?.ToString() ?? "0",
                ["gname"] = Data.GhType?.ToString(),
                ["disName"] = p?.DeptName,
                ["bookno"] = Data.FPInfo?.InvoiceNo ?? "",
                ["bookcode"] = Data.FPInfo?.InvoiceCode ?? "",
                ["total"] = total,
                ["chk"] = Data.FPInfo?.VoucherNo,
                ["selectParam"] = Data.FPInfo?.Id ?? "0",
                ["isYbType"] = IsInsured ? "1" : "0",
            };
        }
    }

    /// <summary>The invoice print of an insured visit, with the insurer's share.</summary>
    public class MedicarePrintFlow : PrintFlow
    {
        public MedicarePrintFlow(SettlementData data, YBMenZhenPatient patient, PrintCommandsVM commands) : base(data, commands)
        {
            Patient = patient;
        }

        public YBMenZhenPatient Patient { get; }

        protected override bool IsInsured => true;

        protected override string YbCode => Patient?.GeRenCode ?? "";
    }

    /// <summary>Prints the charging desk's invoices.</summary>
    public static class YbWdWinUtils
    {
        public static void PrintYbBill(MedicarePrintFlow flow, Action<object> onPrinted)
        {
            PrintMzBill(flow, onPrinted);
        }

        public static void PrintMzBill(PrintFlow flow, Action<object> onPrinted)
        {
            MzReportUtil.MzFyFaPiaoPrint(flow.BuildParams(), flow.Commands?.IsPreview ?? false);
            onPrinted?.Invoke(flow);
        }
    }
}
