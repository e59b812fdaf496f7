/*
 * Uploads the selected drug sale record's tracing codes. After the user confirms and the record's
 * status is checked, it loads the codes if none are held yet and trims them to the dispensed
 * quantity. For commands "3505" or "3506" it first sends a request through the plug, and the id
 * returned replaces the locally generated one. It then posts the sale status with the joined codes
 * and reloads the patient's detail list; any exception becomes an error message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    public partial class DrugListViewModel : ListViewModel<object>
    {
        private async Task OnCommandBySbc3508ShubmitExecute(object obj)
        {
            // Ends quietly, with no message, when nothing is selected or the user declines.
            if (SelectedRec == null || !(WdWinUtils.AskYesNo("你确认保存数据吗?", "操作提示!") == MessageBoxResult.Yes))
            {
                return;
            }

            // Only status "0" may be uploaded; a null status also fails this test and shows the
            // error.
            if (!"0".Equals(SelectedRec.sczt))
            {
                this.ShowErrorMsg("当前记录状态不允许上传");
                return;
            }

            try
            {
                var item = this.SelectedRec;
                var patient = this.Patient;
                var account = patient.account;

                if (item.zsmList == null)
                {
                    // Fills zsmList from the account; if it is still null afterwards, an empty
                    // list is used below.
                    await LoadTracingCode(account, item);
                }

                List<dynamic> items = (List<dynamic>)item.zsmList ?? new List<dynamic>();
                // Built from the codes that survive the trim below, so the 3505/3506
                // request carries the same codes as the local record.
                List<Dictionary<string, dynamic>> copy = new List<Dictionary<string, dynamic>>();
                // Take keeps at most sl codes; for example, 5 codes with sl 3 gives the first 3.
                foreach (var it in items.Take((int)item.sl))
                {
                    Dictionary<string, dynamic> di = new Dictionary<string, dynamic>();
                    di.Add("zsm", it.zsm);
                    copy.Add(di);
                }

                // The count is taken before trimming, so the joined string below is empty only
                // when no codes were loaded at all.
                var length = items.Count;
                var quantity = (int)item.sl;
                // More codes than the quantity are cut to the quantity without asking; fewer codes
                // (say sl 4 with 2 codes) ask the user whether to continue.
                if (quantity < length)
                {
                    items = items.GetRange(0, quantity);
                }
                else if (items.Count != item.sl)
                {
                    if (WdWinUtils.AskYesNo($"编号为{item.bch}的药品数量为{item.sl}，追溯码数量为{items.Count}，是否继续?", "操作提示!") != MessageBoxResult.Yes)
                    {
                        return;
                    }
                }

                // This local id is sent unless a 3505/3506 upload replaces it with the id the plug
                // returns.
                string sjid = SnowflakeTool.NextId().ToString();
                if ("3505".Equals(obj) || "3506".Equals(obj))
                {
                    var plug = (RaldaVioYbPlug)YBService.New(RaldaVioYbPlug.ID, true).Interface;
                    // 3506 sends the batch number alone, while 3505 appends the sale time, so "A"
                    // and "B" give "A-B".
                    var pcbh = "3506".Equals(obj) ? item.pch : item.pch + "-" + item.xssj;

                    Dictionary<string, dynamic> request = new Dictionary<string, dynamic>();
                    request["ypbm"] = item.ypbm;
                    request["ypmc"] = item.ypmc;
                    request["bch"] = item.bch;
                    request["pcbh"] = pcbh;
                    request["kfys"] = item.kfys;
                    request["kfysid"] = item.kfysid;
                    request["fyr"] = item.fyr;
                    request["fyrid"] = item.fyrid;
                    request["fyrzsbh"] = item.fyrzsbh;
                    request["jslx"] = item.jslx;
                    request["jsid"] = item.jsid;
                    request["jzxh"] = item.jzxh;
                    request["rybh"] = item.rybh;
                    request["zjlx"] = item.zjlx;
                    request["zjhm"] = item.zjhm;
                    request["hzxm"] = item.hzxm;
                    request["scph"] = item.scph;
                    request["scrq"] = item.scrq;
                    request["yxq"] = item.yxq;
                    request["cfbz"] = "";
                    request["xssj"] = item.xssj;
                    request["zsmxx"] = copy;
                    sjid = plug.Upload3505(request, item.ybType);
                }

                // Joins the trimmed codes with commas, for example "c1,c2".
                var charge = length > 0 ? string.Join(",", items.Select(x => (string)x.zsm)) : "";

                Dictionary<string, dynamic> dictionary = new Dictionary<string, dynamic>()
                {
                    {"jgid", RenneZa.His.Common.His.his.HospitalCode},//医院码
                };
                dictionary.Add("xh", item.xh);
                dictionary.Add("jbr", item.jbr);
                dictionary.Add("sfzh", item.sfzh);
                dictionary.Add("bz", item.bz);
                dictionary.Add("account", account);
                dictionary.Add("sjid", sjid);
                dictionary.Add("yjsjid", charge);

                var filepathData = await RaldaVioYbApi.ResultUploadXiaoShouStatus(dictionary);
                // The result is stored on the patient before the success message and the reload.
                patient.scyh = filepathData;
                ShowSuccessMsg($"保存成功！");
                await this.ListPatientXiaoShouDetail(patient);
            }
            catch (Exception e)
            {
                // Failures from loading, uploading or posting all end here.
                this.ShowErrorMsg("保存失败：" + e.Message);
            }
        }
    }
}
