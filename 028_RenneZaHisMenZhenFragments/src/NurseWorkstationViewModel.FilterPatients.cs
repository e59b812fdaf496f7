/*
 * Builds the shown patient list from PatientDatas, keeping entries whose name contains the trimmed
 * search key and whose status text equals the selected category. Each kept entry is then numbered
 * and reformatted for display, and the first kept entry becomes PatientInfo.
 */
using System.Collections.Generic;


using RenneZa.Common.Fragments;
using RenneZa.Common.Util;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class NurseWorkstationViewModel : ListViewModel<object>
    {
        /// <summary>
        /// 条件筛选列表
        /// </summary>
        private void FilterPatients()
        {
            // 如果列表数量为0 则清空
            if ((PatientDatas?.Count ?? 0) == 0)
            {
                // An empty or missing source gives a null list, not an empty one.
                PatientList = null;
                return;
            }

            // 有数据源则进行筛选
            List<dynamic> list = new List<dynamic>();
            int index = 1;
            foreach (dynamic item in PatientDatas)
            {
                if (!string.IsNullOrEmpty(SearchKey.Trim())) // 关键词筛选
                {
                    if (!item.patientname.Contains(SearchKey.Trim()))
                    {
                        continue;
                    }
                }
                
                // An empty or blank category disables this filter. A non-blank value is compared
                // untrimmed against the status text, for example "2" for status 2.
                if (!string.IsNullOrEmpty(SelectedValue.Trim())) // 分类筛选
                {
                    if (!string.Equals(SelectedValue, item.status?.ToString()))
                    {
                        continue;
                    }
                }

                // Numbering counts only kept items, so the third source item, if it is the second
                // one kept, gets 2.
                item.Index = index++;
                item.Sex = item.sexname;
                item.Name = item.patientname;
                item.age = item.age;
                // Items are changed in place, so PatientDatas holds these display values
                // afterwards.
                item.ispaid = string.Equals(item.ispaid, "1") ? "是" : "否";
                item.iscall = string.Equals(item.iscall, "1") ? "是" : "否";
                item.dob = DateTimeUtil.GetDateTime(item.dob).ToString(DateTimeUtil.DateFormatShort);
                item.idcard = item.idcard;
                item.doctorname = item.doctorname;
                item.deptname = item.deptname;
                item.remark = item.remark;
                item.diagnosis = item.diagnosis;
                item.Detail = null;

                list.Add(item);
            }

            PatientList = list;
            // With no matches, PatientInfo keeps its previous value.
            if(list.Count > 0)
            {
                PatientInfo = list[0];
            }
        }
    }
}
