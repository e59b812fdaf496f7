/*
 * Sends inpatient surgery requests (apply, schedule, list, delete, cancel and schedule lookup) to
 * the HIS service through ServiceRequestV2 and returns the decoded result. Most methods are a
 * single request call. SurgeryApplyList also joins each application to its registration record and
 * fills display fields from maps the caller passes in. No state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.Models.View;

namespace RenneZa.Api.V2.His.Api
{
    public class ZySurgeryApi
    {
        /// <summary>
        /// 手术申请录入
        /// </summary>
        public static async Task<bool> Apply(ZySurgeryApply data)
        {
            // The route follows ApplyNo: a positive number edits an existing application, and zero
            // or less adds a new one. For example, ApplyNo 0 posts to "his/zy_surgery_apply/add".
            var result = await ServiceRequestV2.Post("his/zy_surgery_apply/" + (data.ApplyNo > 0 ? "edit" : "add"))
            .Json().AddDataValues(data, true).RequestOne<bool>();
            return result;
        }

        /// <summary>
        /// 手术安排录入
        /// </summary>
        public static async Task<bool> Schedule(ZySurgerySchedule data,bool isAdd)
        {
            // Unlike Apply, the caller picks add or edit through isAdd instead of the record's
            // key.
            var result = await ServiceRequestV2.Post("his/zy_surgery_schedule/" +(isAdd?"add":"edit"))
            .Json().AddDataValues(data, true).RequestOne<bool>();
            return result;
        }


        /// <summary>
        /// 医生申请手术列表
        /// </summary>
        public static async Task<List<PatientApplySurgery>> SurgeryApplyList(long dept, long begin, long end,string statue, 
            Dictionary<Object, Object> DepartmentMap,Dictionary<Object, Object> SexMap)
        {
            // One GET returns two lists, which are read below under the "Apply" and "registerList"
            // keys.
            var result = await ServiceRequestV2.Get("his/zy_surgery_apply/DoctorSurgeryApplyList").Arg("dept", dept).Arg("begin", begin).Arg("end", end).Arg("statue", statue).RequestAsync();
            
            List<PatientApplySurgery> listSur = result.List<PatientApplySurgery>("Apply");

            List<ZhuYuanRegisterInfo> list = result.List<ZhuYuanRegisterInfo>("registerList");

            foreach (PatientApplySurgery applySurgery in listSur)
            {
                // Matches on RegisterId and takes the first registration only. An application with
                // no match is returned without PatientInfo.
                ZhuYuanRegisterInfo info = list.FirstOrDefault(a => a.RegisterId.Equals(applySurgery.RegisterId));
                if (info != null)
                {
                    // Age text joins only the nonzero parts, so 3 years, 0 months and 5 days gives
                    // "3岁5天". If all parts are zero, the text stays empty.
                    String age = info.AgeYear > 0 ? info.AgeYear + "岁" : "";
                    age += info.AgeMonth > 0 ? info.AgeMonth + "月" : "";
                    age += info.AgeDay > 0 ? info.AgeDay + "天" : "";

                    info.AgeInfo = age;

                    // A patient with no LeaveDate has the stay counted up to the current time.
                    DateTime outTime = DateTime.Now;
                    if (!string.IsNullOrEmpty(info.LeaveDate))
                    {
                        outTime = DateTimeUtil.GetDateTime(info.LeaveDate);
                    }
                    info.TotalDays = ZyApiUtils.BuildRuYuanDays(info.EnterTime, outTime);
                    int bedNo = 0;
                    // Letters and CJK characters are stripped before parsing, so "A12床" gives 12.
                    // A null bed, or text that still fails to parse, leaves BedNumber at 0.
                    int.TryParse(Regex.Replace(info.BedNo ?? "", "[a-zA-Z\u4e00-\u9fa5]", ""), out bedNo);
                    info.BedNumber = bedNo;
                    if (!string.IsNullOrEmpty(info.EnterDeptId))
                    {
                        // If the department id is not in the map, the raw id is shown instead of a
                        // name.
                        info.EnterDeptName = DepartmentMap.ContainsKey(info.EnterDeptId) ? DepartmentMap[info.EnterDeptId].ToString()
                            : info.EnterDeptId.ToString();
                    }
                    if (!string.IsNullOrEmpty(info.Sex))
                    {
                        // Same fallback for sex: an unmapped code is shown as it is.
                        info.SexName = SexMap.ContainsKey(info.Sex) ? SexMap[info.Sex].ToString() : info.Sex;
                    }
                    applySurgery.PatientInfo = info;
                }
            }

            return listSur;
        }

        /// <summary>
        /// 病人端手术申请列表
        /// </summary>
        public static async Task<List<ZySurgeryApply>> PatientSurgeryList(string registerId)
        {
            var result = await ServiceRequestV2.Get("his/zy_surgery_apply/PatientSurgeryApplyList").Arg("registerId",registerId).RequestList<ZySurgeryApply>();
            return result;
        }

        /// <summary>
        /// 病人端手术申请列表  删除
        /// </summary>
        public static async Task PatientSurgeryDelete(string registerId,long applyNo)
        {
             // registerId and applyNo are added as separate values, not serialized from an object
             // as Apply does.
             await ServiceRequestV2.Post("his/zy_surgery_apply/Delete").Add("registerId", registerId).Add("applyNo", applyNo).RequestAsync("",true,1);
        }

        /// <summary>
        /// 病人端手术申请列表  单个撤销
        /// </summary>
        public static async Task PatientSurgeryUnuse(string registerId,long applyNo)
        {
            // Same arguments as the delete call, but this posts to the cancel route for one
            // application.
            await ServiceRequestV2.Post("his/zy_surgery_apply/cancel").Add("registerId", registerId).Add("applyNo", applyNo).RequestAsync("", true, 1);
        }

        /// <summary>
        /// 病人端手术申请列表  安排查看
        /// </summary>
        public static async Task<ZySurgerySchedule> PatientSurgerySchedule(long applyNo)
        {
            // The schedule is found by application number alone, without the register id.
            var result = await ServiceRequestV2.Get("his/zy_surgery_schedule/Query").Arg("applyNo", applyNo).RequestOne<ZySurgerySchedule>();
            return result;
        }


    }
}
