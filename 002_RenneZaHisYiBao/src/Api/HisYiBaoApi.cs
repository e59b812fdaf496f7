/*
 * Static helpers that read and write medical-insurance data through the remote service: diagnoses,
 * personal and settlement records, country hospital, doctor and dictionary lists, monthly clearing
 * numbers and clearing records, and outpatient case uploads. Nearly every method builds a
 * ServiceRequestV2 call for a numeric API code, attaches named arguments or a JSON body, and reads
 * the "DATA" part of the response as one entity or a list. Most calls take the hospital code from
 * His.his.HospitalCode. GetClrNumber and GetQingSuanRec take it as a parameter, and ListYbDict and
 * SumbitMatchDict send none. The methods share no state and need no call order.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Util;
using RenneZa.Emr.Models.Db;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;

namespace RenneZa.His.YiBao.Api
{
    using His = RenneZa.His.Common.His;

    /// <summary>
    /// Has no fields, and every member is static, so callers use it without creating an instance.
    /// </summary>
    public class HisYiBaoApi
    {
        /// <summary>
        /// Prefers the insurance diagnosis records for the patient. Only when that call returns
        /// null or an empty list does it fall back to the patient's own diagnosis records. Either
        /// way the caller gets a list, which may be empty.
        /// </summary>
        public static async Task<List<YBDiagnosis>> ListChuYuanDiagnosis(string patientId)
        {
            var diagnoses = new List<YBDiagnosis>();

            // patientId must be a numeric string; long.Parse throws on null, non-numeric or
            // out-of-range input before any request is made.
            long patientIdL = long.Parse(patientId);

            var list = await YbPatientDiagApi.List(His.his.HospitalCode, patientIdL, null);

            if (list != null && list.Any())
            {
                list.ForEach(zd =>
                {
                    diagnoses.Add(new YBDiagnosis
                    {
                        Type = zd.DiagType,
                        Name = zd.DiagName,
                        ICDCode = zd.DiagCode,
                        InStatus = zd.AdmCondType,
                        Date = zd.DiagDate,
                        MaindiagFlag = zd.MaindiagFlag,
                    });
                });
            }
            else
            {
                // Keeps only records whose IsUploadYb equals true, so records not marked for
                // upload never reach the result.
                var zddList = (await PatientDiagnosisRecApi.List(patientIdL, false)).Where(zdd => zdd.IsUploadYb == true);
                foreach (var zdd in zddList)
                {
                    // This branch fills Id and DischargedStatus, which the first branch leaves
                    // unset, and leaves MaindiagFlag unset. DiagDate must hold a value, because
                    // .Value throws when it is empty.
                    diagnoses.Add(new YBDiagnosis
                    {
                        Id = zdd.Id.ToString(),
                        Type = zdd.Type,
                        Name = zdd.YbName,
                        ICDCode = zdd.YbCode,
                        InStatus = zdd.RuYuanStatus,
                        DischargedStatus = zdd.ChuYuanStatus,
                        Date = zdd.DiagDate.Value,
                    });
                }

            }


            return diagnoses;
        }

        //修改病人的状态为自费。
        public static void EnforceToZiFei(string hospitalCode, string registerId)
        {
           // Uses the synchronous Request and never reads the response, so the caller gets no
           // result; patientType is sent as 0.
           ServiceRequestV2.Put("400028").Json().AddDataValues(new Dictionary<string, object>
            {
                { "registerId", registerId }, { "hospitalCode", hospitalCode},{ "patientType", 0}
            }, true, false).Request();
             
        }

        public static RenneZa.His.Models.Db.YbZyGrxx01 ZyFindYbGrxx01(string registerId,string medTypeCode)
        {
        
           // Passes medTypeCode through NumberUtil.ToLong with 0 as the second argument. It
           // differs from MzFindYbGrxx01 only in the API class it calls and the trailing argument,
           // 2 here against 1 there.
           return YbZyGrxx01Api.GetByRegisterId(registerId,His.his.HospitalCode, RenneZa.Common.Util.NumberUtil.ToLong(medTypeCode, 0), 2);
        }

        public static YbTyGrxx01 MzFindYbGrxx01(string registerId, string medTypeCode)
        {
            return YbTyGrxx01Api.GetByRegisterId(registerId, His.his.HospitalCode, RenneZa.Common.Util.NumberUtil.ToLong(medTypeCode, 0),1);
        }

        public static RenneZa.His.Models.Db.YbMzJsxx01 MzYbJsxx01(string settId)
        {
            // The settlement id is sent under the key "customerId", and the single entity is read
            // from "DATA".
            return ServiceRequestV2.Get("400208").Arg("customerId", settId).Arg("hospitalCode", His.his.HospitalCode).Request().ResponseEntity.One<RenneZa.His.Models.Db.YbMzJsxx01>("DATA", true);
        }

        public static RenneZa.His.Models.Db.YbZyJsxx01 ZyYbJsxx01(string settId)
        {
            // Same request shape as MzYbJsxx01, but uses API code 400312 and reads a YbZyJsxx01.
            return ServiceRequestV2.Get("400312").Arg("customerId", settId).Arg("hospitalCode", His.his.HospitalCode).Request().ResponseEntity.One<RenneZa.His.Models.Db.YbZyJsxx01>("DATA", true);
        }


        public static async Task<List<YbCountryHospital>> ListYbCountryHospital(string medicTypeCode)
        {
            return (await ServiceRequestV2.Get("400324")
            .Arg("medicTypeCode", medicTypeCode)
            .Arg("hospitalCode", His.his.HospitalCode)
            .RequestAsync()).List<YbCountryHospital>("DATA",true);
        }


        /// <summary>
        /// Shares API code 400284 with GetQingSuanRecDetail; the two differ only in the arguments
        /// they send.
        /// </summary>
        public static async Task<List<YbCountryDoctor>> ListYbCountryDoctorOrNurse(string medicTypeCode,bool isNurse, string queryKey)
        {
            return (await ServiceRequestV2.Get("400284")
            .Arg("medicTypeCode", medicTypeCode)
            .Arg("isNurse", isNurse)
            .Arg("queryKey", queryKey)
            .Arg("hospitalCode", His.his.HospitalCode)
            .RequestAsync()).List<YbCountryDoctor>("DATA", true);
        }

        /// <summary>
        /// Sends no hospital code, unlike the neighbouring list calls.
        /// </summary>
        public static async Task<List<YbDict>> ListYbDict(string medicTypeCode, string queryKey)
        {
            return (await ServiceRequestV2.Get("400288")
            .Arg("medicTypeCode", medicTypeCode)
            .Arg("queryKey", queryKey)
            .RequestAsync()).List<YbDict>("DATA", true);
        }




        /// <summary>
        /// The whole doctor or nurse list goes in one JSON body together with the isNurse flag, the
        /// hospital code and medicTypeCode.
        /// </summary>
        public static async Task SumbitCountryDoctor(string medicTypeCode, bool isNurse, List<YbCountryDoctor> list)
        {
           await ServiceRequestV2.Post("400296")
            .Json()
            .Add("isNurse", isNurse)
            .Add("list", list,true)
            .Add("hospitalCode", His.his.HospitalCode)
            .Add("medicTypeCode", medicTypeCode)
            .RequestAsync();
        }

        public static async Task SumbitMatchDict(string medicTypeCode,   List<YbDict> list)
        {
            await ServiceRequestV2.Post("400300")
             .Json()
             .Add("list", list, true)
             .Add("medicTypeCode", medicTypeCode)
             .RequestAsync();
        }


        /// <summary>
        /// Sends the calendar month that contains dtm as the date range. Example: for dtm on day
        /// 15, AddDays(1 - 15) moves back to day 1, and .Date drops the time, which gives
        /// queryBegin. Adding one month and subtracting one second lands on the last second of that
        /// month's final day, and the "yyyy-MM-dd" format keeps only that final day as queryEnd.
        /// </summary>
        public static async Task<string> GetClrNumber(string medicalTypeCode, DateTime dtm,string  hospitalCode, string insureType, string qingSuanType, string ybFenLei)
        {
           return (await  ServiceRequestV2.Get("400276")
          .Arg("medicTypeCode",  medicalTypeCode)
          .Arg("insureType", insureType)
          .Arg("qingSuanType", qingSuanType)
          .Arg("ybFenLei", ybFenLei)
          .Arg("queryBegin", dtm.AddDays(1 - dtm.Day).Date.ToString("yyyy-MM-dd"))
          .Arg("queryEnd", dtm.AddDays(1 - dtm.Day).Date.AddMonths(1).AddSeconds(-1).ToString("yyyy-MM-dd"))
          .Arg("hospitalCode", hospitalCode)
          .RequestAsync()).One<string>("DATA",true);
        }

        /// <summary>
        /// postData is merged into the body as top-level values, while the record, the settlement
        /// objects and the insurance data rows go in as named members.
        /// </summary>
        public static async Task QingSuanSave(Dictionary<string, object> postData, YbQingSuanRecord qingSuanRecord, List<YbQingSuanYbData> ybDataList, List<Dictionary<string, object>> jsObjcts)
        {
            await ServiceRequestV2.Post("400280")
          .Json()
          .AddDataValues(postData,false,false)
          .Add("qingSuanRecord", qingSuanRecord,true)
          .Add("jsObjcts", jsObjcts,false)
          .Add("ybDataList", ybDataList,true)
          .RequestAsync();
        }

        /// <summary>
        /// Both ends of the range are formatted with DateTimeUtil.DateFormatLong, and yblx is sent
        /// as medicTypeCode.
        /// </summary>
        public static async Task<List<YbQingSuanRecord>> GetQingSuanRec(string yblx, DateTime dtmBegin, DateTime dtmEnd, string hospitalCode)
        {
           return  (await ServiceRequestV2.Get("400188")
           .Arg("medicTypeCode", yblx)
           .Arg("dtmBegin", dtmBegin.ToString(DateTimeUtil.DateFormatLong))
           .Arg("dtmEnd", dtmEnd.ToString(DateTimeUtil.DateFormatLong))
           .Arg("hospitalCode", hospitalCode)
           .RequestAsync()).List<YbQingSuanRecord>("DATA", true);
        }

        /// <summary>
        /// The undo is sent as a GET keyed by medicTypeCode, serialNumber and the hospital code,
        /// and the response is not read.
        /// </summary>
        public static async Task QingSuanUndo(string yblx,string serialNumber)
        {
             await ServiceRequestV2.Get("400204")
            .Arg("medicTypeCode", yblx)
            .Arg("serialNumber", serialNumber)
            .Arg("hospitalCode", His.his.HospitalCode)
            .RequestAsync();
        }

        public static async Task<List<object>> GetQingSuanRecDetail(string medicalTypeCode, string serialNumber)
        {
            return (await ServiceRequestV2.Get("400284")
           .Arg("medicTypeCode", medicalTypeCode)
           .Arg("serialNumber", serialNumber)
           .Arg("hospitalCode", His.his.HospitalCode)
           .RequestAsync()).List<object>("DATA", true);
        }

        /// <summary>
        /// Builds the request with ReqV2 instead of ServiceRequestV2. The query values are merged
        /// into the JSON body along with size and page, and the paged result comes back as dynamic
        /// objects.
        /// </summary>
        public static async Task<Paged<object>> ListPatientMzYbCase(Dictionary<string, object> queryData, int size,int page)
        { 
             var req = new ReqV2();
             req.Api("300030").Json().AddDataValues(queryData, true, false).Add("size", size).Add("page", page);              

            return await req.ListPageDynamics();
        }

        /// <summary>
        /// flowNo is sent as "prescriptionNum", and the response is read with One() without naming
        /// a key.
        /// </summary>
        public static async Task<object> FindMzCaseInfo(string flowNo)
        {
            return (await ServiceRequestV2.Get("400220")
            .Arg("prescriptionNum", flowNo)
            .Arg("hospitalCode", His.his.HospitalCode)
            .RequestAsync()).One();
        }

        /// <summary>
        /// registerId is sent under the key "customerId", and the rows come back as dynamic
        /// objects.
        /// </summary>
        public static async Task<List<object>> FindMzDiagList(string registerId)
        {
            return (await ServiceRequestV2.Get("400230")
          .Arg("customerId", registerId)
          .Arg("hospitalCode", His.his.HospitalCode)
          .RequestAsync()).Dynamics(false);
        }


        public static async Task<List<object>> FindMzRxInfo(string settId)
        {
            return (await ServiceRequestV2.Get("400234")
    .Arg("customerId", settId)
    .Arg("hospitalCode", His.his.HospitalCode)
    .RequestAsync()).Dynamics(false);
        }

        /// <summary>
        /// The whole dictionary is posted as the JSON body, and the response is not read.
        /// </summary>
        public static async Task UpdateMzUploadCaseInfo(Dictionary<string, object> data)
        {
            await ServiceRequestV2.Post("400238")
           .Json().AddDataValues(data, true, false)
           .RequestAsync();
        }

        /// <summary>
        /// Visible only inside this assembly; posts the registration info's values as the JSON
        /// body.
        /// </summary>
        internal static async Task SaveZyBingZhong(ZyRegisterInfo data)
        {
  
             await ServiceRequestV2.Post("400218").Json().AddDataValues(data, true, false).RequestAsync();
        }
    }
}
