/*
 * Declares the bindable properties of this view model, each kept in the base class's value store
 * under its own name through GetValue and SetValue rather than in a field. Most are plain
 * pass-throughs that hold option maps, selected items and text for the form. Some setters also
 * pass the new value on. MzJiJiaXiShu, MzOnceJiLiang and YaoPinJinJia copy into a paired property,
 * and BaseTypeValue writes into a row, but only while IsEditing is true. YpAddRate and
 * ConvertRelate always write into YaoPinEditRow.
 */
using System.Collections.Generic;
using System.Dynamic;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.View;
using W = RenneZa.His.WeiHu.Properties.Resources;

namespace RenneZa.His.WeiHu.Fragments {
    public partial class YaoPinManageViewModel : ListViewModel<ExpandoObject> {
        /// <summary>
        /// Each map getter casts the stored object directly. A stored null comes back as null, and
        /// a value of any other type throws InvalidCastException.
        /// </summary>
        public Dictionary<object, object> UseGenderMap { get => (Dictionary<object, object>)GetValue("UseGenderMap"); set => SetValue(value, "UseGenderMap"); }
        public Dictionary<object, object> BaseTypeMap { get => (Dictionary<object, object>)GetValue("BaseTypeMap"); set => SetValue(value, "BaseTypeMap"); }
        public bool IsBaseTypeEdit { get => GetBool("IsBaseTypeEdit"); set => SetValue(value, "IsBaseTypeEdit"); }
        public Dictionary<object, object> TracingCodeMap { get => (Dictionary<object, object>)GetValue("TracingCodeMap"); set => SetValue(value, "TracingCodeMap"); }
        public Dictionary<object, object> CodeLengthMap { get => (Dictionary<object, object>)GetValue("CodeLengthMap"); set => SetValue(value, "CodeLengthMap"); }
        public bool IsEditing { get => GetBool("IsEditing"); set => SetValue(value, "IsEditing"); }
        public Dictionary<object, object> KangShengSuDatas { get => (Dictionary<object, object>)GetValue("KangShengSuDatas"); set => SetValue(value, "KangShengSuDatas"); }
        public Dictionary<object, object> DuMaDatas { get => (Dictionary<object, object>)GetValue("DuMaDatas"); set => SetValue(value, "DuMaDatas"); }
        public Dictionary<object, object> JinShenDatas { get => (Dictionary<object, object>)GetValue("JinShenDatas"); set => SetValue(value, "JinShenDatas"); }
        /// <summary>
        /// The value is stored first and then copied to BaseDrugId only while IsEditing. With
        /// IsSuperAdd true it goes to YaoPinEditRow, otherwise to YaoPinDataRow. Setting it while
        /// IsEditing is false changes neither row.
        /// </summary>
        public string BaseTypeValue {
            get => GetString("BaseTypeValue");
            set {
                SetValue(value, "BaseTypeValue");
                if (!IsEditing)
                    return;
                if (IsSuperAdd)
                    YaoPinEditRow.BaseDrugId = value;
                else
                    YaoPinDataRow.BaseDrugId = value;
            }
        }
        /// <summary>
        /// Reads as 1m when nothing is stored. While IsEditing, setting 1.5 here also sets
        /// ZyJiJiaXiShu to 1.5. A later separate set of ZyJiJiaXiShu to 2 leaves this at 1.5,
        /// because the copy only goes one way.
        /// </summary>
        public decimal MzJiJiaXiShu { get => (decimal)(GetValue("MzJiJiaXiShu") ?? 1m); set { SetValue(value, "MzJiJiaXiShu"); if (IsEditing) ZyJiJiaXiShu = value; } }
        /// <summary>
        /// Follows the same one-way rule: while editing, the new text replaces ZyOnceJiLiang.
        /// </summary>
        public string MzOnceJiLiang { get => GetString("MzOnceJiLiang"); set { SetValue(value, "MzOnceJiLiang"); if (IsEditing) ZyOnceJiLiang = value; } }
        /// <summary>
        /// Defaults to 1m like its outpatient pair, but its setter has no cascade, so it can
        /// diverge after being copied.
        /// </summary>
        public decimal ZyJiJiaXiShu { get => (decimal)(GetValue("ZyJiJiaXiShu") ?? 1m); set => SetValue(value, "ZyJiJiaXiShu"); }
        public string ZyOnceJiLiang { get => GetString("ZyOnceJiLiang"); set => SetValue(value, "ZyOnceJiLiang"); }
        public string DanCiYongLiang { get => GetString("DanCiYongLiang"); set => SetValue(value, "DanCiYongLiang"); }
        public Dictionary<object, object> GeiYaoTuJingDatas { get => (Dictionary<object, object>)GetValue("GeiYaoTuJingDatas"); set => SetValue(value, "GeiYaoTuJingDatas"); }
        /// <summary>
        /// Selected items are stored through SetKeyValuePair instead of SetValue, and the getter
        /// returns whatever is stored without a cast.
        /// </summary>
        public object GeiYaoTuJingItem { get => GetValue("GeiYaoTuJingItem"); set => SetKeyValuePair(value, "GeiYaoTuJingItem"); }
        public Dictionary<object, object> GeiYaoPinLvDatas { get => (Dictionary<object, object>)GetValue("GeiYaoPinLvDatas"); set => SetValue(value, "GeiYaoPinLvDatas"); }
        public object GeiYaoPinLvItem { get => GetValue("GeiYaoPinLvItem"); set => SetKeyValuePair(value, "GeiYaoPinLvItem"); }
        /// <summary>
        /// A stored null yields null. A boxed value of a type other than int throws on the cast.
        /// </summary>
        public int? MinKuCun { get => (int?)GetValue("MinKuCun"); set => SetValue(value, "MinKuCun"); }
        /// <summary>
        /// Reads through GetDecimal rather than a null fallback. While IsEditing, each new purchase
        /// price also replaces YaoPinJiaGe.
        /// </summary>
        public decimal YaoPinJinJia { get => GetDecimal("YaoPinJinJia"); set { SetValue(value, "YaoPinJinJia"); if (IsEditing) YaoPinJiaGe = value; } }
        public string ChangDi { get => GetString("ChangDi"); set => SetValue(value, "ChangDi"); }
        public object ChaiFenItem { get => GetValue("ChaiFenItem"); set => SetKeyValuePair(value, "ChaiFenItem"); }
        public object ZyChaiFenItem { get => GetValue("ZyChaiFenItem"); set => SetKeyValuePair(value, "ZyChaiFenItem"); }
        public object JinKouItem { get => GetValue("JinKouItem"); set => SetKeyValuePair(value, "JinKouItem"); }
        public object GuiZhongItem { get => GetValue("GuiZhongItem"); set => SetKeyValuePair(value, "GuiZhongItem"); }
        public object OTCItem { get => GetValue("OTCItem"); set => SetKeyValuePair(value, "OTCItem"); }
        public object PiShiItem { get => GetValue("PiShiItem"); set => SetKeyValuePair(value, "PiShiItem"); }
        public object NeiFuItem { get => GetValue("NeiFuItem"); set => SetKeyValuePair(value, "NeiFuItem"); }
        public Dictionary<object, object> UseRangeDatas { get => (Dictionary<object, object>)GetValue("UseRangeDatas"); set => SetValue(value, "UseRangeDatas"); }
        public object UseRangeItem { get => GetValue("UseRangeItem"); set => SetKeyValuePair(value, "UseRangeItem"); }
        public string ChuCunTiaoJian { get => GetString("ChuCunTiaoJian"); set => SetValue(value, "ChuCunTiaoJian"); }
        public string XingZhuang { get => GetString("XingZhuang"); set => SetValue(value, "XingZhuang"); }
        public string ShiYongDuiXiang { get => GetString("ShiYongDuiXiang"); set => SetValue(value, "ShiYongDuiXiang"); }
        public int? DDDValue { get => (int?)GetValue("DDDValue"); set => SetValue(value, "DDDValue"); }
        public int? AntibioticXiShu { get => (int?)GetValue("AntibioticXiShu"); set => SetValue(value, "AntibioticXiShu"); }
        /// <summary>
        /// Writes to YaoPinEditRow.JiaChengLv whatever IsEditing or IsSuperAdd is, so YaoPinEditRow
        /// must be non-null whenever this is set, or a NullReferenceException follows.
        /// </summary>
        public string YpAddRate { get => GetString("YpAddRate"); set { SetValue(value, "YpAddRate"); YaoPinEditRow.JiaChengLv = value; } }
        /// <summary>
        /// Has the same unconditional write into YaoPinEditRow as YpAddRate.
        /// </summary>
        public string ConvertRelate { get => GetString("ConvertRelate"); set { SetValue(value, "ConvertRelate"); YaoPinEditRow.ConvertRelate = value; } }
        /// <summary>
        /// Elements are dynamic, so member access on them is only checked at run time.
        /// </summary>
        public List<dynamic> YiBaoDuiMaDatas { get => (List<dynamic>)GetValue("YiBaoDuiMaDatas"); set => SetValue(value, "YiBaoDuiMaDatas"); }
    }
}
