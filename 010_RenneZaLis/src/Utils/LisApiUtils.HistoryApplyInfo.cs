using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using Renneza.Common.Util;
using RenneZa.Lis.Agreement;
using RenneZa.Lis.Models;
using RenneZa.Lis.Models.Db;
using RenneZa.Lis.Models.Valid;
using RenneZa.Lis.Third;
using RenneZa.Lis.Valid;
using Renneza.Service.Client.Network;

namespace RenneZa.Lis.Utils
{
    public partial class LisApiUtils
    {
        /// <summary>
        /// 历史申请单信息
        /// </summary>
        /// <param name="applyBegin"></param>
        /// <param name="applyEnd"></param>
        /// <param name="applyDept"></param>
        /// <param name="applyDoctor"></param>
        /// <param name="receiveDoctor"></param>
        /// <param name="auditDoctor"></param>
        /// <param name="testType"></param>
        /// <param name="equipId"></param>
        /// <param name="sendType"></param>
        /// <param name="patientName"></param>
        /// <param name="patientCode"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public async static Task<ResponseEntityV2> HistoryApplyInfo(string applyBegin, string applyEnd,
          string applyDept, string applyDoctor, string registerDoctor, string receiveDoctor, string auditDoctor, string testType,
          string equipId, string groupId, string exemplarType, string applyState, string sendType, string patientName, string patientCode, int pageIndex, int pageSize)
        {
            // Every filter is sent, including null or empty ones; they are not dropped
            // client-side. This is the only history query that sends applyState, and it returns
            // the raw ResponseEntityV2 envelope instead of a list. The parameters are mostly
            // positional strings, so callers must keep their order: two swapped filters compile
            // and silently filter the wrong field.
            return await ServiceRequestV2.Get(LisConstant.HISTORY_APPLY_DATAS).Args(new Dictionary<string, object>()
                {
                   {WdLisFilterConstant.FILTER_APPLY_BEGIN,applyBegin},
                   {WdLisFilterConstant.FILTER_APPLY_END,applyEnd},
                   {EquipConstant.EQUIP_ID,equipId},
                   {WdLisFilterConstant.FILTER_APPLY_DEPT,applyDept},
                   {WdLisFilterConstant.FILTER_GROUP_ID,groupId},
                   {WdLisFilterConstant.FILTER_EXEMPLAR_TYPE,exemplarType},
                   {WdLisFilterConstant.FILTER_APPLY_STATE,applyState},
                   {WdLisFilterConstant.FILTER_PATIENT_CODE,patientCode},
                   {WdLisFilterConstant.FILTER_PATIENT_NAME,patientName},
                   {WdLisFilterConstant.FILTER_SEND_TYPE,sendType},
                   {WdLisFilterConstant.FILTER_APPLY_DOCTOR,applyDoctor},
                   {WdLisFilterConstant.FILTER_REGISTER_DOCTOR,registerDoctor},
                   {WdLisFilterConstant.FILTER_RECEIVE_DOCTOR,receiveDoctor},
                   {WdLisFilterConstant.FILTER_AUDIT_DOCTOR,auditDoctor},
                   {WdLisFilterConstant.FILTER_TEST_TYPE,testType},
                   {LisConstant.PAGE_NUMBER,pageIndex},
                   {LisConstant.PAGE_SIZE,pageSize}
                }).RequestAsync();
        }

        /// <summary>
        /// 查询结果信息（结果项目维度）
        /// </summary>
        /// <returns></returns>
        public async static Task<List<object>> HistoryResults(string applyBegin, string applyEnd,
            string applyDept, string applyDoctor, string registerDoctor,
            string receiveDoctor, string auditDoctor, string testType, string equipId, string groupId, string exemplarType, string sendType, string patientName, string patientCode, int pageIndex, int pageSize)
        {
            // Same filters as HistoryApplyInfo minus applyState; only the endpoint differs. Rows
            // come back as plain objects, so callers must convert them.
            return await ServiceRequestV2.Get(LisConstant.HISTORY_APPLY_RESULTS).Args(new Dictionary<string, object>()
                {
                   {WdLisFilterConstant.FILTER_APPLY_BEGIN,applyBegin},
                   {WdLisFilterConstant.FILTER_APPLY_END,applyEnd},
                   {EquipConstant.EQUIP_ID,equipId},
                   {WdLisFilterConstant.FILTER_APPLY_DEPT,applyDept},
                   {WdLisFilterConstant.FILTER_GROUP_ID,groupId},
                   {WdLisFilterConstant.FILTER_EXEMPLAR_TYPE,exemplarType},
                   {WdLisFilterConstant.FILTER_PATIENT_CODE,patientCode},
                   {WdLisFilterConstant.FILTER_PATIENT_NAME,patientName},
                   {WdLisFilterConstant.FILTER_SEND_TYPE,sendType},
                   {WdLisFilterConstant.FILTER_APPLY_DOCTOR,applyDoctor},
                   {WdLisFilterConstant.FILTER_REGISTER_DOCTOR,registerDoctor},
                   {WdLisFilterConstant.FILTER_RECEIVE_DOCTOR,receiveDoctor},
                   {WdLisFilterConstant.FILTER_AUDIT_DOCTOR,auditDoctor},
                   {WdLisFilterConstant.FILTER_TEST_TYPE,testType},
                   {LisConstant.PAGE_NUMBER,pageIndex},
                   {LisConstant.PAGE_SIZE,pageSize}
                }).RequestList<object>();
        }

        /// <summary>
        /// 查询信息（小组大项结果维度)
        /// </summary>
        /// <returns></returns>
        public async static Task<List<object>> HistoryGroups(string applyBegin, string applyEnd,
            string applyDept, string applyDoctor, string registerDoctor, string receiveDoctor, string auditDoctor, string testType, string equipId, string groupId, string exemplarType, string sendType, string patientName, string patientCode, int pageIndex, int pageSize)
        {
            // Identical argument set to HistoryResults; only the endpoint constant differs.
            return await ServiceRequestV2.Get(LisConstant.HISTORY_APPLY_GROUPS).Args(new Dictionary<string, object>()
                {
                   {WdLisFilterConstant.FILTER_APPLY_BEGIN,applyBegin},
                   {WdLisFilterConstant.FILTER_APPLY_END,applyEnd},
                   {EquipConstant.EQUIP_ID,equipId},
                   {WdLisFilterConstant.FILTER_APPLY_DEPT,applyDept},
                   {WdLisFilterConstant.FILTER_GROUP_ID,groupId},
                   {WdLisFilterConstant.FILTER_EXEMPLAR_TYPE,exemplarType},
                   {WdLisFilterConstant.FILTER_PATIENT_CODE,patientCode},
                   {WdLisFilterConstant.FILTER_PATIENT_NAME,patientName},
                   {WdLisFilterConstant.FILTER_SEND_TYPE,sendType},
                   {WdLisFilterConstant.FILTER_APPLY_DOCTOR,applyDoctor},
                   {WdLisFilterConstant.FILTER_REGISTER_DOCTOR,registerDoctor},
                   {WdLisFilterConstant.FILTER_RECEIVE_DOCTOR,receiveDoctor},
                   {WdLisFilterConstant.FILTER_AUDIT_DOCTOR,auditDoctor},
                   {WdLisFilterConstant.FILTER_TEST_TYPE,testType},
                   {LisConstant.PAGE_NUMBER,pageIndex},
                   {LisConstant.PAGE_SIZE,pageSize}
                }).RequestList<object>();
        }

        /// <summary>
        /// 查询信息(小组结果维度)
        /// </summary>
        /// <returns></returns>
        public async static Task<List<object>> HistoryGroupDetails(string applyBegin, string applyEnd,
            string applyDept, string applyDoctor, string registerDoctor, string receiveDoctor, string auditDoctor, string testType, string equipId, string groupId, string exemplarType, string sendType, string patientName, string patientCode, int pageIndex, int pageSize)
        {
            // Identical argument set to HistoryResults; only the endpoint constant differs.
            return await ServiceRequestV2.Get(LisConstant.HISTORY_APPLY_GROUP_DETAILS).Args(new Dictionary<string, object>()
                {
                   {WdLisFilterConstant.FILTER_APPLY_BEGIN,applyBegin},
                   {WdLisFilterConstant.FILTER_APPLY_END,applyEnd},
                   {EquipConstant.EQUIP_ID,equipId},
                   {WdLisFilterConstant.FILTER_APPLY_DEPT,applyDept},
                   {WdLisFilterConstant.FILTER_GROUP_ID,groupId},
                   {WdLisFilterConstant.FILTER_EXEMPLAR_TYPE,exemplarType},
                   {WdLisFilterConstant.FILTER_PATIENT_CODE,patientCode},
                   {WdLisFilterConstant.FILTER_PATIENT_NAME,patientName},
                   {WdLisFilterConstant.FILTER_SEND_TYPE,sendType},
                   {WdLisFilterConstant.FILTER_APPLY_DOCTOR,applyDoctor},
                   {WdLisFilterConstant.FILTER_REGISTER_DOCTOR,registerDoctor},
                   {WdLisFilterConstant.FILTER_RECEIVE_DOCTOR,receiveDoctor},
                   {WdLisFilterConstant.FILTER_AUDIT_DOCTOR,auditDoctor},
                   {WdLisFilterConstant.FILTER_TEST_TYPE,testType},
                   {LisConstant.PAGE_NUMBER,pageIndex},
                   {LisConstant.PAGE_SIZE,pageSize}
                }).RequestList<object>();
        }

        /// <summary>
        /// 危急值申请单
        /// </summary>
        /// <param name="equipId"></param>
        /// <param name="applyBegin"></param>
        /// <param name="applyEnd"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public async static Task<ResponseEntityV2> UrgentValueDatas(string equipId, string applyBegin, string applyEnd,
          int pageIndex, int pageSize)
        {
            // This uses FilterConstant for the dates and the literal keys "equip_id", "page" and
            // "size". These are not the keys the history queries use for equipment and paging.
            return await ServiceRequestV2.Get(LisConstant.URGENT_VALUE_DATAS).Args(new Dictionary<string, object>()
            {
                {"equip_id", equipId},
                {FilterConstant.Filter_Apply_Begin, applyBegin},
                {FilterConstant.Filter_Apply_End, applyEnd},
                {"page",pageIndex},
                {"size",pageSize}
            }).RequestAsync();
        }

        /// <summary>
        /// 修改样本条码
        /// </summary>
        /// <param name="applyId">申请单id</param>
        /// <param name="machineCode">机器系统样本条码</param>
        /// <returns></returns>
        public static async Task<bool> ChangeMachineNo(string applyId, string machineCode)
        {
            // This returns the bool the server sends back for the barcode change. The true
            // argument is passed to RequestOne exactly as in ChangeApplyState and ChangeApplyInfo.
            return await ServiceRequestV2.Post(LisConstant.MACHINE_NO_CHANGE).Args(
                new Dictionary<string, object>()
                {
                    {"applyId",applyId},
                    {"machineCode",machineCode}
                }).RequestOne<bool>();
        }

        /// <summary>
        /// 设置下一个样本条码
        /// </summary>
        /// <param name="equipmentId"></param>
        /// <param name="number"></param>
        /// <returns></returns>
        public static async Task NextMachineNo(string equipmentId, string number)
        {
            // The number is passed as a string and the response is ignored, so callers get no
            // confirmation value.
            await ServiceRequestV2.Post(LisConstant.MACHINE_NUMBER_UPDATE).Args(
                new Dictionary<string, object>()
                {
                    {"equipmentId",equipmentId},
                    {"number",number}
                }).RequestAsync();
        }

        /// <summary>
        /// 修改申请单状态
        /// </summary>
        /// <param name="applyId"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public static async Task<int> ChangeApplyState(string applyId, int state)
        {
            // The state is sent as an int; the returned int is whatever the server sends back.
            return await ServiceRequestV2.Post(LisConstant.APPLY_STATE_CHANGE).Args(
                new Dictionary<string, object>()
                {
                    {"applyId",applyId},
                    {"state",state}
                }).RequestOne<int>();
        }

        /// <summary>
        /// 检验申请单设备工号信息
        /// </summary>
        /// <param name="applyId"></param>
        /// <param name="equipId"></param>
        /// <returns></returns>
        public static async Task<List<HospitalEquipResult>> EquipmentResult(string applyId, string equipId = "",
            string date = "", string number = "")
        {
            // The optional arguments default to "", not null, so all four keys are always sent.
            return await ServiceRequestV2.Get(LisConstant.APPLY_EQUIP_RESULT).Args(new Dictionary<string, object>()
            {
                {"applyId",applyId},
                {"equipId",equipId},
                {"date",date},
                {"number",number}
            }).RequestList<HospitalEquipResult>();
        }

        /// <summary>
        /// 检验历史结果比较信息
        /// </summary>
        /// <param name="applyId"></param>
        /// <returns></returns>
        public static async Task<List<DbResultCompare>> HistoryResultCompare(string applyId)
        {
            // Only the apply id is sent.
            return await ServiceRequestV2.Get(LisConstant.HOSTORY_RESULT_COMPARE).Args(new Dictionary<string, object>()
            {
                {"applyId",applyId}
            }).RequestList<DbResultCompare>();
        }

        /// <summary>
        /// 查询审核记录
        /// </summary>
        /// <param name="applyId"></param>
        /// <returns></returns>
        public static async Task<List<FlowRecord>> ApplyOptRecord(string applyId)
        {
            // The apply id goes under FILTER_APPLY_ID here, not the literal "applyId" used by
            // HistoryResultCompare.
            return await ServiceRequestV2.Get(LisConstant.APPLY_OPT_RECORD).Args(new Dictionary<string, object>()
           {
               {WdLisFilterConstant.FILTER_APPLY_ID,applyId},
           }).RequestList<FlowRecord>();
        }

        /// <summary>
        /// 查询整条申请单项目信息
        /// </summary>
        /// <param name="applyId"></param>
        /// <returns></returns>
        public static async Task<List<ApplyProject>> ApplyProject(string applyId)
        {
            // The read uses GET on APPLY_PROJECT. The save and reset below POST to their own keys.
            return await ServiceRequestV2.Get(LisConstant.APPLY_PROJECT).Args(new Dictionary<string, object>()
            {
                {WdLisFilterConstant.FILTER_APPLY_ID,applyId},
            }).RequestList<ApplyProject>();
        }

        /// <summary>
        /// 保存申请单项目信息
        /// </summary>
        /// <param name="applyId"></param>
        /// <param name="channelModel"></param>
        /// <returns></returns>
        public static async Task<List<ApplyProject>> SaveProjectChange(string applyId, List<ChannelModel> channelModel)
        {
            // "items" carries the edited channels, while the reset sends "resume" instead.
            return await ServiceRequestV2.Post(LisConstant.APPLY_PROJECT_SAVE).Args(new Dictionary<string, object>()
            {
                {WdLisFilterConstant.FILTER_APPLY_ID,applyId},
                {"items",channelModel},
            }).RequestList<ApplyProject>();
        }

        /// <summary>
        /// 重置项目项目计算值
        /// </summary>
        /// <param name="applyId"></param>
        /// <returns></returns>
        public static async Task<List<ApplyProject>> ReseatProjectValue(string applyId)
        {
            // This posts the literal pair "resume"/"resume" in place of an item list. It returns the
            // project list as it stands after the call.
            return await ServiceRequestV2.Post(LisConstant.APPLY_PROJECT_RESEAT).Args(new Dictionary<string, object>()
            {
                {WdLisFilterConstant.FILTER_APPLY_ID,applyId},
                {"resume","resume"}
            }).RequestList<ApplyProject>();
        }

        /// <summary>
        /// 查询his申请单
        /// </summary>
        /// <param name="applyCode"></param>
        /// <param name="idNo"></param>
        /// <param name="beginDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public async static Task<List<HisApplyInfo>> QueryApplyInfo(string applyCode, string idNo = "", string beginDate = "", string endDate = "")
        {
            // The start date goes under FILTER_APPLY_START, whereas the history queries use
            // FILTER_APPLY_BEGIN. idNo is sent under the patient-code key. Optional arguments
            // default to "", so every key is always present.
            return await ServiceRequestV2.Get(LisConstant.APPLY_PATIENT_INFO).Args(new Dictionary<string, object>()
             {
                 {WdLisFilterConstant.FILTER_APPLY_CODE,applyCode},
                 {WdLisFilterConstant.FILTER_APPLY_START,beginDate},
                 {WdLisFilterConstant.FILTER_APPLY_END,endDate},
                 {WdLisFilterConstant.FILTER_PATIENT_CODE,idNo},
             }).RequestList<HisApplyInfo>();
        }

        /// <summary>
        /// 修改申请单状态
        /// </summary>
        /// <param name="applyId"></param>
        /// <param name="state"></param>
        /// <param name="orgCode"></param>
        /// <param name="lisApplyId"></param>
        /// <param name="groupIds"></param>
        /// <returns></returns>
        public static async Task<bool> ChangeApplyInfo(string orgCode, string applyId, int state, string lisApplyId, List<string> groupIds, bool isCrm, string patientCode)
        {
            // This update is sent as a GET, with the group id list passed as a single argument
            // value. The isCrm flag goes out under the key "isMom", the same key AuthApplyInfo
            // uses. Parameter order starts with orgCode, not applyId, and most arguments are
            // strings, so a caller who swaps them still compiles.
            return await ServiceRequestV2.Get(LisConstant.APPLY_INFO_RECEIVED).Args(new Dictionary<string, object>()
               {
                   {"state", state},
                   {WdLisFilterConstant.FILTER_APPLY_ID, applyId},
                   {"lisApplyId", lisApplyId},
                   {"groups", groupIds},
                   {"orgCode", orgCode},
                   {"isMom", isCrm},
                   {"patient_code", patientCode}
            }).RequestOne<bool>();
        }

        /// <summary>
        /// 认证申请单
        /// </summary>
        /// <param name="resultsModel"></param>
        /// <param name="isCrm"></param>
        /// <returns></returns>
        public static async Task AuthApplyInfo(ApplyResultsModel resultsModel, bool isCrm)
        {
            // The "source" value is fixed to "results" and the response is discarded. The isCrm
            // flag is sent under "isMom", matching ChangeApplyInfo.
            await ServiceRequestV2.Post(LisConstant.APPLY_INFO_AUTH).Args(
                    new Dictionary<string, object>()
                    {
                        {"isMom", isCrm},
                        {"data", resultsModel},
                        { "source", "results" }
                    }).RequestAsync();
        }

        /// <summary>
        /// 文件下载
        /// </summary>
        /// <param name="token"></param>
        /// <param name="savePath"></param>
        /// <returns></returns>
        public static byte[] ImageDownload(string token, string savePath)
        {
            // Unlike the other members this runs synchronously, so the caller's thread waits for
            // the download to finish. The URL is the file API base, then FILE_DOWNLOAD, the token,
            // the literal "qry" segment and FILE_DOWNLOAD_PWD, joined by slashes. The token goes
            // in unescaped, so it must already be safe as a path segment. For token "a1b2" the
            // path is .../{FILE_DOWNLOAD}/a1b2/qry/{FILE_DOWNLOAD_PWD} and the file is saved as
            // a1b2.jpg in savePath, whatever the actual image format.
            return ImageUtil.ImageDownload(NetUtils.GetApiUrl(FileConstant.FILE_REQUEST_URL) + "/" + LisConstant.FILE_DOWNLOAD + "/" + token + "/qry/" + LisConstant.FILE_DOWNLOAD_PWD, savePath, token + ".jpg", true);
        }

        /// <summary>
        /// 撤销申请单
        /// </summary>
        /// <param name="applyCode"></param>
        /// <returns></returns>
        public static async Task DeleteApplyInfo(string applyCode)
        {
            // "isExitStatement" is sent as the string "true", not a bool. The response is
            // discarded.
            await ServiceRequestV2.Post(LisConstant.DELETE_APPLY_INFO).Args(new Dictionary<string, object>()
            {
                {"apply_code",applyCode},
                {"isExitStatement","true"}
            }).RequestAsync();
        }

        /// <summary>
        /// 小组仪器添加删除
        /// </summary>
        /// <param name="applyCode"></param>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="projectId"></param>
        /// <param name="isAdd"></param>
        /// <returns></returns>
        public static async Task GroupAddOrDel(string applyCode, string id, string name, string projectId, bool isAdd = false)
        {
            // This change is sent as a GET. Omitting isAdd sends add=false.
            await ServiceRequestV2.Get(LisConstant.URL_GROUP_CHANGE).Args(new Dictionary<string, object>()
            {
                {"apply_code",applyCode},
                {"id",id},
                {WdLisFilterConstant.FILTER_NAME,name},
                {WdLisFilterConstant.FILTER_PROJECT_ID,projectId},
                {"add",isAdd},
            }).RequestAsync();
        }

        /// <summary>
        /// 参数信息
        /// </summary>
        /// <param name="hospitalCode"></param>
        /// <returns></returns>
        public static async Task<List<DictSysParam>> HospitalParamDatas(string hospitalCode = "")
        {
            // An omitted hospitalCode is sent as "", not left out.
            return await ServiceRequestV2.Get(LisConstant.SYS_PARAM_DATAS).Args(new Dictionary<string, object>()
            {
                 {"hospitalCode",hospitalCode}
            }).RequestList<DictSysParam>();
        }

        /// <summary>
        /// 检验质控
        /// </summary>
        /// <param name="equipId"></param>
        /// <param name="qcName"></param>
        /// <param name="isNotYetDue"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <returns></returns>
        public static async Task<ResponseEntityV2> SampleInfoDatas(string equipId, string qcName, bool isNotYetDue, int pageSize,
            int pageIndex)
        {
            // The signature takes pageSize before pageIndex, the reverse of the history queries.
            // Both are int, so swapped arguments compile silently. Paging keys here are
            // "page_size"/"page_number", not LisConstant.PAGE_SIZE/PAGE_NUMBER.
            return await ServiceRequestV2.Get(LisConstant.QC_SAMPLE_INFO_DATAS).Args(new Dictionary<string, object>()
            {
                {"equipment_id", equipId},
                {"qc_name", qcName},
                {"isNotYetDue", isNotYetDue},
                {"page_size", pageSize},
                {"page_number", pageIndex}
            }).RequestAsync();
        }

        /// <summary>
        /// 检验质控项目
        /// </summary>
        /// <param name="sampleId"></param>
        /// <returns></returns>
        public static async Task<List<QcSampleProject>> SampleTordaVioatas(string sampleId, string equipId = "")
        {
            // This sends the sample id under the key "project". It reads the reply as a list
            // rather than a paged envelope. An empty equipId is still sent.
            return await ServiceRequestV2.Get(LisConstant.QC_SAMPLE_PROJECT_LIST).Args(new Dictionary<string, object>()
            {
                {"project",sampleId},
                {"equipment_id",equipId}
            }).RequestList<QcSampleProject>();
        }

#if false // repeat: QcFunctionDatas is built from LisApiUtils.HisApplyInfoDatas.cs
        /// <summary>
        /// 计算公式
        /// </summary>
        /// <returns></returns>
        public static async Task<List<QcFunction>> QcFunctionDatas()
        {
            // No arguments are sent, so the whole list comes back in one call.
            return await ServiceRequestV2.Get(LisConstant.QC_FUNCTION).RequestList<QcFunction>();
        }
#endif

#if false // repeat: QcRuleDatas is built from LisApiUtils.HisApplyInfoDatas.cs
        /// <summary>
        /// 规则
        /// </summary>
        /// <returns></returns>
        public static async Task<List<QcRule>> QcRuleDatas()
        {
            // No arguments are sent, so the whole list comes back in one call.
            return await ServiceRequestV2.Get(LisConstant.QC_RULE).RequestList<QcRule>();
        }
#endif

        /// <summary>
        /// 计算公式项目规则
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static async Task<List<QcFuncRule>> QcFunctionRuleDatas(string id)
        {
            // The id goes out under the parameter's own name, "id".
            return await ServiceRequestV2.Get(LisConstant.QC_FUNCTION_RULE_LIST).Arg(nameof(id), id).RequestList<QcFuncRule>();
        }

        /// <summary>
        /// 设备公式
        /// </summary>
        /// <returns></returns>
        public static async Task<List<QcEquipFunction>> EquipFunctionDatas()
        {
            // No arguments are sent, so the whole list comes back in one call.
            return await ServiceRequestV2.Get(LisConstant.QC_EQUIP_FUNCTION_LIST).RequestList<QcEquipFunction>();
        }

        /// <summary>
        /// 年龄单位
        /// </summary>
        /// <returns></returns>
        public async static Task<List<WdDict>> AgeUnit()
        {
            // This delegates to WdDictDatas in another part of this partial class, keyed by
            // LisConstant.AgeUnit.
            return await WdDictDatas(LisConstant.AgeUnit);
        }
    }
}
