/*
 * Turns a YBUploadCostDetail into one request for the "uploadhospitalized" service and stores the
 * BASYID it returns. After BuildCaseCostDetail runs, the case info, other-diagnosis rows,
 * diagnoses, surgeries, a JSON list kept in the settlement properties and an optional contact row
 * each become dictionary lists under fixed CD_* keys. CallService sends the request and fills
 * outparam. A failure from the service or an empty reply is thrown. Any other exception is stored
 * on context and rethrown as a YBException.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using log4net;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.Models.Db;
using Newtonsoft.Json.Converters;
using BribeFen;
using RenneZa.Common;
using RenneZa.Emr.Models;
using RenneZa.His.Models;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    public partial class HuaXinYbPlug : YBBase
    {

        #region 22年住院登记提交病案首页
        /// <summary>
        /// On success the method sets UploadId and UploadTime on the passed object. Callers read
        /// the outcome from the object instead of from a return value.
        /// </summary>
        public override void UploadCaseCostDetail(YBUploadCostDetail uploadCostDetail)
        {
            try
            {
                // Runs before any field is read, so every read below sees whatever this call
                // leaves on uploadCostDetail.
                BuildCaseCostDetail(uploadCostDetail);
                // These names are the only fields of the case info that go into CD_BASY. A name
                // that CaseInfo lacks is still sent, as an empty string.
                HashSet<string> cd_baSyPro = new HashSet<string>{"BRXZ", "HZXM", "LXDZ", "LXDH", "SSJZ", "CSJZ", "JJLXR",
                "JHDZ", "RYCGBZ", "RYTJ", "CYTJ", "FEIMZSJ", "FEIMZJS","RYSY", "CYSY", "HZSY","RYLQ", "CYLQ", "XZZ", "XZZDH", "XZZYZBM", "LXRGX", "DNY", "DNJ", "SUM_ZYZL", "SZSQ", "DZSQ",
                "RYLQSSZYZBSJ", "SZQ", "SZQSSZYZBSJ", "XZQ", "XZQSSZYZBSJ", "DZHR", "ZLLBDM", "JYBBJCZD", "JYBBZLCGZD", "JYBBZSCS", "JYBBSWCS", "XUEXING",
                "RH", "HLJB", "SFTJHX", "ZYLBDM", "KZRGH", "ZRYS", "ZZYS", "ZYZGYS", "ZKYS", "ZRHS", "SXRGH", "ZYYS", "ZGHSGH",  "ZYJLGH", "ZBI",
                "ZHILIANG", "MIANYILIAO", "DAOMIN", "XIAOHUAQIANGDU" };
                var cd_baSyObj = uploadCostDetail.CaseInfo;
                // Spaces are removed from the phone number, and a null number stays null.
                cd_baSyObj.LXDH = cd_baSyObj.LXDH?.Replace(" ", "");
                if (!string.IsNullOrEmpty(cd_baSyObj.LXDH) && cd_baSyObj.LXDH.Length == 1)
                {
                    // A one-character number gets a "0" appended, so "5" is sent as "50".
                    cd_baSyObj.LXDH += "0";
                }
                var cd_baSyMap = new Dictionary<string, object>();
                var cd_baSyDic = (IDictionary<string, object>)uploadCostDetail.CaseInfo;
                // The upload time is written into the case info itself. SCSJ is not in the field
                // set above, so the loop does not copy it into CD_BASY.
                cd_baSyDic["SCSJ"] = DateTime.Now.ToString(DateTimeFormat);
                foreach (var property in cd_baSyPro)
                {
                    if (cd_baSyDic.ContainsKey(property.ToUpper()))
                    {
                        // A key that is present is copied as it stands, even when its value is
                        // null; only a key that is absent becomes "".
                        cd_baSyMap[property] = cd_baSyDic[property.ToUpper()];
                    }
                    else
                    {
                        cd_baSyMap[property] = "";
                    }
                }
                var opspdiseinfo = new List<Dictionary<string, object>>();
                uploadCostDetail?.OpspDiseInfo.ForEach((dynamic o) =>
                {
                    opspdiseinfo.Add(new Dictionary<string, object>() {
                          { "QTZD",  o?.QTZD},
                          { "QTJZZD",  o?.QTJZZD},
                          { "WWYYYSJ",  o?.WWYYYSJ.ToString(DateTimeFormat)},
                   });
                });
                var diseConst = uploadCostDetail.Diagnoses;
                var diseinfo = new List<Dictionary<string, object>>();
                bool mainFlag = false;
                diseConst.ForEach(d =>
                {
                    string diseaseCateType = d.Type ?? "";
                    // Only the first diagnosis is forced to DISETYPE "1", whatever its own Type
                    // is. For Types "2", "3" and null the values sent are "1", "3" and "".
                    if (!mainFlag)
                    {
                        diseaseCateType = "1";
                        mainFlag = true;
                    }
                    diseinfo.Add(new Dictionary<string, object>() {
                          { "DISETYPE",  diseaseCateType},
                          { "ICDCODE",  d.ICDCode},
                          { "DISENAME",  d.Name},
                          { "ISDISE",  "1"},
                          { "ISDIAG",  "1"},
                          { "ISMAIN",  parseBool(d.MaindiagFlag) == true ? "1" : "0"},
                          { "ISCOMP",  (d.Comp != null && parseBool(d.Comp) == true) ? "1" : "0"},
                          { "PATHOJZH",  "EMPTY"},
                          { "ISAIDS",  "0"},
                          { "ISINFE",  "0"},
                          { "ISWEIW",  "0"},
                          { "ISRADI",  "0"},
                          { "ISSLICONCAVEKNIFE",  "0"},
                          { "ISUSELASER",  "0"},
                          { "DNJCJG",  "0"},
                          { "ISSIGNEQUALCAGE",  "0"},
                          { "ISCJSJYESORNO",  "0"},
                   });
                });
                var oprnConst = uploadCostDetail.Surgeries;
                var oprninfo = new List<Dictionary<string, object>>();
                oprnConst.ForEach(s =>
                {
                    oprninfo.Add(new Dictionary<string, object>() {
                          { "OPERATLEVEL", s.OprtOprnLvCode },
                          { "CHARGETYPE",s.ApplyType },
                          { "OPERATNAME",s.Name },
                          { "OPERATCODE", s.Code},
                          { "OPERATSTARTDATE", Convert.ToDateTime(s.Date).ToString(DateTimeFormat)},
                          { "OPERATENDDATE","" },
                          { "OPERATDOCT", s.DoctorName },
                          { "ASSISTANT1", s.Assistant1 },
                          { "ASSISTANT2", s.Assistant2 },
                          { "ANEASTHESIATYPE","" },
                          { "ISJZTYPE",s.IsJzOp},
                   });
                });
                // Nothing is added to this list, so CD_BASSCS is always sent as an empty list.
                var cd_baqt_tiaozhengArr = new List<Dictionary<string, object>>();
                var cd_baqt_blshArr = new List<Dictionary<string, object>>();
                // The inpatient settlement properties are used when they are non-null, and the
                // outpatient ones otherwise. Find returns the first entry with this code; if there
                // is none, reading Value fails and the error ends in the generic catch.
                var caseProperties = uploadCostDetail.ZyYBJieSuanProperties != null ? uploadCostDetail.ZyYBJieSuanProperties.Find(o => o.Code == "92HXVAIDCODE").Value : uploadCostDetail.MzYBJieSuanProperties.Find(o => o.Code == "92HXVAIDCODE").Value;
                if (!string.IsNullOrEmpty(caseProperties))
                {
                    // The value must be a JSON array. Each element adds one row that holds its
                    // PERSONCODE and BLSH as strings.
                    foreach (var cd_baqt_blsh in JsonConvert.DeserializeObject<JArray>(caseProperties))
                    {
                        var cdv_blsh = new Dictionary<string, object>();
                        cdv_blsh["PERSONCODE"] = cd_baqt_blsh.Value<string>("PERSONCODE");
                        cdv_blsh["BLSH"] = cd_baqt_blsh.Value<string>("BLSH");
                        cd_baqt_blshArr.Add(cdv_blsh);
                    }
                }
                var CSXXHJRARR = new List<Dictionary<string, object>>();
                // A contact row is built only when CSXXHJR is non-empty. Its LXDH comes from
                // CSXXHJR, its LXRDH from CSXXMSR, and its LXRMC from JJLXR.
                if (!string.IsNullOrEmpty(cd_baSyDic["CSXXHJR"]?.ToString()))
                {
                    CSXXHJRARR.Add(new Dictionary<string, object>() {
                        {"LXRMC",cd_baSyDic["JJLXR"]},
                        {"BRXZ",cd_baSyDic["BRXZ"] },
                        {"HZXM",cd_baSyDic["HZXM"]},
                        {"LXDZ",cd_baSyDic["LXDZ"]},
                        {"LXDH",cd_baSyDic["CSXXHJR"]},
                        {"LXRDZ",cd_baSyDic["LXRDZ"]},
                        {"LXRDH",cd_baSyDic["CSXXMSR"]}
                    });
                }
                var postObj = new Dictionary<string, object>();
                postObj["CD_BASY"] = cd_baSyMap;
                postObj["CD_OSPDISEINFO"] = opspdiseinfo;
                postObj["CD_DISEINFO"] = diseinfo;
                postObj["CD_OPRNINFO"] = oprninfo;
                postObj["CD_BASSCS"] = cd_baqt_tiaozhengArr;
                postObj["CD_BASQT"] = cd_baqt_blshArr;
                postObj["CD_YZCKEXT"] = CSXXHJRARR;
                YBException response = null;
                string outparam = null;
                var funcName = " UploadInfo";
                // A non-null return is the service's own error, and it is thrown unchanged. The
                // reply text comes back through outparam. The last argument is the CESHI_124
                // setting from YBProperties, converted with ToString.
                response = CallService(context, funcName, "uploadhospitalized", postObj, ref outparam, uploadCostDetail.YBProperties[YbProperty.CESHI_124].ToString());
                if (response != null)
                    throw response;
                if (string.IsNullOrEmpty(outparam))
                    throw new Exception("{\"code\": \"5008\",\"msg\": \"22年住院登记提交病案首页--响应报文为空！\",\"data\": {}}");
                var outputObj = JsonConvert.DeserializeObject<JObject>(outparam);
                // The reply is read as a JSON object. If it has no BASYID, UploadId is set to null
                // and no exception is thrown.
                var uploadId = outputObj.Value<string>("BASYID");
                uploadCostDetail.UploadId = uploadId;
                uploadCostDetail.UploadTime = DateTime.Now;
            }
            catch (YBException)
            {
                // A YBException is rethrown as it is, so it is not wrapped a second time by the
                // handler below.
                throw;
            }
            catch (Exception ex)
            {
                // The original exception is kept on context before the wrapper copies its message,
                // so callers can still reach the underlying error.
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
        #endregion
    }
}
