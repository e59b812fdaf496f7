/*
 * Bindable properties for a prescription workflow view model, each stored and read through the
 * base class's GetString, GetBool, GetValue and SetValue helpers: data lists, selected codes and
 * texts, focus flags and row items. The only logic is in JieDanYiShengRowItem, whose setter looks
 * up the row's dept in JieDanKeShiDatas and copies the match into JieDanKeShiText and
 * JieDanKeShiValue.
 */
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common.Fragments;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class PrescriptionWorkflowVM : ListViewModel<object>
    {
        #region 药流程
        public string PharProfttlStyle
        {
            get => GetString();
            set => SetValue(value);
        }
        public List<dynamic> KaiDanKeShiDatas { get => GetValue<List<dynamic>>(); set => SetValue(value); }
        public string KaiDanKeShiCode { get => GetString(); set => SetValue(value); }
        public string KaiDanKeShiName { get => GetString(); set => SetValue(value); }
        public bool RecDoctFocus { get => GetBool(); set => SetValue(value); }
        public List<dynamic> JieDanDoctorDatas { get => GetValue<List<dynamic>>(); set => SetValue(value); }
        public string JieDanDoctorValue { get => GetString(); set => SetValue(value); }
        public string JieDanDoctorText { get => GetString(); set => SetValue(value); }
        public dynamic JieDanYiShengRowItem
        {
            get => GetValue();
            set
            {
                // The row is stored before the lookup, so a null or unmatched row is still
                // recorded.
                SetValue(value, nameof(JieDanYiShengRowItem));
                if (value != null)
                {
                    // Members are resolved at run time, so the row needs a dept member and each
                    // list entry a code member. With duplicate codes, the first entry wins.
                    var temp = JieDanKeShiDatas.FirstOrDefault(u => u.code == value.dept);
                    // With no match, JieDanKeShiText and JieDanKeShiValue keep their earlier
                    // values rather than being cleared.
                    if (temp != null)
                    {
                        JieDanKeShiText = temp.text;
                        // ToString turns a numeric value such as 12 into "12" to fit the string
                        // property.
                        JieDanKeShiValue = temp.value.ToString();
                    }
                }
            }
        }
        public List<dynamic> JieDanKeShiDatas { get => GetValue<List<dynamic>>(); set => SetValue(value); }
        public Dictionary<object, object> JieDanDept { get => GetValue<Dictionary<object, object>>(); set => SetValue(value); }
        public string JieDanKeShiValue { get => GetString(); set => SetValue(value); }
        public string JieDanKeShiText { get => GetString(); set => SetValue(value); }
        public bool PharProfttlFocus
        {
            get => GetBool();
            set => SetValue(value);
        }
        public string PharProfttlValue
        {
            get => GetString();
            set => SetValue(value);
        }
        public string PharProfttlText
        {
            get => GetString();
            set => SetValue(value);
        }
        public dynamic PharProfttlRowItem { get => GetValue(); set => SetValue(value, nameof(PharProfttlRowItem)); }
        /// <summary>
        /// dynamic and object are the same type at run time, so the Dictionary&lt;object,
        /// object&gt; from the getter fits the declared Dictionary&lt;dynamic, dynamic&gt; type.
        /// </summary>
        public Dictionary<dynamic, dynamic> XingBie { get => GetValue<Dictionary<object, object>>(); set => SetValue(value); }
        public dynamic XingBieItem
        {
            get => GetValue();
            set => SetValue(value, nameof(XingBieItem));
        }
        public bool SexFocus { get => GetBool(); set => SetValue(value); }
        public int SelSexIndex { get => GetInt(); set => SetValue(value); }
        public string SelSexValue { get => GetString(); set => SetValue(value); }
        public string BingRenAge { get => GetString(); set => SetValue(value); }
        public bool ZhenDuanFocus { get => GetBool(); set => SetValue(value); }
        #endregion
    }
}
