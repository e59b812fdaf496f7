/*
 * Uploads one HIS 3505 consumable refund record through the combined 3505 upload on a background
 * thread, sending it with the matching insurance record when one exists. Both records go into a
 * JSON payload as arrays. A row callback checks each returned row's status: on failure it shows an
 * error naming the patient and drug, and on success it saves the upload info with the database
 * time. Any exception is shown in a message box and yields a default result.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.His.Models;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    public partial class GzOrgListViewModel : ListViewModel<object>
    {
        #region 方法
        /// <summary>
        /// 按照指定方式获取
        /// </summary>
        /// <param name="Category">门诊药店=0,门诊=1,住院=2</param>
        private async Task<JObject> GetWithHisAndMzOrZy(dynamic rec, UploadModel3505 hisRec, UploadModel3505 ybRec, GzOrgYbPlug ybPlug, dynamic Category)
        {
            var rzt = await Task.Run(() =>
            {
                try
                {
                    dynamic data = new JObject();
                    // With no insurance record, the 医保记录 array is still sent, but empty.
                    if (default == ybRec)
                    {
                        data.Zy耗材退费上传3505 = new JArray(hisRec);
                        data.医保记录 = new JArray();
                    }
                    else
                    {
                        data.Zy耗材退费上传3505 = new JArray(hisRec);
                        data.医保记录 = new JArray(ybRec);
                    }
                    // The operator string is the insurance record's regpar; if there is no record
                    // or regpar is null, it comes from the plugin's Opera0003 call.
                    var operaStr = ybRec?.regpar ?? ybPlug.CallYbOpera(YbOperaType.Opera0003);
                    Func<JObject, bool> RowMatcher = (json) =>
                    {
                        // For Category 2 (inpatient), the error text marks drug-return records
                        // (是否退药 "1"). Other categories show the same message without that mark.
                        if (Category == 2)
                        {
                            if (json.Value<string>("3505_明细信息_status")!= "耗材上传退费成功")
                            {
                                var tip = "";
                                if(rec.是否退药 == "1") tip = "（退药记录）";
                                ybPlug.HisFrame.HospitalOfZy.ShowMessageBoxError(ybPlug.YbName + "病人姓名：" + rec.姓名 + ybPlug.YbName + "药品名称：" + rec.药品名称 + $"{tip}上传{ybPlug.YbName}3505错误提示：" + json.Value<string>("3505_明细信息_status"));
                                return false;
                            }
                        }
                        else
                        {
                            if (json.Value<string>("3505_明细信息_status") != "耗材上传退费成功")
                            {
                                ybPlug.HisFrame.HospitalOfZy.ShowMessageBoxError(ybPlug.YbName + "病人姓名：" + rec.姓名 + ybPlug.YbName + "药品名称：" + rec.药品名称 + $"上传{ybPlug.YbName}3505错误提示：" + json.Value<string>("3505_明细信息_status"));
                                return false;
                            }
                        }
                        // Success path: the row's JSON is saved under code "3505", stamped with
                        // the database's current time rather than the local clock.
                        var timeInfo = ybPlug.HisFrame.BaseService.GetDbCurrentDateTime();
                        ToolLib.UploadToolZy.SaveUploadInfo(ybPlug, Category, "3505", hisRec, json.ToString(), null, null, timeInfo);
                        return true;
                    };
                    var uploadRes = UploadTool3505.Job1UploadCombined(ybPlug, ybPlug.ConfigInfo, data.ToString(), operaStr, "", "", false, RowMatcher);
                    return uploadRes;
                }
                catch (Exception ex)
                {
                    ybPlug.HisFrame.HospitalOfZy.ShowMessageBoxError(ybPlug.YbName + "病人姓名：" + rec.姓名 + ybPlug.YbName + "药品名称：" + rec.药品名称 + $"上传{ybPlug.YbName}3505错误提示：" + ex.ToString());
                    // Returning default makes the awaited JObject null, so callers must handle
                    // null.
                    return default;
                }
            });
            return rzt;
        }
        #endregion

    }
}
