/*
 * Holds the bindable state of a prescription screen: patient age, diagnosis search, route and
 * frequency selection, the order-item search, the execution window and single-dose fields. Every
 * property stores its value through the base class's GetString, GetBool, GetInt, GetDateTime,
 * GetValue and SetValue. Some calls pass an explicit key and others pass none. Two row-item
 * setters copy the code and name out of the chosen dynamic row into separate string properties.
 * The order-search row setter also clears the typed text and hands the row to ControlFocus.
 */
using System;
using System.Collections.Generic;
using RenneZa.Calling.Core;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao;
using static RenneZa.His.Common.Global;
using Window = System.Windows.Window;
using System.Windows.Controls;
using System.Windows.Threading;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class PrescriptionWorkflowLnDlVM : ListViewModel<object>
    {
        public string BingRenAge
        {
            // The getter and the setter use the same literal key, and it matches the property
            // name; changing only one of them would make the getter read a key the setter never
            // writes.
            get { return GetString("BingRenAge"); }
            set { SetValue(value, "BingRenAge"); }
        }
        public bool ZhenDuanFocus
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
        public dynamic ZhenDuanRowItem
        {
            get
            {
                return GetValue();
            }
            set
            {
                // The key is passed as nameof, so renaming the property keeps the getter and
                // setter on the same key.
                SetValue(value, nameof(ZhenDuanRowItem));
            }
        }

        public dynamic IllnessDatas
        {
            get { return GetValue("IllnessDatas"); }
            set { SetValue(value, nameof(IllnessDatas)); }
        }
        public string TextZhenDuan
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
        public string IllnessItemStyle
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 开药有效天数
        /// </summary>
        public string ValiDays
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
            }
        }
        /// <summary>
        /// 开药金额
        /// </summary>
        public string TotMoeny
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
        public List<dynamic> RxUsedWayList
        {
            get
            {
                // The stored object is cast rather than converted. A null value comes back as
                // null, and a stored value of any other type throws InvalidCastException on read.
                return (List<dynamic>)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        public dynamic RxUsedWayRowItem
        {
            get
            {
                return GetValue();
            }
            set
            {
                // The row is stored before the code and name are derived from it, so listeners of
                // RxUsedWayRowItem see the new row first.
                SetValue(value, nameof(RxUsedWayRowItem));
                // The null-conditional operators make a null row, or a row whose cHowId is null,
                // give an empty code instead of throwing. For example, clearing the selection sets
                // both RxUsedWayCodg and RxUsedWayName to "".
                RxUsedWayCodg = value?.cHowId?.ToString() ?? "";
                RxUsedWayName = value?.cHowName?.ToString() ?? "";
            }
        }
        /// <summary>
        /// 开药用法代码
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
        /// 开药用法名称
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
        /// <summary>
        /// 开药频次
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
        public List<dynamic> RxFrquList
        {
            get
            {
                return (List<dynamic>)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        public dynamic RxFrquRowItem
        {
            get
            {
                return GetValue();
            }
            set
            {
                SetValue(value, nameof(RxFrquRowItem));
                // Same pattern as the route row, but it reads cGiveCode and cGiveName. A null
                // selection leaves both frequency strings empty rather than keeping the previous
                // choice.
                RxFrquCodg = value?.cGiveCode?.ToString() ?? "";
                RxFrquName = value?.cGiveName?.ToString() ?? "";
            }
        }
        /// <summary>
        /// 开药频次代码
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
        /// 开药频次名称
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

        public int ColumnCount
        {
            get
            {
                return GetInt();
            }
            set
            {
                SetValue(value);
            }
        }
        public string NameItemStyle
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        public List<dynamic> OpenYiZhuViewDatas
        {
            get { return (List<dynamic>)GetValue(); }
            set { SetValue(value); }
        }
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
        public string YzThing
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
            }
        }

        public dynamic YiZhuNameSeachRow
        {
            get
            {
                return GetValue();
            }
            set
            {
                // The row is stored before the side effects, and only a non-null row triggers
                // them, so setting null leaves YzThing as typed.
                SetValue(value, nameof(YiZhuNameSeachRow));


                if (value != null)
                {
                    // The search text is cleared before ControlFocus runs, so the input box is
                    // empty by the time focus moves.
                    YzThing = "";
                    ControlFocus(value);
                }
            }
        }
        /// <summary>
        /// 执行起时间
        /// </summary>
        public DateTime MedcBegntime
        {
            // The argument to GetDateTime is evaluated on every read, so it always follows the
            // current day: today plus one day.
            get { return GetDateTime(DateTime.Today.AddDays(1)); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 执行止时间
        /// </summary>
        public DateTime MedcEndtime
        {
            // The argument here is today plus four days. With both start and end at these values,
            // the window spans three days, starting tomorrow.
            get { return GetDateTime(DateTime.Today.AddDays(4)); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 单次剂量数值
        /// </summary>
        public string SinDoscnt
        {
            // The dose count is held as a string, so any parsing to a number has to happen in the
            // code that consumes it.
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 单次剂量单位
        /// </summary>
        public string SinDosunt
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

    }
}
