/*
 * Static wrappers around remote calls for patient records, with no instance state. Paged queries
 * go through ReqV2: each returned row has its keys rewritten by ParsePatient, and the rows are
 * then mapped onto PatientModel by a JSON round trip. Single-record reads and all state-changing
 * calls use ServiceRequestV2 and send the patient id either as an argument or appended to the
 * request path. The archive-workflow methods all funnel into one private Archive helper, differing
 * only in the operation string and optional fields. No method depends on another having been
 * called first.
 */
using btFy13pd5uf4WC4h18;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Api.V2.Emr.Api.Auto;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;

namespace RenneZa.Api.V2.Emr.Api
{
    public class PatientInfoApi : PatientInfoAutoApi
    {
        /// <summary>
        /// Sends the caller's query values plus the size and page arguments as JSON. The returned
        /// rows are dictionaries, so each is renamed by ParsePatient and then serialized and
        /// deserialized into PatientModel; that round trip lets Newtonsoft bind the renamed keys to
        /// model properties by name. Total comes straight from the service, so it counts all
        /// matches, not just this page.
        /// </summary>
        public async static Task<Paged<PatientModel>> List(Dictionary<string, object> queryData, int size, int page)
        {
            var list = new List<object>();
            var req = new ReqV2();
            req.Api(kgbOBx7BanbFa22Hp9.ol99ukmDA(58518)).Json().AddDataValues(queryData).Add(kgbOBx7BanbFa22Hp9.ol99ukmDA(6954), size).Add(kgbOBx7BanbFa22Hp9.ol99ukmDA(6942), page);
            var paged = await req.ListPage<Dictionary<string, object>>();
            paged.DataList.ForEach(p => list.Add(PatientInfoApi.ParsePatient(p)));
            return new Paged<PatientModel>(paged.Total, JsonConvert.DeserializeObject<List<PatientModel>>(JsonConvert.SerializeObject(list)));
        }
        /// <summary>
        /// Same flow as List, only the request path differs, so any change to paging or key mapping
        /// should be made in both.
        /// </summary>
        public async static Task<Paged<PatientModel>> ListHistory(Dictionary<string, object> queryData, int size, int page)
        {
            var list = new List<object>();
            var req = new ReqV2();
            req.Api(kgbOBx7BanbFa22Hp9.ol99ukmDA(58580)).Json().AddDataValues(queryData).Add(kgbOBx7BanbFa22Hp9.ol99ukmDA(6954), size).Add(kgbOBx7BanbFa22Hp9.ol99ukmDA(6942), page);
            var paged = await req.ListPage<Dictionary<string, object>>();
            paged.DataList.ForEach(p => list.Add(PatientInfoApi.ParsePatient(p)));
            return new Paged<PatientModel>(paged.Total, JsonConvert.DeserializeObject<List<PatientModel>>(JsonConvert.SerializeObject(list)));
        }
        /// <summary>
        /// 获取病人最新病历 根据病人编号 比如 门诊号
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="patientCode"></param>
        /// <returns></returns>
        public async static Task<PatientModel> GetPatientModel(string hospCode, string patientCode)
        {
            // Asks List for one row on page 0 filtered by hospital and patient code, so only the
            // first match is returned.
            var list = await PatientInfoApi.List(new Dictionary<string, object> { { kgbOBx7BanbFa22Hp9.ol99ukmDA(394), hospCode }, { kgbOBx7BanbFa22Hp9.ol99ukmDA(22094), patientCode } }, 1, 0);
            // A Total of zero means no match and yields null rather than an exception.
            return list.Total > 0 ? list.DataList[0] : null;
        }
        
        /// <summary>
        /// 转换数据后 符合C#的命名规范
        /// </summary>
        /// <param name="patient"></param>
        /// <returns></returns>
        private static Dictionary<string, object> ParsePatient(Dictionary<string, object> patient)
        {
            var finalPatient = new Dictionary<string, object>();
            var keys = patient.Keys.ToArray();
            // key accumulates the rewritten name for the current source key and is cleared at the
            // end of every iteration.
            var key = "";
            foreach (var k in keys)
            {
                // In this branch the key is split on '_' and every piece is title-cased, so
                // "hosp_code" becomes "Hosp" + "Code" = "HospCode".
                if (k.Contains(kgbOBx7BanbFa22Hp9.ol99ukmDA(2012)))
                {
                    foreach (var v in k.Split('_'))
                    {
                        // Pieces longer than one character keep an uppercase first letter and a
                        // lowercased rest, so "PATIENT" becomes "Patient".
                        if (v.Length > 1)
                        {
                            key = key + (v[0] + "").ToUpper() + v.Substring(1, v.Length - 1).ToLower();
                        }
                        else
                        {
                            // One-character pieces are uppercased, and empty pieces from doubled
                            // separators such as "a__b" add nothing, giving "AB".
                            key = key + v.ToUpper();
                        }
                    }

                }
                else
                {
                    if (k.Length > 1)
                    {
                        // Keys outside the split branch are title-cased whole, so "NAME" becomes
                        // "Name".
                        key = key + (k[0] + "").ToUpper() + k.Substring(1, k.Length - 1).ToLower();
                    }
                    else
                    {
                        // A one-character key is uppercased; an empty key stays empty and is
                        // dropped by the check below.
                        key = k.ToUpper();
                    }
                }
                if (!string.IsNullOrEmpty(key))
                {
                    // Different source keys can collapse to the same name, for example "NAME" and
                    // "name" both give "Name"; the later one in key order overwrites the earlier.
                    finalPatient[key] = patient[k];
                }
                key = "";
            }
            return finalPatient;
        }

        #region 病历
        /// <summary>
        /// 获取病历信息（数据库结构）
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="patientCode"></param>
        /// <returns></returns>
        public async static Task<PatientInfo> GetPatientByCode(string hospCode, string patientCode)
        {
            // Returns the single PatientInfo that One extracts from the response under the
            // looked-up field name.
            return (await ServiceRequestV2.Get(kgbOBx7BanbFa22Hp9.ol99ukmDA(58304)).Arg(kgbOBx7BanbFa22Hp9.ol99ukmDA(394), hospCode).Arg(kgbOBx7BanbFa22Hp9.ol99ukmDA(22094), patientCode).RequestAsync("", true, 1)).One<PatientInfo>(kgbOBx7BanbFa22Hp9.ol99ukmDA(138), true);
        }

        /// <summary>
        /// 获取病历Id
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="patientCode"></param>
        /// <returns></returns>
        public async static Task<string> GetPatientIdByCode(string hospCode, string patientCode)
        {
            // The raw Data of the response is returned as text, so a response without Data gives
            // null instead of throwing.
            return (await ServiceRequestV2.Get(kgbOBx7BanbFa22Hp9.ol99ukmDA(58372)).Arg(kgbOBx7BanbFa22Hp9.ol99ukmDA(394), hospCode).Arg(kgbOBx7BanbFa22Hp9.ol99ukmDA(22094), patientCode).RequestAsync("", true, 1)).Data?.ToString();
        }

        /// <summary>
        /// 病历暂停合理用药
        /// </summary>
        /// <param name="patientId">病历Id</param>
        /// <returns></returns>
        public async static Task Pause(long patientId)
        {
            // The patient id is appended to the path in decimal form; no body or arguments are
            // sent.
            await ServiceRequestV2.Put(kgbOBx7BanbFa22Hp9.ol99ukmDA(58678) + patientId).RequestAsync("", true, 1);
        }

        /// <summary>
        /// 病历恢复合理用药
        /// </summary>
        /// <param name="patientId">病历编号</param>
        /// <returns></returns>
        public async static Task Resume(long patientId)
        {
            await ServiceRequestV2.Put(kgbOBx7BanbFa22Hp9.ol99ukmDA(58822) + patientId).RequestAsync("", true, 1);
        }

        /// <summary>
        /// 交班
        /// </summary>
        /// <param name="patientId"></param>
        /// <returns></returns>
        public async static Task JiaoBan(long patientId)
        {
            // Handover, cancel and take-over all hit the same path; the value sent for the state
            // argument selects the action, and this call uses a value distinct from the other two.
            await ServiceRequestV2.Put(kgbOBx7BanbFa22Hp9.ol99ukmDA(58110)).Arg(kgbOBx7BanbFa22Hp9.ol99ukmDA(834), patientId.ToString()).Arg(kgbOBx7BanbFa22Hp9.ol99ukmDA(18482), kgbOBx7BanbFa22Hp9.ol99ukmDA(54426)).RequestAsync("", true, 1);
        }

        /// <summary>
        /// 取消交班
        /// </summary>
        /// <param name="patientId"></param>
        /// <returns></returns>
        public async static Task CancelJiaoBan(long patientId)
        {
            // Sends the same state value as JieBan but without a doctor id, which is what
            // separates cancelling a handover from taking one over.
            await ServiceRequestV2.Put(kgbOBx7BanbFa22Hp9.ol99ukmDA(58110)).Arg(kgbOBx7BanbFa22Hp9.ol99ukmDA(834), patientId.ToString()).Arg(kgbOBx7BanbFa22Hp9.ol99ukmDA(18482), kgbOBx7BanbFa22Hp9.ol99ukmDA(1478)).RequestAsync("", true, 1);
        }

        /// <summary>
        /// 接班
        /// </summary>
        /// <param name="patientId"></param>
        /// <param name="zyDoctorId"></param>
        /// <returns></returns>
        public async static Task JieBan(long patientId, long zyDoctorId)
        {
            // Adds the receiving doctor's id to the state value used by CancelJiaoBan.
            await ServiceRequestV2.Put(kgbOBx7BanbFa22Hp9.ol99ukmDA(58110)).Arg(kgbOBx7BanbFa22Hp9.ol99ukmDA(834), patientId.ToString()).Arg(kgbOBx7BanbFa22Hp9.ol99ukmDA(57260), zyDoctorId.ToString()).Arg(kgbOBx7BanbFa22Hp9.ol99ukmDA(18482), kgbOBx7BanbFa22Hp9.ol99ukmDA(1478)).RequestAsync("", true, 1);
        }

        /// <summary>
        /// 封存
        /// </summary>
        /// <param name="patientId"></param>
        /// <returns></returns>
        public async static Task FengCun(long patientId)
        {
            // Seal and unseal follow the Pause pattern: the id is appended to the path and nothing
            // else is sent.
            await ServiceRequestV2.Put(kgbOBx7BanbFa22Hp9.ol99ukmDA(58232) + patientId).RequestAsync("", true, 1);
        }

        /// <summary>
        /// 解封
        /// </summary>
        /// <param name="patientId"></param>
        /// <returns></returns>
        public async static Task JieFeng(long patientId)
        {
            await ServiceRequestV2.Put(kgbOBx7BanbFa22Hp9.ol99ukmDA(58446) + patientId).RequestAsync("", true, 1);
        }

        /// <summary>
        /// 病历的归档请求
        /// </summary>
        /// <param name="patientId">病历编号</param>
        /// <param name="patientCode">病历号码</param>
        /// <param name="op">操作类型</param>
        /// <param name="remark">备注信息</param>
        /// <returns></returns>
        static async Task<string> Archive(long patientId, string patientCode, string op, string remark = null, long? archiveDirId = null, string caseType = null)
        {
            return (await ServiceRequestV2.Put(kgbOBx7BanbFa22Hp9.ol99ukmDA(57938))
                .Arg(kgbOBx7BanbFa22Hp9.ol99ukmDA(834), patientId.ToString())
                .Arg(kgbOBx7BanbFa22Hp9.ol99ukmDA(22094), patientCode)
                .Arg(kgbOBx7BanbFa22Hp9.ol99ukmDA(58006), op)
                .Arg(kgbOBx7BanbFa22Hp9.ol99ukmDA(32426), remark)
                .Arg(kgbOBx7BanbFa22Hp9.ol99ukmDA(58014), archiveDirId?.ToString())
                .Arg(kgbOBx7BanbFa22Hp9.ol99ukmDA(58042), caseType)
                .RequestAsync("", true, 1)).One<string>(kgbOBx7BanbFa22Hp9.ol99ukmDA(138), true);
        }
        /// <summary>
        /// 检查归档的请求结果
        /// </summary>
        /// <param name="patientId"></param>
        /// <returns></returns>
        public async static Task<string> CheckApplyArchive(long patientId)
        {
            // Checks an archive application without a patient code, which the checks below do
            // send.
            return await Archive(patientId, null, kgbOBx7BanbFa22Hp9.ol99ukmDA(58180));
        }

        /// <summary>
        /// 病历归档申请
        /// </summary>
        /// <param name="patientId"></param>
        /// <param name="patientCode"></param>
        /// <param name="isCancel"> true撤回操作 </param>
        /// <returns></returns>
        public async static Task ApplyArchive(long patientId, string patientCode, bool isCancel = false)
        {
            // isCancel chooses between the withdraw and apply operation strings; the returned
            // string is discarded.
            await Archive(patientId, patientCode, isCancel ? kgbOBx7BanbFa22Hp9.ol99ukmDA(48772) : kgbOBx7BanbFa22Hp9.ol99ukmDA(36304));
        }


        /// <summary>
        /// 检查病历的归档情况
        /// </summary>
        /// <param name="patientId"></param>
        /// <param name="patientCode"></param>
        /// <returns></returns>
        public async static Task<string> CheckArchive(long patientId, string patientCode)
        {
            return await Archive(patientId, patientCode, kgbOBx7BanbFa22Hp9.ol99ukmDA(58206));
        }
        /// <summary>
        /// 归档病历审核
        /// </summary>
        /// <param name="patientId"></param>
        /// <param name="isReject">是否驳回</param>
        /// <param name="remark">备注</param>
        /// <returns></returns>
        public async static Task<string> AuditArchive(long patientId, string patientCode, bool isReject = false, string remark = null)
        {
            // isReject picks the reject or approve operation, and remark is forwarded only here.
            return await Archive(patientId, patientCode, isReject ? kgbOBx7BanbFa22Hp9.ol99ukmDA(58094) : kgbOBx7BanbFa22Hp9.ol99ukmDA(58080), remark: remark);
        }
        public async static Task<string> UndoAuditArchive(long patientId, string patientCode)
        {
            return await Archive(patientId, patientCode, kgbOBx7BanbFa22Hp9.ol99ukmDA(58918));
        }

        /// <summary>
        /// This public overload takes a long directory id; the calls inside pass null as the second
        /// argument, which cannot convert to long, so they always bind to the private string-based
        /// Archive.
        /// </summary>
        public async static Task<string> Archive(long patientId, long archiveDirId, string caseType = null)
        {
            // Files the record into the given directory, optionally with a case type, with no
            // patient code.
            return await Archive(patientId, null, kgbOBx7BanbFa22Hp9.ol99ukmDA(58062), archiveDirId: archiveDirId, caseType: caseType);
        }
        public async static Task<string> MoveArchive(long patientId, long archiveDirId)
        {
            // Same shape as Archive but with a different operation and no case type.
            return await Archive(patientId, null, kgbOBx7BanbFa22Hp9.ol99ukmDA(58658), archiveDirId: archiveDirId);
        }
        public async static Task<string> UndoArchive(long patientId)
        {
            return await Archive(patientId, null, kgbOBx7BanbFa22Hp9.ol99ukmDA(58890));
        }
        #endregion
        #region 转科
        public async static Task ZhuanKe(PatientDeptOpRec deptInfo)
        {
            // Sends the department-transfer record's values as a JSON body instead of query
            // arguments.
            await ServiceRequestV2.Put(kgbOBx7BanbFa22Hp9.ol99ukmDA(58942)).Json().AddDataValues(deptInfo).RequestAsync("", true, 1);
        }
        public async static Task ZhuanRu(Dictionary<string,object> postData)
        {
            // Posts the caller's dictionary as JSON; the two extra flags to AddDataValues change
            // how the values are added, and the other JSON calls here leave them at their
            // defaults.
            await ServiceRequestV2.Put(kgbOBx7BanbFa22Hp9.ol99ukmDA(59120)).Json().AddDataValues(postData, true, true).RequestAsync("", true, 1);
        }
        public async static Task ZhuanKe(long patientId, long zhuanChuId)
        {
            // This overload sends only the patient id and the transfer-out record id as arguments,
            // to a path distinct from the record-based ZhuanKe above.
            await ServiceRequestV2.Put(kgbOBx7BanbFa22Hp9.ol99ukmDA(59012)).Arg(kgbOBx7BanbFa22Hp9.ol99ukmDA(834), patientId.ToString()).Arg(kgbOBx7BanbFa22Hp9.ol99ukmDA(59096), zhuanChuId.ToString()).RequestAsync("", true, 1);
        }
        #endregion
        public async static Task RebuildDir(long patientId)
        {
            // Like Pause, the patient id is appended to the request path, and no arguments or body
            // are sent.
            await ServiceRequestV2.Put(kgbOBx7BanbFa22Hp9.ol99ukmDA(58744) + patientId).RequestAsync("", true, 1);
        }
    }
}
