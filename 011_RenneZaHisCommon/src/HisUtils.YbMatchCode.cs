/*
 * Looks up a code in the locally cached matching table and copies the matching row's fields onto a
 * dynamic settings object. It waits for the cache to load, picks the type key, clears the target
 * fields, then fills them from the first row whose Code and YbCode both match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models;
using Renneza.Service.Client.Data;

namespace RenneZa.His.Common
{
    public partial  class HisUtils
    {
        static async Task YbMatchCode(string code, int patientYbCode, dynamic settingItem, bool isSettingYbCode, bool isSettingYbName)
        {
            // Any exception ends the method quietly, so the fields may be left cleared or partly
            // filled.
            try
            {
                // An empty code returns before the fields are cleared, so the earlier values stay.
                if (string.IsNullOrEmpty(code))
                {
                    return;
                }
                // When IsShowCountryInfo is off and patientYbCode is 0, it returns early with the
                // fields untouched.
                if (!His.his.IsShowCountryInfo && patientYbCode == 0)
                {
                    return;
                }
                await HisLocalCacheUtil.WaitCacheLoaded(null);
                List<object> ybMatchData = HisLocalCacheUtil.YbMatchCacheData();
                // Waits 500 ms and reads the matching table once more when it has no rows; an
                // empty table is then accepted.
                if (ybMatchData.Count == 0)
                {
                    await Task.Delay(500);
                    ybMatchData = HisLocalCacheUtil.YbMatchCacheData();
                }
                // The fields are cleared first, so a miss or an empty table leaves all five as
                // empty strings.
                settingItem.YbMatchCode = "";
                settingItem.YbMatchName = "";
                settingItem.YbSetting = "";
                settingItem.YbCode = "";
                settingItem.YbName = "";
                if (ybMatchData?.Count > 0)
                {
                    // For example, patientYbCode 3 gives "3", while 0 or less falls back to
                    // GetYbCode().
                    var _ybType = patientYbCode > 0 ? patientYbCode.ToString() : GetYbCode();
                    // When several rows match, the first one wins.
                    dynamic ybData = ybMatchData.FirstOrDefault(x => DataUtil.DynamicValueByKey(x, "Code") == code && DataUtil.DynamicValueByKey(x, "YbCode") == _ybType);
                    if (ybData != null)
                    {
                        settingItem.YbMatchCode = DataUtil.DynamicValueByKey(ybData, "YbMatchCode");
                        settingItem.YbMatchName = DataUtil.DynamicValueByKey(ybData, "YbMatchName");
                        settingItem.YbSetting = DataUtil.DynamicValueByKey(ybData, "YbSetting");
                        if (isSettingYbCode)
                        {
                            settingItem.YbCode = DataUtil.DynamicValueByKey(ybData, "YbCode");
                        }
                        if (isSettingYbName)
                        {
                            settingItem.YbName = DataUtil.DynamicValueByKey(ybData, "YbName");
                        }
                        // YbMatchName falls back to the row's YbName even when isSettingYbName is
                        // false.
                        if (string.IsNullOrEmpty(settingItem.YbMatchName))
                        {
                            settingItem.YbMatchName = DataUtil.DynamicValueByKey(ybData, "YbName");
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
