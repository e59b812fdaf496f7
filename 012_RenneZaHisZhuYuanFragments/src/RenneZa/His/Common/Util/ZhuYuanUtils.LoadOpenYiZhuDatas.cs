/*
 * Loads a patient's order rows (医嘱) from the service, filters them by station type and attaches
 * matching fee records. It also builds new order rows, either from objects passed in or from a
 * stored order template fetched by id, and requests generated order sheets. Inpatient register
 * lists are loaded paged or through a posted query, then each row gets display fields: age text,
 * days in hospital, names looked up in static maps, and a numeric bed number. InitStaticMapDatas
 * runs before any map lookup, and every loader logs and swallows its own exceptions instead of
 * throwing.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Collections.Generic;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.Emr.Main.Commons;
using RenneZa.His.ZhuYuan.Model;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.Common.Interfaces;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;
using System.Collections.ObjectModel;
using System.Linq;

namespace RenneZa.His.Common.Util
{
    public static partial class ZhuYuanUtils
    {


        /// <summary>
        /// Fetches every order for patientCode, filters by stationType, groups the rows, then
        /// attaches fee records when loadFare is true. Any stationType other than 2, 3 or 4 keeps
        /// the full list. For 4 both filters run in turn. The second keeps a superset of what the
        /// first keeps, so 4 ends with the same rows as 2.
        /// </summary>
        public static async Task<List<PatientYiZhuRec>> LoadPatientYiZhuDatas(ILoading loading, string patientCode, int stationType, bool loadFare = true)
        {
            var yzDatas = new List<PatientYiZhuRec>();

            try
            {
                // loading may be null. Each progress message is then skipped.
                loading?.Show("医嘱加载...");
                var yzdatas = await ServiceRequestV2.Get(HisApi.ZhuYuan_YiZhu_GetPatientYiZhus)
                             .Arg("patientCode", patientCode).RequestList<PatientYiZhuRec>(V.V2_DataKeys_Datas);

                yzDatas = yzdatas;
                if (stationType == 2 || stationType == 4)
                {
                    // Station 2 keeps rows flagged long or short (IsLongDoctor or IsShortDoctor
                    // equal to 1). It drops YzPropNo 4 and statuses 4, 5 and 9. Example: a long
                    // row with YzStatus 5 is removed, while a short row with YzStatus 1 is kept.
                    yzDatas = yzDatas.FindAll(yz => (yz.IsLongDoctor == 1 || yz.IsShortDoctor == 1) && (yz.YzPropNo != 4 && yz.YzStatus != 4 && yz.YzStatus != 5 && yz.YzStatus != 9));
                }

                if (stationType == 3 || stationType == 4)
                {
                    // Station 3 also accepts IsImmDoctor rows and rows with ReceProp 4, with the
                    // same YzPropNo and status exclusions.
                    yzDatas = yzDatas.FindAll(yz => (yz.IsLongDoctor == 1 || yz.IsImmDoctor == 1 || yz.IsShortDoctor == 1 || yz.ReceProp == 4) && (yz.YzPropNo != 4 && yz.YzStatus != 4 && yz.YzStatus != 5 && yz.YzStatus != 9));
                }

                // A null or empty list returns here without grouping and without a fee request.
                if (!(yzDatas?.Count > 0))
                {
                    return yzDatas;
                }

                // YiZhuDatasGroup receives the filtered list before fees are attached, so it sees
                // only the rows that will be returned.
                YiZhuDatasGroup(yzDatas);

                // datas stays null when loadFare is false or the fee request throws. Every row
                // then takes the empty-collection branch below.
                List<ZyYzCostRecExt> datas = null;
                if (loadFare)
                {
                    // A failed fee load is swallowed so the orders are still returned, only
                    // without fees.
                    try
                    {
                        loading?.Show("费用加载...");
                        datas = await LoadYiZhuFareDatas(patientCode);
                    }
                    catch (Exception ex)
                    {

                    }
                }

                foreach (var yzRow in yzDatas)
                {

                    yzRow.IsUpdate = true;

                    #region 获取该项目的医保匹配信息

                    // HisUtils.GetYbMatchItemByCode gets the row itself along with its ItemCode,
                    // and is called for every returned row.
                    HisUtils.GetYbMatchItemByCode(yzRow.ItemCode, yzRow);

                    #endregion


                    // A fee belongs to a row only when YzNo, ItemCode and the doctor stop time all
                    // match. Fees that differ only in stop time stay with a different row.
                    var fareDatas = datas?.FindAll(f =>
                    f.YzNo == yzRow.YzNo
                    && ((yzRow.ItemCode == f.ItemCode && yzRow.YzDoctorStopDate == f.DoctorStopTime)));
                    if (fareDatas?.Count> 0 )
                    {
                        // Matched fees are ordered by Id before they are wrapped for binding.
                        yzRow.YzFareDatas = new ObservableCollection<ZyYzCostRecExt>(fareDatas.OrderBy(x => x.Id));
                        
                    }
                    else {
                        yzRow.YzFareDatas = new ObservableCollection<ZyYzCostRecExt>(); //因 重新设置this.data 时  绑定的费用采集datagrid不能自动恢复
                      
                    }

                }


            }
            catch (Exception ex)
            {
                // Only the stack trace is written. The method then returns yzDatas as it stood
                // when the exception occurred, so it may be unfiltered or only partly given fees.
                Console.WriteLine(ex.StackTrace);
            }
            return yzDatas;
        }


        /// <summary>
        /// Builds new order rows from one of two sources. If openYiZhuDatas has items, each one is
        /// converted by JSON cast. Otherwise the template details for id and virtue are requested,
        /// and each detail is copied into a fresh row. The result is never null; on failure it is
        /// empty.
        /// </summary>
        public static async Task<List<PatientYiZhuRec>> LoadOpenYiZhuDatas(ILoading loading, string id, List<object> openYiZhuDatas, int virtue)
        {
            var yzDatas = new List<PatientYiZhuRec>();

            try
            {
                if (openYiZhuDatas?.Count > 0)
                {
                    try
                    {
                        // ToList converts every item before any is added. If one cast throws, the
                        // inner catch leaves yzDatas empty rather than partly filled.
                        var newYzDatas = openYiZhuDatas.Select(o=>JsonSerialize.JsonCast<PatientYiZhuRec>(o)).ToList();
                        foreach (var newYzRow in newYzDatas)
                        {
                            yzDatas.Add(newYzRow);
                        }
                    }

                    catch (Exception ex)
                    {

                    }
                }
                else
                {
                    // This branch runs only when no objects were passed in. A failed request ends
                    // in the outer catch, which returns an empty list.
                    var models = await ServiceRequestV2.Get(HisApi.Api_ZV2_yzmodels_getById)
                          .Arg("id", id).Arg("virtue", virtue).RequestList<ZyDictYzModelDetail>();

                    foreach (var model in models)
                    {
                        var yzRow = new PatientYiZhuRec();

                        yzRow.ItemCode = model.ItemCode;
                        yzRow.ItemName = model.ItemName;
                        yzRow.DeptCode = model.DeptCode;
                        yzRow.ItemQty = model.ItemQty;
                        yzRow.CountUnit = model.CountUnit;
                        yzRow.SampleNumbers = model.SampleNumbers;


                        yzRow.RelaOrderNo = model.RelaOrderNo;
                        // RelIntRelaNo takes RelaOrderNo here and is assigned the same value again
                        // further down.
                        yzRow.RelIntRelaNo = model.RelaOrderNo;
                        yzRow.LabIdenti = model.LabIdenti;
                        yzRow.CheckPart = model.CheckPart;
                        yzRow.NeedSkinTest = model.NeedSkinTest;
                        yzRow.RegInvdFlag = model.RegInvdFlag;
                        yzRow.InvdFlag = model.InvdFlag;


                        //医嘱类型
                        yzRow.IsLongDoctor = model.YzType == 0 ? 1 : 0;
                        // YzType drives three fields at once. 0 makes a long order with
                        // IsLongDoctor 1. Any other value, for example 1, gives IsLongDoctor 0 and
                        // the short branch below.
                        yzRow.IsLongOrder = model.YzType;
                        yzRow.OrderType = model.YzType;
                        // Both branches start the row at YzStatus 1. Only long rows set IsTempAdd,
                        // and only the depiction text tells the two apart in display.
                        if (yzRow.OrderType == 0)
                        {
                            yzRow.IsTempAdd = true; //手动添加
                            yzRow.IsShortDoctor = 0;

                            yzRow.YzStatus = 1;
                            yzRow.YzDepict = "新开[长]";

                        }
                        else
                        {
                            yzRow.YzStatus = 1;
                            yzRow.IsShortDoctor = 1;
                            yzRow.YzDepict = "新开[临]";
                        }
                        // A row built from a template is never flagged immediate.
                        yzRow.IsImmDoctor = 0;

                        yzRow.CalNo = model.CalNo;
                        yzRow.RelIntRelaNo = yzRow.RelaOrderNo;
                        yzRow.SampleNumbers = model.SampleNumbers;
                        yzRow.ReceptionType = model.ReceptionType;
                        yzRow.ReceptionCount = model.ReceptionCount;
                        yzRow.ReceptionUnit = model.ReceptionUnit;
                        // Fitted template items show "╲" instead of the item name in the display
                        // column. ItemName still holds the real name.
                        yzRow.ItemNameDisplay = model.Fitted ? "╲" : model.ItemName;
                        yzRow.Del = 0;

                        yzRow.RecFlag = model.RecFlag;
                        // YzPreLong counts one more than FrequencyTimes, multiplied by the
                        // quantity. Example: FrequencyTimes 2 and ItemQty 3 give (2 + 1) * 3 = 9.
                        yzRow.YzPreLong = (model.FrequencyTimes + 1) * model.ItemQty;
                        yzRow.PreTime = model.PreTime;
                        yzRow.HosImplGroup = 0;
                        yzRow.ControlFlag = model.ControlFlag;
                        // Height is stored as the string "24", not as a number.
                        yzRow.Height = "24";
                        yzRow.ContinQty = model.ItemQty;
                        yzRow.SingleDose = model.SingleDose;
                        yzRow.DoseCountUnit = model.DoseCountUnit;

                        // The view copies of dose and dose unit start equal to the stored values.
                        // They are separate properties, so they can later differ.
                        yzRow.SingleDoseView = model.SingleDose;
                        yzRow.DoseCountUnitView = model.DoseCountUnit;
                        yzRow.Prescription = model.Prescription;
                        yzRow.RecipeNo = model.RecipeNo;
                        yzRow.OperationOrderFlag = model.OperationOrderFlag;
                        yzRow.OperLevel = model.OperLevel;
                        yzRow.OperLocusFlag = model.OperLocusFlag;
                        yzRow.AntiTag = model.AntiTag;


                        //是否皮试医嘱
                        yzRow.SkinTestOrder = model.SkinTestOrder;
                        yzRow.SkinTestResult = model.SkinTestResult;
                        yzRow.KssFlag = model.KssFlag;
                        // RegInvdFlag was already copied above, and this sets the same value
                        // again.
                        yzRow.RegInvdFlag = model.RegInvdFlag;

                        //医嘱属性
                        yzRow.YzPropNo = model.YzPropNo;
                        yzRow.ReceProp = model.ReceProp;
                        yzRow.MethodCode = model.MethodCode;
                        yzRow.FrequencyCode = model.FrequencyCode;
                        yzRow.FrequencyTimes = model.FrequencyTimes;
                        yzRow.PushSpeed = model.PushSpeed;
                        yzRow.SpeedUnit = model.SpeedUnit;
                        yzRow.UsedTime = model.UsedTime;


                        yzDatas.Add(yzRow);
                    }

                }


            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
            }
            return yzDatas;
        }


        /// <summary>
        /// Passes every argument through as a query argument to the sheet-creation request. It
        /// returns the response's Dynamics() unchanged, with no local checks or exception handling.
        /// </summary>
        public static async Task<List<object>> CreateYzSheets(ILoading loading, string hospCode, string registerIds,
            string begin, string end, string gyCode, string printType)
        {
            var response = await ServiceRequestV2.Get(HisApi.Api_Zv2_ZhuYuan_CreateYzSheets)
                .Arg("hospCode", hospCode)
                .Arg("registerIds", registerIds)
                .Arg("begin", begin)
                .Arg("end", end)
                .Arg("gyCode", gyCode)
                .Arg("printType", printType)
                .RequestAsync();
            return response.Dynamics();
        }


        /// <summary>
        /// Requests one page of inpatient registers filtered by the search model and the other
        /// arguments, then fills display fields on each row. The department always comes from
        /// His.his.DepartmentId, not from the arguments.
        /// </summary>
        public static async Task<Paged<ZhuYuanRegisterInfo>> GetZhuYuanRegisterPageDatas(PatientModel patientSearch, int pageSize, int pageIndex,
            int queryType, int stationType, string begin, string end, string searchKey, string canExecute, long executeDate)
        {
            // A null search model becomes an empty one, so the property reads below do not throw.
            if (patientSearch == null)
            {
                patientSearch = new PatientModel();
            }

            var response = await ServiceRequestV2.Get("zhuyuan/register/page")
                .Arg("pageSize", pageSize.ToString())
                .Arg("pageIndex", pageIndex.ToString())
                .Arg("deptId", His.his.DepartmentId)
                .Arg("queryType", queryType.ToString())
                .Arg("stationType", stationType.ToString())
                .Arg("beginDate", begin)
                .Arg("endDate", end)
                .Arg("patientName", patientSearch.PatientName)
                .Arg("zhuYuanCode", patientSearch.ZhuYuanCode)
                .Arg("sexId", patientSearch.SexID)
                .Arg("bedCode", patientSearch.BedCode)
                .Arg("patientDiag", patientSearch.PatientDiag)
                .Arg("bingQingCode", patientSearch.BingQingCode)
                .Arg("hlLevel", patientSearch.HLLevel)
                .Arg("zyDoctorId", patientSearch.ZYDoctorId)
                .Arg("searchKey", searchKey)
                .Arg("canExecute", canExecute)
                .Arg("executeDate", executeDate)
                .RequestAsync();

            // The total count and the page rows are read from the "total" and "datas" keys of the
            // same response.
            var total = response.TotalRecord("total");
            var pageDatas = response.PageList<ZhuYuanRegisterInfo>("datas");

            // Must run before the loop, which reads DepartmentMap, DoctorMap, PatientSexMap,
            // BrTypeMap and BingQingMap.
            InitStaticMapDatas();

            foreach (var item in pageDatas)
            {
                // Only non-zero parts appear. Example: year 0, month 3, day 5 give "3个月5天", and
                // all zeros give an empty string.
                var ageInfo = item.AgeYear > 0 ? item.AgeYear.ToString() + "岁" : "";
                ageInfo = ageInfo + (item.AgeMonth > 0 ? item.AgeMonth.ToString() + "个月" : "");
                ageInfo = ageInfo + (item.AgeDay > 0 ? item.AgeDay.ToString() + "天" : "");
                item.AgeInfo = ageInfo;

                // Without a leave date, days are counted up to the current time, so a patient
                // still in hospital shows a growing total.
                var leaveDate = DateTime.Now;
                if (!string.IsNullOrEmpty(item.LeaveDate))
                {
                    leaveDate = DateTimeUtil.GetDateTime(item.LeaveDate);
                }
                item.TotalDays = EmrCommon.BuildRuYuanDays(item.EnterTime, leaveDate);

                if (!string.IsNullOrEmpty(item.EnterDeptId))
                {
                    // Each lookup falls back to the raw id when the map lacks it. Empty ids leave
                    // the name property untouched.
                    item.EnterDeptName = DepartmentMap.ContainsKey(item.EnterDeptId) ? DepartmentMap[item.EnterDeptId].ToString() : item.EnterDeptId;
                }
                if (!string.IsNullOrEmpty(item.ZyDoctorId))
                {
                    item.ZyDoctorName = DoctorMap.ContainsKey(item.ZyDoctorId) ? DoctorMap[item.ZyDoctorId].ToString() : item.ZyDoctorId;
                }
                if (!string.IsNullOrEmpty(item.BedNurseId))
                {
                    item.BedNurseName = DoctorMap.ContainsKey(item.BedNurseId) ? DoctorMap[item.BedNurseId].ToString() : item.BedNurseId;
                }
                if (!string.IsNullOrEmpty(item.Sex))
                {
                    item.SexName = PatientSexMap.ContainsKey(item.Sex) ? PatientSexMap[item.Sex].ToString() : item.Sex;
                }
                if (item.MedicalTypeCode.HasValue)
                {
                    // The nullable code is turned into a string because the map is keyed by
                    // string.
                    var medicalTypeCode = item.MedicalTypeCode.ToString();
                    item.MedicalTypeName = BrTypeMap.ContainsKey(medicalTypeCode) ? BrTypeMap[medicalTypeCode].ToString() : medicalTypeCode;
                }
                if (!string.IsNullOrEmpty(item.BingQing))
                {
                    item.BingQingName = BingQingMap.ContainsKey(item.BingQing) ? BingQingMap[item.BingQing].ToString() : item.BingQing;
                }

                var bedNumber = 0;
                // ASCII letters are removed before parsing. "A12" gives 12, while "12-1" or a null
                // BedNo fails to parse and gives 0.
                int.TryParse(Regex.Replace(item.BedNo ?? "", @"[A-Za-z]", ""), out bedNumber);
                item.BedNumber = bedNumber;
            }
            // The page holds the server's total, not the count of rows in this page.
            return new Paged<ZhuYuanRegisterInfo>(total, pageDatas);
        }


        /// <summary>
        /// Posts queryData as a JSON body and enriches rows exactly as the paged search does, but
        /// returns a plain list with no total.
        /// </summary>
        public static async Task<List<ZhuYuanRegisterInfo>> GetZhuYuanRegisterDatas(Dictionary<string, Object> queryData)
        {
            var response = await ServiceRequestV2.Post(HisApi.Api_V2_ZhuYuan_ZySearch).Json()
                .AddDataValues(queryData)
                .RequestAsync();

            // Rows are read with List from the "datas" key rather than PageList, as in the paged
            // version.
            var pageDatas = response.List<ZhuYuanRegisterInfo>(V.V2_DataKeys_Datas);

            // The same map initialisation is required before the lookups in this loop.
            InitStaticMapDatas();
            
            foreach (var item in pageDatas)
            {
                var ageInfo = item.AgeYear > 0 ? item.AgeYear.ToString() + "岁" : "";
                ageInfo = ageInfo + (item.AgeMonth > 0 ? item.AgeMonth.ToString() + "个月" : "");
                ageInfo = ageInfo + (item.AgeDay > 0 ? item.AgeDay.ToString() + "天" : "");
                item.AgeInfo = ageInfo;
                
                var leaveDate = DateTime.Now;
                if (!string.IsNullOrEmpty(item.LeaveDate))
                {
                    leaveDate =DateTimeUtil.GetDateTime(item.LeaveDate);
                }
                // Days are computed the same way as in the paged search: from the entry time up to
                // the leave date, or up to the current time.
                item.TotalDays = EmrCommon.BuildRuYuanDays(item.EnterTime, leaveDate);

                if (!string.IsNullOrEmpty(item.EnterDeptId))
                {
                    // As in the paged search, an id missing from the map is shown as the raw id.
                    item.EnterDeptName = DepartmentMap.ContainsKey(item.EnterDeptId) ? DepartmentMap[item.EnterDeptId].ToString() : item.EnterDeptId;
                }
                if (!string.IsNullOrEmpty(item.ZyDoctorId))
                {
                    item.ZyDoctorName = DoctorMap.ContainsKey(item.ZyDoctorId) ? DoctorMap[item.ZyDoctorId].ToString() : item.ZyDoctorId;
                }
                if (!string.IsNullOrEmpty(item.BedNurseId))
                {
                    item.BedNurseName = DoctorMap.ContainsKey(item.BedNurseId) ? DoctorMap[item.BedNurseId].ToString() : item.BedNurseId;
                }

                if (!string.IsNullOrEmpty(item.Sex))
                {
                    item.SexName = PatientSexMap.ContainsKey(item.Sex) ? PatientSexMap[item.Sex].ToString() : item.Sex;
                }
                if (item.MedicalTypeCode.HasValue)
                {
                    var medicalTypeCode = item.MedicalTypeCode.ToString();
                    item.MedicalTypeName = BrTypeMap.ContainsKey(medicalTypeCode) ? BrTypeMap[medicalTypeCode].ToString() : medicalTypeCode;
                }
                if (!string.IsNullOrEmpty(item.BingQing))
                {
                    item.BingQingName = BingQingMap.ContainsKey(item.BingQing) ? BingQingMap[item.BingQing].ToString() : item.BingQing;
                }
                
                var bedNumber = 0;
                // Bed numbers follow the same rule. Letters are stripped, and anything that still
                // fails to parse becomes 0.
                int.TryParse(Regex.Replace(item.BedNo ?? "", @"[A-Za-z]", ""), out bedNumber);
                item.BedNumber = bedNumber;

            }
            return pageDatas;
        }

    }
}
