/*
 * Loads a patient's medical-record data for the three lists of the record-management view: case
 * documents, orders and lab tests. doAction clears the lists, picks a cache key from the
 * registration ids, and either restores cached lists or fetches each group in turn through
 * ThirdIdrsEmrActivityInfoApi. Each fetched group is enriched and given a matching status before
 * it is shown. A version counter keeps a call that was overtaken by a newer one from showing its
 * results. The finished lists are cached under the key, and the patient row is flagged when any
 * entry is still pending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.ThirdParty.Interface.IDRS.Api;
using RenneZa.Api.V2.His.Api;
using System.Windows.Threading;
using Renneza.Service.Client.Data;
using RenneZa.His.Models.Db;
using RenneZa.Common.Constant;
using static RenneZa.ThirdParty.Interface.IDRS.Api.IDRSApi;
using System.Collections;
using Newtonsoft.Json;
using HisContext = RenneZa.His.Common.His;

namespace RenneZa.ThirdParty.Interface.IDRS.Fragments
{
    /// <summary>
    /// 病历资料管理-表格界面
    /// </summary>
    public partial class EmrPatientInfoMgrFgmVM : ListViewModel<dynamic>
    {
        /// <summary>
        /// Incremented on every doAction call; an awaiting call compares its own captured value
        /// with this one to tell whether a newer patient selection has started since.
        /// </summary>
        private int loadVersion;

        /// <summary>
        /// Async void, so callers cannot await it; errors after the cache check are caught below
        /// and shown as a message, and the loading indicator is hidden in the finally block.
        /// </summary>
        public async void doAction(dynamic patient)
        {
            // All lists are cleared, so no previous values remain on the early returns.
            CaseList = null;
            YzList = null;
            ExLabList = null;
            // Taken after clearing and before the early returns, so even a null or rejected
            // patient makes any still-running earlier load stale.
            int version = ++loadVersion;
            if (patient == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(patient.HisMzRegisterId) && string.IsNullOrEmpty(patient.HisZyRegisterId))
            {
                ShowErrorMsg("该患者没有门诊或住院登记信息", IconType.Error);
                return;
            }
            ThirdIdrsEmrPatientInfo ep = DbDataConvert.ParseCamelCase<ThirdIdrsEmrPatientInfo>(patient);
            // Cache key prefers the outpatient registration: mz "M1" with zy "Z1" gives "M1",
            // while an empty mz id gives "Z1".
            var x = string.IsNullOrEmpty(ep.HisMzRegisterId) ? ep.HisZyRegisterId : ep.HisMzRegisterId;
            // The inpatient patient id and the outpatient patient id are both passed on to the
            // case lookup.
            var hisPatientId = ep.HisZyPatientId;
            var mzRegId = ep.HisMzRegisterId;
            var zyRegId = ep.HisZyRegisterId;
            var mzPatientId = ep.HisMzPatientId;
            // A hit restores all three lists at once with no network call; the patient's
            // hasEmrData flag is left unchanged here.
            if (detailCache.ContainsKey(x))
            {
                var cache = detailCache[x];
                CaseList = cache.CaseList ;
                YzList = cache.YzList ;
                ExLabList = cache.ExLabList ;
                
            } else {
                try {
                    DetailCache cache = new DetailCache();
                    bool hasEmrData = false;
                    Loading?.Show("正在获取病历列...");
                    List<dynamic> listPatientCaseStruct = await ThirdIdrsEmrActivityInfoApi.ListPatientCaseStruct(mzPatientId, hisPatientId, CaseStandardIds);
                    // A null result becomes an empty list, so the Exists checks and Add calls
                    // below always have a list to work on.
                    listPatientCaseStruct = listPatientCaseStruct ?? new List<dynamic>();

                    // The outpatient and inpatient raw records are each added when not already listed.
                    if (!(string.IsNullOrEmpty(ep.HisMzRegisterId) || listPatientCaseStruct.Exists(item => item.fileDesc == "门诊病历")))
                    {
                        //获取门诊病历数据(原始数据）
                        dynamic emrOutpatientRecord = await ThirdIdrsEmrActivityInfoApi.GetEmrOutpatientRecord(((HisContext)HisContext.his).HospitalCode, ep.HisMzRegisterId);

                        // The record is serialized to JSON before content is assigned, then stored
                        // UTF-8 Base64 encoded in content alongside the structured records.
                        emrOutpatientRecord.content = Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(emrOutpatientRecord)));
                        listPatientCaseStruct.Add(emrOutpatientRecord);
                    }
                    if (!(string.IsNullOrEmpty(ep.HisZyRegisterId) || listPatientCaseStruct.Exists(item => item.fileDesc == "住院病历")))
                    {
                        //获取住院病历数据(原始数据）
                        dynamic emrAdmissionInfo = await ThirdIdrsEmrActivityInfoApi.GetEmrAdmissionInfo(((HisContext)HisContext.his).HospitalCode, ep.HisZyRegisterId);

                        emrAdmissionInfo.content = Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(emrAdmissionInfo)));
                        listPatientCaseStruct.Add(emrAdmissionInfo);
                    }

                    //如果已经出院，则获取出院小结数据
                    if (!string.IsNullOrEmpty(ep.HisZyRegisterId) && patient.HisZyOutHospitalDateTime != null && !listPatientCaseStruct.Exists(item => item.fileDesc == "出院记录"))
                    {
                        dynamic emrDischargeInfo = await ThirdIdrsEmrActivityInfoApi.GetEmrDischargeInfo(((HisContext)HisContext.his).HospitalCode, ep.HisZyRegisterId);
                        if (emrDischargeInfo != null)
                        {
                            emrDischargeInfo.content = Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(emrDischargeInfo)));
                            listPatientCaseStruct.Add(emrDischargeInfo);
                        }
                    }

                    foreach (var item in listPatientCaseStruct)
                    {
                        // Chained lookups: caseStandardId, turned into a string key, gives the
                        // event type, which gives its name and activity type, which in turn gives
                        // the activity type code.
                        item.eventTypeId = CaseStandardIdToCaseTypeMap[item.caseStandardId + ""];
                        item.eventTypeName = CaseTypeMap[item.eventTypeId];
                        item.activityTypeId = CaseActivityTypeMap[item.eventTypeId];
                        item.activityTypeCode = ActivityTypeCodeMap[item.activityTypeId];

                        string matchingStatus = "";
                        string operatorName = "";
                        string operateTime = "";
                        // Deleted after upload but with the deletion not yet uploaded gives 待删除
                        // with the deleting user and time; any other deleted entry gives 已删除.
                        if (item.deleteTime != null)
                        {
                            if (item.uploadTime != null && item.deleteUploadTime == null)
                            {
                                operatorName = GetUserName(item.deleteUser + "");
                                operateTime = item.deleteTime.ToString(DateTimeFormat);
                                matchingStatus = "待删除";
                            }
                            else
                            {
                                matchingStatus = "已删除";
                            }
                        }
                        else if (item.uploadTime == null)
                        {
                            operatorName = GetUserName(item.createUser + "");
                            operateTime = item.createTime.ToString(DateTimeFormat);
                            matchingStatus = "待上传";
                        }
                        else if ((item.lastUploadTime == null && item.uploadTime < item.updateTime) || item.lastUploadTime < item.updateTime)
                        {
                            operatorName = GetUserName(item.updateUser + "");
                            operateTime = item.updateTime.ToString(DateTimeFormat);
                            matchingStatus = "待更新";
                        }
                        item.matchingStatus = matchingStatus;
                        item.operatorName = operatorName;
                        item.operateTime = operateTime;

                        // Only statuses containing 待 count as pending, so 已删除 and an empty status
                        // leave the flag as it is.
                        hasEmrData = hasEmrData || matchingStatus.Contains("待");

                    }


                    // Sorted by fileCreate; the cache always takes the result, while the view
                    // shows it only if this call is still the latest.
                    cache.CaseList = new List<dynamic>(listPatientCaseStruct.OrderBy(item => item["fileCreate"]));
                    if (version == loadVersion) CaseList = cache.CaseList;

                    Loading?.Show("正在获取医嘱列表...");

                    List<dynamic> emrYzAevent = await ThirdIdrsEmrActivityInfoApi.ListPatientYz(((HisContext)HisContext.his).HospitalCode, mzRegId, zyRegId);

                    List<dynamic> emrYzAtFilter = await ThirdIdrsEmrActivityInfoApi.ListPatientYzItems(((HisContext)HisContext.his).HospitalCode, mzRegId, zyRegId);

                    // If either the order events or their items are null or empty, the view gets
                    // an empty order list even when events exist.
                    if (emrYzAevent!= null && emrYzAevent.Count()>0 && emrYzAtFilter!=null && emrYzAtFilter.Count()>0) {
                        foreach (var emrYza in emrYzAevent) {
                            // Items belong to an event when their pieceId equals the event's
                            // confirmArchiveId.
                            var filteredAt = emrYzAtFilter.FindAll(item=>item["pieceId"].Equals(emrYza["confirmArchiveId"]));
                            emrYza.items = filteredAt;
                            foreach (var at in filteredAt) {
                                at.operatorName = GetUserName(at.operatorName + "");
                            }
                            // A net quantity of zero on a deleted event means 待删除, so items of 2
                            // and -2 with deleteTime set give 待删除; otherwise a missing uploadTime
                            // gives 待上传.
                            decimal total = filteredAt.Sum(item => (decimal)item.quantity);
                            var matchingStatus = "";
                            if (total == 0 && emrYza.deleteTime != null) {
                                matchingStatus = "待删除";
                            } else if (emrYza.uploadTime == null) {
                                matchingStatus = "待上传";
                            }
                            emrYza.matchingStatus = matchingStatus;

                            hasEmrData = hasEmrData || matchingStatus.Contains("待");
                        }
                        // Runs after statuses are set, so an event dropped here for an empty
                        // createTime has still counted toward hasEmrData.
                        emrYzAevent = emrYzAevent.FindAll(item => { return item["createTime"] != ""; });
                    } else {
                        emrYzAevent = new List<dynamic>();
                    }
                    
                    if (version == loadVersion) this.YzList = emrYzAevent;
                    cache.YzList = emrYzAevent;

                    Loading?.Show("正在获取检验列表...");

                    List<dynamic> emrExLabAevent = await ThirdIdrsEmrActivityInfoApi.ListPatientExLab(((HisContext)HisContext.his).HospitalCode, mzRegId, zyRegId);

                    List<dynamic> emrExLabAtFilter = await ThirdIdrsEmrActivityInfoApi.ListPatientExLabItems(((HisContext)HisContext.his).HospitalCode, mzRegId, zyRegId);

                    if (emrExLabAevent!= null && emrExLabAevent.Count()>0 && emrExLabAtFilter!=null && emrExLabAtFilter.Count()>0) {
                        foreach (var exlab in emrExLabAevent) {
                            var filteredAt = emrExLabAtFilter.FindAll(item=>item["pieceId"].Equals(exlab["confirmArchiveId"]));
                            exlab.items = filteredAt;

                            foreach (var at in filteredAt) {
                                // Items are edited through the dictionary view so that the
                                // itemCode and itemName keys can be overwritten.
                                IDictionary<string, object> item = (IDictionary<string, object>)at;
                                string itemCode = item["itemCode"]?.ToString();
                                // Codes found in LabMappings are replaced by the mapped code and
                                // name; any other code, including a missing one, leaves both
                                // fields empty.
                                if (!string.IsNullOrEmpty(itemCode) && this.LabMappings.ContainsKey(itemCode)) {
                                    item["itemCode"] = this.LabMappings[itemCode].Code;
                                    item["itemName"] = this.LabMappings[itemCode].Name;
                                } else {
                                    item["itemCode"] = "";
                                    item["itemName"] = "";
                                }
                                // The result, reference and unit fields are copied to the names
                                // used as resultText, referenceRange and resultUnit.
                                at.resultText = at.result;
                                at.referenceRange = at.reference;
                                at.resultUnit = at.unit;
                                at.operatorName = GetUserName(at.operatorName + "");
                            }
                            var matchingStatus = "";
                            if (exlab.uploadTime == null) {
                                matchingStatus = "待上传";
                            }
                            exlab.matchingStatus = matchingStatus;

                            // An entry whose registerId equals the outpatient registration id is
                            // outpatient ("1", "mz"); every other entry is inpatient ("2", "zy").
                            // Two null ids also count as equal.
                            exlab.visitType = Equals(mzRegId, exlab.registerId) ? "1" : "2";

                            exlab.activityTypeCode = Equals(mzRegId, exlab.registerId) ? "mz" : "zy";

                            hasEmrData = hasEmrData || matchingStatus.Contains("待");
                        }
                        emrExLabAevent = emrExLabAevent.FindAll(item => { return item["createTime"] != ""; });
                    } else {
                        emrExLabAevent = new List<dynamic>();
                    }

                    if (version == loadVersion) ExLabList = emrExLabAevent;
                    cache.ExLabList = emrExLabAevent;
                    // The entry is stored only after orders and labs have loaded.
                    detailCache[x] = cache;

                    // The flag is set to 已回传 when any case, order or lab entry is pending, and
                    // cleared otherwise.
                    patient.hasEmrData = hasEmrData ? "已回传" : "";

                } catch (Exception e)
                {
                    // Any fetch or processing failure stops the remaining steps; lists already
                    // assigned stay visible.
                    ShowErrorMsg("获取“已回传”数据异常：" + e.Message, IconType.Error);
                }  
                finally {
                    Loading?.Hide();
                }
            }
        }
    }
}
