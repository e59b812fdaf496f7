/*
 * Holds the bindable state of an order-list view model, with every value kept through GetValue and
 * SetValue. This includes lookup dictionaries and lists for units, routes, frequencies and
 * statuses, plus strings and flags for the current edit. Two popup-selection properties write the
 * picked code into the selected order row. They then rebind fees, copy the value into child rows,
 * recompute totals and fees and move focus on. NextRow and OnCommandYzAdd walk or extend YiZhuList
 * and change SelectedYiZhuItem, which both popup setters read without a null check, so a row must
 * be selected before either popup sets a value.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Runtime.Remoting.Contexts;
using System.Windows;
using System.Windows.Forms;
using Newtonsoft.Json;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Interfaces;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.His.MenZhen.Util;
using RenneZa.His.YiBao;
using RenneZa.Common.Controls;
using MessageBoxResult = System.Windows.MessageBoxResult;
using TextBox = System.Windows.Controls.TextBox;
using System.Windows.Controls.Primitives;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenYiZhuControlNewViewModel : ListViewModel<object>
    {
        #region 属性
        #region DwDict
        /// <summary>
        /// 单位
        /// </summary>
        public Dictionary<object, object> DwDict
        {
            get { return GetValue<Dictionary<object, object>>(); }
            set { SetValue(value); }
        }
        #endregion

        /// <summary>
        /// 选中项整体
        /// </summary>
        public object SelectedYzThing
        {
            get { return GetValue(); }
            set
            {
                this.SetValue(value);
            }
        }

        #region GyTuJinDatas  给药途径集合
        /// <summary>
        /// 给药途径集合
        /// </summary>
        public List<object> GyTuJinDatas
        {
            get { return GetValue<List<object>>(); }
            set { SetValue(value); }
        }
        #endregion

        #region GyTuJinMap     
        /// <summary>
        /// 给药途径Map
        /// </summary>
        public Dictionary<object, object> GyTuJinMap
        {
            get { return GetValue<Dictionary<object, object>>(); }
            set { SetValue(value); }
        }
        #endregion


        #region GyPinLvDatas    给药方案约
        /// <summary>
        /// 给药方案约
        /// </summary>
        public List<object> GyPinLvDatas
        {
            get { return GetValue<List<object>>(); }
            set { SetValue(value); }
        }
        #endregion

        #region GyPinLvMap   给药方案约Map
        /// <summary>
        /// 给药方案约Map
        /// </summary>
        public Dictionary<object, object> GyPinLvMap
        {
            // Read by the GyPinLvRowItem setter to turn a frequency code into its display name;
            // while this is null that lookup is skipped and FrequenceName keeps its old value.
            get { return GetValue<Dictionary<object, object>>(); }
            set { SetValue(value); }
        }
        #endregion

        #region DoctorZtDatas    主托项目集合
        /// <summary>
        /// 主托项目
        /// </summary>
        public List<object> DoctorZtDatas
        {
            get { return GetValue<List<object>>(); }
            set { SetValue(value); }
        }
        #endregion

        #region CheckBodyDatas   检查部位项目集合
        /// <summary>
        /// 检查部位项目
        /// </summary>
        public List<object> CheckBodyDatas
        {
            get { return GetValue<List<object>>(); }
            set { SetValue(value); }
        }
        #endregion

        #region SpecialUseDatas    特殊用药
        /// <summary>
        /// 特殊用药
        /// </summary>
        public List<object> SpecialUseDatas
        {
            get { return GetValue<List<object>>(); }
            set { SetValue(value); }
        }
        #endregion

        #region ChosCode 选中的物理检查项目，返回列表中某个项
        /// <summary>
        /// 选中的物理检查项目，返回列表中某个项
        /// </summary>
        public string ChosCode
        {
            get { return this.GetString(); }
            set { this.SetValue(value); }
        }
        #endregion

        #region GYParam  给药途径参数
        /// <summary>
        /// 给药途径参数
        /// </summary>
        public string GYParam
        {
            get { return this.GetString(); }
            set { this.SetValue(value); }
        }
        #endregion

        #region YzplParam 频率参数
        /// <summary>
        /// 频率参数
        /// </summary>
        public string YzplParam
        {
            get { return this.GetString(); }
            set { this.SetValue(value); }
        }
        #endregion

        /// <summary>
        /// 约费项目SQL
        /// </summary>
        public String YZFareSql
        {
            get { return this.GetString(); }
            set { this.SetValue(value); }
        }


        /// <summary>
        /// 约费项目ID
        /// </summary>
        public string YZFareId
        {
            get { return this.GetString(); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// Has only a setter and never stores what it is given, so it works as a trigger. A null
        /// value does nothing. A non-null value sends a warning only when the base list's last
        /// selected item is not an ExpandoObject. The null-conditional chain sends nothing when
        /// there is no parent fragment or messenger.
        /// </summary>
        public ExpandoObject SelYzFare
        {
            set
            {
                if (value == null) return;
                if (!(base.SelectedItemLast is ExpandoObject))
                {
                    this.Fragment.ParentFragment?.Messager?.Send("没有操作权限", IconType.Warning);
                }
            }
        }

        #region YZStatusDict   医嘱状态的字典
        /// <summary>
        /// 医嘱状态的字典
        /// </summary>
        public Dictionary<object, object> YZStatusDict
        {
            get { return GetValue<Dictionary<object, object>>(); }
            set { SetValue(value); }
        }
        #endregion

        #region GeiYaoRowItem   用于处理给药途径列表弹出框
        /// <summary>
        /// 用于处理给药途径列表弹出框
        /// </summary>
        public object GeiYaoRowItem
        {
            get { return GetValue(); }
            set
            {
                // Stored first so the getter already returns the new pick while the row update and
                // the follow-up chain run.
                SetValue(value);
                var datacolumn = SelectedYiZhuItem;
                // The pick's ToString becomes the route code; a null pick clears DrugWayCode to
                // null.
                datacolumn.DrugWayCode = value?.ToString();

                GyCodeChanged();
            }
        }


        /// <summary>
        /// 给药途径发生了变化
        /// </summary>
        private void GyCodeChanged()
        {
            // Totals and fees are recomputed only after the route has been fee-bound and copied to
            // child rows, so they are computed from the updated row.
            MzYzRecViewModel yzRow = SelectedYiZhuItem;
            GytjBindFare(yzRow);
            SynchronizeChildValue(yzRow, SynchronizeType.GyCode);
            ChangeMTotalAndFare(yzRow);
            // Focus moves on as the last step; the frequency setter below passes 4 instead of 3.
            FocuseMoveNext(3);
        }
        #endregion
        #region GyPinLvRowItem   用于处理频率列表弹出框
        /// <summary>
        /// 用于处理选中的频率
        /// </summary>
        public object GyPinLvRowItem
        {
            get { return GetValue(); }
            set
            {
                this.SetValue(value);

                var yzRow = SelectedYiZhuItem;

                var datacolumn = yzRow;

                // As with the route, a null pick sets the code to null, which then also skips the
                // name lookup below.
                datacolumn.FrequenceCode = value?.ToString();

                // The name is looked up only when the map is loaded and the code is not blank. The
                // code must then be a key of GyPinLvMap, since the indexer is used directly.
                // Example: a pick whose ToString is "X" sets FrequenceCode to "X" and
                // FrequenceName to GyPinLvMap["X"].ToString().
                if (GyPinLvMap != null && !string.IsNullOrWhiteSpace(yzRow.FrequenceCode))
                {
                    yzRow.FrequenceName = GyPinLvMap[yzRow.FrequenceCode].ToString();
                }

                #region 把项目信息插入到 草药
                // Child rows receive the new frequency before the totals are recomputed from this
                // row.
                SynchronizeChildValue(yzRow, SynchronizeType.YzPl);
                #endregion

                //如果是草药的话，数量会变化
                ChangeMTotalAndFare(yzRow);
                FocuseMoveNext(4);
            }
        }
        #endregion

        #region IsPreview  判断是否是预览
        /// <summary>
        /// 判断是否是预览
        /// </summary>
        public bool IsPreview
        {
            get { return GetBool(); }
            set { this.SetValue(value); }
        }
        #endregion

        #region IsAddOpen   判断是否无下一条医嘱
        /// <summary>
        /// 判断是否无下一条医嘱
        /// </summary>
        public bool IsAddOpen
        {
            get { return GetBool(); }
            set { this.SetValue(value); }
        }
        #endregion
        #region DelBindPrompt  删除医嘱之后的绑定提示语
        /// <summary>
        /// 删除医嘱之后的绑定提示语
        /// </summary>
        public string DelBindPrompt
        {
            get { return GetString(); }
            set { this.SetValue(value); }
        }
        #endregion

        /// <summary>
        /// 向下增加一条医嘱
        /// </summary>
        /// <param name="obj"></param>
        private void NextRow(object obj)
        {
            var selectedRow = SelectedYiZhuItem;
            if (selectedRow == null) return;
            // If any field of the current row is flagged as focused, the call does nothing. Moving
            // to another row therefore happens only when none of these fields holds the focus.
            if (selectedRow.SpecialUseFoucse
                                || selectedRow.CheckBodyFoucse
                                || selectedRow.DocZhuTuoFocuse
                                || selectedRow.IsExpeditedFocuse
                                || selectedRow.RecvDeptFocuse
                                || selectedRow.PiShiFocuse
                                || selectedRow.TotalNumFocuse
                                || selectedRow.SingleNumFocuse
                                || selectedRow.LiaoChengFocuse
                                || selectedRow.FuShuFocuse
                                || selectedRow.FrequenceFocuse
                                || selectedRow.DrugWayFocuse
                                || selectedRow.YzThingFocuse
                                || selectedRow.SelfFundedFocuse
                                || selectedRow.IsLongPrescriptionFocuse)
            {
                return;
            }
            // IndexOf gives -1 for a row not in the list. Example: with 3 rows, index 2 adds a new
            // order, index 0 selects row 1, and -1 selects row 0.
            int rowNum = YiZhuList.IndexOf(selectedRow);
            //如果是最后一行     
            if (rowNum == YiZhuList.Count - 1)
            {
                // On the last row there is no next order to select, so a new one is appended and
                // becomes the selection.
                OnCommandYzAdd(null);
                return;
            }
            else
            {
                SelectedYiZhuItem = YiZhuList[rowNum + 1];
            }
        }

        #endregion

        #region 方法
        #region OnCommandYzAdd  增加一条医嘱
        /// <summary>
        /// 增加一条医嘱
        /// </summary>
        /// <param name="obj"></param>
        internal void OnCommandYzAdd(object obj)
        {
            // Without edit rights nothing changes, not even IsAddOpen.
            if (!CanEdit()) return;

            try
            {
                // Set before the hook runs, and it stays true even when a later step throws.
                IsAddOpen = true;
                // The hook may be null. An exception from it is caught below, and no row is added.
                Fragment.AddYzCheck?.Invoke();//钩子
                MzYzRecViewModel oldRow = null;
                if (YiZhuList.Count > 0)
                {
                    // The last row is passed to the initializer only when its Status is 10;
                    // otherwise oldRow stays null. An empty list also gives null.
                    if (YiZhuList[YiZhuList.Count - 1].Status == 10)
                    {
                        oldRow = YiZhuList[YiZhuList.Count - 1];
                    }
                }
                // Template editing uses the empty Guid, as the child-order and insert commands do. Otherwise ZsCode is used.
                string zhenduanCode = IsMbEdit ? Guid.Empty.ToString() : ZsCode;
                MzYzRecViewModel newAddYzRow = ChuFangUtil.AddInitYz(false, 1, zhenduanCode, oldRow);//新增一条医嘱
                // The row is added to the list before it is selected, so the selection always
                // points at a row that YiZhuList contains.
                YiZhuList.Add(newAddYzRow);//添加一条数据
                SelectedYiZhuItem = newAddYzRow;
                newAddYzRow.YzTypeCode = "E"; //普通项目先定义为普通，选择给药方式的时候再判断
                // Setting this focus flag also makes NextRow return early until the flag is
                // cleared.
                newAddYzRow.YzThingFocuse = true;
            }
            catch (Exception ex)
            {
                // The exception message is shown under a fixed title. A row added before the
                // failure stays in the list.
                RenneZa.His.Common.WdWinUtils.Alert(ex.Message, "此位置不能增加医嘱");
            }
        }
        #endregion

        #endregion
    }
}
