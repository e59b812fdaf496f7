/*
 * Builds the encounter section of a smart-audit request as a string-keyed dictionary from the
 * patient's insurance data, the visit record, the fee detail lines and the diagnosis records.
 * Visit and organization fields are copied first. The diagnosis list is then built from either
 * outpatient records or snake_case diagnosis objects, depending on mzOrZy. Department codes and
 * names are looked up by id, items come from GetOrderDtos, and the fee total is summed from the
 * same detail lines.
 */
using System;
using RenneZa.His.Common;
using RenneZa.ThirdParty.Interface.SmartAudit.Interface;
using RenneZa.Common.Util;
using RenneZa.His.Models.Db;
using System.Net.Http;
using System.Linq;
using System.Collections.Generic;
using Renneza.Service.Client; 
using System.Net.Security;
using Newtonsoft.Json.Linq;
using RenneZa.ThirdParty.Api;
using RenneZa.His.YiBao;

namespace RenneZa.ThirdParty.Interface.SmartAudit.Pulg.HeiLongJiang
{
    using His = RenneZa.His.Common.His;
    public partial class HljSmartAuditPlug : SmartAuditBase
    {
        /// <summary>
        /// Every argument except trigScen and mzOrZy is dynamic, so each member read below is bound
        /// at runtime rather than checked at compile time.
        /// </summary>
        private Dictionary<string, object> GetEncounterDtos(dynamic ybPatientInfo, dynamic jiuZhenInfo, dynamic dateilLst,dynamic diagRecLst, string trigScen,int mzOrZy)
        {
            // Admission and discharge times go through DateTimeUtil.GetDateTime and are written in
            // DateFormatLong, while the registration time is copied unformatted.
            Dictionary<string, object> encounterDto = new Dictionary<string, object>
            {
                ["getMafEncounterInfoDTO"] = jiuZhenInfo.getMafEncounterInfoDTO?.ToString(),
                ["getMafEncounterInfoDTO_MEDINS_CODEG"] = His.his.PointOrgCode, //医疗机构编码
                ["getMafEncounterInfoDTO_MEDINS_NAMEG"] = His.his.PointOrgName, //医疗机构名称
                ["psnInfo"] = ybPatientInfo.health_insurance_number, //人员编号
                ["setlType"] = "", //结算类型
                ["medinsLv"] = GetMedinsLv(), // 机构等级码表
                ["mdtrtId"] = jiuZhenInfo.MdtrtId, //就诊ID
                ["mdtrtDateTime"] = jiuZhenInfo.RgsTime,  //挂号时间
                ["medType"] = jiuZhenInfo.MedType, //就医类型
                ["admTime"] = DateTimeUtil.GetDateTime(jiuZhenInfo.AdmTime).ToString(DateTimeUtil.DateFormatLong), //入院时间
                ["dscgTime"] = DateTimeUtil.GetDateTime(jiuZhenInfo.DscgTime).ToString(DateTimeUtil.DateFormatLong), //出院时间
                ["admDwardCode"] = jiuZhenInfo.EnwardCode, //入院科室编码
                ["dscgWardCode"] = jiuZhenInfo.OutWardCode,//出院时间病区编码
            };

            List<Dictionary<string, object>> inDiagList = new List<Dictionary<string, object>>();
            // A value of 1 casts each record to MzDiagRecord; any other value reads the records
            // dynamically by their snake_case member names.
            if (mzOrZy == 1)
            {
                // The sort number is a local counter rather than a field of the record, so three
                // records get "1", "2" and "3" in list order.
                int ord = 1;
                foreach (var item in diagRecLst)
                {
                    MzDiagRecord mzDiag = (MzDiagRecord)item;
                    Dictionary<string, object> dic = new Dictionary<string, object>();
                    dic["diagSrtNo"] = ord.ToString();//诊断排序号
                    dic["mainDiagFlag"] = "";//主诊断标志
                    // diagType is "Y" whenever Ord renders as non-empty text, and diagCodeType
                    // carries that same Ord text.
                    dic["diagType"] = mzDiag.Ord.ToString() == "" ? "" : "Y"; //是否主诊断
                    dic["diagCodeType"] = mzDiag.Ord.ToString(); //诊断类别码表
                    dic["diagCode"] = mzDiag.Icd; //诊断代码
                    dic["diagName"] = mzDiag.IcdName; //诊断名称
                    // In this branch every diagnosis gets the visit's admission time, since no
                    // per-diagnosis time is read.
                    dic["diag_pre_time"] = DateTimeUtil.GetDateTime(jiuZhenInfo.AdmTime).ToString(DateTimeUtil.DateFormatLong); // 诊断入院前发生日期
                    inDiagList.Add(dic);
                    ord++;
                }

            }
            else
            {
                foreach (dynamic diagInfo in diagRecLst)
                {
                    dynamic dInfo = diagInfo;
                    Dictionary<string, object> dic = new Dictionary<string, object>();
                    // Here the sort number, flags and time come from each record itself instead of
                    // being generated.
                    dic["diagSrtNo"] = dInfo.oprn_oprt_seqn;//诊断排序号
                    dic["mainDiagFlag"] = dInfo.maindiag_flag;//主诊断标志
                    dic["diagType"] = dInfo.diag_type; //是否主诊断
                    dic["diagCodeType"] = dInfo.diag_dept; //诊断类别码表
                    dic["diagCode"] = dInfo.diag_code; //诊断代码
                    dic["diagName"] = dInfo.diag_name; //诊断名称
                    dic["diag_pre_time"] = DateTimeUtil.GetDateTime(dInfo.diag_time).ToString(DateTimeUtil.DateFormatLong); //诊断时间
                    inDiagList.Add(dic);
                }
            }
            encounterDto["inDiagList"] = inDiagList; //入院诊断列表
            // Doctor and department ids are turned into strings with ?. first, so a missing id is
            // passed to the lookups as null.
            encounterDto["recpPhysicianCode"] = HisUtils.FindJobNumberById(jiuZhenInfo.DoctorId?.ToString()); //接诊医师编码
            encounterDto["admDeptCode"] = HisUtils.FindDeptYBCodeById(jiuZhenInfo.AdmDeptId?.ToString()); //入院科室编码
            encounterDto["admDept"] = HisUtils.FindDeptNameById(jiuZhenInfo.AdmDeptId?.ToString()); //入院科室
            encounterDto["recpDeptCode"] = HisUtils.FindDeptYBCodeById(jiuZhenInfo.DeptId?.ToString()); //接诊科室编码
            encounterDto["recpDeptName"] = HisUtils.FindDeptNameById(jiuZhenInfo.DeptId?.ToString()); //接诊科室名称
            encounterDto["trtsHospDeptCode"] = jiuZhenInfo.TrtsHospDeptCode;//就诊科室编码
            encounterDto["admWay"] = jiuZhenInfo.AdmWay; //入院途径
            encounterDto["itemList"] = GetOrderDtos(dateilLst); //明细项目列表
            encounterDto["setlOptins"] = jiuZhenInfo.SetlOptins; //结算经办人员
            // The detail list must be a List<object>, or the cast throws. The sum adds
            // det_item_fee_sumamt across the lines, so lines of 12.50 and 7.50 give 20.00, and an
            // empty list gives 0.
            encounterDto["medfeeSumamt"] = ((List<object>)dateilLst).Select(p => (decimal)((dynamic)p).det_item_fee_sumamt).Sum(p => p); //医疗费总额
            encounterDto["fundPaySumamt"] = NumberUtil.ToDecimal(jiuZhenInfo.FundPaySumamt); //基金支付总额
            encounterDto["acctPay"] = NumberUtil.ToDecimal(jiuZhenInfo.AcctPay); //个人账户支出
            encounterDto["psnCashPay"] = NumberUtil.ToDecimal(jiuZhenInfo.PsnCashPay); //个人现金支出
            encounterDto["psnSelfpay"] = NumberUtil.ToDecimal(jiuZhenInfo.PsnSelfpay); //个人自费金额
            encounterDto["medicalAge"] = NumberUtil.ToInt(jiuZhenInfo.Age); //实足年龄
            encounterDto["iptDays"] = NumberUtil.ToInt(jiuZhenInfo.IptDays); //住院天数
            encounterDto["insutype"] = ybPatientInfo.insutype; //险种
            encounterDto["srtNo"] =jiuZhenInfo.srtNo;
            // Appending "" turns a null flag into an empty string, so only an exact "Y" yields
            // "Y"; values such as "y" or null yield "".
            encounterDto["acctUsedFlag"] = string.Equals(ybPatientInfo.acctUsedFlag + "", "Y") ? "Y" : ""; //使用电子健康账户标志
            // The discharge diagnosis list is always sent empty.
            encounterDto["diagistList"] = new List<Dictionary<string, object>>(); //出院诊断列表
            return encounterDto;
        }
    }
}
