/*
 * Uploads the patient's selected records one at a time, skipping any that a query through
 * HuaXinYbPlug reports as already uploaded. Each record is queried first, uploaded through
 * UploadRec only if the query says it is missing and the user confirmed, and then queried again to
 * check the result. A message is built up for every record that was not already uploaded or whose
 * steps threw, and it is shown once the loop ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.Common.Fragments;
using RenneZa.Common.Interfaces;
using RenneZa.Common.Model.View;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public partial class LiaoNingListViewModel : ListViewModel<object>
    {
        async void DoUpload()
        {
            if (Patient == null)
            {
                ShowErrorMsg("请添加患者！");
                return;
            }

            var recList = RecList?.FindAll(item => ((dynamic) item).IsTrue);

            if (recList == null || !recList.Any())
            {
                ShowErrorMsg("请选择记录！");
                return;
            }

            // The answer is asked once, before the loop; answering No still runs the query pass
            // and reports each missing record without uploading it.
            var bc = WdWinUtils.AskYesNo($"确定要上传{recList.Count}条记录吗?") == MessageBoxResult.Yes;

            var service = YBService.New(HuaXinYbPlug.ID);
            var plug = (HuaXinYbPlug) service.Interface;

            var errmsg = "";

            for (var i = 0; i < recList.Count; i++)
            {
                dynamic rec = recList[i];

                var process = $@"正在上传({i + 1}/{recList.Count})";

                try
                {
                    MgrPanelVm.Loading?.Show($@"{process}{rec.EventName}，{rec.EyeName}");

                    IDictionary<string, object> param = GetQueryParam(Patient, rec);

                    // An empty reply counts as not uploaded.
                    var rtn = plug.Query3511Data(param);

                    var bl = true;

                    if (string.IsNullOrEmpty(rtn))
                    {
                        bl = false;
                    }
                    else
                    {
                        var c = JsonConvert.DeserializeObject<JArray>(rtn);
                        // Only the last element of the returned array decides the status, e.g.
                        // [{...},{"bl":"0"}] gives true, so the record is skipped.
                        bl = "0".Equals(c[c.Count - 1].Value<string>("bl"));

                        MgrPanelVm.Loading?.Show($@"{rec.EventName}，{rec.EyeName}{(bl ? "，已上传" : "，未上传")}");
                    }

                    var rs = bl ? "已上传" : "未上传";

                    if (bl)
                    {
                        continue;
                    }

                    if (bc)
                    {
                        rec.Bl_save = 0;

                        // Each call passes a one-record list, and the callback shows its progress
                        // messages with the same counter prefix.
                        int result = await UploadRec(Patient.Id, new List<object> { rec }, OnlyUploadBindingTRC, new Action<int, object>((p, m) =>
                        {
                            MgrPanelVm.Loading?.Show($@"{process}，{m}");
                        }));

                        rec.Upload_date = DateTime.Now;
                        // The result is stored on the patient, so after several uploads it holds
                        // the value from the last one.
                        Patient.Upload_id = result.ToString();

                        MgrPanelVm.Loading?.Show($@"{process}{rec.EventName}，{rec.EyeName}");

                        param = GetQueryParam(Patient, rec);

                        // The second query checks the upload, and its outcome decides which of the
                        // two status labels is added to the message.
                        rtn = plug.Query3511Data(param);

                        if (string.IsNullOrEmpty(rtn))
                        {
                            bl = false;
                        }
                        else
                        {
                            var c = JsonConvert.DeserializeObject<JArray>(rtn);
                            bl = "0".Equals(c[c.Count - 1].Value<string>("bl"));
                        }
                    }

                    var style = bl ? "失败⇒成功" : "失败⇒失败";

                    // Every record that reaches this point adds an entry, so the message stays
                    // empty only when each record was already uploaded.
                    errmsg = $@"{errmsg}{rec.EventName}，{rec.EyeName}，{rs}，{style}；";
                }
                catch (Exception e)
                {
                    // An exception ends work on this record only, and the loop carries on with the
                    // next one.
                    errmsg = $@"{errmsg}{rec.EventName}，{rec.EyeName}，{e.Message}。";
                }
            }

            // The patient is refreshed only on this branch, not when every record was found
            // already uploaded.
            if (!string.IsNullOrEmpty(errmsg))
            {
                WdWinUtils.Alert($@"错误信息：{errmsg}", "提示");
                RefreshSelectPatient(Patient);
            }
            else
            {
                ShowSuccessMsg($@"已处理{recList.Count}条记录！");
            }

            MgrPanelVm.Loading?.Hide();
        }
    }
}
