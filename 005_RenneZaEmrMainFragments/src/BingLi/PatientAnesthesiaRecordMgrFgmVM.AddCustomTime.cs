/*
 * Handles the user-managed extra columns of the anesthesia record grid, which live in the shared
 * set DataInfo.ShouZhongAddedColumns. Time entries and free-text names are validated, then added
 * to that set, and selected extra columns are removed from it; each accepted change is followed by
 * BuildShuZhong so the grid is rebuilt from the updated set. Printing and showing the record are
 * also exposed here.
 */
using System;
using System.Collections.Generic;
using RenneZa.Common.Constant;
using RenneZa.Emr.Models;
using RenneZa.Emr.Models.Db;
using RenneZa.His.Common;
using System.Windows;
using System.Linq;
using log4net;
using Newtonsoft.Json;
using RenneZa.His.Common.HisCache;
using Microsoft.Win32;
using RenneZa.Controls;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientAnesthesiaRecordMgrFgmVM : HuLiBaseFragment
    {
        private void OnDeleteTimeCommand(object obj)
        {
            if (DataInfo == null)
            {
                ShowErrorMsg(nameof(PatientAnesthesiaRecordMgrFgmVM) + ".数据未初始化", IconType.Error);
                return;
            }
            if (string.IsNullOrEmpty(CurrentShuZhongColumn))
            {
                ShowErrorMsg(nameof(PatientAnesthesiaRecordMgrFgmVM) + ".没有选中任何要删除的记录", IconType.Error);
                return;
            }
            
            // 检查是否在手动添加的列中
            var addedColumns = (HashSet<string>)DataInfo.ShouZhongAddedColumns;
            // Built-in columns never enter this set, so only columns a user added can be deleted.
            if (!addedColumns.Contains(CurrentShuZhongColumn))
            {
                ShowErrorMsg(nameof(PatientAnesthesiaRecordMgrFgmVM) + ".只能删除手动添加的记录列", IconType.Error);
                return;
            }
            
            if (WdWinUtils.AskYesNo(nameof(PatientAnesthesiaRecordMgrFgmVM) + ".你确定要删除选中的记录列吗？", "确认删除") != MessageBoxResult.Yes)
                return;
            
            // 执行删除操作
            addedColumns.Remove(CurrentShuZhongColumn);
            // Rebuilds the grid after the set changes; without it the removed column would stay on
            // screen.
            BuildShuZhong();
        }

        /// <summary>
        /// 只允许添加自定义列
        /// </summary>
        private void AddCustomColumn(string value)
        {
            if (string.IsNullOrEmpty(value))
                return;
            var data = (HashSet<string>)DataInfo.ShouZhongAddedColumns;
            // A name is refused if it matches a built-in item or an existing added column, so
            // names stay unique across both.
            if (_Y_ITEMS.Contains(value) || data.Contains(value))
            {
                ShowErrorMsg($"{nameof(PatientAnesthesiaRecordMgrFgmVM)}.数据已存在", IconType.Error);
                return;
            }
            // 执行添加
            data.Add(value);
            BuildShuZhong();
        }

        private void AddCustomTime(string t)
        {
            if (string.IsNullOrEmpty(t))
                return;
            var arr = t.Split(':');
            // Input without exactly one colon returns silently with no message, e.g. "9" or
            // "9:00:00".
            if (arr.Length == 2)
            {
                int hh;
                // Hours have no upper bound, so "25:10" rolls into the next day through AddHours
                // before the range check.
                if (!string.IsNullOrEmpty(arr[0]) && int.TryParse(arr[0], out hh) && hh >= 0)
                {
                    int mm;
                    if (!string.IsNullOrEmpty(arr[1]) && int.TryParse(arr[1], out mm) && mm >= 0)
                    {
                        // 检验时间格式是否符合时间范围
                        // A record without its theatre times (a new one) has no range, so every time is refused.
                        DateTime? chuRuShouShuShi = DataInfo.RuShouShuShi;
                        DateTime? chuLiShouShuShi = DataInfo.LiShouShuShi;
                        // The time is placed on the date of the in-theatre time, e.g. in 08:30,
                        // out 11:00, "09:15" becomes 09:15 that day and is accepted; for a surgery
                        // past midnight, "01:00" lands before entry and is refused unless typed as
                        // "25:00".
                        DateTime user = chuRuShouShuShi.GetValueOrDefault().Date.AddHours(hh).AddMinutes(mm);
                        // 不符合时间范围
                        if (!(user >= chuRuShouShuShi && user <= chuLiShouShuShi))
                        {
                            ShowErrorMsg($"{nameof(PatientAnesthesiaRecordMgrFgmVM)}.时间格式不符合时间范围", IconType.Error);
                            return;
                        }

                        // 判断用户输入时间是否存在
                        if (((HashSet<string>)DataInfo.ShouZhongAddedColumns).Contains(t))
                        {
                            ShowErrorMsg($"{nameof(PatientAnesthesiaRecordMgrFgmVM)}.该时间已存在", IconType.Error);
                            return;
                        }

                        // 合法才允许添加
                        // 获取到用户输入的自定义列添加字段
                        ((HashSet<string>)DataInfo.ShouZhongAddedColumns).Add(t);
                        BuildShuZhong();
                        return;
                    }
                }
                // Reached when either part is empty, non-numeric or negative.
                ShowErrorMsg($"{nameof(PatientAnesthesiaRecordMgrFgmVM)}.时间格式有误,请输入有效数字", IconType.Error);
            }
        }

        /// <summary>
        /// Calls Print directly; nothing here is awaited.
        /// </summary>
        public async void PreviewPrinter()
        {
            Print();
        }

        /// <summary>
        /// 修正解码错误
        /// </summary>
        private void OnFixEncodingCommand(object obj)
        {
            // Without a loaded record the command does nothing.
            if (Record == null)
                return;
            ShowInfo(Record, "麻醉记录单");
        }
    }
}
