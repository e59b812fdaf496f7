/*
 * Helpers for a view model that uploads cost details. They resolve a department's YbCode from the
 * local department cache, set or clear the dynamic `selected` flag on every entry of PatientList,
 * and empty the yb panel. They also split a patient address into keys of a detail dictionary and
 * copy listed fields from a source dictionary into an output dictionary. Address keys are the
 * caller's `field` prefix plus a fixed suffix, so several addresses can share one detail map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.Controls.Component;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class UploadCostDetailToFenlaZoMgrFgmVM : ListViewModel<Object>, IYbProcessMessage
    {
        private String FindDeptYBCodeById(string id)
        {
            // The department table is reloaded from the local cache on every call.
            List<object> deptList = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Department);
            if (deptList == null || string.IsNullOrEmpty(id))
            {
                // With no department cache or an empty id, the id is returned unchanged, as an
                // unknown id is.
                return id;
            }
            // Ids are compared as strings, and the first cached department that matches wins.
            dynamic dept = deptList.Find(k => ((CachedDepartment)k).Id.ToString()==id);
            // A department that is found but has no YbCode yields null, not the id.
            return dept != null ? dept.YbCode?.ToString() : id;
        }

        private void SelectAllPatients(Object o)
        {
            // Each entry must expose a settable `selected` member at runtime, or the dynamic
            // assignment throws; a null PatientList does nothing.
            PatientList?.ForEach((p => { ((dynamic)p).selected = true; }));
        }

        private void DeselectAllPatients(Object o)
        {
            PatientList?.ForEach((p => { ((dynamic)p).selected = false; }));
        }

        private void ClearYbPanel()
        {
            Fragment?.ybPanel.Children.Clear();
        }

        /// <summary>
        /// 格式化医保的患者地址
        /// </summary>
        private void FormatYbCaseAddress(string addr,string field,IDictionary<string,object> detail)
        {
            if (string.IsNullOrEmpty(addr))
            {
                return;
            }

            // In the '#' form, position alone sets the level: segment 0 is the province, 1 the
            // city, 2 the county, 3 the town and 4 the village.
            if (addr.Contains("#"))
            {
                var parts = addr.Split('#');
                var addrLevel = WDAddressLevel.Province; 
                for (var i = 0; i < parts.Length; i++)
                {
                    // Segments from index 5 on are joined with no separator into the xxdz key, so
                    // "A#B#C#D#E#F#G" gives xxdz "FG".
                    if (i>=5)
                    {
                        if (!detail.ContainsKey(field + "xxdz"))
                        {
                            detail[field + "xxdz"] = parts[i];
                        }
                        else
                        {
                            detail[field + "xxdz"] = detail[field + "xxdz"] + "" + parts[i];
                        }
                    }
                    // The lookup is by name at the expected level; a segment with no match leaves
                    // that level's key unset.
                    var wdAddress = WDAddressBox.FindLocalAddressByName(parts[i], addrLevel, false);
                    if (wdAddress !=null)
                    {
                        switch (addrLevel)
                        {
                            case WDAddressLevel.Province:
                                detail[field + "sheng"] = FixAddress(addrLevel, wdAddress.Name);
                                break;
                            case WDAddressLevel.City:
                                detail[field + "shi"] = FixAddress(addrLevel, wdAddress.Name);
                                break;
                            case WDAddressLevel.County:
                                detail[field + "qu"] = FixAddress(addrLevel, wdAddress.Name);
                                break;
                            case WDAddressLevel.Town:
                                detail[field + "xian"] = FixAddress(addrLevel, wdAddress.Name);
                                break;
                            case WDAddressLevel.Village:
                                detail[field + "cun"] = FixAddress(addrLevel, wdAddress.Name);
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }

                    // The level advances even when the lookup failed, so a later segment is never
                    // shifted down to fill a gap.
                    addrLevel = (WDAddressLevel)((int)addrLevel +1);
                }

                return;
            }

            // Without '#', named regex groups pick the parts from free text, and only the groups
            // that matched are written.
            var addrMatch = System.Text.RegularExpressions.Regex.Match(addr, AddressRegex);
            if (addrMatch.Success)
            {
                if (addrMatch.Groups["county"].Success)
                {
                    detail[field + "qu"] = FixAddress(WDAddressLevel.County, addrMatch.Groups["county"].Value);
                }

                if (addrMatch.Groups["city"].Success)
                {
                    detail[field + "shi"] = FixAddress(WDAddressLevel.City, addrMatch.Groups["city"].Value);
                }

                if (addrMatch.Groups["pro"].Success)
                {
                    detail[field + "sheng"] = FixAddress(WDAddressLevel.Province, addrMatch.Groups["pro"].Value);
                }

                if (addrMatch.Groups["district"].Success)
                {
                    // The district and town groups are stored raw, without FixAddress, under the
                    // xian and cun keys.
                    detail[field + "xian"] = addrMatch.Groups["district"].Value;
                }

                if (addrMatch.Groups["town"].Success)
                {
                    detail[field + "cun"] = addrMatch.Groups["town"].Value;
                }
            }
        }

        #region 自动构建

        private async Task BuildN041CostV2(string patientCode,IDictionary<string, object> detail)
        {
            #region 组织机构

            // In C# a leading zero does not make an octal literal, so this stores the int 145.
            detail["bjjgbh"] = 0145;//医院编号

            #endregion
            #region 病人信息

            detail["bslsh"] = patientCode;//病人编号

            #endregion

            #region 费用信息

            
            detail["bslsh"] = patientCode;


            #endregion
        }


        /// <summary>
        /// For each field, the exact key in sourceData is tried first, then its upper-case form,
        /// then autoValue. A field with none of these is left out of data. For example, field
        /// "name" with only "NAME" in the source copies source["NAME"].
        /// </summary>
        private void BuildData(HashSet<string> fields, IDictionary<string, object> sourceData,
            Dictionary<string, object> data,string autoValue = null)
        {
            foreach (var f in fields)
            {
                if (sourceData.ContainsKey(f))
                {
                    data[f] = sourceData[f];
                    continue;
                }

                if (sourceData.ContainsKey(f.ToUpper()))
                {
                    data[f] = sourceData[f.ToUpper()];
                    continue;
                }

                if (autoValue != null)
                {
                    data[f] = autoValue;
                    continue;
                }
            }
        }

        #endregion
    }
}
