/*
 * Narrows the reconciliation result lists and refills the linked selection maps for the insurance
 * settlement view model. The filter methods copy either the rows whose wxList equals 1 or the
 * whole unfiltered list into the list shown for the active tab or for the YD set. The three change
 * methods form a chain of dictionary lookups through YBService: insurance type, then
 * classification, then insure type, then settlement type. Each step stores a fresh map, and it
 * selects that map's first key as the current value for the next level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Service;
using System.Runtime.CompilerServices;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoDuiZhangFgmVM : ModalViewModel
    {
        /// <summary>
        /// When isCheck is true, only rows with wxList == 1 are kept; otherwise the full list is
        /// shown. An empty or null source list leaves both targets unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void IsFilterChange(bool isCheck)
        {
            if (YBResultAllList == null || YBResultAllList.Count == 0)
            {
                return;
            }
            // Tab 1 writes YBResultList. Any other tab index writes GsYBResultList. Both read from
            // the same YBResultAllList, but each is guarded by its own detail list.
            if (MainTabIndex == 1)
            {
                if (MxJieSuanList == null || MxJieSuanList.Count == 0)
                {
                    return;
                }
                if (isCheck)
                {
                    YBResultList = YBResultAllList.Where(t => t.wxList == 1).ToList();
                }
                else
                {
                    // The unfiltered branch assigns the same list instance rather than a copy.
                    YBResultList = YBResultAllList;
                }
            }
            else
            {
                if (GsMxJieSuanList == null || GsMxJieSuanList.Count == 0)
                {
                    return;
                }
                if (isCheck)
                {
                    GsYBResultList = YBResultAllList.Where(t => t.wxList == 1).ToList();
                }
                else
                {
                    GsYBResultList = YBResultAllList;
                }
            }
        }

        /// <summary>
        /// This is the YD counterpart of IsFilterChange. It has no tab switch, and it returns early
        /// if either the result list or MxJieSuanYDList is null or empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void IsFilterChangeYD(bool isCheck)
        {
            if (YBResultYDAllList == null || YBResultYDAllList.Count == 0)
            {
                return;
            }
            if (MxJieSuanYDList == null || MxJieSuanYDList.Count == 0)
            {
                return;
            }
            if (isCheck)
            {
                YBResultYDList = YBResultYDAllList.Where(t => t.wxList == 1).ToList();
            }
            else
            {
                YBResultYDList = YBResultYDAllList;
            }
        }

        /// <summary>
        /// Loads the settlement-type choices for insureType and selects the first key as
        /// QingSuanType. First() throws if the lookup returns no entries.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InsureTypeChange(string insureType)
        {
            // Hospital codes with this prefix use a code built from insureType. All other
            // hospitals use one fixed code, so their choices do not depend on the argument.
            if (((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode.StartsWith(StringTable.StringLookup.Lookup(128974)))
            {
                // The entries are copied into a dynamic-keyed dictionary, which is the type
                // QingSuanTypeMap holds.
                var qingSuanTypeMap = new Dictionary<dynamic, dynamic>();
                var _qingSuanTypeMap = YBService.NewStatic(int.Parse(YBType)).GetDictByCode(StringTable.StringLookup.Lookup(391836) + insureType);
                foreach (var kv in _qingSuanTypeMap)
                {
                    qingSuanTypeMap[kv.Key] = kv.Value;
                }
                QingSuanTypeMap = qingSuanTypeMap;
                var _qingSuanTypeKv = _qingSuanTypeMap.First();
                QingSuanType = _qingSuanTypeKv.Key.ToString();
            }
            else
            {
                var qingSuanTypeMap = new Dictionary<dynamic, dynamic>();
                var _qingSuanTypeMap = YBService.NewStatic(int.Parse(YBType)).GetDictByCode(StringTable.StringLookup.Lookup(129524));
                foreach (var kv in _qingSuanTypeMap)
                {
                    qingSuanTypeMap[kv.Key] = kv.Value;
                }
                QingSuanTypeMap = qingSuanTypeMap;
                var _qingSuanTypeKv = _qingSuanTypeMap.First();
                QingSuanType = _qingSuanTypeKv.Key.ToString();
            }
        }

        /// <summary>
        /// Second step of the chain. The classification code is appended to a lookup prefix, and
        /// the result fills InsureTypeMap and sets InsureType to its first key.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void YBClassifyTypeChange(string classifyCcode)
        {
            var yBClassifyMap = YBService.NewStatic(int.Parse(YBType)).GetDictByCode(StringTable.StringLookup.Lookup(391858) + classifyCcode);
            var yBClassifyMapInner = new Dictionary<dynamic, dynamic>();
            foreach (var kv in yBClassifyMap)
            {
                yBClassifyMapInner[kv.Key] = kv.Value;
            }
            InsureTypeMap = yBClassifyMapInner;
            var _yBClassifyMapKv = yBClassifyMap.First();
            InsureType = _yBClassifyMapKv.Key.ToString();
        }

        /// <summary>
        /// First step of the chain. Unlike the other steps, it parses the yllb argument rather than
        /// the YBType property to pick the service. The classification dictionary fills
        /// YBClassifyMap, and YBClassifyType is set to its first key.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void YBTypeChange(string yllb)
        {
            var yBClassifyMap = YBService.NewStatic(int.Parse(yllb)).GetDictByCode(StringTable.StringLookup.Lookup(283248));
            var yBClassifyMapInner = new Dictionary<dynamic, dynamic>();
            foreach (var kv in yBClassifyMap)
            {
                yBClassifyMapInner[kv.Key] = kv.Value;
            }
            YBClassifyMap = yBClassifyMapInner;
            var _yBClassifyMapKv = yBClassifyMap.First();
            YBClassifyType = _yBClassifyMapKv.Key.ToString();
        }

    }
}
