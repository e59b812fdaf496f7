using System.Collections.Generic;
using RenneZa.Lis.Models;
using System.Data;
using Renneza.Service.Client;
using RenneZa.Lis.Valid;
using RenneZa.Lis.Models.Valid;
using System.Threading.Tasks;

namespace RenneZa.Lis.Utils
{
    /// <summary>
    /// Static wrappers around backend calls. Each one builds the query or body arguments, sends the
    /// request and maps the reply onto model lists.
    /// </summary>
    public partial class LisApiUtils
    {
        public static async Task<List<TestType>> TestTypeDatasA(StateType stateType, bool global)
        {
            // Only the first page of at most 200 rows is requested, so any rows beyond 200 are
            // never loaded. The same limit applies in ExamineTypeDatas and ExamineTypeDatasA.
            var dict = new Dictionary<string, object>(){
                {KeyConst.Page,200 },
                {KeyConst.Index,0 },
                {KeyConst.StateType,stateType.GetHashCode() },
                {KeyConst.Global,global },
            };
            var responce = await ServiceRequestV2.Get(LisConstant.TEST_TYPE_DATAS)
                                .Args(dict)
                                .RequestAsync("", true, 1);
            return responce.List<TestType>(KeyConst.Data, true);
        }

        /// <summary>
        /// This is a blocking call through ServiceRequestV8 that reads the list under KeyList,
        /// whereas ExamineTypeDatasA awaits ServiceRequestV2 and reads Data.
        /// </summary>
        public static List<WdDict> ExamineTypeDatas(StateType stateType, bool global)
        {
            var dict = new Dictionary<string, object>(){
                {KeyConst.Page,200 },
                {KeyConst.Index,0 },
                {KeyConst.StateType,stateType.GetHashCode() },
                {KeyConst.Global,global },
                {KeyConst.Fields,new List<string>(){ KeyConst.EXMINETYPE,KeyConst.EXMINETYPE_NAME,KeyConst.EXMINETYPE_CODE,KeyConst.MYCODE } },
            };
            var responce = ServiceRequestV8.Get(LisConstant.EXAMINE_TYPE_DATAS)
                                .Args(dict)
                                .RequestList<WdDict>(LisConstant.KeyList);
            return responce;
        }

        public static async Task<List<ExamineType>> ExamineTypeDatasA(StateType stateType, bool global)
        {
            var dict = new Dictionary<string, object>(){
                {KeyConst.Page,200 },
                {KeyConst.Index,0 },
                {KeyConst.StateType,stateType.GetHashCode() },
                {KeyConst.Global,global },
            };
            var responce = await ServiceRequestV2.Get(LisConstant.EXAMINE_TYPE_DATAS)
                                .Args(dict)
                                .RequestAsync("", true, 1);
            return responce.List<ExamineType>(KeyConst.Data, true);
        }

#if false // repeat: WdDictDatas is built from LisApiUtils.GetSysParam.cs
        /// <summary>
        /// Returns null, not an empty list, when no response arrives, and Sex, RuleType and the
        /// other lookups pass that null on to their callers. Rows are read from TABLE_DATA, unlike
        /// the Data and ResultDATA keys used elsewhere.
        /// </summary>
        public static async Task<List<WdDict>> WdDictDatas(string key)
        {
            var responce = await ServiceRequestV2.Get(key)
                                .RequestAsync("", true, 1);
            if (responce == null)
                return null;
            return responce.List<WdDict>(KeyConst.TABLE_DATA, true);
        }
#endif

        public static async Task<List<WdDict>> Sex()
        {
            return await LisApiUtils.WdDictDatas(LisConstant.Sex);
        }

        public static async Task<List<WdDict>> RuleType()
        {
            return await LisApiUtils.WdDictDatas(LisConstant.RuleType);
        }
        public static async Task<List<WdDict>> SerialPort()
        {
            return await LisApiUtils.WdDictDatas(LisConstant.SerialPort);
        }
        public static async Task<List<WdDict>> Stops()
        {
            return await LisApiUtils.WdDictDatas(LisConstant.StopBits);
        }
        public static async Task<List<WdDict>> SampleCount()
        {
            return await LisApiUtils.WdDictDatas(LisConstant.SampleCount);
        }
        public static async Task<List<WdDict>> SampleState()
        {
            return await LisApiUtils.WdDictDatas(LisConstant.SampleState);
        }

        /// <summary>
        /// model must not be null because Price is read without the null check used for the other
        /// fields. ComPrice starts equal to Price.
        /// </summary>
        public static ApplyProject ApplyProjectAdd(ChannelModel model, DataRow dr)
        {
            var apply = new ApplyProject()
            {
                Execdept = dr.StringValue(LisConstant.Execdept),
                Project = new ProjectItem
                {
                    ItemCode = model?.ItemCode,
                    ItemName = model?.ItemName,
                    ItemUnit = model?.ItemUnit,
                    Title = dr.StringValue(LisConstant.PatientName),
                    Index = dr.StringValue(LisConstant.PatientIndex),
                    Price = model.Price,
                    ComPrice = model.Price,
                }
            };
            return apply;
        }

        public static async Task<List<ApplyProject>> ApplyProjectSaveA(string applyId, List<ChannelModel> channelModel)
        {
            var dict = new Dictionary<string, object>(){
                {KeyConst.APPLY_ID,applyId },
                {KeyConst.CHANNELMODEL,channelModel },
            };
            var responce = await ServiceRequestV2.Post(LisConstant.APPLY_PROJECT_SAVE)
                                .Json()
                                .AddDataValues(dict)
                                .RequestOne<List<ApplyProject>>(LisConstant.KeyList);
            return responce;
        }

        public static async Task<ApplyPatientInfo> PatientApplyAddA(PatientInfo patient, ApplyBill applyBill, List<AppplyGroup> groups)
        {
            // Patient, bill and groups travel together in one JSON body under separate keys, and
            // the reply is read from KeyList.
            var responce = await ServiceRequestV2.Post(LisConstant.PATIENT_APPLY_ADD)
                                .Json()
                                   .Add(KeyConst.PATIENT, patient)
                                   .Add(KeyConst.APPLYBILL, applyBill)     
                                   .Add(KeyConst.APPLYGROUPS, groups)          
                                .RequestOne<ApplyPatientInfo>(LisConstant.KeyList);
            return responce;
        }

        public static async Task<List<QcSampleProject>> QcTordaVioatesA(string sampleId, string equipId)
        {
            var responce = await ServiceRequestV2.Get(LisConstant.QC_SAMPLE_PROJECT_LIST)
                                .Arg(KeyConst.QC_SAMPLE_ID,sampleId)
                                .Arg(KeyConst.EquipId,equipId)
                                .RequestList<QcSampleProject>(LisConstant.KeyList);
            return responce;
        }

        public static async Task<ResponseEntityV2> QcSampleInfoA(int pageSize, int pageIndex, string equipId, string qcName, bool isNotYetDue)
        {
            var dict = new Dictionary<string, object>(){
                {KeyConst.Page,pageSize },
                {KeyConst.Index,pageIndex },
                {KeyConst.EquipId, equipId},
                {KeyConst.qc_name,qcName },
                {KeyConst.isNotdue,isNotYetDue },
            };
            var responce = await ServiceRequestV2.Get(LisConstant.QC_SAMPLE_INFO_DATAS)
                                .Args(dict)
                                .RequestAsync("", true, 1);
            // The whole response is returned unparsed, so the caller picks out the rows itself.
            return responce;
        }
        public static async Task<List<WdDict>> QcBatchA(int pageSize, int pageIndex, string equipId, string batchName)
        {
            var dict = new Dictionary<string, object>(){
                {KeyConst.Page,pageSize },
                {KeyConst.Index,pageIndex },
                {KeyConst.EquipId, equipId},
                {KeyConst.qc_batch_name,batchName },
                {KeyConst.isNotdue,true },
            };
            var responce = await ServiceRequestV2.Get(LisConstant.QC_SAMPLE_BATCH_DATAS)
                                .Args(dict)
                                .RequestAsync("", true, 1);
            return responce.List<WdDict>(KeyConst.ResultDATA, true);
        }

        public static async Task<List<WdDict>> SerialNumberA(int pageSize, int pageIndex, string conditional)
        {
            var dict = new Dictionary<string, object>(){
                {KeyConst.Page,pageSize },
                {KeyConst.Index,pageIndex },
                {KeyConst.Conditional,conditional },
                {KeyConst.isNotdue,true },
            };
            var responce = await ServiceRequestV2.Get(LisConstant.SerialNumberDatas)
                                .Args(dict)
                                .RequestAsync("", true, 1);
            return responce.List<WdDict>(KeyConst.ResultDATA, true);
        }

        public static async Task<List<WdDict>> Explain()
        {
            return await LisApiUtils.WdDictDatas(LisConstant.Explain);
        }
        /// <summary>
        /// This is a blocking counterpart of Explain. It reads the list under KeyList rather than
        /// TABLE_DATA.
        /// </summary>
        public static List<WdDict> ExplainSync()
        {
            var responce = ServiceRequestV8.Get(LisConstant.Explain)
                                .RequestList<WdDict>(LisConstant.KeyList);
            return responce;
        }

    }
}
