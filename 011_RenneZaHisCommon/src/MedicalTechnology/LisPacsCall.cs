/*
 * Turns a hospitalized patient's order records into a batch of medical-technology requests (lab
 * tests, exams and ECGs) and posts that batch to the PACS service. YiJiApply builds one patient
 * header and one item per qualifying order, then hands both to ApplyMulti. ApplyMulti maps them
 * into the request body, adds two system parameters and returns the key the service gives back.
 * YiJiApply retries while no key comes back. After a success it runs the regional
 * mutual-recognition check and starts the upload of the collected lab and exam ids in the
 * background.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Api.V2;
using RenneZa.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.MedicalTechnology;
using RenneZa.His.Common.MedicalTechnology.Model;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.View;
using Renneza.Service.Client;

namespace RenneZa.His.Common.MedicalTechnology
{
    public class LisPacsCall
    {

        /// <summary>
        /// Returns true when the service returns a key, or when no order yields a request. It
        /// returns false if the user abandons the retries or any exception is thrown, because the
        /// empty catch leaves result at its initial value. When localDbYzDatas is null, the cached
        /// order dictionary for the medical-technology module is used to look up item names.
        /// </summary>
        public static async Task<bool> YiJiApply(RenneZa.His.Models.View.ZhuYuanRegisterInfo patientInfo
        , List<PatientYiZhuRec> patientYiZhuRecs, List<dynamic> localDbYzDatas)
        {
            var result = false;
            #region 医技申请
            // Collects the parsed ItemCode of lab (YjType 1) and exam (YjType 2) orders, which are
            // later passed to the regional recognition calls; ECG orders are not added.
            var groupIds = new List<long>();
            var hisApplyCode = "";
            try
            {

                if (localDbYzDatas == null)
                {
                    localDbYzDatas = HisLocalCacheUtil.YiZhuDatas(HisModule.YiJi);
                }
                var lp_p = new LisPacsPeople();//医技申请病人信息
                lp_p.PatientCode = patientInfo.RegisterId;
                lp_p.ZyCode = patientInfo.RegisterId;
                lp_p.PatientName = patientInfo.Name;
                // This value is overwritten below by the plain number chosen in the age-unit
                // branch.
                lp_p.PatientAge = patientInfo.AgeInfo;
                lp_p.SexID = patientInfo.SexName;
                lp_p.ApplyDoctorID = His.his.DoctorIdString;
                lp_p.ApplyDoctor = His.his.UserName;

                lp_p.ApplyDept = His.his.DepartmentName;
                lp_p.ApplyDeptID = His.his.DepartmentId;
                lp_p.Stutas = "Create";

                // Uses the largest non-zero unit. For example, AgeYear 0 and AgeMonth 5 give "5"
                // with unit 月; if both are 0, AgeDay is used even when it is 0.
                var ageunit = "天";
                var age = 1;
                if (patientInfo.AgeYear > 0)
                {
                    ageunit = "岁";
                    age = patientInfo.AgeYear;
                }
                else if (patientInfo.AgeMonth > 0)
                {
                    ageunit = "月";
                    age = patientInfo.AgeMonth;
                }
                else
                {
                    ageunit = "天";
                    age = patientInfo.AgeDay;
                }
                lp_p.PatientAge = age.ToString();
                lp_p.AgeUnit = ageunit;



                lp_p.Diag = patientInfo.EnterDiagName;
                lp_p.BedNo = patientInfo.BedNo;
                lp_p.IdenCard = patientInfo.IdNo;

                var allApplies = new List<LPAppItem>();//医技项目列表

                foreach (var item in patientYiZhuRecs)
                {
                    // Orders carried over from outpatient to inpatient are not requested again,
                    // and orders with an empty ItemCode are skipped.
                    if (item.IsMzToZy)
                        continue;
                    var itemType = item.ItemType;
                    var YjType = item.YjType;
                    var fareCode = item.ItemCode;
                    if ("".Equals(fareCode))
                        continue;//不是计费项目
                    LPAppItem info = new LPAppItem();
                    info.ApplyKind = ApplyType.DefaultType;
                    // Only item type 5 produces a request. Any other item type, and any YjType
                    // other than 1, 2 or 3, is dropped.
                    if (itemType == 5)
                    {
                        info.YJCode = fareCode;
                        if (YjType == 1)
                        {
                            long jy_id = 0;
                            // A code that does not parse as a long still gets a request item, but
                            // it stays out of groupIds.
                            if (long.TryParse(item.ItemCode, out jy_id))
                            {
                                groupIds.Add(jy_id);
                            }
                            info.ApplyKind = ApplyType.JianYan;
                        }
                        else if (YjType == 2)
                        {
                            long jc_id = 0;
                            if (long.TryParse(item.ItemCode, out jc_id))
                            {
                                groupIds.Add(jc_id);
                            }
                            info.ApplyKind = ApplyType.JianCha;
                        }
                        else if (YjType == 3)
                        {
                            info.ApplyKind = ApplyType.XinDian;
                        }
                        else
                        {
                            continue;//不是医技
                        }
                        string jc_jw = item.CheckBody;
                        string jc_ts = item.CheckEq;
                        string jc_purpose = item.DoctorZt;//检查目的
                        decimal s_fare = 0;
                        foreach (var f in item.YzFareDatas)
                        {
                            // Quantity is truncated to int before it is multiplied. For example,
                            // quantity 2.5 at retail price 10 adds 20, not 25.
                            s_fare = s_fare + (int)f.Quantity * f.RetailPrice;
                        }

                        info.Stutas = "Create";
                        info.Target = jc_purpose;
                        info.YJFare = s_fare;

                        // The display name comes from the first cached record with the same
                        // ItemCode.
                        var dbzl = localDbYzDatas.FirstOrDefault(s => fareCode.Equals(s.ItemCode));
                        info.YJName = dbzl.ItemName;
                        info.YzCode = item.YzNo.ToString();
                        info.CheckEQ = jc_ts;
                        info.CheckBody = jc_jw;
                        info.ExeDeptId = item.ReceiveDeptId.ToString();
                        allApplies.Add(info);
                    }

                }

                var message = "";
                if (allApplies != null && allApplies.Count > 0)
                {
                    message = await LisPacsCall.ApplyMulti(ApplyChannel.ZhuYuan, lp_p, allApplies);
                    // The first call plus retries at g=1 and g=2 make three attempts without
                    // asking the user. From g=3 on, each further empty response asks for
                    // confirmation. Declining sets the abandon message, which ends the loop and
                    // counts as failure.
                    int g = 1;
                    while (string.IsNullOrEmpty(message))
                    {
                        if (g >= 3 && !WdWinUtils.WinConfirm("当前连续申请3次失败，请重新核查网络（如确认成功，可选择取消）是否需要点击继续申请按钮进行申请！", "提示"))
                        {
                            message = "放弃医技申请！";
                        }
                        else
                        {
                            message = await LisPacsCall.ApplyMulti(ApplyChannel.ZhuYuan, lp_p, allApplies);
                        }
                        g++;
                    }
                    // The abandon text doubles as a sentinel, so it must match the text assigned
                    // in the loop exactly.
                    if (!string.IsNullOrEmpty(message) && !"放弃医技申请！".Equals(message))
                    {
                        result = true;
                    }

                    if (result == true)
                    {
                        //判断是否需要进行区域互认
                        hisApplyCode = AreaRecognizeEachOther.OpenForEach(groupIds, patientInfo.Name, patientInfo.IdNo, patientInfo.RegisterId,
                            HisModule.YiJi);
                        // The upload is not awaited, so YiJiApply returns without waiting for it,
                        // and any failure inside it does not affect the result.
                        Task.Run(() =>
                        {
                            AreaRecognizeEachOther.UploadApplyInfo(groupIds,
                            patientInfo.Name, patientInfo.IdNo, patientInfo.RegisterId, hisApplyCode, HisModule.YiJi);
                        });
                    }
                }
                else//无检查申请
                {
                    result = true;
                }
            }
            catch { };
            #endregion

            return result;
        }




        /// <summary>
        /// Returns the service's primary-key string on success. It returns null for a null or empty
        /// list, or after an exception, which is shown to the user in an alert. YiJiApply treats
        /// null or empty as failure and retries. ModuleId selects the module whose parameters are
        /// sent with the request.
        /// </summary>
        public static async Task<string> ApplyMulti(ApplyChannel source, LisPacsPeople peo, List<LPAppItem> applist, int ModuleId = 102000)
        {
            try
            {
                if (applist == null || applist.Count() == 0)
                {

                    return null;
                }
                var requestJo = new Dictionary<string, object>();
                // Two module parameters travel with the request under the keys defined in
                // HisSysParam.
                requestJo.Add(HisSysParam.SysParams, HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100069));
                requestJo.Add(HisSysParam.JuhuaSysPars, HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100241));


                var sqpeo = new YjApplyRec();
                sqpeo.ApplySource = (int)source;
                sqpeo.SickCode = peo.PatientCode;
                sqpeo.SickName = peo.PatientName;
                sqpeo.SickSex = peo.SexID;
                // Numeric fields pass through NumberUtil with a fallback of 0, so a text age or id
                // that does not parse is sent as 0.
                sqpeo.SickAge = NumberUtil.ToInt(peo.PatientAge, 0);
                sqpeo.AgeUnit = peo.AgeUnit;
                sqpeo.IdenCard = peo.IdenCard;
                sqpeo.ApplyDeptId = NumberUtil.ToLong(peo.ApplyDeptID, 0);
                sqpeo.ApplyDept = peo.ApplyDept;
                sqpeo.ApplyDoctorId = NumberUtil.ToLong(peo.ApplyDoctorID, 0);
                sqpeo.ApplyDoctor = peo.ApplyDoctor;
                sqpeo.Diagnosis = peo.Diag;
                sqpeo.BedNo = peo.BedNo;
                sqpeo.HospitalCode = His.his.HospitalCode;
                sqpeo.OperatorId = His.his.UserId;
                sqpeo.OperatorName = His.his.UserName;
                sqpeo.Status = NumberUtil.ToInt(peo.Stutas, 0);
                // The patient header and the item list go under the keys "YjApplyD" and
                // "YjApplyDetails".
                requestJo.Add("YjApplyD", sqpeo);

                List<YjApplyDetailExt> listDetail = new List<YjApplyDetailExt>();
                foreach (var app in applist)
                {
                    var detail = new YjApplyDetailExt();
                    detail.ApplyKind = (int)app.ApplyKind;
                    // Each detail repeats the channel of the header, so every item records the
                    // same source.
                    detail.ApplySource = (int)source;
                    detail.YjCode = app.YJCode;
                    detail.YjName = app.YJName;
                    detail.YjFare = app.YJFare;
                    detail.YzCode = NumberUtil.ToLong(app.YzCode, 0);
                    detail.DeviceFlag = app.CheckEQ;
                    detail.CheckArea = app.CheckBody;
                    detail.InspectionPurpose = app.Target;
                    detail.Status = NumberUtil.ToInt(app.Stutas, 0);
                    detail.ExeDeptId = app.ExeDeptId;
                    listDetail.Add(detail);
                }
                requestJo.Add("YjApplyDetails", listDetail);


                string message = null;
                var response = await ServiceRequestV2.Post(AppService.PACsController + "/Apply")
                    .Json()
                    .AddDataValues(requestJo, false, true).RequestAsync("", true, 1);
                // Only the "guidPrimaryKeyValue" field of the response is used as the result.
                message = response.One<string>("guidPrimaryKeyValue", true);
                return message;
            }
            catch (System.Exception ex)
            {
                WdWinUtils.Alert(ex.Message, "提示");
            }
            return null;
        }
    }
}
