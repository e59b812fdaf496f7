using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    public partial class GzOrgListViewModel : ListViewModel<object>
    {
        /// <summary>
        /// 上传销售记录 (GzOrgYbJinXiaoCunPlug.UploadXiaoShou): each sale row goes to the centre through
        /// GzOrgYbPlug.UploadXiaoShouInfo, the row's own fields with its traceability codes under "dets"
        /// (one entry per code of TracingCode, split at commas). Returns how many rows the centre
        /// accepted. A row already uploaded (UploadXSMxState "1") is skipped, and with
        /// onlyUploadBindingTRC so is a row without a traceability code. uploadPreCall gets the row's
        /// position in recList just before its upload. A refused row keeps the centre's message in
        /// UploadXSMxState; with errContinu false it ends the run by throwing, and rows sent before it
        /// stay uploaded. querySeltInfo is the tab's option passed along; the sale upload does not
        /// use it.
        /// </summary>
        public static async Task<int> UploadXiaoShou(string mzOrZy, List<object> recList, bool onlyUploadBindingTRC = true, Action<int, object> uploadPreCall = null, bool errContinu = false, bool querySeltInfo = false)
        {
            if (recList == null || recList.Count == 0) throw new Exception("无可上传数据");
            if (mzOrZy != "1" && mzOrZy != "2") throw new Exception("门诊/住院指针错误");
            var ybPlug = (GzOrgYbPlug)YBService.New(GzOrgYbPlug.ID).Interface;
            var sucNum = 0;
            var i = -1;
            foreach (object row in recList)
            {
                i++;
                // The API server's rows are ExpandoObjects, which may lack either field.
                if ("1".Equals(row.GetString("UploadXSMxState"))) continue;
                string tracingCode = row.GetString("TracingCode") ?? "";
                if (onlyUploadBindingTRC && string.IsNullOrWhiteSpace(tracingCode)) continue;

                dynamic item = row;
                uploadPreCall?.Invoke(i, row);
                var data = JObject.FromObject(row).ToObject<Dictionary<string, object>>();
                var dets = new List<Dictionary<string, object>>();
                foreach (var code in tracingCode.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    dets.Add(new Dictionary<string, object> { { StringTable.StringLookup.Lookup(234638), code.Trim() } });
                }
                data["dets"] = dets;
                try
                {
                    await Task.Run(() => ybPlug.UploadXiaoShouInfo(data));
                    item.UploadXSMxState = "1";
                    sucNum++;
                }
                catch (Exception ex)
                {
                    item.UploadXSMxState = ex.Message;
                    if (errContinu) continue;
                    throw new Exception((mzOrZy == "1" ? "门诊" : "住院") + "销售记录上传出错：" + ex.Message);
                }
            }
            return sucNum;
        }
    }
}
