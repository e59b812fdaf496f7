/*
 * Builds the list of patients whose cost details are sent to medical insurance, and keeps each
 * patient's case info across an upload. QueryCommandAsync takes either the DRG list from the
 * registration API or the single YxDipPatient. It wraps each patient in an upload instance chosen
 * by patient source, then attaches cost info fetched from YxDipApi. PerformCommandAsync snapshots
 * Result by Uuid, runs the base command, then copies the earlier CaseInfo back onto matching
 * items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Dip.HljYxDip;
using RenneZa.His.YiBao.Model;
using RenneZa.Common.Fragments;
using Renneza.Service.Client.Data;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// 上传费用明细到医保的页面逻辑
    /// </summary>
    public partial class UploadCostDetailToYBMgrFgmVM : ListViewModel<object>, IYbProcessMessage
    {
        /// <summary>
        /// 获取在院记录
        /// </summary>
        /// <param name="param"></param>
        /// <returns>返回待上传费用明细的病人信息集合</returns>
        public override async Task<object> QueryCommandAsync(object param)
        {
            Fragment.Loading?.Show("正在扫描需要上传费用明细的病人……");
            List<dynamic> startPatientInHosList = new List<dynamic>();

            // The string "DRG" selects the bulk API query; any other param, including null, falls
            // back to the single current YxDipPatient, if one is set.
            if ("DRG".Equals(param))
            {
                startPatientInHosList = (await ZyRegisterInfoApi.ListDrYbUploadCost(BuildQueryData(), 99999, 0)).DataList;
            }
            else
            {
                if (YxDipPatient != null)
                {
                    startPatientInHosList.Add(YxDipPatient);
                }
            }
            // With no patients the method returns null rather than an empty list.
            if (startPatientInHosList.Count == 0) return null;

            List<YBUploadCostDetail> uploadCostDetails = new List<YBUploadCostDetail>();

            for (int i = 0; i < startPatientInHosList.Count; i++)
            {
                dynamic item = startPatientInHosList[i];
                Fragment.Loading?.Show($"正在同步病人费用（{i + 1}/{startPatientInHosList.Count}）");
                int medinsPatientSource = item.medinsPatientSource;
                YBContext context = YBPanelVM.NewContext(null);
                context["try3GetKsDm"] = item.try3GetKsDm ? "1" : "0";

                // The patient source picks which upload implementation handles this patient; the
                // context carries the "1"/"0" flag derived from the item's boolean try3GetKsDm.
                YBUploadCostDetail unitetran = await GetUploadInstance(medinsPatientSource).AssignContext(context, item);

                string hospitalCode = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode;
                // Cost info is fetched once per patient, in sequence, keyed by the hospital code
                // and the patient's zfrycyZyjzlsh value.
                var costCaseInfo = await YxDipApi.GetCostInfo(hospitalCode, (string)item.zfrycyZyjzlsh);

                unitetran.CaseInfo = costCaseInfo;
                uploadCostDetails.Add(unitetran);
            }

            return uploadCostDetails;
        }

        /// <summary>
        /// 上传费用明细
        /// </summary>
        /// <param name="param">INVOKE_ALIAS</param>
        /// <returns></returns>
        public override async Task PerformCommandAsync(object param)
        {
            Dictionary<string, YBUploadCostDetail> Last = new Dictionary<string, YBUploadCostDetail>();
            // The snapshot must be taken before the base call; ToDictionary throws if two items
            // share a Uuid.
            if (Result != null)
            {
                // 将上传结果存储起来为了和下次的数据进行比较
                Last = (Result as List<YBUploadCostDetail>).ToDictionary(e => e.Uuid, e => e as YBUploadCostDetail);
            }

            await base.PerformCommandAsync(param);

            if (Result != null)
            {
                // 进行这种比较的原因是因为UploadCostInstance的List<YBUploadCostReq> Data与List<YBUploadCostDetail> Result这两个属性在给CostInstance查询住院结果时会出现结果集大小不匹配的问题
                // 为的是解决由于CostInstance对象的List<YBUploadCostReq> Data与List<YBUploadCostDetail> Result这两个属性维护的结果集不一致而导致的错误数据体的上传，在费用明细上出现数据错误，比如费用明细上的时间统一均为2019-01-32这种情况
                foreach (YBUploadCostDetail item in (Result as List<YBUploadCostDetail>))
                {
                    // Items whose Uuid was absent from the previous Result keep their current
                    // CaseInfo unchanged.
                    if (!Last.ContainsKey(item.Uuid)) continue;
                    item.CaseInfo = Last[item.Uuid].CaseInfo;
                }
            }
        }
    }
}
