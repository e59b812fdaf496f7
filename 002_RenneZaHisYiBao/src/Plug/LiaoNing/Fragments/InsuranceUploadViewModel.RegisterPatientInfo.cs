/*
 * Builds an insurance case-record upload for the selected inpatient and then records that the
 * upload happened. Admission fields come from the stored structured case and the selected record,
 * with staff ids replaced by job numbers and names. Discharge diagnoses and billed project rows
 * are added, the billed rows chosen by a JSON field map held in a system parameter. The sections
 * are checked, sent through HuaXinYbPlug, and an upload-status row is inserted or updated before
 * the list reloads.
 */
#pragma warning disable CS8600, CS8602, CS8603, CS8604
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Service;
using Newtonsoft.Json;
using RenneZa.His.YiBao.Plug.LiaoNing;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Emr.Models.Db;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
public partial class InsuranceUploadViewModel : ListViewModel<object>
{
    /// <summary>
    /// Runs as async void, so callers cannot await it; failures inside the try reach the user only
    /// through ShowErrorMsg.
    /// </summary>
    async void RegisterPatientInfo()
    {
        if (SelectedRec == null)
        {
            ShowErrorMsg("请选择要上传的病人！", IconType.Warning);
            return;
        }
        // Only records already marked uploaded ("1") ask for confirmation, so a re-upload is
        // deliberate; other records go straight on.
        if ("1".Equals(SelectedRec.uploadstatus) && WdWinUtils.AskYesNo("请核对患者信息, 是否上传?", StringTable.StringLookup.Lookup(122024)) != System.Windows.MessageBoxResult.Yes)
        {
            return;
        }
        try
        {
            // A non-numeric regid makes Convert.ToInt64 throw, which the catch shows as an upload
            // failure.
            PatientStructuredCase casedata = await PatientStructuredCaseApi.GetPatientStructuredCase(Convert.ToInt64(SelectedRec.regid));
            if (casedata == null)
            {
                ShowErrorMsg("患者病案编辑信息不存在，请检查病案编辑界面中是否有数据", IconType.Warning);
                return;
            }
            var adminfo = new Dictionary<string, dynamic>();
            if (!string.IsNullOrEmpty(casedata.CaseStructured))
            {
                // CaseStructured holds Base64-encoded UTF-8 JSON, decoded here into a key/value
                // map.
                var admindata = JsonConvert.DeserializeObject<Dictionary<string, dynamic>>(Encoding.UTF8.GetString(Convert.FromBase64String(casedata.CaseStructured)));
                BuildData(adminfo_fields, admindata, adminfo);
            }
            // BuildData is called a second time on the same adminfo, this time with the selected
            // record as the source.
            BuildData(adminfo_fields, SelectedRec, adminfo);
            // The Dictionary indexer throws KeyNotFoundException if BuildData did not add this
            // key, which aborts the upload.
            string czyh = adminfo["czyh"]?.ToString();
            // Each staff pair follows one pattern: keep the original id, overwrite the field with
            // the job number, and put the name from the same id into its companion key.
            adminfo["czyh"] = HisUtils.FindJobNumberById(czyh, "");
            adminfo["czy"] = HisUtils.FindUseNameById(czyh);
            string zyyssfzh = adminfo["zyyssfzh"]?.ToString();
            adminfo["zyyssfzh"] = HisUtils.FindJobNumberById(zyyssfzh, "");
            adminfo["zyyssfzhxm"] = HisUtils.FindUseNameById(zyyssfzh);
            string bazlys = adminfo["bazlys"]?.ToString();
            adminfo["bazlys"] = HisUtils.FindJobNumberById(bazlys, "");
            adminfo["bazlysxm"] = HisUtils.FindUseNameById(bazlys);
            string zzysbm = adminfo["zzysbm"]?.ToString();
            adminfo["zzysbm"] = HisUtils.FindJobNumberById(zzysbm, "");
            adminfo["zzysxm"] = HisUtils.FindUseNameById(zzysbm);
            string zkyssfzh = adminfo["zkyssfzh"]?.ToString();
            adminfo["zkyssfzh"] = HisUtils.FindJobNumberById(zkyssfzh, "");
            adminfo["zkys"] = HisUtils.FindUseNameById(zkyssfzh);
            adminfo["jbr"] = "1";

            var diagparams = new Dictionary<string, dynamic>();
            diagparams.Add(StringTable.StringLookup.Lookup(254740), His.Common.His.his.HospitalCode);
            diagparams.Add(StringTable.StringLookup.Lookup(406270), SelectedRec.regid);
            var diagnoses = await PatientCaseInfoApi.ListPatientChuYuanDiagOnlyYb(diagparams);

            var diseinfo = new List<Dictionary<string, dynamic>>();
            // Each diagnosis is round-tripped through JSON to get a plain key/value dictionary; a
            // null result leaves diseinfo empty.
            diagnoses?.ForEach(v => diseinfo.Add(JsonConvert.DeserializeObject<Dictionary<string, dynamic>>(JsonConvert.SerializeObject(v))));
            var coursrinfo = new List<Dictionary<string, dynamic>>();
            var oprninfo = new List<Dictionary<string, dynamic>>();
            var rescinfo = new List<Dictionary<string, dynamic>>();
            var dieinfo = new List<Dictionary<string, dynamic>>();
            var dscginfo = new List<Dictionary<string, dynamic>>();

            string rescinfo_fields = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100257, "", false);
            if (string.IsNullOrEmpty(rescinfo_fields))
            {
                throw new Exception("请先维护系统医保[1002][57]参数，获取字段映射");
            }
            // The map links section keys to billing column names; keys containing "project_code"
            // hold project codes, not columns.
            var node = JsonConvert.DeserializeObject<Dictionary<string, string>>(rescinfo_fields);
            string wheres = "";
            foreach (var item in node)
            {
                if (string.IsNullOrEmpty(item.Value)) continue;
                if (item.Key.Contains("project_code"))
                {
                    continue;
                }
                else
                {
                    // Example: {"a":"x","b":"","aproject_code":"p"} builds "x," here, and the trim
                    // below turns it into "x".
                    wheres = wheres + item.Value + ",";
                }
            }
            if (wheres.Length > 0)
            {
                wheres = wheres.Substring(0, wheres.Length - 1);

                // Fetches the registration's billing rows, limited to the listed columns.
                List<dynamic> billregisterinfo = await ZyRegisterInfoApi.Get(SelectedRec.regid + "", wheres);
                if (billregisterinfo != null)
                {
                    foreach (var item in node)
                    {
                        // Each row whose projectname equals a map key becomes one rescinfo entry;
                        // the map must also contain that key plus "project_code" and
                        // "istrauma_flag", or the indexer throws.
                        billregisterinfo?.FindAll(c => c["projectname"] == item.Key)?.ForEach(v =>
                        {
                            var project_code = node[item.Key + "project_code"];
                            var is_trauma_flag = node[item.Key + "istrauma_flag"];
                            var rescinf = new Dictionary<string, dynamic>();
                            foreach (var dy in node)
                            {
                                // A value that splits into exactly two parts on '#' goes through
                                // BuildData; any other value is read as a column, with null stored
                                // as "".
                                if (!string.IsNullOrEmpty(dy.Value) && dy.Value.Split('#').Length == 2)
                                {
                                    BuildData(node, v, rescinf);
                                }
                                else
                                {
                                    rescinf[dy.Key] = v[dy.Value] ?? "";
                                }
                            }
                            rescinf["acceptcontidrescinfo"] = project_code;
                            rescinfo.Add(rescinf);
                        });
                    }
                }
            }
            // Problems are collected first, so one message reports every missing section together.
            string error = "";
            if (diseinfo == null || !diseinfo.Any()) error += "请检查患者是否有门诊诊断信息\n";
            // The message reads map entries by key, so the map must contain these keys.
            if (coursrinfo == null || !coursrinfo.Any()) error += "请检查患者是否有病程记录，" + node["coursrinfo_spnotepad"] + "，" + node["coursrinfo"] + "\n";
            if (dscginfo == null || !dscginfo.Any()) error += "请检查患者是否有出院记录，" + node["dscginfo_diagdiscusspro"] + "，" + node["dscginfo"] + "\n";
            if (dscginfo.Count > 1) error += $"出院记录有{dscginfo.Count}条，需要只有一个\n";
            if (!string.IsNullOrEmpty(error))
            {
                throw new Exception("上传病案首页时出错，\n" + error);
            }
            // The attending doctor is the chief doctor's job number when present; otherwise the
            // resident doctor's value is used.
            coursrinfo[0]["attdoc"] = !string.IsNullOrEmpty(adminfo["zzysbm"]?.ToString()) ? adminfo["zzysbm"] : adminfo["zyyssfzh"];

            var dic = new Dictionary<string, dynamic>
            {
                { "adminfo", adminfo },
                { "diseinfo", diseinfo },
                { "coursrinfo", coursrinfo },
                { "oprninfo", oprninfo },
                { "rescinfo", rescinfo },
                { "dieinfo", dieinfo },
                { "dscginfo", dscginfo },
            };
            // The visit's register record supplies the centre number, which is sent as grbh, or ""
            // when null.
            ZyRegisterInfo registerinfo = await ZyRegisterInfoAutoApi.Get((string)SelectedRec.visitno, His.Common.His.his.HospitalCode);
            dic["grbh"] = registerinfo.CenterNo ?? "";
            ((HuaXinYbPlug)(YBService.New(HuaXinYbPlug.ID, true).Interface)).UploadYbCaseDetail(dic);

            // Reusing zyid as Id makes the Update below change the existing status row; a new
            // record gets a fresh Guid.
            var pus = new ZyPatientUploadStatus()
            {
                Id = string.IsNullOrEmpty(SelectedRec.zyid) ? Guid.NewGuid().ToString() : SelectedRec.zyid,
                HospCode = His.Common.His.his.HospitalCode,
                PatientCode = SelectedRec.regid + "",
                UpdateDate = DateTime.Now,
                UploadId = Guid.NewGuid().ToString(),
                OpDate = DateTime.Now,
                OpUserId = His.Common.His.his.UserId.ToString(),
                OpUserName = His.Common.His.his.UserName,
                Status = "1",
                UploadType = "1",
            };
            //插入上传状态记录
            if (string.IsNullOrEmpty(SelectedRec.zyid))
            {
                await ZyPatientUploadStatusAutoApi.Insert(pus);
            }
            else
            {
                await ZyPatientUploadStatusAutoApi.Update(pus);
            }

            // Reloads the current page so the list shows the new status.
            Load(PageIndex);
        }
        catch (Exception ex)
        {
            // Every failure, including the validation exceptions thrown above, ends here as a
            // warning.
            ShowErrorMsg("上传失败：" + ex.Message, IconType.Warning);
        }
    }
}
}
