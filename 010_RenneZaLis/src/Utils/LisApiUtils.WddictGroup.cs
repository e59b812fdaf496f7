/*
 * Static helpers on the partial LisApiUtils class exchange laboratory data with a service and a
 * local cache. Each remote call builds a ServiceRequestV2 from a LisConstant endpoint and
 * ValidConvert keys, then awaits RequestAsync. The list queries take the Rows field of the
 * response and turn it into a typed list. Dictionary groups come from HisLocalCacheUtil instead,
 * and only after its load has finished.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using RenneZa.Lis.Valid;
using RenneZa.Lis.Models;
using Renneza.Service.Client;
using RenneZa.His.Common.HisCache;

namespace RenneZa.Lis.Utils
{
    public partial class LisApiUtils
    {
        /// <summary>
        /// Patient id, name and sex come from the PatientInfo, while age, age unit and the
        /// department and doctor fields come from the ApplyBill, all sent as one JSON POST; the
        /// response is not returned to the caller.
        /// </summary>
        public static async Task PatientApplyUpdate(PatientInfo patient, ApplyBill applyInfo)
        {
            await ServiceRequestV2
                .Post(LisConstant.PATIENT_APPLY_UPDATE)
                .Add(ValidConvert.PatientId, patient.Id, false)
                .Add(ValidConvert.PatientName, patient.PatientName, false)
                .Add(ValidConvert.PatientSexToApply, patient.Sex, false)
                .Add(ValidConvert.PatientAge, applyInfo.Age, false)
                .Add(ValidConvert.PatientAgeUnit, applyInfo.AgeUnit, false)
                .Add(ValidConvert.AppId, applyInfo.Id, false)
                .Add(ValidConvert.TestSource, applyInfo.TestSource, false)
                .Add(ValidConvert.PatientSource, applyInfo.PatientSource, false)
                .Add(ValidConvert.ApplyDept, applyInfo.ApplyDept, false)
                .Add(ValidConvert.ApplyDeptName, applyInfo.ApplyDeptName, false)
                .Add(ValidConvert.ApplyDoctor, applyInfo.ApplyDoctor, false)
                .Add(ValidConvert.ApplyDoctorName, applyInfo.ApplyDoctorName, false)
                .Json().RequestAsync();
        }

        /// <summary>
        /// The body is built from the EquipMachineNumber object's own values rather than from
        /// listed fields.
        /// </summary>
        public static async Task EquipMachineNumberUpdate(EquipMachineNumber equipMachine)
        {
            await ServiceRequestV2.Post(LisConstant.MACHINE_NUMBER_UPDATE)
                .AddDataValues(equipMachine, true, false)
                .RequestAsync();
        }

        /// <summary>
        /// The department id is read from the current His.his session rather than passed in, so
        /// every query is scoped to that department; the date strings are forwarded unchanged.
        /// </summary>
        public static async Task<ResponseEntityV2> UrgentValueDatas(int pageSize, int pageIndex, string equipId,
            string applyBegin, string applyEnd)
        {
            return await ServiceRequestV2.Get(LisConstant.URGENT_VALUE_DATAS)
                .Args(new Dictionary<string, object>
                {
                    { ValidConvert.PageSize, pageSize },
                    { ValidConvert.PageIndex, pageIndex },
                    { ValidConvert.EquipId, equipId },
                    { ValidConvert.ApplyBegin, applyBegin },
                    { ValidConvert.ApplyEnd, applyEnd },
                    { ValidConvert.DepartmentId, RenneZa.His.Common.His.his.DepartmentId }
                })
                .RequestAsync();
        }

        /// <summary>
        /// 获取检验类型
        /// </summary>
        public static async Task<List<TestType>> TestTypeDatas(StateType stateType, bool global = false)
        {
            // Only page 0 is requested, with a page size of 200; the state type is sent as the
            // integer from GetHashCode, and Rows is converted to TestType objects.
            return (await ServiceRequestV2.Get(LisConstant.TEST_TYPE_DATAS)
                   .Args(new Dictionary<string, object>
                   {
                       { ValidConvert.PageSize, 200 },
                       { ValidConvert.PageIndex, 0 },
                       { ValidConvert.StateType, stateType.GetHashCode() },
                       { ValidConvert.Global, global }
                   })
                   .RequestAsync()).List<TestType>(ValidConvert.Rows, true);
        }

        /// <summary>
        /// 获取工作站
        /// </summary>
        public static async Task<List<WorkStation>> WorkSite(StateType stateType)
        {
            // The request matches TestTypeDatas except that no Global flag is sent.
            return (await ServiceRequestV2.Get(LisConstant.WORK_SITE_DATAS)
                   .Args(new Dictionary<string, object>
                   {
                       { ValidConvert.PageSize, 200 },
                       { ValidConvert.PageIndex, 0 },
                       { ValidConvert.StateType, stateType.GetHashCode() }
                   })
                   .RequestAsync()).List<WorkStation>(ValidConvert.Rows, true);
        }

        public static async Task<List<WdDict>> WddictGroup(string groupId)
        {
            try
            {
                // Waiting here means the group is read only after the cache has finished loading.
                await HisLocalCacheUtil.WaitCacheLoaded();
                var data = HisLocalCacheUtil.LoadGroupData(groupId);
                List<WdDict> lignst = new List<WdDict>();
                // Items are dynamic, so GroupID is converted with ToString while Key and Value are
                // assigned as they are.
                foreach (dynamic de in data)
                {
                    lignst.Add(new WdDict()
                    {
                        GroupID = de.GroupID.ToString(),
                        Key = de.Key,
                        Value = de.Value
                    });
                }
                // Any exception, including a missing member on a dynamic item, returns an empty
                // list, so callers cannot tell a failure from an empty group.
                return lignst;
            }
            catch (Exception) { return new List<WdDict>(); }
        }
    }
}
