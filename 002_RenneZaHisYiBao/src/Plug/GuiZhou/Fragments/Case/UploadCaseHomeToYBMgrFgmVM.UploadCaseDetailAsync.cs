/*
 * Builds the upload payload for one patient's case record. It fetches the case info by the
 * patient's Zyh, the outpatient cost rows and two cost lists, and gathers them into a
 * YBUploadCostDetail. It then fills and reformats the case fields from the fetched values and the
 * global His context. It checks four required fields, throwing an Exception before the last two
 * fetches if any is empty. The diagnosis, surgery and ZhongZhengJianHu lists are returned empty.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.Common.Util;
using RenneZa.His.YiBao.Model;
using RenneZa.Api.V2.His.Api;
using HisContext = RenneZa.His.Common.His;

namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case
{
    /// <summary>
    /// 病案上传到医保管理
    /// </summary>
    public partial class UploadCaseHomeToYBMgrFgmVM : ListViewModel<object>
    {
        /// <summary>
        /// 上传病案
        /// </summary>
        /// <param name="patient"></param>
        /// <returns></returns>
        public async Task<YBUploadCostDetail> UploadCaseDetailAsync(dynamic patient)
        {
            //先获取住院登记信息
            var caseInfo = await ZyRegisterInfoApi.GetCaseInfoAsync(((HisContext)HisContext.his).HospitalCode, patient.Zyh, true);

            // Holds a single entry: the case's Ryzd value under a fixed lookup key.
            var ybProperties = new Dictionary<string, string>();
            ybProperties[StringTable.StringLookup.Lookup(191254)] = caseInfo.Ryzd;

            //加载医保费用明细
            List<YbMzJsxx02> ybCost = await YbMzJsxx02Api.GetMzYbCostInfo(((HisContext)HisContext.his).HospitalCode, patient.Zyh, patient.Mzlsh);

            var ybCostProperties = new Dictionary<string, string>();

            // A null result leaves ybCostProperties empty, while MzYBJieSuanProperties below still
            // receives the null.
            ybCost?.ForEach(x =>
            {
                // Keyed by Jslsh, so two rows with the same Jslsh make Dictionary.Add throw
                // ArgumentException.
                ybCostProperties.Add(x.Jslsh, x.Xmdm);
            });

            // This list is looked up by the case's Ryzdbm code, not by the patient's Zyh.
            var ybCostList = await ZyRegisterInfoApi.FindYbCostList(((HisContext)HisContext.his).HospitalCode, caseInfo.Ryzdbm);

            YBUploadCostDetail res = new YBUploadCostDetail();
            res.CaseInfo = caseInfo;
            res.YBProperties = ybProperties;
            res.YBCostProperties = ybCostProperties;
            res.MzYBJieSuanProperties = ybCost;
            res.YbCostList = ybCostList;

            // Diagnosis and source fields are copied from the fetched case and from the logged-in
            // His context.
            caseInfo.Yljgdm = ((HisContext)HisContext.his).YBCenterCode;
            caseInfo.Ryzdmc = caseInfo.Ryzd;
            caseInfo.Ryzddm = caseInfo.Ryzdbm;
            caseInfo.Cyzdmc = caseInfo.Cyzd;
            caseInfo.Xxly = ((HisContext)HisContext.his).PointOrgName;
            caseInfo.Xxlydm = ((HisContext)HisContext.his).PointOrgCode;
            caseInfo.Gzbm = ((HisContext)HisContext.his).YBLevel;
            caseInfo.Cyzddm = caseInfo.Cyzdbm;
            caseInfo.Tjsj = DateTime.Now;
            caseInfo.Jbbm = caseInfo.Zdbm;
            caseInfo.Jbmc = caseInfo.Zdmc;

            // The raw Cyrq and Ryrq strings must be parsed here, because the next lines overwrite
            // them with reformatted text.
            var cyrq = DateTimeUtil.DayDateTime(caseInfo.Cyrq);
            var ryrq = DateTimeUtil.DayDateTime(caseInfo.Ryrq);
            // Zyh2 gets DaySpanUtils.CalAge of the parsed admission and discharge dates.
            caseInfo.Zyh2 = DaySpanUtils.CalAge(ryrq, cyrq);
            caseInfo.Cyrq = cyrq.ToString(StringTable.StringLookup.Lookup(436058));
            caseInfo.Ryrq = ryrq.ToString(StringTable.StringLookup.Lookup(436058));

            var rysj = DateTimeUtil.DayDateTime(caseInfo.Rysj);
            var cysj = DateTimeUtil.DayDateTime(caseInfo.Cysj);
            caseInfo.Rysj2 = rysj.ToString(StringTable.StringLookup.Lookup(216580));
            caseInfo.Cysj2 = cysj.ToString(StringTable.StringLookup.Lookup(216580));

            // The three amounts are rounded to zero decimal places into the *2 fields, leaving the
            // originals unchanged.
            caseInfo.Zfy2 = NumberUtil.Round(caseInfo.Zfy, 0);
            caseInfo.Grzf2 = NumberUtil.Round(caseInfo.Grzf, 0);
            caseInfo.Zfje2 = NumberUtil.Round(caseInfo.Zfje, 0);

            string serialNo = patient.Zyh + "";
            // Keeps at most the last six characters of Zyh. For example, "ZY1234567" becomes
            // "234567" and "123" stays "123". A null Zyh becomes "" through the string
            // concatenation.
            serialNo = serialNo.Length > 6 ? serialNo.Substring(serialNo.Length - 6) : serialNo;
            caseInfo.Ylpch = DateTime.Now.ToString(StringTable.StringLookup.Lookup(436082)) + StringTable.StringLookup.Lookup(798) + serialNo;
            // Each value falls back to the context's department or user name when the YB value is
            // null or empty.
            caseInfo.Jbjg = !string.IsNullOrEmpty(((HisContext)HisContext.his).YBName) ? ((HisContext)HisContext.his).YBName : ((HisContext)HisContext.his).DepartmentName;
            caseInfo.Jbr = !string.IsNullOrEmpty(((HisContext)HisContext.his).YBOperator) ? ((HisContext)HisContext.his).YBOperator : ((HisContext)HisContext.his).UserName;

            // Xxly and Xxlydm were just copied from the context, so these two checks fail when
            // PointOrgName or PointOrgCode is not configured.
            if (string.IsNullOrEmpty(caseInfo.Xxly))
            {
                throw new Exception(StringTable.StringLookup.Lookup(435442));
            }
            if (string.IsNullOrEmpty(caseInfo.Xxlydm))
            {
                throw new Exception(StringTable.StringLookup.Lookup(435492));
            }
            if (string.IsNullOrEmpty(caseInfo.Ybbh))
            {
                throw new Exception(StringTable.StringLookup.Lookup(435542));
            }
            if (string.IsNullOrEmpty(caseInfo.Xm))
            {
                throw new Exception(StringTable.StringLookup.Lookup(435588));
            }

            // These fields are always sent as empty strings, whatever the fetched case held.
            caseInfo.Czzt = "";
            caseInfo.Qlzt = "";
            caseInfo.Ckyy = "";
            caseInfo.Sjgy = "";
            caseInfo.Qtqk = "";
            caseInfo.Fsbz = "";
            caseInfo.Wtdyzd = "";
            caseInfo.Yhgysj = "";
            caseInfo.Ssbw = "";
            caseInfo.Ssdts = "";
            caseInfo.Ssdzs = "";
            caseInfo.Dyzdbm = "";
            caseInfo.Dyzdmc = "";

            // The disease info is looked up by the patient's Cyzd, not by caseInfo.Cyzd.
            res.OpspDiseInfo = await ZyRegisterInfoApi.GetOpspDiseaseInfo(((HisContext)HisContext.his).HospitalCode, patient.Cyzd);
            //诊断信息
            res.Diagnoses = new List<YBDiagnosis>();
            //手术信息
            res.Surgeries = new List<YBSurgery>();

            //从his获取的医保费用清单
            res.CostList = await ZyRegisterInfoApi.FindAllCostList(((HisContext)HisContext.his).HospitalCode, patient.Zyh);

            // This list is returned empty, like the diagnosis and surgery lists.
            res.ZhongZhengJianHu = new List<object>();
            return res;
        }
    }
}
