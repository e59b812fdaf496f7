/*
 * Prescription-entry view-model logic: it resets the drug entry form, deletes a selected drug
 * detail row after the user confirms, and flattens prescription detail, visit and diagnosis
 * records into string-keyed dictionaries. CallService serializes an input dictionary to JSON and
 * passes it through doEncAndSign into a PreFlowRequest. It posts that request to epc_url plus
 * "/upload/inf/" plus the interface number, and returns the JObject that doDecAndVerify makes from
 * the reply. The request and response text is written to YBLogger in a finally block, so a log
 * entry is made whether the call returns or throws.
 */
using System;
using System.Windows;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using System.Collections.Generic;
using System.Text;
using RenneZa.His.YiBao.Util;
using System.Net.Http;
using Newtonsoft.Json;
using RenneZa.Common.Util;
using RenneZa.Common;
using RenneZa.His.MenZhen.Fragments.Model;
using Newtonsoft.Json.Linq;
using RenneZa.Emr.View;
using System.Net.Http.Headers;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class PrescriptionWorkflowVM : ListViewModel<object>
    {

        #region 方法



        /// <summary>
        /// Blanks every field of the drug entry form: text fields become empty strings and the
        /// picked rows for name search, usage way and frequency become null. DrugDetailList is left
        /// as it is, so rows already added stay.
        /// </summary>
        private void ClearDrugView()
        {
            YzThing = "";
            YiZhuNameSeachRow = null;
            RxUsedWayCodg = "";
            RxUsedWayName = "";
            RxUsedWayRowItem = null;
            RxFrquCodg = "";
            RxFrquName = "";
            RxFrquRowItem = null;
            SinDoscnt = "";
            SinDosunt = "";
            DrugCnt = "";
            DrugDosunt = "";
            DrugSpec = "";
        }



        #endregion

        #region 命令

        internal void OnCommandDeleteDrug(object obj)
        {
            // With nothing selected, an error is shown and the method returns before any
            // confirmation dialog opens.
            if (DrugDetailRowItem == null)
            {
                ShowErrorMsg("请选择要删除的明细");
                return;
            }
            // The dialog names the selected row by DrugGenname; any answer other than Yes leaves
            // the list unchanged.
            var r = WdWinUtils.AskYesNo("确定要删除【" + DrugDetailRowItem.DrugGenname + "】吗");
            if (r != MessageBoxResult.Yes) return;
            try
            {
                // An exception from the removal is caught and shown to the user through
                // ShowErrorMsg instead of propagating to the command caller.
                DrugDetailList.Remove(DrugDetailRowItem);
            }
            catch (Exception e)
            {
                ShowErrorMsg(e.Message);
            }
        }

        #region 组织publicService等接口入参
        /// <summary>
        /// 获取明细表入参字段
        /// </summary>
        /// <param name="preDetail"></param>
        /// <returns></returns>
        private List<Dictionary<string, object>> GetDrugDetail(List<PwDrugDetail> preDetail)
        {
            // Builds one dictionary per detail, in the order of preDetail; an empty list gives an
            // empty result, and a null list makes the foreach throw.
            var drugDetail = new List<Dictionary<string, object>>();
            foreach (PwDrugDetail detail in preDetail)
            {
                Dictionary<string, object> detl = new Dictionary<string, object>();
                // Each null string field is written as "", so every key is present with a string
                // value.
                detl["medListCodg"] = detail.MedListCodg == null ? "" : detail.MedListCodg;
                detl["fixmedinsHilistId"] = detail.FixmedinsHilistId == null ? "" : detail.FixmedinsHilistId;
                detl["hospPrepFlag"] = detail.HospPrepFlag == null ? "" : detail.HospPrepFlag;
                detl["rxItemTypeCode"] = detail.RxItemTypeCode == null ? "" : detail.RxItemTypeCode;
                detl["rxItemTypeName"] = detail.RxItemTypeName == null ? "" : detail.RxItemTypeName;
                detl["tcmdrugTypeName"] = detail.TcmdrugTypeName == null ? "" : detail.TcmdrugTypeName;
                detl["tcmdrugTypeCode"] = detail.TcmdrugTypeCode == null ? "" : detail.TcmdrugTypeCode;
                detl["tcmherbFoote"] = detail.TcmherbFoote == null ? "" : detail.TcmherbFoote;
                detl["mednTypeCode"] = detail.MednTypeCode == null ? "" : detail.MednTypeCode;
                detl["mednTypeName"] = detail.MednTypeName == null ? "" : detail.MednTypeName;
                detl["mainMedcFlag"] = detail.MainMedcFlag == null ? "" : detail.MainMedcFlag;
                detl["urgtFlag"] = detail.UrgtFlag == null ? "" : detail.UrgtFlag;
                detl["basMednFlag"] = detail.BasMednFlag == null ? "" : detail.BasMednFlag;
                detl["impDrugFlag"] = detail.ImpDrugFlag == null ? "" : detail.ImpDrugFlag;
                detl["drugProdName"] = detail.DrugProdName == null ? "" : detail.DrugProdName;
                detl["drugGenname"] = detail.DrugGenname == null ? "" : detail.DrugGenname;
                detl["drugDosForm"] = detail.DrugDosForm == null ? "" : detail.DrugDosForm;
                detl["drugSpec"] = detail.DrugSpec == null ? "" : detail.DrugSpec;
                detl["prdrName"] = detail.PrdrName == null ? "" : detail.PrdrName;
                detl["medcWayCodg"] = detail.MedcWayCodg == null ? "" : detail.MedcWayCodg;
                detl["medcWayDscr"] = detail.MedcWayDscr == null ? "" : detail.MedcWayDscr;
                // Start and end times are written as text in DateTimeUtil.DateFormatLong, not as
                // date objects, so the JSON carries the formatted string.
                detl["medcBegntime"] = detail.MedcBegntime.ToString(DateTimeUtil.DateFormatLong);
                detl["medcEndtime"] = detail.MedcEndtime.ToString(DateTimeUtil.DateFormatLong);
                // Numeric fields become "" when null and their ToString text otherwise; for
                // example a MedcDays of 7 is written as "7".
                detl["medcDays"] = detail.MedcDays == null ? "" : detail.MedcDays.ToString();
                detl["drugPric"] = detail.DrugPric == null ? "" : detail.DrugPric.ToString();
                detl["drugSumamt"] = detail.DrugSumamt == null ? "" : detail.DrugSumamt.ToString();
                detl["drugCnt"] = detail.DrugCnt == null ? "" : detail.DrugCnt.ToString();
                detl["drugDosunt"] = detail.DrugDosunt == null ? "" : detail.DrugDosunt;
                detl["drugTotlcnt"] = detail.DrugTotlcnt == null ? "" : detail.DrugTotlcnt;
                detl["drugTotlcntEmp"] = detail.DrugTotlcntEmp == null ? "" : detail.DrugTotlcntEmp;
                detl["sinDoscnt"] = detail.SinDoscnt == null ? "" : detail.SinDoscnt.ToString();
                detl["sinDosunt"] = detail.SinDosunt == null ? "" : detail.SinDosunt;
                detl["usedFrquCodg"] = detail.UsedFrquCodg == null ? "" : detail.UsedFrquCodg;
                detl["usedFrquName"] = detail.UsedFrquName == null ? "" : detail.UsedFrquName;
                detl["hospApprFlag"] = detail.HospApprFlag == null ? "" : detail.HospApprFlag;
                // The key comes from nameof, so it is literally "YzThing", and its value is always
                // "" whatever the detail holds.
                detl[nameof(detail.YzThing)] = "";
                drugDetail.Add(detl);
            }
            return drugDetail;
        }
        /// <summary>
        /// 获取就诊基本信息入参字段
        /// </summary>
        /// <param name="mdtrtInfo"></param>
        /// <returns></returns>

        private Dictionary<string, object> GetMdtrtInfo(PwMdtrtInfo mdtrtInfo)
        {
            // Keys are the camelCase names used in the request body; every value is a string, with
            // null mapped to "" and numbers converted through ToString.
            var dic = new Dictionary<string, object>
            {
                { "fixmedinsName", mdtrtInfo.FixmedinsName == null ? "" : mdtrtInfo.FixmedinsName },
                { "fixmedinsCode", mdtrtInfo.FixmedinsCode == null ? "" : mdtrtInfo.FixmedinsCode },
                { "mdtrtId", mdtrtInfo.MdtrtId == null ? "" : mdtrtInfo.MdtrtId },
                { "medType", mdtrtInfo.MedType == null ? "" : mdtrtInfo.MedType },
                { "iptOtpNo", mdtrtInfo.IptOtpNo == null ? "" : mdtrtInfo.IptOtpNo },
                { "otpIptFlag", mdtrtInfo.OtpIptFlag == null ? "" : mdtrtInfo.OtpIptFlag },
                { "psnNo", mdtrtInfo.PsnNo == null ? "" : mdtrtInfo.PsnNo },
                { "patnName", mdtrtInfo.PatnName == null ? "" : mdtrtInfo.PatnName },
                { "psnCertType", mdtrtInfo.PsnCertType == null ? "" : mdtrtInfo.PsnCertType },
                { "certno", mdtrtInfo.Certno == null ? "" : mdtrtInfo.Certno },
                { "patnAge", mdtrtInfo.PatnAge == null ? "" : mdtrtInfo.PatnAge.ToString() },
                { "patnHgt", mdtrtInfo.PatnHgt == null ? "" : mdtrtInfo.PatnHgt.ToString() },
                { "patnWt", mdtrtInfo.PatnWt == null ? "" : mdtrtInfo.PatnWt.ToString() },
                { "gend", mdtrtInfo.Gend == null ? "" : mdtrtInfo.Gend },
                { "birctrlType", mdtrtInfo.BirctrlType == null ? "" : mdtrtInfo.BirctrlType },
                { "birctrlMatnDate", mdtrtInfo.BirctrlMatnDate ==null?"": DateTimeUtil.GetDateTime(mdtrtInfo.BirctrlMatnDate).ToString(DateTimeUtil.DateFormatLong) },
                { "matnType", mdtrtInfo.MatnType == null ? "" : mdtrtInfo.MatnType },
                { "gesoVal", mdtrtInfo.GesoVal == null ? "" : mdtrtInfo.GesoVal.ToString() },
                { "nwbFlag", mdtrtInfo.NwbFlag == null ? "" : mdtrtInfo.NwbFlag },
                { "nwbAge", mdtrtInfo.NwbAge == null ? "" : mdtrtInfo.NwbAge },
                { "suckPrdFlag", mdtrtInfo.SuckPrdFlag == null ? "" : mdtrtInfo.SuckPrdFlag.ToString() },
                { "algsHis", mdtrtInfo.AlgsHis == null ? "" : mdtrtInfo.AlgsHis },
                { "prscDeptName", mdtrtInfo.PrscDeptName == null ? "" : mdtrtInfo.PrscDeptName },
                { "prscDeptCode", mdtrtInfo.PrscDeptCode == null ? "" : mdtrtInfo.PrscDeptCode },
                { "drCode", mdtrtInfo.DrCode == null ? "" : mdtrtInfo.DrCode },
                { "prscDrName", mdtrtInfo.PrscDrName == null ? "" : mdtrtInfo.PrscDrName },
                { "prscDrCertType", mdtrtInfo.PrscDrCertType == null ? "" : mdtrtInfo.PrscDrCertType },
                { "prscDrCertNo", mdtrtInfo.PrscDrCertNo == null ? "" : mdtrtInfo.PrscDrCertNo },
                { "drProfttlCodg", mdtrtInfo.DrProfttlCodg == null ? "" : mdtrtInfo.DrProfttlCodg },
                { "drProfttlName", mdtrtInfo.DrProfttlName == null ? "" : mdtrtInfo.DrProfttlName },
                { "drDeptCode", mdtrtInfo.DrDeptCode == null ? "" : mdtrtInfo.DrDeptCode },
                { "drDeptName", mdtrtInfo.DrDeptName == null ? "" : mdtrtInfo.DrDeptName },
                { "caty", mdtrtInfo.Caty == null ? "" : mdtrtInfo.Caty },
                { "mdtrtTime", DateTimeUtil.GetDateTime(mdtrtInfo.MdtrtTime).ToString(DateTimeUtil.DateFormatLong)},
                { "diseCodg", mdtrtInfo.DiseCodg == null ? "" : mdtrtInfo.DiseCodg },
                { "diseName", mdtrtInfo.DiseName == null ? "" : mdtrtInfo.DiseName },
                { "spDiseFlag", mdtrtInfo.SpDiseFlag == null ? "" : mdtrtInfo.SpDiseFlag },
                { "maindiagCode", mdtrtInfo.MaindiagCode == null ? "" : mdtrtInfo.MaindiagCode },
                { "maindiagName", mdtrtInfo.MaindiagName == null ? "" : mdtrtInfo.MaindiagName },
                { "diseCondDscr", mdtrtInfo.DiseCondDscr == null ? "" : mdtrtInfo.DiseCondDscr },
                { "hiFeesetlType", mdtrtInfo.HiFeesetlType == null ? "" : mdtrtInfo.HiFeesetlType },
                { "hiFeesetlName", mdtrtInfo.HiFeesetlName == null ? "" : mdtrtInfo.HiFeesetlName },
                { "rgstFee", mdtrtInfo.RgstFee == null ? "" : mdtrtInfo.RgstFee.ToString() },
                { "medfeeSumamt", mdtrtInfo.MedfeeSumamt == null ? "" : mdtrtInfo.MedfeeSumamt.ToString() },
                { "fstdiagFlag", mdtrtInfo.FstdiagFlag == null ? "" : mdtrtInfo.FstdiagFlag },
                {"YzThing", "" }
            };
            // The dictionary ends with a "YzThing" entry set to "", matching the key that
            // GetDrugDetail adds to each detail.
            return dic;
        }
        /// <summary>
        /// 获取病种信息入参
        /// </summary>
        /// <param name="diagList"></param>
        /// <returns></returns>
        private List<Dictionary<string, object>> GetDiseInfo(List<PwDiseInfo> diagList)
        {
            // One dictionary per diagnosis, in list order.
            List<Dictionary<string, object>> DiagInfoList = new List<Dictionary<string, object>>();
            foreach (PwDiseInfo diagInfo in diagList)
            {
                Dictionary<string, object> diag = new Dictionary<string, object>();
                // These nine values are copied without a null check, so a null stays null in the
                // dictionary and becomes a JSON null when serialized. This differs from the other
                // builders, which write "".
                diag["diagType"] = diagInfo.DiagType;
                diag["maindiagFlag"] = diagInfo.MaindiagFlag;
                diag["diagSrtNo"] = diagInfo.DiagSrtNo;
                diag["diagCode"] = diagInfo.DiagCode;
                diag["diagName"] = diagInfo.DiagName;
                diag["diagDept"] = diagInfo.DiagDept;
                diag["diagDrNo"] = diagInfo.DiagDrNo;
                diag["diagDrName"] = diagInfo.DiagDrName;
                // DiagTime is converted through DateTimeUtil.GetDateTime and then formatted with
                // DateFormatLong.
                diag["diagTime"] = DateTimeUtil.GetDateTime(diagInfo.DiagTime).ToString(DateTimeUtil.DateFormatLong);
                // Only the four TCM fields map null to "".
                diag["tcmDiseCode"] = diagInfo.TcmDiseCode == null ? "" : diagInfo.TcmDiseCode;
                diag["tcmDiseName"] = diagInfo.TcmDiseName == null ? "" : diagInfo.TcmDiseName;
                diag["tcmsympCode"] = diagInfo.TcmsympCode == null ? "" : diagInfo.TcmsympCode;
                diag["tcmsymp"] = diagInfo.Tcmsymp == null ? "" : diagInfo.Tcmsymp;
                DiagInfoList.Add(diag);
            }
            return DiagInfoList;
        }

        #endregion

        /// <summary>
        /// Static, so it uses only its arguments and the static epc_url and API_KEY. The caller's
        /// IDictionary is serialized as it is.
        /// </summary>
        private static JObject CallService(string infno, string infoName, IDictionary<string, object> input)
        {
            // Declared outside the try so the finally block can log whatever was built before a
            // failure; if serialization throws first, both are logged as empty strings.
            var request = "";
            var response = "";
            try
            {
                // This plain JSON of the input is what doEncAndSign receives; the posted body is
                // the serialized PreFlowRequest, not this string.
                var encipherderData = JsonConvert.SerializeObject(input);

                var t = new PreFlowRequest();
                doEncAndSign(t, encipherderData);

                // For an infno of A1, the request goes to epc_url followed by "/upload/inf/A1".
                var url = epc_url + "/upload/inf/" + infno;

                var ss = JsonConvert.SerializeObject(t);

                // The log text records the URL, the plain input JSON and the posted JSON together.
                request = "url = " + url + ",\r\n orgin json = " + encipherderData + ", \r\n post json = " + ss;
                // The body is the UTF-8 bytes of the serialized PreFlowRequest, marked as
                // application/json.
                HttpContent v1 = new ByteArrayContent(Encoding.UTF8.GetBytes(ss));
                v1.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                // The X-API-KEY header is sent only when API_KEY is not null, empty or whitespace.
                if (!string.IsNullOrWhiteSpace(API_KEY))
                    v1.Headers.Add("X-API-KEY", API_KEY);
                // A new HttpClient is created for each call and disposed when the using block
                // ends.
                using (var client = new HttpClient())
                {
                    // If no reply arrives within 120 seconds, the request is cancelled and the
                    // blocking Result below throws.
                    client.Timeout = TimeSpan.FromSeconds(120);
                    // The call blocks the calling thread with Result, so task failures arrive
                    // wrapped in an AggregateException. The HTTP status is not checked, so a
                    // non-success reply body also goes on to doDecAndVerify.
                    var rv = client.PostAsync(new Uri(url), v1).Result;
                    var respString = rv.Content.ReadAsStringAsync().Result;
                    response = "respString = " + respString;
                    // The JObject returned by doDecAndVerify is what the caller gets. Its JSON
                    // form is appended to the response log text before returning.
                    var resp = doDecAndVerify(respString);
                    response += ",\r\n resp json =[" + JsonConvert.SerializeObject(resp);
                    return resp;
                }
            }
            catch (Exception)
            {
                // The bare throw rethrows the original exception with its stack trace; the catch
                // exists only alongside the finally block, which still runs.
                throw;
            }
            finally
            {
                // Runs on both success and failure and logs under code 9999, with a title built
                // from infno and infoName, so each log entry can be traced to the interface
                // called.
                YBLogger.Log(9999, "过闸服务请求" + infno + " " + infoName, request, response);
            }
        }
        #endregion
    }
}
