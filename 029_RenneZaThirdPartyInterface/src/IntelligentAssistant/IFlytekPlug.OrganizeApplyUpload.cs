/*
 * Fetches an inpatient patient's details, drug entries and diagnoses from the HIS service for the
 * given prescription IDs, reshapes them into one payload dictionary, and posts it as JSON to the
 * assistant's upload endpoint. Patient fields go in at the top level, and the drug and diagnosis
 * lists are nested under their own keys. The upload URL needs a current access token, so GetToken
 * runs after the data is gathered and before the post is built.
 */
using RenneZa.Common;
using RenneZa.His.Common;
using RenneZa.His.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;

namespace RenneZa.ThirdParty.Interface.IntelligentAssistant
{
    using His = RenneZa.His.Common.His;
    public partial class IFlytekPlug
    {
        #region 住院

        /// <summary>
        /// 医嘱申请
        /// </summary>
        /// <returns></returns>
        public static async Task OrganizeApplyUpload(string flowNo, List<string> prescriptionIdList, bool isInvalid = false)
        {
            // The IDs are joined with commas, so ["A1","B2"] is sent as appId "A1,B2". isInvalid
            // true sends enableFlag "1", and false sends "0".
            var res = await ServiceRequestV2.Get(API.getZYGrowupInfo)
                .Arg("appId", string.Join(",", prescriptionIdList))
                .Arg("enableFlag", isInvalid ? "1" : "0")
                .Arg("flowNo", flowNo)
                .Arg("operator", His.his.HospitalCode)
                .RequestAsync();
            // basic is dynamic, so the member reads below are bound only at run time.
            var basic = res.One<dynamic>("patient");
            var drugInfolist = res.List<object>("drugInfolist");
            var durgList = res.List<object>("laboratoryReport");
            var diagnoselist = res.List<object>("diagnoselist");
            var assistantData = new Dictionary<string, object>
            {
                { "id", basic.id },
                { "name", basic.name },
                { "sex", basic.sex },
                { "idCard", basic.idCard },
                { "mobile", basic.mobile },
                { "age", basic.age },
                { "bedno", basic.bedno },
                { "visitno", basic.visitno },
                { "deptName", basic.deptName },
                { "deptCode", basic.deptCode },
                { "doctorName", basic.doctorName },
                { "doctorNo", basic.doctorNo },
                { "sourceId", IFlytekPlug.sourceId }
            };
            List<Dictionary<string, object>> mainDictList = new List<Dictionary<string, object>>();
            // A null drug list is skipped, which leaves mainDictList empty rather than null. Each
            // entry keeps only its id, description and report_date, with fixed values for the
            // other keys.
            drugInfolist?.ForEach(item =>
            {
                mainDictList.Add(new Dictionary<string, object>()
                {
                    ["id"] = item.GetString("id"),
                    ["description"] = item.GetString("description"),
                    ["report_number"] = 1,
                    ["drug_status"] = null,
                    ["bibo_status"] = null,
                    ["status"] = null,
                    ["report_date"] = item.GetString("report_date"),
                    ["table_name"] = "r_organize_info"
                });
            });
            assistantData["drugInfolist"] = mainDictList;
            List<Dictionary<string, object>> diagDictList = new List<Dictionary<string, object>>();
            // Source keys are renamed for the payload, and diagnosisDesc fills both diagnoseName
            // and blDiseaseName.
            diagnoselist?.ForEach(item =>
            {
                // createDate keeps only the text before the first space, so "yyyy-MM-dd HH:mm:ss"
                // becomes "yyyy-MM-dd". A value with no space is kept whole, and null stays null.
                diagDictList.Add(new Dictionary<string, object>()
                {
                    ["accountNo"] = item.GetString("accountNo"),
                    ["diagnosisTypeCode"] = item.GetString("diagnosisTypeCode"),
                    ["typeCodeName"] = item.GetString("diagnosisTypeName"),
                    ["diagnoseName"] = item.GetString("diagnosisDesc"),
                    ["diagnoseCode"] = item.GetString("diagnosisICD"),
                    ["blDiseaseCode"] = item.GetString("blDiseaseCode"),
                    ["blDiseaseName"] = item.GetString("diagnosisDesc"),
                    ["casetype"] = item.GetString("casetype"),
                    ["grouptype"] = item.GetString("grouptype"),
                    ["grouptypeDesc"] = item.GetString("grouptypeDesc"),
                    ["createDate"] = item.GetString("createDate")?.Split(' ')[0],
                });
            });
            assistantData["diagnoselist"] = diagDictList;

            // This must run before tokenObj.AccessToken is read when the URL is built below.
            await GetToken();
            // The access token and channel_id are added to the URL as query parameters, and Json()
            // sets the body format.
            ServiceRequestV2 serviceRequestV2 = ServiceRequestV2.Post(STRURL + API.UPLOAD_CONTENTYZSQ + "?accesstoken=" + tokenObj.AccessToken + "&channel_id=" + channel_id).Json();

            // The whole assistantData dictionary, nested lists included, becomes the request body.
            serviceRequestV2.AddDataValues(assistantData, false, false);
            await serviceRequestV2.RequestAsync(strUrl, false, 7);
        }

        #endregion 住院
    }
}
