/*
 * Assembles key-value print data for inpatient prescriptions and reads the server clock.
 * BuildZyChuFangInfo first waits for the local cache and checks that the group, department and
 * doctor tables are present. It then fetches the patient register record and adds date, age,
 * hospital and, for type 1, prescription and signature fields to the map from
 * BuildPatientPrintParams. It reports any failure through an alert and returns null.
 * LoadZyChuFangData builds a similar map from the same patient lookup but lets errors reach the
 * caller, and GetServerTime turns a millisecond count from the file server into a local DateTime.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Windows;
using System.Windows.Documents;
using RenneZa.Common.Util;
using RenneZa.Controls;
using RenneZa.His.Common.Util;
using System.Windows.Forms;
using System.Web;
using System.Threading.Tasks;
using RenneZa.His.Models;
using Renneza.Service.Client;
using RenneZa.His.Common.HisCache;
using ICSharpCode.SharpZipLib.Zip;
using RenneZa.His.Models.Db;
using ICSharpCode.SharpZipLib.Checksum;
using RenneZa.His.Models.Model;
using PdfiumViewer;
using System.Drawing.Text;
using System.Drawing.Imaging;
using Newtonsoft.Json;
using RenneZa.Common;
using System.Windows.Media.Media3D;
using NPOI.SS.Formula.Functions;
using System.Security.Cryptography;
using RenneZa.Api.V2.His.Api;

namespace RenneZa.His.Common
{
    public partial class HisUtils 
    {
    
        public static async Task<DateTime> GetServerTime()
        {

            // The reply is read as milliseconds since 1970-01-01. The epoch is shifted to local
            // time first, so the sum is a local time; for example, 86,400,000 ms gives the local
            // epoch plus one day.
            long tr = await ServiceRequestV2.Post(AppCode.AppCodes.FileServer)
                .RequestOne<long>("GetCurTIcket");
            DateTime dt2 = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            TimeSpan ts = new TimeSpan(tr * TimeSpan.TicksPerMillisecond);
            DateTime dResult = dt2.Add(ts);
            return dResult;
        }

        public static async Task<Dictionary<string, object>> BuildZyChuFangInfo(string registerId, DateTime date, int type, dynamic chuFangInfo)
        {
            try
            {
                //初始化患者缓存
                await HisLocalCacheUtil.WaitCacheLoaded();

                //本地缓存 集团
                List<dynamic> group = HisLocalCacheUtil.LoadGroupData(HisLocalCacheUtil.Hospital);
                // Each of the three cache checks treats a null list and an empty list alike: it
                // alerts and returns null before any remote call is made.
                if ((group?.Count ?? 0) == 0)
                {
                    WdWinUtils.Alert("默认集团信息缺失，无法显示科室名称", "医嘱");
                    return null;
                }

                //本地缓存 科室
                List<dynamic> departObj = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Department, null, "");
                if ((departObj?.Count ?? 0) == 0)
                {
                    WdWinUtils.Alert("科室缓存信息缺失，无法显示科室名称", "医嘱");
                    return null;
                }

                //本地缓存 针对缓存中的签名医生信息
                List<dynamic> doctorInfoObj = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Doctor_Info, null, "");
                if ((doctorInfoObj?.Count ?? 0) == 0)
                {
                    WdWinUtils.Alert("科室缓存信息缺失，无法显示科室名称", "医嘱");
                    return null;
                }

                string dayStartDateStr = DateTimeUtil.DayStartDateTime(date);
                string dayEndDateStr = DateTimeUtil.DayEndDateTime(date);

                var patientInfo = await ZyRegisterInfoApi.GetModel(His.his.HospitalCode, registerId);

                // These keys are added with Add, so if the base map already holds one of them, Add
                // throws and the catch below turns that into an alert and a null result.
                Dictionary<string, object> printData = BuildPatientPrintParams(patientInfo, date);
                printData.Add("dayStartDateStr", dayStartDateStr);
                printData.Add("dayEndDateStr", dayEndDateStr);
                printData.Add("patientRegisterId", registerId);

                // An empty or unparsable Age leaves age at 0, which drops the years part. For
                // example, Age "3", AgeMonth 2 and AgeDay 0 give "3岁2个月" before FormateAgeWithUnit
                // formats it. All three at zero give an empty string.
                int.TryParse(patientInfo.Age, out int age);
                var getPlaceholderLabel00 = (age > 0 ? age + "" + "岁" : "")
                    + (patientInfo.AgeMonth > 0 ? patientInfo.AgeMonth + "个月" : "")
                    + (patientInfo.AgeDay > 0 ? patientInfo.AgeDay + "天" : "");
                dynamic formateAgeWithUnit = FormateAgeWithUnit(getPlaceholderLabel00);
                printData.Add("patientAge", formateAgeWithUnit.Value);
                printData.Add("patientAgeNum", age);
                // The hospital name is null when no group row matches the patient's hospital code.
                printData.Add("hospitalName", group.FirstOrDefault(m => m.HP_GROUPID == patientInfo.HospitalCode)?.HP_NAME);//集团名称

                // Only type 1 adds prescription fields. They use the indexer, so they overwrite
                // any key of the same name instead of throwing. A department or doctor lookup that
                // finds no row stores null.
                if (type == 1)
                {
                    printData["historyZyChufang2"] = departObj.FirstOrDefault(m => m.HP_SYSID == chuFangInfo.departid)?.HP_NAME;
                    printData["DayDateStr"] = date;
                    printData["aa11"] = doctorInfoObj.FirstOrDefault(m => m.DOCTORCODE == chuFangInfo.doctorA)?.HP_NAME;
                    printData["hisMcType"] = patientInfo.YiLiaoIdNo;
                    printData["diagName"] = patientInfo.EnterDiagName;
                    printData["patientAddress"] = patientInfo.Address?.Replace("无登计地址", "");
                    printData["busType"] = SysConstant.DbPnt;
                    printData["printImage"] = chuFangInfo.FileUrl;

                    if ("1".Equals(SysConstant.IsPrintPatientName))
                    {
                        printData.Add("isPrintPatientName", "打印医生姓名");
                    }
                    else
                    {
                        printData.Add("isPrintPatientName", "不打印医生姓名");
                    }

                    // Concatenating with "" turns a null doctorB into an empty string instead of
                    // failing. When image bytes come back, they are saved locally under that same
                    // value, which then goes into filePath; otherwise the placeholder "nosign.png"
                    // is used.
                    string doctBImg = chuFangInfo.doctorB + "";
                    byte[] signImgBytes = await GetDoctNameIamgeString(doctBImg, "");
                    if (signImgBytes != null && signImgBytes.Length > 0)
                    {
                        HisFileUtils.SaveImageLocal(signImgBytes, doctBImg);
                        printData["filePath"] = doctBImg;
                    }
                    else
                    {
                        printData["filePath"] = "nosign.png";
                    }
                    printData["isPrintEmptyRow"] = SysConstant.ZyChuFangRowCount;
                }

                // This is set for every type and after the type-specific fields, so it replaces
                // any earlier patientZyCode value.
                printData["patientZyCode"] = patientInfo.ZyCode;
                return printData;
            }
            catch (Exception e1)
            {
                // Any exception, including one from the remote patient lookup, ends as an alert
                // plus null. Callers therefore cannot tell an error from missing cache data by the
                // return value.
                WdWinUtils.Alert(e1.Message, "医嘱");
            }
            return null;
        }

        /// <summary>
        /// Print data of one inpatient prescription: the patient's print fields (looked up by
        /// registerId), the register id and inpatient number, and for type 1 every field of the
        /// prescription reply (its "details" included). Errors reach the caller.
        /// </summary>
        public static async Task<Dictionary<string, object>> LoadZyChuFangData(object registerId, object inpatientNo, int type, dynamic prescription)
        {
            // Concatenating with "" sends an empty string when registerId or inpatientNo is null.
            var patientInfo = await ZyRegisterInfoApi.GetModel(His.his.HospitalCode, registerId + "");
            Dictionary<string, object> printData = BuildPatientPrintParams(patientInfo, DateTime.Now);
            printData["patientRegisterId"] = registerId + "";
            printData["patientZyCode"] = inpatientNo + "";
            // A prescription that is not a string-keyed dictionary is skipped without notice.
            // Copied fields overwrite patient fields that have the same key.
            if (type == 1 && prescription is IDictionary<string, object> fields)
            {
                foreach (var field in fields)
                    printData[field.Key] = field.Value;
            }
            return printData;
        }

    }
}
