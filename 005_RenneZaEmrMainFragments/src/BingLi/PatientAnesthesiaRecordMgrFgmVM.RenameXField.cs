/*
 * Writes edits from editing fragments back into the anesthesia record view model. A medication
 * edit is copied onto the selected row, and the medication list is then re-sorted. A numeric item
 * name or a time column can be renamed once it passes validation. Each ShuZhongList row is a
 * dynamic object that is also read as IDictionary<string, object>, so a rename moves its value
 * from the old key to the new key before BuildShuZhong rebuilds the list. A failed check calls
 * ShowErrorMsg and returns before any set or row is changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common.Constant;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientAnesthesiaRecordMgrFgmVM : HuLiBaseFragment
    {
        #region 用药

        /// <summary>
        /// 将编辑后的用药信息写回选中项，并重新排序
        /// </summary>
        private void ApplyYongYaoEdit(EditYongYaoShuYeFgm fgm)
        {
            // Members on yongYao are bound at runtime, so each property named below must exist on
            // the selected row's actual type.
            dynamic yongYao = SelectedYongYao;
            yongYao.YaoMing = fgm.Model.Name;
            yongYao.BeginTime = fgm.Model.Begin;
            yongYao.EndTime = fgm.Model.End;
            yongYao.YaoLiang = fgm.Model.YongLiang;
            yongYao.YaoLiangDW = fgm.Model.Unit;
            yongYao.UseType = fgm.Model.UseType;
            yongYao.IsEditeTime = fgm.Model.IsSpan;
            yongYao.IsTag = fgm.Model.IsTag;
            yongYao.type = fgm.Model.Type;
            // Rows sort by type, then BeginTime. A new list is assigned instead of reordering in
            // place, so YongYaoList is replaced as a whole.
            var sorted = ((IEnumerable<dynamic>)YongYaoList).OrderBy(y => y.type).ThenBy(y => y.BeginTime);
            YongYaoList = new List<dynamic>(sorted);
        }

        #endregion

        #region 数值

        /// <summary>
        /// 修改数值项名称
        /// </summary>
        private void RenameShuZhong(string old, string value)
        {
            // An empty name, or one equal to the old name, returns with no message and no change.
            if (!string.IsNullOrEmpty(value) && !value.Equals(old))
            {
                // Reserved names in _Y_ITEMS are checked before duplicates, so a reserved name
                // always gets the reserved-name message.
                if (_Y_ITEMS.Contains(value))
                {
                    ShowErrorMsg("该名称为系统保留项，不能使用", IconType.Error);
                    return;
                }
                HashSet<string> yFields = (HashSet<string>)DataInfo.ShouZhongAddedColumns;
                if (yFields.Contains(value))
                {
                    ShowErrorMsg("名称已存在", IconType.Error);
                    return;
                }
                // The entries added by hand hold the old name; the rename swaps it for the new one, each row's
                // value moves from the old key to the new one, the entry's own row (FstrDataTime = old name,
                // which the rebuild matches rows by) takes the new name, and the list is rebuilt.
                yFields.Remove(old);
                yFields.Add(value);
                ShuZhongList.ForEach(sz =>
                {
                    IDictionary<string, object> dict = sz;
                    // The indexer read has no fallback, so every row must already hold the old
                    // key.
                    dict[value] = dict[old];
                    dict.Remove(old);
                    if (old.Equals(dict["FstrDataTime"])) dict["FstrDataTime"] = value;
                });
                // The rebuild runs after both the name set and the rows are updated.
                BuildShuZhong();
            }
        }

        /// <summary>
        /// 修改时间列
        /// </summary>
        private void RenameXField(string old, HashSet<string> userXFields, string t)
        {
            // An empty or null value returns with no change.
            if (!string.IsNullOrEmpty(t))
            {
                if (old.Equals(t))
                {
                    return;
                }
                string[] parts = t.Split(':');
                // Input without exactly one colon, such as "0930", falls through without any error
                // message.
                if (parts.Length == 2)
                {
                    int hour, minute;
                    // Hours and minutes have only a lower bound. For example, "25:30" becomes
                    // 01:30 on the day after begin.
                    if (!string.IsNullOrEmpty(parts[0]) && int.TryParse(parts[0], out hour) && hour >= 0
                        && !string.IsNullOrEmpty(parts[1]) && int.TryParse(parts[1], out minute) && minute >= 0)
                    {
                        DateTime begin = DataInfo.Begin;
                        DateTime end = DataInfo.End;
                        // The time is always placed on begin's date. If begin is 22:00 on day D,
                        // "01:30" gives D 01:30, which is before begin and is rejected, while
                        // "25:30" gives D+1 01:30.
                        DateTime time = begin.Date.AddHours(hour).AddMinutes(minute);
                        if (time < begin || time > end)
                        {
                            ShowErrorMsg("时间不在麻醉记录时间范围内", IconType.Error);
                            return;
                        }
                        HashSet<string> xFields = DataInfo.XFields;
                        // Duplicates are checked against every time column in DataInfo.XFields,
                        // not only the user-added columns in userXFields.
                        if (xFields.Contains(t))
                        {
                            ShowErrorMsg("该时间列已存在", IconType.Error);
                            return;
                        }
                        userXFields.Remove(old);
                        userXFields.Add(t);
                        // Only the value keys move here. Unlike the numeric item rename,
                        // FstrDataTime is left as it is.
                        ShuZhongList.ForEach(sz =>
                        {
                            IDictionary<string, object> dict = sz;
                            dict[t] = dict[old];
                            dict.Remove(old);
                        });
                        BuildShuZhong();
                        return;
                    }
                    ShowErrorMsg("时间格式不正确，应为 时:分", IconType.Error);
                }
            }
        }

        #endregion
    }
}
