/*
 * Handles selecting a row in the doctor's order editor. The YiZhuEditRow setter calls
 * TemploadRowEdit to lock the row selected before and set which columns of the new row can be
 * edited, then stores the row and loads its fees. TemploadRowEdit starts from a column list that
 * CisUtils.GetJzLm returns for the row's type name. It then narrows editing for rows marked IsZt,
 * rows with a nonzero FyzNo, and rows that are not editable at all. PreYiZhuRow holds the last
 * selected row between calls, and builder holds the open precaution notice until CloseNotifier or
 * the next selection closes it.
 */
#undef DEBUG
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.His.Common.Util;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;

// ReSharper disable once CheckNamespace
namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class YiZhuEditViewModel : ListViewModel<ExpandoObject>
    {
        #region 医嘱字典复用
        public bool IsSyncPinLvValue
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }
        
        /// <summary>
        /// 是否开医保目外医保药品
        /// </summary>
        public bool IsYbSelfFunded
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 是否输血体温控制速度输血
        /// </summary>
        public bool IsCtrlTransfusionSpeed { get; internal set; }
        
        /// <summary>
        /// 后台是否开启选择医保药品需要审批费用部位的功能
        /// </summary>
        public bool IsCheckYjPart { get; internal set; }

        /// <summary>
        /// 后台是否开启保存医嘱时对国家医保信息判断使用
        /// </summary>
        public bool IsShowCountryYbInfo { get; internal set; }

        /// <summary>
        /// 当前病人会诊状态
        /// </summary>
        public int ConsultTypePatient { get; internal set; }

        /// <summary>
        /// 开放的给药途径代码用于做给药合理性
        /// </summary>
        public string OpenDrugWayCodes { get; internal set; }

        /// <summary>
        ///     医嘱执行记录数据
        /// </summary>
        public ObservableCollection<PatientYiZhuRec> YiZhuEditDatas
        {
            get { return (ObservableCollection<PatientYiZhuRec>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        ///     医嘱编辑行
        /// </summary>
        public PatientYiZhuRec YiZhuEditRow
        {
            get { return (PatientYiZhuRec)GetValue(); }
            set
            {
                //限制选择行默认状态属性
                if (value != null)
                {
                    // The row's edit flags are set before the row is stored. After that,
                    // needCleanRow is cleared and the row's fee data is loaded.
                    TemploadRowEdit(value);
                    SetValue(value);
                    needCleanRow = false;
                    LoadFareDatas();
                }
                else
                {
                    // Clearing the selection only stores null. TemploadRowEdit is not called, so
                    // PreYiZhuRow keeps its edit flags until another row is chosen.
                    SetValue(value);
                }
                // Every selection change empties the route and frequency boxes without running
                // their setters, so a pick for this order reaches them even when it equals the last.
                SetValue(null, nameof(GeiYaoRowItem), nameof(GeiYaoRowItem));
                SetValue(null, nameof(GyPinLvRowItem), nameof(GyPinLvRowItem));
            }
        }

        /// <summary>
        /// 修改、点击医嘱行的时候需要用到的方法
        /// </summary>
        /// <param name="value"></param>
        private void TemploadRowEdit(PatientYiZhuRec value)
        {
            // The row left behind has all columns disabled through the argument-less
            // SetDisenableColumn, and its row and execute-department edit flags are cleared.
            if (PreYiZhuRow != null)
            {
                PreYiZhuRow.SetDisenableColumn();
                PreYiZhuRow.IsRowEdit = false;
                PreYiZhuRow.IsExecuteDeptEdit = false;
            }
            if (value != null)
            {
                var lmName = RowTypeName(value);
                // Every type name except LM_BQYZ gets a prefix: DR_ when YiZhuType is 1, otherwise
                // YZMB_. For example, LM_YPXM becomes DR_LM_YPXM or YZMB_LM_YPXM before the
                // lookup.
                if (!"LM_BQYZ".Equals(lmName))
                {
                    //中药模本要加前缀
                    lmName = YiZhuType == 1 ? "DR_" + lmName : "YZMB_" + lmName;
                }
                var jzLm = CisUtils.GetJzLm(lmName);
                value.SetDisenableColumn(jzLm);
                // LM_HDSC and LM_ZTPDT are tested on the unprefixed name from RowTypeName. LM_BQYZ
                // can be tested on lmName because that name never gets a prefix. Rows of any of
                // these three types have every column disabled.
                if (("LM_HDSC".Equals(RowTypeName(value))) || ("LM_ZTPDT".Equals(RowTypeName(value))) || ("LM_BQYZ".Equals(lmName)))
                {
                    value.SetDisenableColumn();
                }

                // Contains still matches after prefixing, so DR_LM_ZY... also sets IsZhongYao.
                IsZhongYao = lmName.Contains("LM_ZY");
                value.IsRowEdit = IsAddOrEdit;
                value.IsExecuteDeptEdit = IsAddOrEdit;

                // The skin-test field can be edited only when the row has neither HaveTempYiZhu
                // nor LongOpenTemp, and only in add or edit mode.
                if (value.HaveTempYiZhu || value.LongOpenTemp)
                {
                    value.IsPiShiEdit = false;
                }
                else
                {
                    value.IsPiShiEdit = IsAddOrEdit;
                }

                if (value.IsZt)
                {
                    value.SetDisenableColumn();

                    // For IsZt rows every column is disabled first. Frequency is then unlocked
                    // unless PINLV is in the comma-separated jzLm list; for example, "DOSE,PINLV"
                    // keeps it locked. When jzLm is empty, IsPinLvEdit keeps whatever value it
                    // had.
                    if (!string.IsNullOrEmpty(jzLm))
                    {
                        var checkDisabledColumns = jzLm.Split(new[] { ',' });
                        const string checkColumn = "PINLV";
                        value.IsPinLvEdit = !value.IsHaveKey(checkDisabledColumns, checkColumn);
                    }

                    value.IsZt = true;
                    value.IsExecuteDeptEdit = false;
                }
                else
                {
                    value.IsZt = false;
                }

                //已出费控制土筋加工、配置可编辑
                if (value.FyzNo != 0)
                {
                    value.IsTuJinEdit = false;
                    value.IsPinLvEdit = false;
                    value.IsExecuteDeptEdit = false;
                }

                // Outside add or edit mode, IsRowEdit is false, so every column is disabled
                // whatever the earlier steps allowed.
                if (!value.IsRowEdit)
                {
                    value.SetDisenableColumn();
                }
                YaoPingGiveAlert(value);
            }
            // This row is stored last, so the next selection resets it as the previous row.
            PreYiZhuRow = value;
        }
        /// <summary>
        ///     使用批量维护表的维护数据
        /// </summary>
        public List<dynamic> DoctorZtDatas
        {
            get { return (List<dynamic>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        ///     检查体征
        /// </summary>
        public List<dynamic> CheckBodyDatas
        {
            get { return (List<dynamic>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        ///     新生儿医嘱数据,当有新生儿时候需要用到
        /// </summary>
        public Dictionary<dynamic, object> BabyYzDatas
        {
            get { return (Dictionary<dynamic, object>)GetValue(); }
            set { SetValue(value); }
        }

        #region 费用窗口
        public bool IsNewFareData
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public bool IsDelFareData
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 医嘱正式费用信息
        /// </summary>
        public ObservableCollection<ZyYzCostRecExt> FareInfoDatas
        {
            get { return (ObservableCollection<ZyYzCostRecExt>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 医嘱可收费项目
        /// </summary>
        public List<dynamic> OpenFareViewDatas
        {
            get { return (List<dynamic>)GetValue(); }
            set { SetValue(value); }
        }
        #endregion

        public decimal SelectedTotalMoeny { get { return GetDecimal(); } set { SetValue(value); } }

        /// <summary>
        /// 设置药品、耗材的注意事项提醒
        /// </summary>
        /// <param name="yzRow"></param>
        private void YaoPingGiveAlert(PatientYiZhuRec yzRow)
        {
            // In batch mode the method returns at once, and any notice already open stays open.
            if (IsBatchNotShowGiveAlert)
            {
                return;
            }
            // An open notice is closed first, so at most one precaution notice is shown at a time.
            if (builder != null)
            {
                CloseNotifier();
            }
            if (IsGiveAlert)
            {
                var lmName = RowTypeName(yzRow);
                //药品LM_YPXM，耗材LM_HCXM
                if (!IsAddOrEdit || string.IsNullOrEmpty(lmName) || !"LM_YPXM".Equals(lmName) && !"LM_HCXM".Equals(lmName))
                {
                    return;
                }
                // The dictionary entry is found by comparing its no field with the row's ItemCode,
                // and the first match is used.
                dynamic findYzRow = OpenYiZhuDatas.FirstOrDefault(o =>
                {
                    dynamic tempRow = o;
                    return tempRow.no == yzRow.ItemCode;
                });
                if (findYzRow != null)
                {
                    // A cat of 0 means a drug, whose text comes from sx. Any other value means a
                    // consumable, whose text comes from jx. Empty text is replaced by a fixed
                    // message.
                    var catName = Convert.ToString(Convert.ToInt64(findYzRow.cat) == 0 ? "LM_YPXM" : "LM_HCXM");
                    var giveAlertInfo = Convert.ToString(Convert.ToInt64(findYzRow.cat) == 0 ? findYzRow.sx : findYzRow.jx);
                    if (string.IsNullOrEmpty(giveAlertInfo))
                    {
                        giveAlertInfo = "对不起，无注意事项描述";
                    }
                    // With an int.MaxValue duration and AutoClose(false), the notice stays open
                    // until CloseNotifier closes it.
                    builder = Notifier.Builder(giveAlertInfo, "药品" + (catName == "LM_HCXM" ? "耗材" : "药品") + "注意事项", IconType.Info, int.MaxValue).AutoClose(false);
                    builder.Notice();
                }
            }
        }

        /// <summary>
        /// builder is set to null after Close, so calling this again, or when no notice is open,
        /// does nothing.
        /// </summary>
        internal void CloseNotifier()
        {
            if (builder != null)
            {
                builder.Close();
                builder = null;
            }
        }
        #endregion
    }
}
