using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models;
using Renneza.Service.Client.Data;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common;
using RenneZa.His.Common;

namespace RenneZa.ThirdParty.Interface.Soldevex.Fragments
{
    /// <summary>
    /// 阿里健康追溯码上传
    /// </summary>
    public partial class TraceCodeToAliViewModel : ListViewModel<dynamic>
    {
        /// <summary>
        /// 加载窗口时执行
        /// </summary>
        protected async Task OnLoaded()
        {
           
            // Filter maps and their defaults are set only after the local cache has loaded.
            await HisLocalCacheUtil.WaitCacheLoaded(Loading);

            //开始时间
            Begin = DateTime.Now.Date.AddMonths(-1);
            //截止时间
            End = DateTime.Now.Date.AddDays(1).AddSeconds(-1);

            //上传状态
            UploadStatusMap = new Dictionary<object, object>
            {
                {"","全部"},
                {"003","已上传"},
                {"004","已作废"}
            };

            // The default must be a key of UploadStatusMap so the selector shows a matching entry.
            UploadStatus = "";

            // Unlike UploadStatusMap, this map has "CANCEL", the code UpLoadTraceCode sends when
            // uploadAll is true.
            UploadStatusMap1 = new Dictionary<object, object>
            {
                {"003","已上传"},
                {"004","已作废"},
                {"CANCEL","撤销"}
            };

            //门诊/住院
            MzOrZyMap= new Dictionary<object, object>
            {
                {"003","全部"},
                {"004","住院"},
                {"CANCEL","门特"}
            };

            // The default must be a key of MzOrZyMap.
            MzOrZy = "003";

            //出入库类型
            SETL_STATUSMap = new Dictionary<object, object>
            {
                {"003","销售"},
                {"004","退货"}
            };

            //每页显示条数
            PageSize = 50;

            //结算类型
            PatientCostTypeMap = new Dictionary<object, object>
            {
                {"","全部"},
                {"003","城镇职工基本医疗保险"},
                {"004","城乡居民基本医疗保险"}
            };
            PatientCostType = "";

            //是否为西药
            IsXiYao = true;

            //是否为中成药
            IsZhongChengYao = true;

            //是否启用云非现金药品
            IsUseSoldevex = SysConstant.IsUseAliSoldevex;
        }

#if false // repeats IsUseSoldevex of TraceCodeToAliViewModel.cs, which keeps its value in the model
        /// <summary>
        /// 商户账号是否启用阿里非现金药品
        /// </summary>
        public bool IsUseSoldevex { get; private set; }
#endif

#if false // another version's paging hook (ListViewModel has no GetData) on a route 026 lacks (GetAliFreeDrugTraceCode); nothing calls it
        public override async Task<Renneza.Service.Client.Data.Paged<object>> GetData(Dictionary<string, object> data, int size, int page)
        {

            // The indexer throws KeyNotFoundException if a filter key is absent; the ?. only
            // covers a present key with a null value.
            string LabelCode = data["LabelCode"]?.ToString();
            string UpLoadType = data["UpLoadType"]?.ToString();
            string SetlStatus = data["SetlStatus"]?.ToString();
            string patientCostType = data["PatientCostType"]?.ToString();

            Dictionary<string, object> dLabel = new Dictionary<string, object>();

            //查询条件
            dLabel.Add("Begin", Begin);
            // Begin and End come from the view model, not from data, so the date range applies to
            // every page.
            dLabel.Add("End", End);
            dLabel.Add("LabelCode", LabelCode);
            dLabel.Add("Page", page);
            dLabel.Add("Size", size);
            dLabel.Add("UpLoadType", UpLoadType);
            dLabel.Add("SetlStatus", SetlStatus);
            dLabel.Add("PatientCostType", patientCostType);

            
            return await AliHealthTraceCodeApi.GetAliFreeDrugTraceCode(dLabel);
        }
#endif

        /// <summary>
        /// 上传追溯码
        /// </summary>
        /// <param name="patient">患者信息</param>
        /// <param name="rec">收费明细</param>
        /// <param name="uploadAll">是否上传全部</param>
        /// <param name="codes">批量追踪码集合</param>
        /// <returns></returns>
        public async Task UpLoadTraceCode(dynamic patient, dynamic rec, bool uploadAll, List<string> codes)
        {
            // Assigning a dynamic value to a string forces a runtime conversion, which throws if
            // the field is not a string.
            string PATIENT_UPS_CODE = patient.PATIENT_UPS_CODE;
            string CHARGE_DETL_SID = rec.CHARGE_DETL_SID;

            Dictionary<string, object> data = new Dictionary<string, object>();

            // These fields go into the request as their runtime values, unconverted.
            data.Add("SetlId", rec.SETL_ID);
            data.Add("ChargeDetlSid", CHARGE_DETL_SID);
            data.Add("DrugCode", rec.DRUG_CODE);
            data.Add("Quantity", rec.QUANTITY);
            data.Add("SetlTime", rec.SETL_TIME);
            data.Add("PatientUpsCode", PATIENT_UPS_CODE);
            data.Add("LabelCode", "");
            // uploadAll true sends "CANCEL" and false sends "004", both keys of UploadStatusMap1.
            data.Add("UpLoadType", uploadAll ? "CANCEL" : "004");
            data.Add("Codes", codes);

            await AliHealthTraceCodeApi.UpdateXiaoShouStatus(data);
        }
    }
}
