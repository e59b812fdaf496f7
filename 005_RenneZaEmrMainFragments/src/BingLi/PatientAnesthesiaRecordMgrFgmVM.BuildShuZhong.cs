/*
 * Builds the intraoperative grid rows from the operation's start and end times in DataInfo, with
 * one time slot every five minutes plus the columns added by hand, and stores the ordered set as
 * DataInfo.TimeList. Each time and each _Y_ITEMS entry becomes an ExpandoObject row keyed by
 * FstrDataTime. Values from the current ShuZhongList are carried into the matching new rows before
 * the new list replaces it and Fragment.FillData redraws the grid.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using RenneZa.His.Common;
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.Emr.Models;
using RenneZa.ThirdParty.Api;

namespace RenneZa.Emr.Main.Fragments.BingLi;

public partial class PatientAnesthesiaRecordMgrFgmVM : HuLiBaseFragment
{
    /// <summary>
    /// 生成术中列表
    /// </summary>
    private void BuildShuZhong()
    {

        // Without both operation times no slots can be made, so the existing list is left as it
        // is.
        if (DataInfo.OP_START_DATETIME == null || DataInfo.OP_END_DATETIME == null)
            return;

        DateTime startDate = DataInfo.OP_START_DATETIME;
        DateTime endDate = DataInfo.OP_END_DATETIME;

        // 分钟不足30时向下取整到整点
        if (startDate.Minute < 30)
        {
            // Only the minutes are removed and seconds stay: 08:17 becomes 08:00, while 08:45 is
            // kept.
            startDate = startDate.AddMinutes(-startDate.Minute);
        }

        var allTimes = new HashSet<string>();
        // startTime is taken after rounding so it equals the first generated slot, which the
        // reordering below looks up.
        var startTime = startDate.ToString("yyyy-MM-dd HH:mm:ss");
        // The end is inclusive: 08:00 to 08:12 yields 08:00, 08:05 and 08:10.
        for (var current = startDate; current <= endDate; current = current.AddMinutes(5))
        {
            allTimes.Add(current.ToString("yyyy-MM-dd HH:mm:ss"));
        }

        // The entries added by hand ("添加项目", "添加时间") are the list's further columns.
        var allDataTimes = (HashSet<string>)DataInfo.ShouZhongAddedColumns;
        HashSet<string> merged = new HashSet<string>();

        // 添加所有生成的时间和已有数据的时间
        foreach (var time in allTimes)
        {
            merged.Add(time);
        }
        foreach (var time in allDataTimes)
        {
            merged.Add(time);
        }

        // 按时间升序排序
        merged = new HashSet<string>(merged.OrderBy(t => t));

        // 将以开始时间开头的时间优先展示
        var list = new List<string>(merged);
        var reorderedList = new List<string>();
        // Entries from the start time on come first and earlier ones follow: [07:50, 08:00, 08:05]
        // with start 08:00 gives index 1 and [08:00, 08:05, 07:50].
        int index = list.IndexOf(startTime);
        reorderedList.AddRange(list.GetRange(index, list.Count - index));
        reorderedList.AddRange(list.GetRange(0, index));
        merged = new HashSet<string>(reorderedList);

        DataInfo.TimeList = merged;

        var hashSet = (HashSet<string>)DataInfo.TimeList;

        var shuzhongList = new List<dynamic>();

        foreach (var colValue in hashSet)
        {
            dynamic obj = new ExpandoObject();
            obj.FstrDataTime = colValue;
            obj.Colmb = "";
            // Every row gets an empty cell under each merged key, so all rows share the same
            // columns.
            foreach (var key in merged)
            {
                ((IDictionary<string, Object>)obj)[key] = "";
            }
            shuzhongList.Add(obj);
        }
        // 生成是否完全
        foreach (var item in _Y_ITEMS)
        {
            // Item rows use the item name as FstrDataTime and follow the time rows.
            dynamic obj = new ExpandoObject();
            obj.FstrDataTime = item;
            obj.Colmb = "";
            foreach (var key in merged)
            {
                ((IDictionary<string, Object>)obj)[key] = "";

            }
            shuzhongList.Add(obj);
        }

        ShuZhongList.ForEach(item =>
        {
            // A row's FstrDataTime is its time ("yyyy-MM-dd HH:mm:ss") or an item's name.
            var old = (IDictionary<string, object>)item;
            var dataTime = old["FstrDataTime"]?.ToString();
            // Matching is by exact string, so an old row keeps its values only if the same time or
            // item name is still present.
            var newIndex = (IDictionary<string, object>)shuzhongList.FirstOrDefault(n => ((IDictionary<string, object>)n)["FstrDataTime"]?.ToString() == dataTime);

            if (newIndex == null)
                return;
            foreach (var key in old.Keys)
            {
                // Old values of the columns still listed are copied only when non-empty, "_K_B_" keys
                // always. Old rows with no matching time, and deleted columns, are dropped.
                if ((newIndex.ContainsKey(key) && !"".Equals(old[key])) || key.Contains("_K_B_"))
                {
                    newIndex[key] = old[key];
                }
            }


        });
        ShuZhongList = shuzhongList;
        CurrentShuZhongColumn = "";
        Fragment.FillData(ShuZhongList);
    }

}
