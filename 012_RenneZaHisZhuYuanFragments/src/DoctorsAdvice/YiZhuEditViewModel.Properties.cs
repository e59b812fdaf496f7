/*
 * Holds the bindable state and the command slots of the order-editing view model. Most values live
 * in the base class's keyed store through GetValue/SetValue, under each property's own name. The
 * main logic is in the FareInfoRow setter. Selecting a fee row clears the edit flags on the
 * previously selected row. It then works out which fields of the new row may be edited and whether
 * fee rows may be deleted. That depends on the type of the current order row (YiZhuEditRow) and on
 * markers carried by the fee row itself. A few flags wrap private fields instead of the keyed
 * store.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class YiZhuEditViewModel : ListViewModel<ExpandoObject>
    {
        #region 属性

        /// <summary>
        /// Flags are decided in a fixed order. The per-row-type rules come first, then the
        /// IsTuJingData override, then the group-item fallback for deletion. Reordering these steps
        /// changes which rule wins.
        /// </summary>
        public ZyYzCostRecExt FareInfoRow
        {
            get { return (ZyYzCostRecExt)GetValue("FareInfoRow"); }
            set
            {
                // The previous row's flags are reset through dynamic, so only the newly selected
                // row keeps edit rights. PreSelectFareRow is updated only for non-null values, so
                // after a null selection the old row is still the one reset next time.
                if (PreSelectFareRow != null)
                {
                    ((dynamic)PreSelectFareRow).IsFareRowEdit = false;
                    ((dynamic)PreSelectFareRow).IsFareQuantEdit = false;
                    ((dynamic)PreSelectFareRow).IsPriceEdit = false;
                }
                if (value != null)
                {
                    // Rows whose order row type is "Delete" become fully read-only, and both
                    // deleting and adding fee data are turned off.
                    string strRowType = RowTypeName(YiZhuEditRow);
                    if ("Delete".Equals(strRowType))
                    {
                        value.IsFareRowEdit = false;
                        value.IsFareQuantEdit = false;
                        value.IsPriceEdit = false;
                        IsDelFareData = false;
                        IsNewFareData = false;
                    }
                    else
                    {
                        // The same CanDeleteFareRow result decides both deletion and whether the
                        // row as a whole is editable.
                        IsDelFareData = CanDeleteFareRow(YiZhuEditRow, value);
                        value.IsFareRowEdit = IsDelFareData;
                        // Quantity is editable for every row type except homePay and hospitalPay.
                        value.IsFareQuantEdit = !"homePay".Equals(strRowType) && !"hospitalPay".Equals(strRowType);
                        // Price editing is gated by a feature flag in only two cases, matched by
                        // substring on the row type. One is operation rows whose CaiWuType is "首".
                        // The other is treat rows with FareType 4. For example, a treat row with
                        // FareType 4 takes IsChangeFareOfZhenLiao, while the same row with
                        // FareType 3 falls through to false.
                        if (strRowType.Contains("operation") && "首". Equals(value.CaiWuType))
                        {
                            value.IsPriceEdit = IsChangeFareOfShouShu;
                        }
                        else if (strRowType.Contains("treat") && value.FareType == 4)
                        {
                            value.IsPriceEdit = IsChangeFareOfZhenLiao; 
                        }
                        else
                        {
                            value.IsPriceEdit = false;
                        }
                    }
                    // This override runs after the branch above, so it also applies to rows of
                    // type "Delete". Such a row can always be deleted, and only its quantity stays
                    // editable.
                    if (value.IsTuJingData)
                    {
                        IsDelFareData = true;
                        value.IsFareRowEdit = false;
                        value.IsPriceEdit = false;
                        value.IsFareQuantEdit = true;
                    }
                    // Group membership is consulted only when the earlier rules refused deletion.
                    // IsDelGroupItem then has the final say.
                    if (!IsDelFareData && IsGroupItem(value))
                        IsDelFareData = IsDelGroupItem;
                    // IsNewFareData is cleared outside add/edit mode and otherwise left as it was.
                    if (!IsAddOrEdit)
                        IsNewFareData = false;
                    PreSelectFareRow = value;
                }
                else 
                {
                    // A null selection only turns deletion off. IsNewFareData and PreSelectFareRow
                    // keep their values.
                    IsDelFareData = false;
                }
                // The value is stored only after all its flags have been set.
                SetValue(value, "FareInfoRow");
            }
        }

        /// <summary>
        /// A fee row counts as part of a group only when both DbId and DbNames are non-empty.
        /// </summary>
        private bool IsGroupItem(ZyYzCostRecExt item)
        {
            return !string.IsNullOrEmpty(item.DbId) && !string.IsNullOrEmpty(item.DbNames);
        }

        /// <summary>
        /// Lookup table for item types, stored as untyped key/value pairs in the keyed store.
        /// </summary>
        public Dictionary<object, object> ItemTypeDatas
        {
            get { return (Dictionary<object, object>)GetValue("ItemTypeDatas"); }
            set { SetValue(value, "ItemTypeDatas"); }
        }

        /// <summary>
        /// Write-only. Assigning a search result forwards it to FareItemSelectedChanged, and
        /// nothing is stored here.
        /// </summary>
        public dynamic FareSeachRow
        {
            set
            {
                FareItemSelectedChanged(value);
            }
        }

        /// <summary>
        /// Flag read back through GetBool, used to request focus on a newly created order row.
        /// </summary>
        public bool NewYzRowFocus
        {
            get { return GetBool("NewYzRowFocus"); }
            set { SetValue(value, "NewYzRowFocus"); }
        }

        /// <summary>
        /// OpenYiZhuDatas and OpenYiZhuViewDatas are separate untyped lists, each kept under its
        /// own key.
        /// </summary>
        public List<object> OpenYiZhuDatas
        {
            get { return (List<object>)GetValue("OpenYiZhuDatas"); }
            set { SetValue(value, "OpenYiZhuDatas"); }
        }

        public List<object> OpenYiZhuViewDatas
        {
            get { return (List<object>)GetValue("OpenYiZhuViewDatas"); }
            set { SetValue(value, "OpenYiZhuViewDatas"); }
        }

        /// <summary>
        /// This flag and the ones below read and write private fields directly, bypassing the keyed
        /// store that the other properties use.
        /// </summary>
        public bool ZyYzShowOnceCount
        {
            get { return eez; }
            set { eez = value; }
        }

        public bool ZyYzShowSpecialUse
        {
            get { return efa; }
            set { efa = value; }
        }

        public string ZyDoctorZhuTuo
        {
            get { return efb; }
            set { efb = value; }
        }

        /// <summary>
        /// Private members, so they are set and read only inside this class.
        /// </summary>
        private bool IsAllowSubZt
        {
            get { return efc; }
            set { efc = value; }
        }

        private bool IsCheckYpInfo
        {
            get { return efd; }
            set { efd = value; }
        }

        #endregion


        #region Command

        //全局的
        public ICommand CommandNewYzRow
        {
            // Every command property is an ICommand kept in the keyed store under its own name.
            // The getter casts whatever was stored there.
            get { return (ICommand)(GetValue("CommandNewYzRow")); }
            set { SetValue(value, "CommandNewYzRow"); }
        }

        public ICommand CommandNewYzSub
        {
            get { return (ICommand)(GetValue("CommandNewYzSub")); }
            set { SetValue(value, "CommandNewYzSub"); }
        }

        public ICommand CommandLoadTemplate
        {
            get { return (ICommand)(GetValue("CommandLoadTemplate")); }
            set { SetValue(value, "CommandLoadTemplate"); }
        }

        public ICommand CommandUpAndDown
        {
            get { return (ICommand)(GetValue("CommandUpAndDown")); }
            set { SetValue(value, "CommandUpAndDown"); }
        }

        public ICommand CommandReloadYz
        {
            get { return (ICommand)(GetValue("CommandReloadYz")); }
            set { SetValue(value, "CommandReloadYz"); }
        }

        public ICommand CommandDelYzRow
        {
            get { return (ICommand)(GetValue("CommandDelYzRow")); }
            set { SetValue(value, "CommandDelYzRow"); }
        }

        public ICommand CommandBatchDelYzRow
        {
            get { return (ICommand)(GetValue("CommandBatchDelYzRow")); }
            set { SetValue(value, "CommandBatchDelYzRow"); }
        }

        public ICommand CommandRowCheckedChange
        {
            get { return (ICommand)(GetValue("CommandRowCheckedChange")); }
            set { SetValue(value, "CommandRowCheckedChange"); }
        }

        public ICommand CommandYzItemTypeChanged
        {
            get { return (ICommand)(GetValue("CommandYzItemTypeChanged")); }
            set { SetValue(value, "CommandYzItemTypeChanged"); }
        }

        public ICommand CommandKdDateChanged
        {
            get { return (ICommand)(GetValue("CommandKdDateChanged")); }
            set { SetValue(value, "CommandKdDateChanged"); }
        }

        public ICommand CommandOpeningItem
        {
            get { return (ICommand)(GetValue("CommandOpeningItem")); }
            set { SetValue(value, "CommandOpeningItem"); }
        }

        public ICommand CommandZhuTuoChecked
        {
            get { return (ICommand)(GetValue("CommandZhuTuoChecked")); }
            set { SetValue(value, "CommandZhuTuoChecked"); }
        }
        
        public ICommand CommandYzDeptChanged
        {
            get { return (ICommand)(GetValue("CommandYzDeptChanged")); }
            set { SetValue(value, "CommandYzDeptChanged"); }
        }

        public ICommand CommandYzDeptLostFocus
        {
            get { return (ICommand)(GetValue("CommandYzDeptLostFocus")); }
            set { SetValue(value, "CommandYzDeptLostFocus"); }
        }

        public ICommand CommandTotalCountChanged
        {
            get { return (ICommand)(GetValue("CommandTotalCountChanged")); }
            set { SetValue(value, "CommandTotalCountChanged"); }
        }

        public ICommand CommandOnceCountChanged
        {
            get { return (ICommand)(GetValue("CommandOnceCountChanged")); }
            set { SetValue(value, "CommandOnceCountChanged"); }
        }

        public ICommand CommandOpeningDoctZt
        {
            get { return (ICommand)(GetValue("CommandOpeningDoctZt")); }
            set { SetValue(value, "CommandOpeningDoctZt"); }
        }

        public ICommand CommandDoctZtGotFocus
        {
            get { return (ICommand)(GetValue("CommandDoctZtGotFocus")); }
            set { SetValue(value, "CommandDoctZtGotFocus"); }
        }

        public ICommand CommandNumberLostFocus
        {
            get { return (ICommand)(GetValue("CommandNumberLostFocus")); }
            set { SetValue(value, "CommandNumberLostFocus"); }
        }

        public ICommand CommandFareTypeChanged
        {
            get { return (ICommand)(GetValue("CommandFareTypeChanged")); }
            set { SetValue(value, "CommandFareTypeChanged"); }
        }

        /// <summary>
        /// The last command slot follows the same keyed-store pattern as the others.
        /// </summary>
        public ICommand CommandHuiZhenChecked
        {
            get { return (ICommand)(GetValue("CommandHuiZhenChecked")); }
            set { SetValue(value, "CommandHuiZhenChecked"); }
        }
        #endregion
    }
}
