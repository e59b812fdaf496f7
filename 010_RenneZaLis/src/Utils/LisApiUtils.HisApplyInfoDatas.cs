/*
 * Exposes LIS service endpoints as static async helpers on LisApiUtils. Each helper builds a
 * ServiceRequestV2 GET or POST, adds its arguments and returns the raw or parsed response. Most
 * helpers make a single call. HisApplyInfoDatas merges a hospital-system query with an optional
 * CRM query, and AllExamineTordaVioatas fetches every page of the project list. The helpers share
 * no state beyond LisConstant settings and the hospital codes they read.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Lis.Models;
using RenneZa.Lis.Models.Db;
using RenneZa.Lis.Models.Valid;
using RenneZa.Lis.Third;
using RenneZa.Lis.Valid;

namespace RenneZa.Lis.Utils
{
    /// <summary>
    /// Api获取工具类
    /// </summary>
    public partial class LisApiUtils
    {
        /// <summary>
        /// 按项目ID查询定量、定性项目
        /// </summary>
        /// <param name="projectId">项目ID</param>
        /// <param name="isDingLiang">是否获取定量项目：true|是定量,false|定性</param>
        /// <returns></returns>
        public static async Task<ResponseEntityV2> TordaVioatasByProjectId(string projectId, bool isDingLiang)
        {
            // Only page 0, with up to 200 rows, is requested here; this method fetches no further
            // pages.
            var data = new Dictionary<string, object>
            {
                {"pageSize", 200},
                {"pageIndex", 0},
                {"stateType", 1},
                {"projectId", projectId}
            };
            // isDingLiang picks the endpoint: true uses PROJECT_ATTR_EXT_DATAS and false uses
            // PROJECT_CHANGE_DATAS. The response is returned unparsed.
            return await ServiceRequestV2.Get(isDingLiang ? LisConstant.PROJECT_ATTR_EXT_DATAS : LisConstant.PROJECT_CHANGE_DATAS).Args(data).RequestAsync();
        }

        /// <summary>
        /// 项目信息查询
        /// 源数据ExamineProject，映射类型WuDi.Lis.Valid.ExamineProject
        /// </summary>
        /// <param name="id">项目ID</param>
        /// <returns></returns>
        public static async Task<ExamineProject> ExamineTordaVioataOne(string id)
        {
            return await ServiceRequestV2.Post(LisConstant.EXAM_PROJECT_GET).AddDataValues(new Dictionary<string, object> { { "id", id } }, false).RequestOne<ExamineProject>();
        }


        /// <summary>
        /// 质控规则列表
        /// </summary>
        /// <param name="id">质控方案编号</param>
        /// <returns></returns>
        public static async Task<List<QcFuncRule>> QcFuncRuleDatas(string id)
        {
            // The scheme id is sent as the functionId query argument.
            return await ServiceRequestV2.Get(LisConstant.QC_FUNCTION_RULE_LIST).Arg("functionId", id).RequestList<QcFuncRule>();
        }

        /// <summary>
        /// 质控方案列表
        /// </summary>
        /// <returns></returns>
        public static async Task<List<QcFunction>> QcFunctionDatas()
        {
            return await ServiceRequestV2.Get(LisConstant.QC_FUNCTION_LIST).RequestList<QcFunction>();
        }

        /// <summary>
        /// 质控规则列表
        /// </summary>
        /// <returns></returns>
        public static async Task<List<QcRule>> QcRuleDatas()
        {
            return await ServiceRequestV2.Get(LisConstant.QC_RULE_LIST).RequestList<QcRule>();
        }

        /// <summary>
        /// 申请单患者信息查询
        /// </summary>
        /// <param name="applyCode">申请条码</param>
        /// <param name="beginDate">开始日期</param>
        /// <param name="endDate">截止日期</param>
        /// <param name="idNo">身份证号码</param>
        /// <returns></returns>
        public static async Task<List<HisApplyInfo>> HisApplyInfoDatas(string applyCode, string beginDate, string endDate, string idNo)
        {
            // The CRM lookup is enabled only when a CRM request URL is configured.
            var toCRM = !string.IsNullOrEmpty(LisConstant.CRMRequestUrl);
            // list stays null if the hospital query is skipped and the CRM returns nothing or
            // fails, so callers can receive null rather than an empty list.
            List<HisApplyInfo> list = null;
            // The hospital-system query runs only when there is no code or the code lacks
            // LisConstant.CRM_BARCODE_PREFIX. Prefixed barcodes are looked up only in the CRM, if one is
            // configured.
            if (string.IsNullOrEmpty(applyCode) || !applyCode.ToUpper().StartsWith(LisConstant.CRM_BARCODE_PREFIX))
            {
                var serviceRequestV2 = ServiceRequestV2.Get(LisConstant.APPLY_PATIENT_INFO)
                .Arg("parse", "wd_his")
                .Arg("hospitalcode", Renneza.Service.Client.Network.NetUtils.HospitalCode)
                .Arg("beginDate", beginDate)
                .Arg("endDate", endDate)
                .Arg("idNo", idNo);
                // applyCode is sent only when present; otherwise the query is filtered by the
                // dates and idNo alone.
                if (!string.IsNullOrEmpty(applyCode))
                {
                    serviceRequestV2.Arg("applyCode", applyCode);
                }
                List<HisApplyInfo> userApplyInfos = await serviceRequestV2.RequestList<HisApplyInfo>();
                list = userApplyInfos;
            }
            // This branch does not depend on the prefix check, so a code without the CRM prefix
            // can be looked up in both systems, with the results concatenated.
            if (toCRM)
            {
                //从CRM查询
                var crmSR = ServiceRequestV2.Post(LisConstant.CRM_PATIENT_INFO).Json();
                // With no code, the CRM is filtered by the date range; with a code, the dates are
                // not sent.
                if (string.IsNullOrEmpty(applyCode))
                {
                    crmSR.Add("beginDate", beginDate, false);
                    crmSR.Add("endDate", endDate, false);
                }
                else
                {
                    // The 'T' characters are trimmed first, then the 't' characters: "Tt45"
                    // becomes "45", but "tT45" becomes "T45".
                    crmSR.Add("applyCode", applyCode.TrimStart('T').TrimStart('t'), false);
                }
                crmSR.Add("idNo", idNo, false);
                crmSR.Add("hospitalcode", Renneza.Service.Client.Network.NetUtils.HospitalCode, false);
                crmSR.Add("parse", "wd_his", false);
                // This key differs from "hospitalcode" above only by case, and its value comes
                // from a different source.
                crmSR.Add("hospitalCode", His.Common.His.his.HospitalCode, false);
                // Any CRM failure is swallowed, and the method returns whatever the hospital query
                // produced.
                try
                {
                    var re = await crmSR.RequestAsync(LisConstant.CRMRequestUrl, false);
                    // Rows are read from the "data" field, falling back to the whole response when
                    // that gives null.
                    var crmList = re.List<HisApplyInfo>("data", false) ?? re.List<HisApplyInfo>();
                    if ((crmList?.Count ?? 0) > 0)
                    {
                        // A null or empty hospital result is replaced with a new list so that the
                        // CRM rows can be appended.
                        if ((list?.Count ?? 0) == 0)
                        {
                            list = new List<HisApplyInfo>();
                        }
                        // CRM rows follow the hospital rows, and duplicates are not removed.
                        list.AddRange(crmList);
                    }
                }
                catch (Exception)
                {
                }
            }
            return list;
        }

        /// <summary>
        /// 分页获取全部项目信息
        /// </summary>
        /// <returns></returns>
        public static async Task<List<ExamineProject>> AllExamineTordaVioatas()
        {
            int pageSize = 50;
            var re = await TordaVioatas(StateType.Use, pageSize, 0, "");
            List<ExamineProject> list = re.List<ExamineProject>("list", true);
            int total = re.One<int>("total", true);
            // The page count is rounded up: a total of 120 with a page size of 50 gives 2 + 1 = 3
            // pages, indices 0 to 2.
            int pageCount = total / pageSize + (total % pageSize > 0 ? 1 : 0);
            // Page 0 was already fetched above, so the loop starts at index 1; a total of 50 or
            // less skips the loop.
            for (int pageIndex = 1; pageIndex < pageCount; pageIndex++)
            {
                re = await TordaVioatas(StateType.Use, pageSize, pageIndex, "");
                list.AddRange(re.List<ExamineProject>("list", true));
            }
            return list;
        }

        /// <summary>
        /// 申请项目重排/重设样本类型
        /// </summary>
        /// <param name="applyId"></param>
        /// <returns></returns>
        public static async Task<List<ApplyProject>> ApplyProjectReseat(string applyId)
        {
            Dictionary<string, object> data = new Dictionary<string, object>
            {
                {"applyId",applyId },
            };
            // The response is parsed directly as a list of ApplyProject.
            return await ServiceRequestV2.Post(LisConstant.APPLY_PROJECT_RESEAT).AddDataValues(data, false).RequestOne<List<ApplyProject>>();
        }

        /// <summary>
        /// 结果类型字典数据
        /// </summary>
        /// <returns></returns>
        public static async Task<List<WdDict>> ResultTypeDictDatas()
        {
            // Delegates to WdDictDatas with the ResultType dictionary key.
            return await WdDictDatas(LisConstant.ResultType);
        }

    }
}
