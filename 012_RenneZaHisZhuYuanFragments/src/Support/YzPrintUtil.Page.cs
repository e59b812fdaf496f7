using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.View;
using RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice;
using RenneZa.His.ZhuYuan.Model;

namespace RenneZa.His.ZhuYuan.Common.Utils
{
    /// <summary>
    /// The members of the order-sheet print helper that the order-print page (YiZhuPrintFragmentVM) calls.
    /// YzPrintUtil.cs holds them on a data layer the program lacks (raw SQL through WebDao, ApiClientV2), so
    /// they are written here on the program's own calls: the patient and orders load as LoadPrintDefaultData
    /// (YzPrintUtil.PrintYzdCode) loads them, and the sheets print through ReportHelper as YzPrint (YzPrintUtil.YzPrint) does.
    /// </summary>
    internal partial class YzPrintUtil
    {
        public ZhuYuanRegisterInfo PatientInfo { get; private set; }
        public List<PatientYiZhuRec> YiZhuDatas { get; set; }
        public PatientYiZhuRec YiZhuRowData { get; set; }
        public int YiZhuIndex { get; set; }
        public bool IsA4 { get; set; } = true;
        private string babyNumber = "0";

        /// <summary>
        /// Loads the patient of the registration and that patient's orders for the given baby number
        /// ("0": the mother), the first order selected; no patient found is an error.
        /// </summary>
        public async Task YzPrintInitDatas(string registerId, string babyNum)
        {
            babyNumber = babyNum;
            var now = DateTime.Now;
            var reuslt = await ZhuYuanUtils.LoadPatientDatas(100, 2, DateTimeUtil.DayStartDateTime(now), DateTimeUtil.DayEndDateTime(now),
                "66", 0, "", 1, 0, new PatientModel { ZhuYuanCode = registerId });
            PatientInfo = reuslt?.DataList?.FirstOrDefault() ?? throw new Exception("未获取到病人信息!");
            var info = await ZhuYuanUtils.LoadPatientYiZhuRecs(null, registerId, 1, true);
            YiZhuDatas = info?.FindAll(yz => babyNum.Equals(yz.BabyNum + "")) ?? new List<PatientYiZhuRec>();
            // As LoadPrintDefaultData does, the first order is the selected row.
            if (YiZhuDatas.Count > 0)
            {
                YiZhuIndex = 0;
                YiZhuRowData = YiZhuDatas[0];
            }
        }

        /// <summary>
        /// Fills printHelper with the patient's order sheet: 2 the temporary orders, any other type the
        /// long-term ones; 3 and 8 (continued, up to the stopped orders) start from the selected order.
        /// The report is the module's long/temporary, A4 or small one.
        /// </summary>
        public async void PrintYiZhu(int printType, List<ZhuYuanRegisterInfo> patiendInfos, ReportHelper printHelper, long deptId = 0, string deptName = "", Dictionary<string, object> pramas = null)
        {
            bool isLong = printType != 2;
            var pa = new Dictionary<string, object>
            {
                {"PatientName", PatientInfo.Name },
                {"PatientSex", PatientInfo.SexName },
                {"BedNo", PatientInfo.BedNo },
                {"PatientNumber", PatientInfo.RegisterId },
                {"ZyCode", PatientInfo.ZyCode },
                {"BabyNumber", babyNumber },
                {"DEPT_NAME", deptId == 0 ? RenneZa.His.Common.His.his.DepartmentName : deptName },
                {"DEPT_DODE", deptId == 0 ? RenneZa.His.Common.His.his.DepartmentIdInt : deptId },
                {"YzPrintType", isLong ? SysConstant.LongPrintType : SysConstant.LsPrintType },
                {"EnterDiagName", PatientInfo.EnterDiagName },
                {"yzdh", string.Join(", ", YiZhuDatas.Where(t => t.Status != 3 && t.Status != 4 && t.Status != 7).Select(t => t.YzNo)) },
            };
            if ((printType == 3 || printType == 8) && YiZhuRowData != null)
            {
                pa["YZ_NO"] = YiZhuRowData.YzNo;
            }
            if (pramas != null)
            {
                foreach (var item in pramas)
                {
                    pa[item.Key] = item.Value;
                }
            }
            string key = isLong ? (IsA4 ? "LONG_A4_REPORT_ID" : "LONG_REPORT_ID") : (IsA4 ? "TEMP_A4_REPORT_ID" : "TEMP_REPORT_ID");
            await ReportHelper.PrintAsync(printHelper, HisModule.HisReport(YiZhuPrintFragment.MODULE_ID, key), pa, true);
        }
    }
}
