/*
 * Wraps the lisPacsRis HTTP GET endpoints for querying a patient's lab and exam requests and their
 * results. Each static method builds a request under the same base path with ServiceRequestV2,
 * adds its query arguments plus the hospital code, and awaits either a list or a single object.
 * The hospital code is read from the shared His.his object at call time. Callers get raw objects,
 * typed models, or an untyped object, depending on the method.
 */
using System.Collections.Generic;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using RenneZa.His.YiJi.ViewModel;
using System.Threading.Tasks;

namespace RenneZa.Emr.Main.Dao
{
    public class LisPacsRisDao
    {
        /// <summary>
        /// 查询病人的检查申请记录
        /// <paramref name="applySource">0 检验，1检查</paramref>
        /// <paramref name="applyKind">普通申请或者住院申请 0：门诊 1：住院</paramref>
        /// </summary>
        public async static Task<List<object>> ListPatientCheck(string patientCode, int applySource, string applyKind)
        {
            // applySource goes out as its decimal string, so 1 becomes "1". applyKind is passed
            // through unchanged.
            return await ServiceRequestV2.Get("/wudiapp/api/yiji/lispacsris/listPatientCheck")
                 .Arg(ConstMember.param_patientCode, patientCode).Arg("applySource", applySource.ToString()).Arg("applyKind", applyKind).Arg(ConstMember.param_hospitalCode, RenneZa.His.Common.His.his.HospitalCode)
                 .RequestList();
        }

        /// <summary>
        /// 查询病人的检查、检验申请记录
        /// <paramref name="applySource">0 检验，1检查</paramref>
        /// </summary>
        public async static Task<List<object>> FindPatientCheckInfo(string patientCode, int applySource)
        {
            // Only the value 1 selects findPatientJc; 0 and any other value, such as 2, fall to
            // findPatientJy. Because kind already contains "api/", the final path is
            // ".../lispacsris/api/findPatientJc".
            var kind = (applySource == 1) ? "api/findPatientJc" : "api/findPatientJy";
            return await ServiceRequestV2.Get("/wudiapp/api/yiji/lispacsris/" + kind)
                 .Arg(ConstMember.param_patientCode, patientCode).Arg("applySource", applySource.ToString()).Arg(ConstMember.param_hospitalCode, RenneZa.His.Common.His.his.HospitalCode)
                 .RequestList();
        }

        /// <summary>
        /// 查询检验申请结果
        /// </summary>	
        public async static Task<List<YjApplyJyResultDetailModel>> ListCheckResult(string applyId, string yjCode)
        {
            // Rows are deserialized into YjApplyJyResultDetailModel, which carries the IsSelected
            // and IsError flags. GetCheckResultList returns the plain YjApplyJyResultDetail
            // instead.
            return await ServiceRequestV2.Get("/wudiapp/api/yiji/lispacsris/listCheckResult")
                .Arg("applyId", applyId).Arg("yjCode", yjCode).Arg(ConstMember.param_hospitalCode, RenneZa.His.Common.His.his.HospitalCode)
                .RequestList<YjApplyJyResultDetailModel>();
        }

        /// <summary>
        /// 查询检查申请结果
        /// </summary>	
        public async static Task<YjApplyJcResultDetail> PacssResult(string applyId)
        {
            // RequestOne expects the endpoint to return a single result object for this applyId
            // rather than a list.
            return await ServiceRequestV2.Get("/wudiapp/api/yiji/lispacsris/pacssResult")
                .Arg("applyId", applyId).Arg(ConstMember.param_hospitalCode, RenneZa.His.Common.His.his.HospitalCode)
                .RequestOne<YjApplyJcResultDetail>();
        }

        /// <summary>
        /// 查询一条检验/检查申请的结果信息（含结果明细 lisPacsRisResultDetailList）
        /// </summary>
        public async static Task<LisPacsRisInfo> ListOneLisPacsRisInfo(object checkInfo)
        {
            // checkInfo is untyped, so applyId and xmlx are read from it by the field names "Id"
            // and "xmlx" through DataUtil.GetItemValue.
            return await ServiceRequestV2.Get("/wudiapp/api/yiji/lispacsris/listOneLisPacsRisInfo")
                .Arg("applyId", Renneza.Service.Client.Data.DataUtil.GetItemValue(checkInfo, "Id"))
                .Arg("xmlx", Renneza.Service.Client.Data.DataUtil.GetItemValue(checkInfo, "xmlx"))
                .Arg(ConstMember.param_hospitalCode, RenneZa.His.Common.His.his.HospitalCode)
                .RequestOne<LisPacsRisInfo>();
        }

        /// <summary>
        /// 按检查号与检查类别查询检验结果
        /// </summary>
        public async static Task<List<YjApplyJyResultDetail>> GetCheckResultList(string checkNo, string checkType)
        {
            // Results stay plain YjApplyJyResultDetail objects without the UI selection and error
            // flags.
            return await ServiceRequestV2.Get("/wudiapp/api/yiji/lispacsris/getCheckResultList")
                .Arg("checkNo", checkNo).Arg("checkType", checkType).Arg(ConstMember.param_hospitalCode, RenneZa.His.Common.His.his.HospitalCode)
                .RequestList<YjApplyJyResultDetail>();
        }

        /// <summary>
        /// 按申请单号查询检查结果（报告结果、描述、备注、报告图片），服务端给什么字段就带什么字段
        /// </summary>
        public async static Task<object> ListAppJCResult(string applyNo)
        {
            // The untyped RequestOne returns whatever fields the server sends, with no model
            // binding.
            return await ServiceRequestV2.Get("/wudiapp/api/yiji/lispacsris/listAppJCResult")
                .Arg("applyNo", applyNo).Arg(ConstMember.param_hospitalCode, RenneZa.His.Common.His.his.HospitalCode)
                .RequestOne();
        }
    }
}
