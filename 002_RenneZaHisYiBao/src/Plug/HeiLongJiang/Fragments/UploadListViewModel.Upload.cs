/*
 * Upload builds one case upload for the selected record and sends it through the insurance
 * plug-in. The base-info dictionary comes from the structured case JSON and the record itself,
 * mapped by BuildData. Staff ids are then swapped for job numbers and names. Discharge diagnoses
 * and the items named in a system parameter are sorted into a CaseInfoBundle by AppendRecord and
 * DiagnosisMatcher, and the sections are checked before upload. After a successful upload, an
 * upload-status row is inserted or updated and the list is reloaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using Newtonsoft.Json;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models.Db;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    /// <summary>
    /// 病案首页
    /// </summary>
    public partial class UploadListViewModel : ListViewModel<object>
    {
        // 上传病案首页
        public async void Upload()
        {
            // The bundle gathers every section list that AppendRecord and
            // DiagnosisMatcher.StoreRecord fill below.
            var bundle = new CaseInfoBundle();
            bundle.Owner = this;

            if (SelectedRec == null)
            {
                ShowErrorMsg("未选中记录", IconType.Error);
                return;
            }
            // Status "20" is the value written after a successful upload, so re-sending an
            // uploaded record needs the user's confirmation, while any other status goes ahead
            // without asking.
            if ("20".Equals(SelectedRec.Status) && !(WdWinUtils.AskYesNo("真的要上传病案首页吗？", "提示") == MessageBoxResult.Yes))
            {
                return;
            }

            try
            {
                PatientStructuredCase mrinfo = await PatientStructuredCaseApi.Get(SelectedRec.PatientCode);

                // Without the structured case record nothing is sent.
                if (mrinfo == null)
                {
                    ShowErrorMsg("上传基本信息缺失不允许上传!", IconType.Error);
                    return;
                }

                var patientInfo = new Dictionary<string, object>();

                if (!string.IsNullOrEmpty(mrinfo.CaseStructured))
                {
                    // CaseStructured holds base64 text of UTF-8 JSON; bad base64 or JSON throws
                    // and ends in the failure message below.
                    var json = JsonConvert.DeserializeObject<Dictionary<string, object>>(Encoding.UTF8.GetString(Convert.FromBase64String(mrinfo.CaseStructured)));
                    BuildData(adminfo_fields, json, patientInfo, "base");
                }

                // A second mapping pass takes the same field list from the selected record itself.
                BuildData(adminfo_fields, SelectedRec, patientInfo);

                // Each staff field holds a user id, which is replaced in place by its job number
                // (empty default), and the user's name goes under a separate key; the key must
                // exist after BuildData, or the indexer throws and the upload fails.
                var dataval = patientInfo["itemname1"]?.ToString();
                patientInfo["itemname1"] = HisUtils.FindJobNumberById(dataval, "");//住院医师
                patientInfo["zyys"] = HisUtils.FindUseNameById(dataval);

                dataval = patientInfo["itemname2"]?.ToString();
                patientInfo["itemname2"] = HisUtils.FindJobNumberById(dataval, "");//主治医师
                patientInfo["zzys"] = HisUtils.FindUseNameById(dataval);

                dataval = patientInfo["itemname3"]?.ToString();
                patientInfo["itemname3"] = HisUtils.FindJobNumberById(dataval, "");//主任医师
                patientInfo["zrys"] = HisUtils.FindUseNameById(dataval);

                dataval = patientInfo["aapidntfyrkhsndfmdlrkhs"]?.ToString();
                patientInfo["aapidntfyrkhsndfmdlrkhs"] = HisUtils.FindJobNumberById(dataval, ""); //质控医师
                patientInfo["zkysname"] = HisUtils.FindUseNameById(dataval);

                dataval = patientInfo["optrpsn"]?.ToString();
                patientInfo["optrpsn"] = HisUtils.FindJobNumberById(dataval, ""); //编目人
                patientInfo["optrpsnname"] = HisUtils.FindUseNameById(dataval);

                patientInfo["aid"] = "20";

                //查询诊断列表
                var fields = new Dictionary<string, object>
                {
                    {"HOSPCODE", RenneZa.His.Common.His.his.HospitalCode},
                    {"ORDERNO", SelectedRec.PatientCode}
                };

                // Discharge diagnoses are queried by hospital code and the record's patient code.
                List<object> diagList = await PatientCaseInfoApi.ListPatientChuYuanDiagOnlyYb(fields);

                // The diagnosis state is reset before AppendRecord walks the list; a null list
                // leaves diseinfo empty, which the check below reports.
                bundle.diseinfo = new List<Dictionary<string, object>>();
                bundle.main = false;
                bundle.Index = 1;
                diagList?.ForEach(bundle.AppendRecord);

                // These sections start empty and are filled only by the item matching below.
                bundle.coursrinfo = new List<Dictionary<string, object>>();
                bundle.oprninfo = new List<Dictionary<string, object>>();
                bundle.rescinfo = new List<Dictionary<string, object>>();
                bundle.dieinfo = new List<Dictionary<string, object>>();
                bundle.dscginfo = new List<Dictionary<string, object>>();

                // 获取系统参数
                string mrCode = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100257, "", false);
                // A missing parameter stops the upload through the catch block.
                if (string.IsNullOrEmpty(mrCode))
                {
                    throw new Exception("系统参数【3801】【MRCode】未设置,请与运维确定是否要联系超产商进行升级");
                }

                // The parameter is a JSON object whose keys name sections and whose values name
                // the items to look up.
                var mrDict = JsonConvert.DeserializeObject<Dictionary<string, string>>(mrCode);

                var errorMsg = "";
                // Non-empty values are joined with commas, skipping keys that contain "ApplyDoc";
                // for example {"OutMethod":"A","ApplyDocX":"B","dscginfo":""} gives "A,".
                foreach (var kv in mrDict)
                {
                    if (string.IsNullOrEmpty(kv.Value)) continue;
                    if (kv.Key.Contains("ApplyDoc")) continue;
                    errorMsg += kv.Value + ",";
                }

                if (errorMsg.Length > 0)
                {
                    // Drops the trailing comma, so "A,B," becomes "A,B".
                    errorMsg = errorMsg.Substring(0, errorMsg.Length - 1);

                    // One query fetches the patient's items for every listed name.
                    List<object> itemList = await ZyRegisterInfoApi.ListYbOperation(SelectedRec.PatientCode + "", errorMsg);

                    // Every pair, including skipped and empty ones, gets its own matcher over the
                    // same item list, and the matches are stored into the shared bundle.
                    foreach (var kv in mrDict)
                    {
                        var matcher = new DiagnosisMatcher();
                        matcher.Batch = bundle;
                        matcher.Pair = kv;
                        itemList?.FindAll(matcher.MatchesValue)?.ForEach(matcher.StoreRecord);
                    }
                }

                var checkMsg = "";
                // All problems are collected first so that one message names every missing
                // section.
                if (bundle.diseinfo == null || !bundle.diseinfo.Any())
                {
                    checkMsg += "诊断信息未取到;";
                }
                if (bundle.coursrinfo == null || !bundle.coursrinfo.Any())
                {
                    var itemName = mrDict["OutMethod"];
                    checkMsg += "过程记录未取到,请检查[" + itemName + "]、[" + mrDict["coursrinfo"] + "];";
                }
                if (bundle.dscginfo == null || !bundle.dscginfo.Any())
                {
                    var itemName = mrDict["ExcaseUser"];
                    checkMsg += "出院信息未取到,请检查[" + itemName + "]、[" + mrDict["dscginfo"] + "];";
                }
                // Exactly one discharge record is accepted.
                if (bundle.dscginfo.Count > 1)
                {
                    checkMsg += string.Format("出院信息有{0}条,只允许1条;", bundle.dscginfo.Count);
                }
                if (!string.IsNullOrEmpty(checkMsg))
                {
                    throw new Exception("以下诊疗项目若有且未选择，以及字段病案管理()或外部系统[病案管理]未维护成功导致未取到值:" + checkMsg);
                }

                // The earlier check guarantees coursrinfo has an element here; the quality-control
                // doctor's job number is used, falling back to the attending doctor's when it is
                // empty.
                bundle.coursrinfo[0]["dcspsn"] = !string.IsNullOrEmpty(patientInfo["aapidntfyrkhsndfmdlrkhs"]?.ToString())
                    ? patientInfo["aapidntfyrkhsndfmdlrkhs"]
                    : patientInfo["itemname2"];

                // The payload nests base info and each section list under the keys the plug-in
                // call receives.
                var serviceObj = new Dictionary<string, object>();
                serviceObj["baseinfo"] = patientInfo;
                serviceObj["diseinfo"] = bundle.diseinfo;
                serviceObj["coursrinfo"] = bundle.coursrinfo;
                serviceObj["oprninfo"] = bundle.oprninfo;
                serviceObj["rescinfo"] = bundle.rescinfo;
                serviceObj["dieinfo"] = bundle.dieinfo;
                serviceObj["dscginfo"] = bundle.dscginfo;

                //患者住院号获取基本信息
                ZyRegisterInfo zyBasicinfo = await ZyRegisterInfoAutoApi.Get((string)SelectedRec.RegisterCode, RenneZa.His.Common.His.his.HospitalCode);
                // A null CenterNo is sent as an empty string (the plug-in then uses its area code).
                serviceObj["insured_admin_division_code"] = zyBasicinfo.CenterNo ?? "";

                ((RaldaVioYbPlug)YBService.New(RaldaVioYbPlug.ID, true).Interface).UploadYbCaseDetail(serviceObj);

                //记录上传记录
                ZyPatientUploadStatus patientupload = new ZyPatientUploadStatus()
                {
                    Id = string.IsNullOrEmpty(SelectedRec.Id) ? Guid.NewGuid().ToString() : SelectedRec.Id,
                    HospCode = RenneZa.His.Common.His.his.HospitalCode,
                    PatientCode = SelectedRec.PatientCode + "",
                    UpdateDate = DateTime.Now,
                    UploadId = Guid.NewGuid().ToString(),
                    OpDate = DateTime.Now,
                    OpUserId = RenneZa.His.Common.His.his.UserId.ToString(),
                    OpUserName = RenneZa.His.Common.His.his.UserName,
                    Status = "20",
                    UploadType = "病案首页"
                };

                //检查是否已经存在，如果不存在则增加，如果存在则修改
                if (string.IsNullOrEmpty(SelectedRec.Id))
                {
                    // With no existing Id the row gets a new GUID and is inserted; otherwise the
                    // existing Id is updated.
                    await ZyPatientUploadStatusAutoApi.Insert(patientupload);
                }
                else
                {
                    await ZyPatientUploadStatusAutoApi.Update(patientupload);
                }

                // Reloads the current page so the new status shows.
                LoadData(PageIndex);
            }
            catch (Exception ex)
            {
                // Validation throws, parse errors and API failures all end here; because the
                // method is async void, this handler is the only place they are reported.
                ShowErrorMsg("发送失败:" + ex.Message, IconType.Error);
            }
        }
    }
}
