/*
 * Defines the MCCS request that uploads a re-inspection record and is typed to its own response.
 * The sending and checking logic live in the base class. This class lists the thirty-three keys
 * that Data must contain at its top level, and the base Validate throws for the first one that is
 * absent.
 */
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.MCCS.Response;
using Newtonsoft.Json.Linq;
using RenneZa.ThirdParty.Api.Busi.MCCS.Domain;
using RenneZa.ThirdParty.Api.Busi.MCCS.Request.Base;

namespace RenneZa.ThirdParty.Api.Busi.MCCS.Request
{
    /// <summary>
    /// 复检记录上传
    /// </summary>
    public class BelviVexMCCSReInspectionRecordRequest : MCCSReqBase<BelviVexMCCSReInspectionRecordResponse>
    {
        public BelviVexMCCSReInspectionRecordRequest(string token)
            : base(token)
        {
        }

        /// <summary>
        /// The list is rebuilt on each call. Its order sets which absent key the error names, for
        /// example OPTNBR before NEXTVISITTIME if both are missing.
        /// </summary>
        protected override List<JObject> GetMustExistFieldList()
        {
            var list = new List<JObject>();

            // OPTNBR is also required by the other MCCS requests; a rename here does not carry
            // over to them.
            list.Add(new ValidFieldJsonObj("OPTNBR", "门诊号"));
            list.Add(new ValidFieldJsonObj("NEXTVISITTIME", "下次复诊时间"));
            list.Add(new ValidFieldJsonObj("HLEVEL", "医疗机构级别"));
            list.Add(new ValidFieldJsonObj("ORGCODE", "医疗机构编码"));
            list.Add(new ValidFieldJsonObj("ORGNAME", "医疗机构名称"));
            list.Add(new ValidFieldJsonObj("CREATEORG", "创建机构编码"));
            list.Add(new ValidFieldJsonObj("CREATEORGNAME", "创建机构名称"));
            list.Add(new ValidFieldJsonObj("ORGTYPE", "医疗机构类型"));
            list.Add(new ValidFieldJsonObj("CLINICNBR", "病人就诊次数"));
            list.Add(new ValidFieldJsonObj("TRANSID", "交易编码"));
            list.Add(new ValidFieldJsonObj("BRIEF_RECORD", "诊疗日志"));
            list.Add(new ValidFieldJsonObj("DISNAME", "疾病名称"));
            list.Add(new ValidFieldJsonObj("DICEASEID", "疾病编码"));
            list.Add(new ValidFieldJsonObj("DISTYPE", "疾病类别"));
            list.Add(new ValidFieldJsonObj("DICCLASSID", "疾病分类编码"));
            list.Add(new ValidFieldJsonObj("DICNAME", "疾病分类名称"));
            list.Add(new ValidFieldJsonObj("DIADATE", "诊断日期"));
            list.Add(new ValidFieldJsonObj("DIATYPE", "诊断类型"));
            list.Add(new ValidFieldJsonObj("DICDNAME", "诊断医生"));
            list.Add(new ValidFieldJsonObj("DICDCODE", "诊断医生编码"));
            // Keys such as YBBGDALKY are compared verbatim against Data, so any change in spelling
            // makes every request fail validation.
            list.Add(new ValidFieldJsonObj("YBBGDALKY", "远程诊断申请主分类"));
            list.Add(new ValidFieldJsonObj("TSYZBZ", "特殊医嘱标志"));
            // The hint text, units included, appears only in the error message; values are not
            // checked against it.
            list.Add(new ValidFieldJsonObj("QSXZ", "气射线曝光量(毫安秒)"));
            list.Add(new ValidFieldJsonObj("QSZY", "气射线所用药物剂量 5%枸橼酸钠溶液(ml)"));
            list.Add(new ValidFieldJsonObj("QSLX", "气射线造影类型"));
            list.Add(new ValidFieldJsonObj("MJFA", "麻醉方法"));
            // Only the presence of the two time keys is checked, not their format or whether the
            // start comes before the end.
            list.Add(new ValidFieldJsonObj("MZKSSJ", "开始时间年月日时分"));
            list.Add(new ValidFieldJsonObj("MZJSSJ", "结束时间年月日时分"));
            list.Add(new ValidFieldJsonObj("MZYS", "麻醉医师"));
            list.Add(new ValidFieldJsonObj("SXZJ", "术前诊断"));
            list.Add(new ValidFieldJsonObj("SHSJ", "手术时间"));
            list.Add(new ValidFieldJsonObj("SSZJ", "术后诊断"));
            // This is the last key checked, so it is reported only when all earlier keys are
            // present.
            list.Add(new ValidFieldJsonObj("YBBGYYMC", "远程诊断医疗机构名称"));

            return list;
        }
    }
}
