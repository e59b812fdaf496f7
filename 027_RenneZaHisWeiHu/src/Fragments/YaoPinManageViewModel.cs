/*
 * Holds the bindable state of a list view model over ExpandoObject rows: query and edit text,
 * lookup maps, row collections and the selected row. Most properties keep no backing field and
 * store their value through the base class's GetValue/SetValue helpers, keyed by nameof, so
 * renaming a property also renames its storage key. The setters with logic are YaoPinDataRow,
 * which calls OnSelectedYaoPinRow after storing a non-null row, and AssistUnit, PriceUnit and
 * BaoZhuangConvertRelate, which together hold the ratio at 1 whenever the two unit strings are
 * equal.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Text;
using System.Windows.Controls;
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.View;

namespace RenneZa.His.WeiHu.Fragments
{
    public partial class YaoPinManageViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// Plain field rather than name-keyed storage, so it is read and written only through the
        /// internal Fragment property and a change to it goes through SetValue nowhere.
        /// </summary>
        Fragment fragment;

        private string matchedAuthor;

        private bool stateFlag;

        /// <summary>
        /// The setter only assigns the field and runs no other logic.
        /// </summary>
        internal Fragment Fragment
        {
            get { return fragment; }
            set
            {
                fragment = value;
            }
        }

        public bool IsWholeData
        {
            get { return this.GetBool(nameof(IsWholeData)); }
            set { this.SetValue(value, nameof(IsWholeData)); }
        }

        public bool IsRootAdmin
        {
            get { return this.GetBool(nameof(IsRootAdmin)); }
            set { this.SetValue(value, nameof(IsRootAdmin)); }
        }

        public string TjFmtStr
        {
            get { return this.GetString(nameof(TjFmtStr)); }
            set { this.SetValue(value, nameof(TjFmtStr)); }
        }

        public string ErrorInfo
        {
            get { return this.GetString(nameof(ErrorInfo)); }
            set { this.SetValue(value, nameof(ErrorInfo)); }
        }

        /// <summary>
        /// 是否是超级用户
        /// </summary>
        public bool IsSuperAdd
        {
            get { return this.GetBool(nameof(IsSuperAdd)); }
            set { this.SetValue(value, nameof(IsSuperAdd)); }
        }

        public string YaoPinCode
        {
            get { return this.GetString(nameof(YaoPinCode)); }
            set { this.SetValue(value, nameof(YaoPinCode)); }
        }

        public bool ReqYaoPinCodeFocus
        {
            get { return this.GetBool(nameof(ReqYaoPinCodeFocus)); }
            set { this.SetValue(value, nameof(ReqYaoPinCodeFocus)); }
        }

        public string YaoPinName
        {
            get { return this.GetString(nameof(YaoPinName)); }
            set { this.SetValue(value, nameof(YaoPinName)); }
        }

        public string PiZhunWenHao
        {
            get { return this.GetString(nameof(PiZhunWenHao)); }
            set { this.SetValue(value, nameof(PiZhunWenHao)); }
        }

        public string ChangJia
        {
            get { return this.GetString(nameof(ChangJia)); }
            set { this.SetValue(value, nameof(ChangJia)); }
        }

        /// <summary>
        /// Lookup maps are stored untyped and cast on read, so a value of another type stored under
        /// this name throws InvalidCastException on get, while a stored null comes back as null.
        /// </summary>
        public Dictionary<object, object> YaoPinStateMap
        {
            get { return (Dictionary<object, object>)GetValue(nameof(YaoPinStateMap)); }
            set { this.SetValue(value, nameof(YaoPinStateMap)); }
        }

        public string YaoPinState
        {
            get { return this.GetString(nameof(YaoPinState)); }
            set { this.SetValue(value, nameof(YaoPinState)); }
        }

        public Dictionary<object, object> QueryYaoPinTypeMap
        {
            get { return (Dictionary<object, object>)GetValue(nameof(QueryYaoPinTypeMap)); }
            set { this.SetValue(value, nameof(QueryYaoPinTypeMap)); }
        }

        /// <summary>
        /// Public delegate field, not a stored property: it starts as null until assigned, so
        /// callers must check it before invoking it with a tab index.
        /// </summary>
        public Action<int> SelectTabControlIndex;

        public Dictionary<object, object> YaoPinTypeMap
        {
            get { return (Dictionary<object, object>)GetValue(nameof(YaoPinTypeMap)); }
            set { this.SetValue(value, nameof(YaoPinTypeMap)); }
        }

        public string YaoPinType
        {
            get { return this.GetString(nameof(YaoPinType)); }
            set { this.SetValue(value, nameof(YaoPinType)); }
        }

        public Dictionary<object, object> QueryFareTypeMap
        {
            get { return (Dictionary<object, object>)GetValue(nameof(QueryFareTypeMap)); }
            set { this.SetValue(value, nameof(QueryFareTypeMap)); }
        }

        /// <summary>
        /// 费用类别 查询列表
        /// </summary>
        public Dictionary<object, object> FeiYongTypeMap
        {
            get { return (Dictionary<object, object>)GetValue(nameof(FeiYongTypeMap)); }
            set { this.SetValue(value, nameof(FeiYongTypeMap)); }
        }

        /// <summary>
        /// 费用类别
        /// </summary>
        public string FareType
        {
            get { return this.GetString(nameof(FareType)); }
            // Unlike the neighbouring setters this one writes through SetString instead of
            // SetValue.
            set { this.SetString(value, nameof(FareType)); }
        }


        public Dictionary<object, object> QueryCaiWuTypeMap
        {
            get { return (Dictionary<object, object>)GetValue(nameof(QueryCaiWuTypeMap)); }
            set { this.SetValue(value, nameof(QueryCaiWuTypeMap)); }
        }

        /// <summary>
        /// 财务类别
        /// </summary>
        public Dictionary<object, object> CaiWuTypeMap
        {
            get { return (Dictionary<object, object>)GetValue(nameof(CaiWuTypeMap)); }
            set { this.SetValue(value, nameof(CaiWuTypeMap)); }
        }

        /// <summary>
        /// 财务类别
        /// </summary>
        public string CaiWuType
        {
            get { return this.GetString(nameof(CaiWuType)); }
            set { this.SetValue(value, nameof(CaiWuType)); }
        }

        public Dictionary<object, object> QueryBaseTypeMap
        {
            get { return (Dictionary<object, object>)GetValue(nameof(QueryBaseTypeMap)); }
            set { this.SetValue(value, nameof(QueryBaseTypeMap)); }
        }



        public string BaseType
        {
            get { return this.GetString(nameof(BaseType)); }
            set { this.SetValue(value, nameof(BaseType)); }
        }



        /// <summary>
        /// The setter replaces the whole collection; adding to or removing from the existing
        /// ObservableCollection does not go through SetValue.
        /// </summary>
        public ObservableCollection<WdYaoPin> YaoPinDatas
        {
            get { return (ObservableCollection<WdYaoPin>)GetValue(nameof(YaoPinDatas)); }
            set { this.SetValue(value, nameof(YaoPinDatas)); }
        }

        public WdYaoPin YaoPinDataRow
        {
            get { return (WdYaoPin)GetValue(nameof(YaoPinDataRow)); }
            set
            {
                // The value is stored before the callback runs, so OnSelectedYaoPinRow already
                // sees the new row through the getter.
                this.SetValue(value, nameof(YaoPinDataRow));
                // Clearing the selection to null stores the null but skips the callback, so state
                // left from the previous row stays in place.
                if (value != null)
                {
                    OnSelectedYaoPinRow();
                }
            }
        }

        public WdYaoPin YaoPinEditRow
        {
            get { return (WdYaoPin)GetValue(nameof(YaoPinEditRow)); }
            set { this.SetValue(value, nameof(YaoPinEditRow)); }
        }

        public string TongBuInfo
        {
            get { return this.GetString(nameof(TongBuInfo)); }
            set { this.SetValue(value, nameof(TongBuInfo)); }
        }



        /// <summary>
        /// Entries are dynamic, so member access on them is resolved only at run time and a missing
        /// member fails then rather than at compile time.
        /// </summary>
        public List<dynamic> JiXingDatas
        {
            get { return (List<dynamic>)GetValue(nameof(JiXingDatas)); }
            set { this.SetValue(value, nameof(JiXingDatas)); }
        }

        public Dictionary<object, object> JiXingMap
        {
            get { return (Dictionary<object, object>)GetValue(nameof(JiXingMap)); }
            set { this.SetValue(value, nameof(JiXingMap)); }
        }

        public List<dynamic> ProjiectDanWeiDatas
        {
            get { return (List<dynamic>)GetValue(nameof(ProjiectDanWeiDatas)); }
            set { this.SetValue(value, nameof(ProjiectDanWeiDatas)); }
        }

        public Dictionary<object, object> ProjiectDanWeiMap
        {
            get { return (Dictionary<object, object>)GetValue(nameof(ProjiectDanWeiMap)); }
            set { this.SetValue(value, nameof(ProjiectDanWeiMap)); }
        }

        public string AssistUnit
        {
            get { return this.GetString(nameof(AssistUnit)); }
            set {
                // Stored first so the check below compares the new value; string.Equals is ordinal
                // and case-sensitive, and two nulls count as equal.
                this.SetValue(value, nameof(AssistUnit));
                // When the units match the ratio is forced to 1: with AssistUnit and PriceUnit
                // both equal to the same unit string, BaoZhuangConvertRelate becomes 1 however it
                // was set before.
                if (string.Equals(AssistUnit, this.PriceUnit))
                {
                    this.BaoZhuangConvertRelate = 1;
                }
            }
        }

        public string PriceUnit
        {
            get { return this.GetString(nameof(PriceUnit)); }
            set {
                // Same rule as AssistUnit, so whichever of the two units is set last decides
                // whether the ratio is reset.
                this.SetValue(value, nameof(PriceUnit));
                if (string.Equals(AssistUnit, this.PriceUnit))
                {
                    this.BaoZhuangConvertRelate = 1;
                }
            }
        }

        /// <summary>
        /// Order matters when filling the edit fields: set both units before this ratio, because
        /// assigning the ratio while the units still compare equal, including both still null on a
        /// fresh model, turns any value such as 10 into 1.
        /// </summary>
        public int BaoZhuangConvertRelate
        {
            get { return this.GetInt(nameof(BaoZhuangConvertRelate)); }
            set
            {
                // The coercion happens in the setter itself, so no caller can store a ratio other
                // than 1 for equal units; once the units differ, the next assignment is stored as
                // given.
                if (string.Equals(AssistUnit, this.PriceUnit))
                {
                    value = 1;
                }
                this.SetValue(value, nameof(BaoZhuangConvertRelate));
            }
        }

        /// <summary>
        /// 费用分类
        /// </summary>
        public string FeiYongFenLei
        {
            get { return this.GetString(nameof(FeiYongFenLei)); }
            set { this.SetValue(value, nameof(FeiYongFenLei)); }
        }

        /// <summary>
        /// 财务分类
        /// </summary>
        public string CaiWuFenLie
        {
            get { return this.GetString(nameof(CaiWuFenLie)); }
            set { this.SetValue(value, nameof(CaiWuFenLie)); }
        }

        public string WanZhengInfo
        {
            get { return this.GetString(nameof(WanZhengInfo)); }
            set { this.SetValue(value, nameof(WanZhengInfo)); }
        }



        /// <summary>
        /// Read through GetDecimal, so the price keeps decimal precision rather than passing
        /// through a floating type.
        /// </summary>
        public decimal YaoPinJiaGe
        {
            get { return this.GetDecimal(nameof(YaoPinJiaGe)); }
            set { this.SetValue(value, nameof(YaoPinJiaGe)); }
        }

        public Dictionary<object, object> TrueFalseMap
        {
            get { return (Dictionary<object, object>)GetValue(nameof(TrueFalseMap)); }
            set { this.SetValue(value, nameof(TrueFalseMap)); }
        }



        /// <summary>
        /// The getter wraps whatever GetInt returns into int?, while the setter stores the nullable
        /// value itself.
        /// </summary>
        public int? Antibiotic
        {
            get { return this.GetInt(nameof(Antibiotic)); }
            set { this.SetValue(value, nameof(Antibiotic)); }
        }
        /// <summary>
        /// Text companion stored under its own key beside Antibiotic; setting one does not change
        /// the other.
        /// </summary>
        public string AntibioticT
        {
            get { return this.GetString(nameof(AntibioticT)); }
            set { this.SetValue(value, nameof(AntibioticT)); }
        }

        /// <summary>
        /// Same nullable-int pattern as Antibiotic, with DuMaT as its separate text companion.
        /// </summary>
        public int? DuMa
        {
            get { return this.GetInt(nameof(DuMa)); }
            set { this.SetValue(value, nameof(DuMa)); }
        }
        public string DuMaT
        {
            get { return this.GetString(nameof(DuMaT)); }
            set { this.SetValue(value, nameof(DuMaT)); }
        }




        /// <summary>
        /// Same nullable-int pattern again, paired with JingErT; the three pairs are independent of
        /// one another.
        /// </summary>
        public int? JingEr
        {
            get { return this.GetInt(nameof(JingEr)); }
            set { this.SetValue(value, nameof(JingEr)); }
        }
        public string JingErT
        {
            get { return this.GetString(nameof(JingErT)); }
            set { this.SetValue(value, nameof(JingErT)); }
        }

        /// <summary>
        /// Like the other maps, read by casting the stored object, with the same failure on a
        /// mismatched type.
        /// </summary>
        public Dictionary<object, object> UseTargetMap
        {
            get { return (Dictionary<object, object>)GetValue(nameof(UseTargetMap)); }
            set { this.SetValue(value, nameof(UseTargetMap)); }
        }
    }
}
