/*
 * Declares the bindable properties of the prescription workflow view model: diagnosis, route of
 * administration, frequency, footer layout, order search, order times and drug dose display. Each
 * value is kept through the base class helpers (GetValue, GetString, GetBool, GetInt, GetDateTime
 * and SetValue) rather than backing fields. Most setters only store the value. Three setters do
 * more: the route and frequency row setters copy a code and a name out of the chosen dynamic row
 * into string properties, and the order-search row setter clears the search text and passes the
 * row to SelectYiZhuRow. The two date getters pass a fallback computed from today's date.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using RenneZa.Common.Fragments;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class PrescriptionWorkflowVM : ListViewModel<object>
    {
        #region --公共属性--

        /// <summary>
        /// 诊断项
        /// </summary>
        public dynamic ZhenDuanRowItem
        {
            get
            {
                // The property is dynamic, so the members of the stored row are resolved only at
                // run time, and a misspelt member name surfaces as a runtime binder error rather
                // than a compile error.
                return GetValue();
            }
            set
            {
                // The dynamic properties pass their own name to SetValue through nameof, so
                // renaming the property keeps the key it is stored under in step with it.
                SetValue(value, nameof(ZhenDuanRowItem));
            }
        }
        /// <summary>
        /// 诊断数据
        /// </summary>
        public dynamic IllnessDatas
        {
            get
            {
                return GetValue();
            }
            set
            {
                SetValue(value, nameof(IllnessDatas));
            }
        }

        /// <summary>
        /// 缺少的诊断文本
        /// </summary>
        public string TextZhenDuan
        {
            get
            {
                // The missing-diagnosis text and code are two separate strings, and nothing here
                // keeps them in agreement, so callers must set both.
                return GetString();
            }
            set
            {
                SetValue(value);
            }
        }
        /// <summary>
        /// 缺少的诊断代码
        /// </summary>
        public string ZhenDuanCode
        {
            get
            {
                return GetString();
            }
            set
            {
                SetValue(value);
            }
        }

        /// <summary>
        /// 主诉提示样式
        /// </summary>
        public string IllnessItemStyle
        {
            get
            {
                return GetString();
            }
            set
            {
                SetValue(value);
            }
        }
        #endregion

        #region --XML定义的属性-- 
        /// <summary>
        /// 处方有效期
        /// </summary>
        public string ValiDays
        {
            get
            {
                // The validity period is held as text and is not parsed or range-checked here.
                return GetString();
            }
            set
            {
                SetValue(value);
            }
        }
        /// <summary>
        /// 处方的合计费用
        /// </summary>
        public string TotMoeny
        {
            get
            {
                // The total is held as a string, so any arithmetic on it has to parse the text
                // first; nothing here formats it.
                return GetString();
            }
            set
            {
                SetValue(value);
            }
        }
        #endregion

        #region --处方的用法相关属性--
        /// <summary>
        /// 处方的用法是否焦点
        /// </summary>
        public bool RxUsedWayFocus
        {
            get
            {
                return GetBool();
            }
            set
            {
                SetValue(value);
            }
        }
        /// <summary>
        /// 处方的用法数据列表
        /// </summary>
        public List<Object> RxUsedWayList
        {
            get
            {
                // The stored object is cast to List<Object>: if nothing is stored, the cast yields
                // null, and callers must check for that before enumerating.
                return (List<Object>)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }
        /// <summary>
        /// 处方的用法所选的行项目
        /// </summary>
        public dynamic RxUsedWayRowItem
        {
            get
            {
                return GetValue();
            }
            set
            {
                // The row is stored first, and the code and name are then derived from it, so the
                // three properties are updated together on every assignment.
                SetValue(value, nameof(RxUsedWayRowItem));
                // The route list's rows (WD_How_Give) carry the code and name the drug line takes.
                RxUsedWayCodg = value?.cHowId?.ToString() ?? "";
                // The name follows the same rules as the code, so with a null row both strings end
                // up empty rather than keeping the previous selection.
                RxUsedWayName = value?.cHowName?.ToString() ?? "";
            }
        }
        /// <summary>
        /// 处方的用法编码
        /// </summary>
        public string RxUsedWayCodg
        {
            get
            {
                return GetString();
            }
            set
            {
                SetValue(value);
            }
        }
        /// <summary>
        /// 处方的用法名称
        /// </summary>
        public string RxUsedWayName
        {
            get
            {
                return GetString();
            }
            set
            {
                SetValue(value);
            }
        }
        #endregion

        #region --处方的频次--
        /// <summary>
        /// 处方的频次是否焦点
        /// </summary>
        public bool RxFrquFocus
        {
            get
            {
                return GetBool();
            }
            set
            {
                SetValue(value);
            }
        }

        /// <summary>
        /// 处方的频次数据列表
        /// </summary>
        public List<Object> RxFrquList
        {
            get
            {
                // This list has the same cast as the route list, so it reads as null until a list
                // has been assigned.
                return (List<Object>)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        /// <summary>
        /// 处方的频次所选的行项目
        /// </summary>
        public dynamic RxFrquRowItem
        {
            get
            {
                return GetValue();
            }
            set
            {
                // This follows the route setter's pattern: the row is stored first, then its code
                // and name are copied into RxFrquCodg and RxFrquName.
                SetValue(value, nameof(RxFrquRowItem));
                // The frequency list's rows (WD_Give_Rate) carry the code and name the drug line takes.
                RxFrquCodg = value?.cGiveCode?.ToString() ?? "";
                RxFrquName = value?.cGiveName?.ToString() ?? "";
            }
        }

        /// <summary>
        /// 处方的频次编码
        /// </summary>
        public string RxFrquCodg
        {
            get
            {
                return GetString();
            }
            set
            {
                SetValue(value);
            }
        }

        /// <summary>
        /// 处方的频次名称
        /// </summary>
        public string RxFrquName
        {
            get
            {
                return GetString();
            }
            set
            {
                SetValue(value);
            }
        }
        #endregion

        #region --处方尾控制属性--
        /// <summary>
        /// 显示列数量
        /// </summary>
        public int ColumnCount
        {
            get
            {
                // The column count is a plain int, and nothing here bounds it, so zero or a
                // negative number is stored as given.
                return GetInt();
            }
            set
            {
                SetValue(value);
            }
        }
        /// <summary>
        /// 处方名称是否需要进行提示样式
        /// </summary>
        public string NameItemStyle
        {
            get
            {
                return GetString();
            }
            set
            {
                SetValue(value);
            }
        }
        #endregion

        #region -- 医嘱信息--
        /// <summary>
        /// 查询出的医嘱项目
        /// </summary>
        public List<Object> OpenYiZhuViewDatas
        {
            get
            {
                // The order search results use the same List<Object> cast, so they are null until
                // a query result has been assigned.
                return (List<Object>)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        /// <summary>
        /// 选择查询
        /// </summary>
        public bool YzThingFocus
        {
            get
            {
                return GetBool();
            }
            set
            {
                SetValue(value);
            }
        }
        /// <summary>
        /// 医嘱查询的项目
        /// </summary>
        public string YzThing
        {
            get
            {
                return GetString();
            }
            set
            {
                SetValue(value);
            }
        }
        /// <summary>
        /// 医嘱检索行项目
        /// </summary>
        public dynamic YiZhuNameSeachRow
        {
            set
            {
                SetValue(value, nameof(YiZhuNameSeachRow));
                // A null row is only stored: the search text and the current selection are left as
                // they were.
                if (value != null)
                {
                    // The search text is cleared before the row is handed on, so the search box is
                    // already empty when SelectYiZhuRow runs.
                    YzThing = "";
                    this.SelectYiZhuRow(value);
                }
            }
            get
            {
                return GetValue();
            }
        }

        #endregion

        #region --医嘱的时间--
        /// <summary>
        /// 医嘱执行时间
        /// </summary>
        public DateTime MedcBegntime
        {
            get
            {
                // The fallback passed to GetDateTime is evaluated on every read, so it tracks the
                // clock: it is always midnight of the day after the current one.
                return GetDateTime(DateTime.Today.AddDays(1));
            }
            set
            {
                SetValue(value);
            }
        }
        /// <summary>
        /// 医嘱结束时间
        /// </summary>
        public DateTime MedcEndtime
        {
            get
            {
                // The end-time fallback is midnight four days ahead, which is three days after the
                // begin-time fallback. The two defaults therefore always form a three-day span,
                // but an explicitly set begin time does not move this default.
                return GetDateTime(DateTime.Today.AddDays(4));
            }
            set
            {
                SetValue(value);
            }
        }

        #endregion

        #region --处方药品作用显示
        /// <summary>
        /// 单次剂量   
        /// </summary>
        public string SinDoscnt
        {
            get
            {
                // The single dose is kept as text, with its unit held separately in SinDosunt, so
                // the quantity and the unit can be shown side by side without being combined here.
                return GetString();
            }
            set
            {
                SetValue(value);
            }
        }
        /// <summary>
        /// 单剂次单位
        /// </summary>
        public string SinDosunt
        {
            get
            {
                return GetString();
            }
            set
            {
                SetValue(value);
            }
        }
        /// <summary>
        /// 药品数量
        /// </summary>
        public string DrugCnt
        {
            get
            {
                // The drug count is also a string, with its unit in DrugDosunt, and no parsing or
                // validation of the number happens here.
                return GetString();
            }
            set
            {
                SetValue(value);
            }
        }
        /// <summary>
        /// 药品剂量单位
        /// </summary>
        public string DrugDosunt
        {
            get
            {
                return GetString();
            }
            set
            {
                SetValue(value);
            }
        }
        /// <summary>
        /// 药品规格
        /// </summary>
        public string DrugSpec
        {
            get
            {
                // The specification is plain display text and is stored as given.
                return GetString();
            }
            set
            {
                SetValue(value);
            }
        }
        #endregion
    }
}
