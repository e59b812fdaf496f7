/*
 * Holds the filter and selection state of a reconciliation view model and refills its dropdown
 * dictionaries in a chain. Every property is read and written through GetValue/SetValue, so a
 * binding sees each assignment. YBTypeChange fills YBClassifyMap, while ChangeInsureType and
 * YBClassifyTypeChange fill InsureTypeMap and select its first key. Setting InsureType then calls
 * InsureTypeChange, which refills QingSuanTypeMap and selects its first key. IsFilterChange and
 * IsFilterChangeYD switch the displayed result lists between a filtered view and the full list.
 * Every lookup except YBTypeChange runs int.Parse on YBType, so YBType must hold an integer string
 * first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoDuiZhangGZFgm2VM : ModalViewModel
    {
        public Dictionary<object, object> InsureTypeMapDgv
        {
            get { return (Dictionary<object, object>) GetValue(nameof(InsureTypeMapDgv)); }
            set { SetValue(value, nameof(InsureTypeMapDgv)); }
        }

        public Dictionary<object, object> InsureTypeMap
        {
            get { return (Dictionary<object, object>) GetValue(nameof(InsureTypeMap)); }
            set { SetValue(value, nameof(InsureTypeMap)); }
        }

        public string InsureType
        {
            get { return GetString(nameof(InsureType)); }
            // The value is stored before the cascade runs. A null or empty value skips the
            // cascade, so QingSuanTypeMap and QingSuanType keep their previous contents.
            set
            {
                SetValue(value, nameof(InsureType));
                if (!string.IsNullOrEmpty(value))
                {
                    InsureTypeChange(value);
                }
            }
        }

        /// <summary>
        /// Options for the QingSuanType selection. InsureTypeChange rebuilds it each time
        /// InsureType is set to a non-empty value.
        /// </summary>
        public Dictionary<object, object> QingSuanTypeMap
        {
            get { return (Dictionary<object, object>) GetValue(nameof(QingSuanTypeMap)); }
            set { SetValue(value, nameof(QingSuanTypeMap)); }
        }

        public Dictionary<object, object> MzOrZyDict
        {
            get { return (Dictionary<object, object>) GetValue(nameof(MzOrZyDict)); }
            set { SetValue(value, nameof(MzOrZyDict)); }
        }

        public string QingSuanType
        {
            get { return GetString(nameof(QingSuanType)); }
            set { SetValue(value, nameof(QingSuanType)); }
        }

        public bool IsHaveRefund
        {
            get { return GetBool(nameof(IsHaveRefund)); }
            set { SetValue(value, nameof(IsHaveRefund)); }
        }

        public decimal TotalAmount
        {
            get { return GetDecimal(nameof(TotalAmount)); }
            set { SetValue(value, nameof(TotalAmount)); }
        }

        public decimal FundPaymentAmount
        {
            get { return GetDecimal(nameof(FundPaymentAmount)); }
            set { SetValue(value, nameof(FundPaymentAmount)); }
        }

        public decimal AccountPaymentAmount
        {
            get { return GetDecimal(nameof(AccountPaymentAmount)); }
            set { SetValue(value, nameof(AccountPaymentAmount)); }
        }

        public int Count
        {
            get { return GetInt(nameof(Count)); }
            set { SetValue(value, nameof(Count)); }
        }

        public string JingBanJiGou
        {
            get { return GetString(nameof(JingBanJiGou)); }
            set { SetValue(value, nameof(JingBanJiGou)); }
        }

        public string DuiZhangJieGuo
        {
            get { return GetString(nameof(DuiZhangJieGuo)); }
            set { SetValue(value, nameof(DuiZhangJieGuo)); }
        }

        public string JieGuoShuoMing
        {
            get { return GetString(nameof(JieGuoShuoMing)); }
            set { SetValue(value, nameof(JieGuoShuoMing)); }
        }

        public List<object> YiDiList
        {
            get { return (List<object>) GetValue(nameof(YiDiList)); }
            set { SetValue(value, nameof(YiDiList)); }
        }

        public dynamic YiDiDuiZhangItem
        {
            get { return GetValue(nameof(YiDiDuiZhangItem)); }
            set { SetValue(value, nameof(YiDiDuiZhangItem)); }
        }

        public string tjStr01
        {
            get { return GetString(nameof(tjStr01)); }
            set { SetValue(value, nameof(tjStr01)); }
        }

        public string tjStr02
        {
            get { return GetString(nameof(tjStr02)); }
            set { SetValue(value, nameof(tjStr02)); }
        }

        public string tjStr03
        {
            get { return GetString(nameof(tjStr03)); }
            set { SetValue(value, nameof(tjStr03)); }
        }

        private void OnSearchCommand(object obj)
        {
            DoSearch();
        }

        private void IsFilterChange(bool isCheck)
        {
            // The method does nothing unless both the full result list and the settlement detail
            // list have entries. In that case YBResultList keeps whatever it showed before.
            if (YBResultAllList == null || YBResultAllList.Count == 0)
            {
                return;
            }

            if (MxJieSuanList == null || MxJieSuanList.Count == 0)
            {
                return;
            }

            if (isCheck)
            {
                // Each element is read through dynamic, so an element without an ex6 member throws
                // at runtime. Only an exact string match is kept.
                YBResultList = YBResultAllList.Where(x => ((dynamic) x).ex6 == "医保无特检材料").ToList();
            }
            else
            {
                // Unchecking assigns the full list itself rather than a copy, so both properties
                // refer to the same list.
                YBResultList = YBResultAllList;
            }
        }
        
        /// <summary>
        /// This mirrors IsFilterChange, but for the YD lists. It has the same two guards, and the
        /// same filter on ex6.
        /// </summary>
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
                YBResultYDList = YBResultYDAllList.Where(x => ((dynamic) x).ex6 == "医保无特检材料").ToList();
            }
            else
            {
                YBResultYDList = YBResultYDAllList;
            }
        }

        //险种变化
        private void ChangeInsureType(bool value)
        {
            // A true value looks up the "MZ_YLLB" dictionary code, and false looks up "YLLX". The
            // service is chosen by the parsed YBType.
            var map = YBService.NewStatic(int.Parse(YBType)).GetDictByCode(value ? "MZ_YLLB" : "YLLX");
            // The entries are copied into a Dictionary<object, object> for the bindable property.
            // Assigning through the indexer means a repeated key overwrites rather than throws.
            var dict = new Dictionary<object, object>();
            foreach (var pair in map)
            {
                dict[pair.Key] = pair.Value;
            }

            InsureTypeMap = dict;
            // The map is assigned before the key, so the selected key is already among the
            // options. Setting InsureType also refreshes QingSuanTypeMap through the setter. An
            // empty lookup makes First() throw before InsureType changes.
            InsureType = map.First().Key.ToString();
        }

        //特定医院特殊处理，险种变化清算类别变化,其他医院保持不变
        private void InsureTypeChange(string insureType)
        {
            // Only hospital codes starting with "4331" use a lookup keyed by the insurance type.
            // Every other hospital gets the same fixed clearing-category lookup, whatever the
            // value of insureType.
            if (RenneZa.His.Common.His.his.HospitalCode.StartsWith("4331"))
            {
                var dictResult = new Dictionary<object, object>();
                // The code is a fixed prefix followed by insureType, so each insurance type has
                // its own clearing-category list.
                var map = YBService.NewStatic(int.Parse(YBType)).GetDictByCode("龙华人民医院_" + insureType);
                foreach (var pair in map)
                {
                    dictResult[pair.Key] = pair.Value;
                }

                QingSuanTypeMap = dictResult;
                var first = map.First();
                // The first entry becomes the default. First() throws if the lookup returned no
                // entries.
                QingSuanType = first.Key.ToString();
            }
            else
            {
                var dictResult = new Dictionary<object, object>();
                var map = YBService.NewStatic(int.Parse(YBType)).GetDictByCode("门诊清分类别");
                foreach (var pair in map)
                {
                    dictResult[pair.Key] = pair.Value;
                }

                QingSuanTypeMap = dictResult;
                var first = map.First();
                QingSuanType = first.Key.ToString();
            }
        }

        private void YBClassifyTypeChange(string classifyCcode)
        {
            // classifyCcode is appended directly, with no separator. For example, "1" produces
            // "医保病种编码1".
            var map = YBService.NewStatic(int.Parse(YBType)).GetDictByCode("医保病种编码" + classifyCcode);
            var dict = new Dictionary<object, object>();
            foreach (var pair in map)
            {
                dict[pair.Key] = pair.Value;
            }

            InsureTypeMap = dict;
            // As in ChangeInsureType, setting InsureType here runs InsureTypeChange. A
            // classification change therefore refreshes both the insurance-type and
            // clearing-category selections.
            InsureType = map.First().Key.ToString();
        }

        //医保类别变化
        private void YBTypeChange(string yllb)
        {
            // The service is chosen from the yllb argument, not from YBType. It is the one lookup
            // in this file that does not depend on YBType being set.
            var map = YBService.NewStatic(int.Parse(yllb)).GetDictByCode("YBClassifyType");
            var dict = new Dictionary<object, object>();
            foreach (var pair in map)
            {
                dict[pair.Key] = pair.Value;
            }
            YBClassifyMap = dict;
            YBClassifyType = map.First().Key.ToString();
        }
    }
}
