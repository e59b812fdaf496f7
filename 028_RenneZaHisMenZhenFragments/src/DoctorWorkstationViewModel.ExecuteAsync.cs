using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;

using Renneza.Service.Client;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {
#if false // another version's ExecuteAsync: nothing calls it; it overrides an ExecuteAsync that ListViewModel has not
        public async override Task<object> ExecuteAsync(object sender, object args, bool isTimer = false, string patientCode = "")
        {
            // Timer refreshes ask for int.MaxValue rows so the calling display sees the whole
            // queue, not just the current page.
            ResponseEntityV2 response = await ServiceRequestV2.Get("MenZhen/YiSheng/QueryHouZhenPatients")
                .Arg("PageSize", isTimer ? int.MaxValue.ToString() : PageSize.ToString())
                .Arg("PageIndex", PageIndex.ToString())
                .Arg("ZhenQuCodes", SelZhenShiValue)
                .Arg("KeShiCode", SelKeShiValue)
                .Arg("StartDate", StartTime.ToString(DateTimeUtil.DateFormatStart))
                .Arg("EndDate", EndTime.ToString(DateTimeUtil.DateFormatEnd))
                .Arg("HospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                .Arg("IsViewAllDoctor", IsViewAllDoctor ? "" : employee.YGDM)//如果是IsViewAllDoctor请求医生代码为空，如果不是IsViewAllDoctor请求医生代码等于当前登录医生
                .Arg("IsUseCalling", IsUseCalling ? 1 : 0)
                .RequestAsync();
            if (string.IsNullOrEmpty(patientCode))
            {
                PageTotal = response.TotalRecord("totalRecord",true);
                List<dynamic> datas = response.PageList<dynamic>("list", true);
                foreach (var data in datas)
                {
                    // Only TONGJI equal to 1 marks a patient as not back for follow-up.
                    data.NoFollowup = data.TONGJI == 1 ? "未复诊" : "";
                }
                HouZhenDatas = datas;

                FilterHouZhenDatas();
            }
            else
            {
                // The registration is matched client-side within the rows this request returned,
                // so a patient outside that page yields an empty list.
                List<dynamic> items = response.PageList<dynamic>("list", true).FindAll(x => x.GUAHAOLSH == patientCode);
                if (items?.Count > 0)
                {
                    // PageTotal becomes the match count here, not the server's total record count.
                    PageTotal = items.Count;
                    HouZhenList = items;
                }
                else
                {
                    PageTotal = 0;
                    HouZhenList = new List<object>();
                }
            }
            string recCategoryCode = "";
            foreach (dynamic item in HouZhenList)
            {
                // The key joins room and category codes with a hyphen, e.g. "A01" and "3" give
                // "A01-3". Entries with no matching key keep their existing button text.
                recCategoryCode = string.Format("{0}-{1}", item.ZHENSHICODE, item.GUAHAOFENLEICODE);
                if (RecKindDic.ContainsKey(recCategoryCode))
                {
                    item.TakePhotoButtonText = RecKindDic[recCategoryCode];
                }
            }
            if (isTimer)
            {
                RefeshCallingDisplay();
            }
            // Returns the first entry, or null when the list is null or empty.
            return HouZhenList != null && HouZhenList.Count > 0 ? HouZhenList[0] : null;
        }
#endif
    }
}
