using System;
using RenneZa.His.Common;
using RenneZa.Common;
using Renneza.Service.Client;
using RenneZa.Common.Fragments;
using Newtonsoft.Json.Linq;
using RenneZa.Api.V2;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    /// <summary>
    /// 患者费用
    /// </summary>
    public partial class PatientFareViewModel : ListViewModel<object>
    {
        /// <summary>
        /// 添加费用弹窗确认后处理业务
        /// </summary>
        /// <param name="vm"></param>
        /// <param name="pid">患者ID</param>
        /// <param name="doctorId">医生ID</param>
        /// <param name="rowData">费用项</param>
        private async void AddCallback(ModalViewModel vm, string pid, string doctorId, dynamic rowData)
        {
            var PatientFareAddViewModel = vm as PatientFareAddViewModel;
            var appResp = await this.SaveFare(pid, rowData, PatientFareAddViewModel.Quantity, PatientFareAddViewModel.CreateDate, doctorId);
            // Only a successful save shows a message.
            if (appResp)
            {
                WdMessageBox.Alert("添加费用成功", null);
            }
        }
#if false // repeat: Refresh, the fee-page load of another version (MqttHelper, AsyncHelper, BaseInfo, ErrorHandler); the copy built is LoadPatientFares in PatientFareViewModel.LoadBaseDatas.cs
        /// <summary>
        /// 获取患者费用信息
        /// </summary>
        private async void Refresh()
        {
            // Skips a refresh while one is still in progress. The loading flag is cleared on a
            // non-200 reply, on an error and in the final callback.
            if (loading) return;
            var async = AsyncHelper.Instance(
            async () =>
            {
                loading = true;
                // The comma between the two dates is sent URL-encoded. The page size is fixed at
                // 10.
                var result = await MqttHelper.ApiGetAsync(string.Format("inpat/fares/v3?dateRange={0}%2C{1}&pageIndex={2}&pageSize=10&isCancel=false&uid={3}", GetDateRange[0], GetDateRange[1], PageIndex, this.selectedPerson.pid));
                return result;
            }, resp =>
            {
                var feeResp = resp as JObject;
                if (feeResp["code"].ToInt() == 200)
                {
                    // Asking for page 1 also resets the selected page to 1.
                    SelectedPage = PageIndex == 1 ? 1 : SelectedPage;
                    PageCount = (int)feeResp["data"]["totalPage"];
                    Items.Clear();
                    Items = feeResp["data"]["data"].Children<JObject>().Select(n => n).ToList<dynamic>();
                    // Only the first charge's doctor id is tested. An empty page gives an empty
                    // string, so the block still runs and no names are fetched.
                    var doctorId = Items != null && Items.Count > 0 ? Items[0].doctorId : string.Empty;
                    if (doctorId != null)
                    {
                        Dictionary<int, List<string>> ids = new Dictionary<int, List<string>>();
                        foreach (var item in Items)
                        {
                            //根据当前页面添加医生id，key值：归类医院id,value医生集合
                            int hosId = item.hosId;
                            string docid = item.doctorId;
                            // Doctor ids are grouped per hospital id. Blank ids are skipped and
                            // each id is added only once per hospital, so each doctor is asked for
                            // once.
                            if (!ids.ContainsKey(hosId) && !string.IsNullOrWhiteSpace(docid))
                            {
                                ids.Add(hosId, new List<string>() { docid });
                            }
                            else if (ids.ContainsKey(hosId) && !string.IsNullOrWhiteSpace(docid) && !ids[hosId].Contains(docid))
                            {
                                ids[hosId].Add(docid);
                            }
                        }
                        //获取医生名字信息
                        if (ids.Count > 0)
                        {
                            var DoctorDic = new BaseInfo().GetDoctorname(ids);
                            for (int i = 0; i < Items.Count; i++)
                            {
                                string hId = Items[i].hosId;
                                string dId = Items[i].doctorId;
                                // Names are looked up by hospital id and doctor id joined with
                                // "*". A charge with no matching name shows "--".
                                Items[i].doctorName = DoctorDic.ContainsKey(hId + "*" + dId) ? DoctorDic[hId + "*" + dId] : "--";
                            }
                        }
                    }
                }
                else
                {
                    loading = false;
                }
            },
            ex =>
            {
                loading = false;
                ErrorHandler("获取出现异常！");
            },
            () =>
            {
                loading = false;
            });
            await async.Run();
        }
#endif
    }
}
