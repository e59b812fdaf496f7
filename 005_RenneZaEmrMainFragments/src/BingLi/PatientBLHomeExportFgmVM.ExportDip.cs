/*
 * Uploads the selected discharged patients' settlement data to a DIP service one record at a time,
 * then saves a local ZyPatientDip row for each upload that is accepted. For each record it fetches
 * the upload data, flattens it into a JObject of strings and sends it through DefaultWdDIPClient.
 * If the service reports that the record is a duplicate, the existing remote record is adopted.
 * Counters and the collected error text feed a summary shown at the end, and then the list is
 * reloaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.ThirdParty.Api.Busi.DIP;
using RenneZa.ThirdParty.Api.Busi.DIP.Request;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// 出院患者转DIP
    /// </summary>
    public partial class PatientBLHomeExportFgmVM : ListViewModel<object>
    {
        private async void ExportDip()
        {
            // The first check stops the export when no patient is loaded, and no request is made.
            if (Patient == null)
            {
                WdWinUtils.Alert("请选择左侧查询列表查询后在数据表格中选择查询结果。", "DIP上传");
                return;
            }


            var selectList = GetSelectItems<object>();
            // The confirmation is asked only when something is selected. With nothing selected the
            // loop does nothing, and the summary reports zero records.
            if (selectList.Count > 0)
            {
                if (WdWinUtils.AskYesNo($"是否需要导出查询结果中选择的({selectList.Count})条记录数据。") != MessageBoxResult.Yes)
                {
                    return;
                }
            }
            // dipIndex counts only the records that reach the end of the loop body. Records that
            // are skipped or fail lower it against selectList.Count in the final summary.
            var dipIndex = 0;
            var errMsg = "";

            for (var index = 0; index < selectList.Count; index++)
            {
                this.Loading?.Show($"正在执行转DIP第({index + 1}/{selectList.Count}条),已转{dipIndex}条");

                dynamic _item = selectList[index];
                // Records whose DipStatus is "4" (the status this method writes) need a second
                // confirmation. A refused record is skipped without an error message.
                if ("4".Equals(_item.DipStatus) && !(WdWinUtils.AskYesNo("导出条件中未选择病人指定患者数据，是否需要执行导出该患者的出院结算数据到DIP?") == MessageBoxResult.Yes))
                {
                    continue;
                }

                try
                {
                    // The result is used as IDictionary<string, object> further down, so the
                    // runtime object must implement it. If it doesn't, the conversion throws and
                    // the outer catch reports it.
                    dynamic patient = await this.GetDipUploadData(_item.Id);
                    patient.ContactName = string.IsNullOrEmpty(patient.ContactName) ? "无" : patient.ContactName;
                    patient.ContactTel = string.IsNullOrEmpty(patient.ContactTel) ? "无" : patient.ContactTel;
                    // The hospital DIP settings are loaded again on every pass, before the client
                    // is built from their ReqAddr, AppId and Code.
                    await this.LoadHospitalDipInfo();

                    var client = new DefaultWdDIPClient(this.HospitalDipInfo.ReqAddr);
                    BelviVexDIPMedicalSettleInfoUploadRequest request = new BelviVexDIPMedicalSettleInfoUploadRequest();
                    request.AppId = this.HospitalDipInfo.AppId;
                    request.OrgCode = this.HospitalDipInfo.Code;
                    var jobject = new JObject();
                    IDictionary<string, Object> objectDictionary = patient;
                    // Each field becomes a string token. Null stays JSON null, and a value whose
                    // text is contained in the literal "鉴权信息" is blanked.
                    foreach (var pair in objectDictionary)
                    {
                        object fieldValue = objectDictionary[pair.Key];
                        if (objectDictionary[pair.Key] != null)
                        {
                            if ("鉴权信息".Contains($"{ objectDictionary[pair.Key] }"))
                            {
                                fieldValue = "";
                            }
                            else
                            {
                                fieldValue = objectDictionary[pair.Key].ToString();
                            }

                        }

                        jobject.Add(pair.Key, fieldValue == null ? null : JToken.FromObject(fieldValue));
                    }
                    request.MebSettleInfo = jobject;
                    var response = client.Execute(request);
                    ZyPatientDip existDipInfo = null;
                    // Errors are handled in two ways. A response whose message contains the
                    // duplicate-upload text, and that has a "返回值" array, is treated as a success
                    // through the first element of that array. Any other error is added to errMsg
                    // and the record is skipped.
                    if (response.IsError)
                    {
                        JObject resultBody = null;

                        if (!string.IsNullOrEmpty(response.ResBody))
                        {
                            var reslutJobject = JsonConvert.DeserializeObject<JObject>(response.ResBody);
                            if (reslutJobject != null)
                            {
                                if (reslutJobject.Value<string>("异常信息")?.Contains("已经存在，请勿重复上传") == true && reslutJobject.ContainsKey("返回值"))
                                {
                                    resultBody = (JObject)((JArray)reslutJobject.GetValue("返回值")).First();
                                }

                            }
                        }
                        if (resultBody != null)
                        {
                            //处理DIP医保相关下级病种重传问题
                            existDipInfo = new ZyPatientDip()
                            {
                                Id = resultBody.Value<string>("住院流水号"),
                                HospCode = RenneZa.His.Common.His.his.HospitalCode,
                                RegisterId = patient.RegisterId,
                                UpdateDate = DateTime.Now,
                                UpdateId = resultBody.Value<string>("操作人编码"),
                                OpDate = DateTime.Now,
                                OpUserId = resultBody.Value<string>("操作人编码"),
                                Status = "4"
                            };
                        }
                        else
                        {
                            string msg = $"姓名:{patient.Name},上传失败,msg:{response.Message}\r\n{response.ResBody}";
                            errMsg = errMsg + msg + "\r\n";
                            this.ShowErrorMsg(msg, IconType.Error);
                            continue;
                        }
                    }

                    ZyPatientDip dipUploadInfo = null;
                    bool isNewDip = true;
                    // isNewDip stays true for an adopted remote record, so that record is always
                    // inserted. An existing local DipId is deleted first so the item is not stored
                    // twice.
                    if (existDipInfo != null)
                    {
                        dipUploadInfo = existDipInfo;
                    }
                    else
                    {
                        // With no previous DipId, a new Guid row is inserted. Otherwise the row
                        // under the existing DipId is updated in place.
                        isNewDip = string.IsNullOrEmpty(_item.DipId);
                        dipUploadInfo = new ZyPatientDip()
                        {
                            Id = isNewDip ? Guid.NewGuid().ToString() : _item.DipId,
                            HospCode = RenneZa.His.Common.His.his.HospitalCode,
                            RegisterId = patient.RegisterId,
                            UpdateDate = DateTime.Now,
                            UpdateId = response.QDLSH,
                            OpDate = DateTime.Now,
                            OpUserId = RenneZa.His.Common.His.his.UserId.ToString(),
                            Status = "4"
                        };
                    }

                    try
                    {
                        if (isNewDip)
                        {
                            if (existDipInfo != null && !string.IsNullOrEmpty(_item.DipId))
                            {
                                await ZyPatientDipApi.Delete(_item.DipId);
                            }
                            await ZyPatientDipAutoApi.Insert(dipUploadInfo);
                        }
                        else
                        {
                            await ZyPatientDipAutoApi.Update(dipUploadInfo);
                        }
                    }
                    catch (Exception ex)
                    {
                        // When the local save fails, DipBack is called with the upload's QDLSH,
                        // the failure is added to errMsg, and the item is not counted.
                        try
                        {
                            this.DipBack(response.QDLSH);
                            string failMsg = $"姓名:{patient.Name},数据更新异常,已退回:{ex.Message}";
                            errMsg = errMsg + failMsg + "\r\n";
                            continue;
                        }
                        catch (Exception backEx)
                        {
                            var err = "【" + response.QDLSH + "】数据更新意外异常:" + ex.Message + "，退回异常:" + backEx.Message;
                            WdWinUtils.Alert(err, "DIP上传");

                            Task.Run(() =>
                            {
                                string txt = $"{DateTime.Now}数据更新意外异常失败【{dipUploadInfo.Id}/费用唯一号{response.QDLSH}，原因：{err}】\r\n";
                                System.IO.File.AppendAllText(@".\DIPAPILog.txt", txt);
                            });
                        }
                    }
                    dipIndex++;
                }
                catch (Exception ex)
                {
                    this.ShowErrorMsg($"导出异常:{ex.Message}\r\n{ex.StackTrace}", IconType.Error);
                }
            }
            this.Loading?.Hide();

            // Example: with 5 selected and 3 counted, the alert reports 2 failures and the
            // collected messages. When all are counted, only an info message is shown.
            if (dipIndex != selectList.Count)
            {
                WdWinUtils.Alert($"共选择{selectList.Count}条数据，失败{selectList.Count - dipIndex}条:\r\n{errMsg}", "DIP上传");
            }
            else
            {
                this.ShowErrorMsg($"共选择{ selectList.Count }条数据", IconType.Info);
            }
            // The current page is reloaded in both cases, so status changes from this run appear
            // in the list.
            this.LoadData(this.PageIndex);
        }
    }
}
