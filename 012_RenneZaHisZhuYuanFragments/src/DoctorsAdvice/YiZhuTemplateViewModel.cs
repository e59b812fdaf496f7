/*
 * Backs a screen for editing one order template, keeping all bindable state in the base view
 * model's GetValue/SetValue store. Several setters do more than store their value: template-level
 * settings are copied into the selected template record YzModelInfo, and the template name also
 * sets that record's PyCode and WbCode. Assigning YiZhuEditDatas groups the rows and selects the
 * first one. Selecting an order row or a fee row sets edit flags on the new row and clears them on
 * the row selected before it, which is remembered in PreTemplateRow or PreSelectFareRow.
 * YzModelInfo must be assigned before YiZhuType, UseRangeValue or TemplateName are set, because
 * those setters write into it without a null check.
 */
using log4net;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Xml.Serialization;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using static RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice.YiZhuEditViewModel;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// 医嘱辅助参照
    /// </summary>
    public partial class YiZhuTemplateViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// 医嘱辅助参照展示内容模板
        /// </summary>
        private static readonly List<string> TemplateXml;

        /// <summary>
        /// 医嘱辅助参照展示费用模板
        /// </summary>
        private static readonly List<string> FareXml;
        #region 模板复用相关
        /// <summary>
        /// 需求视图
        /// </summary>
        internal Fragment Fragment { get; set; }

        /// <summary>
        /// 保存模板成功
        /// </summary>
        public Action SaveTemplateSuccess { get; set; }
        #endregion
        #region 医嘱序列
        /// <summary>
        /// 当前选中医嘱序列
        /// </summary>
        public Dictionary<object, object> TrueFalseDatas { get => (Dictionary<object, object>)GetValue(nameof(TrueFalseDatas)); set => SetValue(value, nameof(TrueFalseDatas)); }

        /// <summary>
        /// 频率列表
        /// </summary>
        public List<object> GyPinLv { get; set; }
        /// <summary>
        /// 频率
        /// </summary>
        public Dictionary<object, object> GyPinLvDatas { get => (Dictionary<object, object>)GetValue(nameof(GyPinLvDatas)); set => SetValue(value, nameof(GyPinLvDatas)); }

        /// <summary>
        /// 途径
        /// </summary>
        public Dictionary<object, object> GyTuJinDatas { get => (Dictionary<object, object>)GetValue(nameof(GyTuJinDatas)); set => SetValue(value, nameof(GyTuJinDatas)); }
        /// <summary>
        /// 剂量单位
        /// </summary>
        public Dictionary<object, object> JiLiangUtilDatas { get => (Dictionary<object, object>)GetValue(nameof(JiLiangUtilDatas)); set => SetValue(value, nameof(JiLiangUtilDatas)); }
        #endregion

        #region 模板配置
        /// <summary>
        /// 当前选中的模板
        /// </summary>
        public ZyDictYzModelInfo YzModelInfo
        {
            // Holds the record that the YiZhuType, UseRangeValue and TemplateName setters write
            // into, so it has to be set first or those setters throw on a null record.
            get => (ZyDictYzModelInfo)GetValue(nameof(YzModelInfo));
            set => SetValue(value, nameof(YzModelInfo));
        }
        /// <summary>
        /// 医嘱类型[0:长嘱;1:临时医嘱;2:出院医嘱]
        /// </summary>
        public Dictionary<object, object> YiZhuTypeDatas
        {
            // Options for the order-type selector; the chosen value arrives through YiZhuType,
            // which also writes it to YzModelInfo.Virtue and reloads the edit flags of the current
            // row.
            get => (Dictionary<object, object>)GetValue(nameof(YiZhuTypeDatas));
            set => SetValue(value, nameof(YiZhuTypeDatas));
        }
        /// <summary>
        /// 医嘱类型
        /// </summary>
        public int YiZhuType { get => GetInt(nameof(YiZhuType)); set { SetValue(value, nameof(YiZhuType)); YzModelInfo.Virtue = value; TemploadRowEdit(YiZhuEditRow); } }
        /// <summary>
        /// 模板适用范围数据.
        /// </summary>
        public Dictionary<object, object> UseRangeDatas
        {
            // Options for the use-range selector; the chosen value is handled by UseRangeValue
            // below.
            get => (Dictionary<object, object>)GetValue(nameof(UseRangeDatas));
            set => SetValue(value, nameof(UseRangeDatas));
        }
        /// <summary>
        /// 模板适用范围
        /// [1-全部科室可用;2-按科室可用]
        /// </summary>
        public int UseRangeValue
        {
            get => GetInt(nameof(UseRangeValue));
            set
            {
                // The value is stored and written to UsePlace before any branch runs, so a value
                // outside 1–4 is still saved to the record but leaves DeptEnabled as it was.
                SetValue(value, nameof(UseRangeValue));
                var row = YzModelInfo;
                row.UsePlace = value;
                if (value == 1)
                {
                    // Values 1 and 3 both turn the department selector off and leave DeptId alone;
                    // only value 2 turns it on.
                    DeptEnabled = false;
                }
                else if (value == 2)
                {
                    DeptEnabled = true;
                }
                else if (value == 3)
                {
                    DeptEnabled = false;
                }
                else if (value == 4)
                {
                    DeptEnabled = false;
                    // Value 4 also disables the selector but fixes the record's DeptId to the
                    // current department from His.Common.His.his.DepartmentIdInt, so the user
                    // cannot pick another one.
                    row.DeptId = His.Common.His.his.DepartmentIdInt;
                }
            }
        }
        /// <summary>
        /// 模板名称
        /// </summary>
        public string TemplateName
        {
            get => GetString(nameof(TemplateName));
            set
            {
                // The name is copied to the record even when it is blank.
                SetValue(value, nameof(TemplateName));
                var row = YzModelInfo;
                row.Name = value;
                // The codes are only recomputed for a non-blank name; clearing the name keeps the
                // record's previous PyCode and WbCode.
                if (!string.IsNullOrWhiteSpace(value))
                {
                    row.PyCode = PyWbCode.getPyCode(value);
                    row.WbCode = PyWbCode.getWbCode(value);
                }
            }
        }
        /// <summary>
        /// 科室下拉框可用范围
        /// </summary>
        public bool DeptEnabled { get => GetBool(nameof(DeptEnabled)); set => SetValue(value, nameof(DeptEnabled)); }
        #endregion

        #region 十大医嘱状态数据
        /// <summary>
        /// 医嘱状态
        /// </summary>
        public Dictionary<object, object> YiZhuStateDatas { get => (Dictionary<object, object>)GetValue(nameof(YiZhuStateDatas)); set => SetValue(value, nameof(YiZhuStateDatas)); }
        /// <summary>
        /// 新急标识
        /// </summary>
        public Dictionary<object, object> JiJiaTypeDatas { get => (Dictionary<object, object>)GetValue(nameof(JiJiaTypeDatas)); set => SetValue(value, nameof(JiJiaTypeDatas)); }
        /// <summary>
        /// 接收科室
        /// </summary>
        public Dictionary<object, object> ReceiveDeptDatas { get => (Dictionary<object, object>)GetValue(nameof(ReceiveDeptDatas)); set => SetValue(value, nameof(ReceiveDeptDatas)); }
        #endregion

        #region 页面数据数据
        /// <summary>
        /// 开具医嘱列表
        /// </summary>
        public List<object> OpenYiZhuDatas
        {
            // Stored and returned as is; nothing in this class reads or changes it.
            get => (List<object>)GetValue(nameof(OpenYiZhuDatas));
            set => SetValue(value, nameof(OpenYiZhuDatas));
        }

        /// <summary>
        /// 开具医嘱列表
        /// </summary>
        public List<object> OpenYiZhuViewDatas
        {
            // Kept apart from OpenYiZhuDatas under its own key; nothing here copies data between
            // the two lists.
            get => (List<object>)GetValue(nameof(OpenYiZhuViewDatas));
            set => SetValue(value, nameof(OpenYiZhuViewDatas));
        }

        /// <summary>
        /// 开具医嘱列表
        /// </summary>
        public ObservableCollection<PatientYiZhuRec> YiZhuEditDatas { get => (ObservableCollection<PatientYiZhuRec>)GetValue(nameof(YiZhuEditDatas)); set { SetValue(value, nameof(YiZhuEditDatas)); if (value == null) return; TemplateDatasProcess(); ZhuYuanUtils.YiZhuDatasGroup(value); YiZhuEditRow = value?.Count > 0 ? value[0] : null; } }
        /// <summary>
        /// 开具医嘱行
        /// </summary>
        public PatientYiZhuRec YiZhuEditRow
        {
            get => (PatientYiZhuRec)GetValue(nameof(YiZhuEditRow));
            set
            {
                // A null row is stored without touching PreTemplateRow, so the row that was locked
                // last is not reset.
                if (value != null)
                {
                    value.YiZhuItemTypeFocus = true;
                    // Edit flags are applied before the row is stored, so the row already has its
                    // final flags when it becomes YiZhuEditRow.
                    TemploadRowEdit(value);
                    SetValue(value, nameof(YiZhuEditRow));
                    // Fee data is loaded only after the new row is stored, and only for a non-null
                    // row.
                    LoadFareDatas();
                }
                else
                {
                    SetValue(value, nameof(YiZhuEditRow));
                }
            }
        }
        #endregion

        #region 加载单行数据
        /// <summary>
        /// The last row passed to TemploadRowEdit; it is locked when the next row is loaded, so
        /// only one row is editable at a time.
        /// </summary>
        private PatientYiZhuRec PreTemplateRow;
        /// <summary>
        /// 加载列表行数据
        /// </summary>
        /// <param name="value"></param>
        private void TemploadRowEdit(PatientYiZhuRec value)
        {
            if (PreTemplateRow != null)
            {
                // The previous row is fully locked: its columns are disabled, and row editing and
                // executing-department editing are switched off.
                PreTemplateRow.SetDisenableColumn();
                PreTemplateRow.IsRowEdit = false;
                PreTemplateRow.IsExecuteDeptEdit = false;
            }

            if (value != null)
            {
                // The row type gets a prefix only when it is not NULL. YiZhuType 0 uses
                // YzTypeLong; any other value, such as 1 or 2, uses YzTypeTemp.
                string rowType = RowTypeName(value);
                if (!OrderTypeHelper.NULL.Equals(rowType))
                {
                    // The YiZhuType setter calls this method again for the current row, so
                    // changing the order type rebuilds the prefix and flags right away.
                    if (YiZhuType == 0)
                        rowType = YiZhuUtils.YzTypeLong + rowType;
                    else
                        rowType = YiZhuUtils.YzTypeTemp + rowType;
                }
                // The flag mode from CisUtils.GetJzLm for the prefixed type decides which columns
                // SetDisenableColumn leaves open.
                var FlagMode = CisUtils.GetJzLm(rowType);
                value.SetDisenableColumn(FlagMode);
                // Rows with Status -1 are made read-only. Every other status is editable, but for
                // the GUIFANGSHU, KAIDAN and NULL types the call without arguments replaces the
                // column set from the flag mode. These checks compare the prefixed rowType.
                if (value.Status != -1)
                {
                    if (OrderTypeHelper.GUIFANGSHU.Equals(rowType)
                        || OrderTypeHelper.KAIDAN.Equals(rowType)
                        || OrderTypeHelper.NULL.Equals(rowType))
                    {
                        value.SetDisenableColumn();
                    }
                    value.IsRowEdit = true;
                    value.IsExecuteDeptEdit = true;
                }
                else
                {
                    value.IsRowEdit = false;
                    value.IsExecuteDeptEdit = false;
                }
                // IsZt locks the columns and the executing department but leaves IsRowEdit as set
                // above.
                if (value.IsZt)
                {
                    value.SetDisenableColumn();
                    value.IsExecuteDeptEdit = false;
                }
                // A nonzero FyzNo locks route, frequency and executing department even when the
                // row is otherwise editable.
                if (value.FyzNo != 0)
                {
                    value.IsTuJinEdit = false;
                    value.IsPinLvEdit = false;
                    value.IsExecuteDeptEdit = false;
                }

                // The last check disables the columns of any row that is not editable, which
                // covers Status -1 rows after their flag-mode columns were applied.
                if (!value.IsRowEdit)
                {
                    value.SetDisenableColumn();
                }
            }
            // Null is stored as well, so the next call has no previous row to lock.
            PreTemplateRow = value;
        }
        #endregion
        #region 医嘱项目类型
        /// <summary>
        /// 医嘱项目类型
        /// </summary>
        public Dictionary<object, object> TemplateItemType { get => (Dictionary<object, object>)GetValue(nameof(TemplateItemType)); set => SetValue(value, nameof(TemplateItemType)); }
        /// <summary>
        /// 医嘱类型查询
        /// </summary>
        public dynamic TemplateSeachRow { set => SeachTemplate(value); }
        #endregion
        #region 执行科室
        /// <summary>
        /// 医院科室数据集合
        /// </summary>
        public List<object> HospitalDeptDatas
        {
            // A plain list kept under its own key; this class only stores and returns it.
            get => (List<object>)GetValue(nameof(HospitalDeptDatas));
            set => SetValue(value, nameof(HospitalDeptDatas));
        }
        #endregion


        #region 费用数据

        /// <summary>
        /// 是否费用行--可新增
        /// </summary>
        public bool IsNewFareData { get => GetBool(nameof(IsNewFareData)); set => SetValue(value, nameof(IsNewFareData)); }


        /// <summary>
        /// 是否费用行--可删除
        /// </summary>
        public bool IsDelFareData { get => GetBool(nameof(IsDelFareData)); set => SetValue(value, nameof(IsDelFareData)); }


        /// <summary>
        /// 获取费用录入数据集合
        /// </summary>
        public ObservableCollection<ZyYzCostRecExt> FareInfoDatas { get => (ObservableCollection<ZyYzCostRecExt>)GetValue(nameof(FareInfoDatas)); set => SetValue(value, nameof(FareInfoDatas)); }

        /// <summary>
        /// 费用数据行
        /// </summary>
        private ZyYzCostRecExt PreSelectFareRow;
        /// <summary>
        /// 选中费用行
        /// </summary>
        public ZyYzCostRecExt FareInfoRow
        {
            get => (ZyYzCostRecExt)GetValue(nameof(FareInfoRow));
            set
            {

                // The previous fee row loses both quantity and row editing before the new row is
                // set up.
                if (PreSelectFareRow != null)
                {
                    PreSelectFareRow.IsFareQuantEdit = false;
                    PreSelectFareRow.IsFareRowEdit = false;
                }
                if (value != null)
                {
                    // Whether the row can be deleted comes from CanDeleteFareRow for the current
                    // order row, and the same result decides whether the fee row can be edited.
                    // The quantity is always editable.
                    IsDelFareData = CanDeleteFareRow(YiZhuEditRow, value);
                    value.IsFareRowEdit = IsDelFareData;
                    value.IsFareQuantEdit = true;
                }
                else
                {
                    // With no fee row selected, deleting is turned off.
                    IsDelFareData = false;
                }
                // The row is remembered before it is stored, so the next selection locks exactly
                // this row.
                PreSelectFareRow = value;
                SetValue(value, nameof(FareInfoRow));
            }
        }

        #endregion
        #region 费用类别
        /// <summary>
        /// 费用类别
        /// </summary>
        public Dictionary<object, object> ItemTypeDatas { get => (Dictionary<object, object>)GetValue(nameof(ItemTypeDatas)); set => SetValue(value, nameof(ItemTypeDatas)); }
        /// <summary>
        /// 费用项目类别查询
        /// </summary>
        public dynamic FareSeachRow { set => FareItemSelectedChanged(value); }
        #endregion

        #region 按钮命令
        /// <summary>
        /// 新增模板行命令
        /// </summary>
        public System.Windows.Input.ICommand CommandNewTemplateRow { get => (System.Windows.Input.ICommand)GetValue(nameof(CommandNewTemplateRow)); set => SetValue(value, nameof(CommandNewTemplateRow)); }
        /// <summary>
        /// 新增模板子行命令
        /// </summary>
        public System.Windows.Input.ICommand CommandNewTemplateSub { get => (System.Windows.Input.ICommand)GetValue(nameof(CommandNewTemplateSub)); set => SetValue(value, nameof(CommandNewTemplateSub)); }
        /// <summary>
        /// 删除模板行命令
        /// </summary>
        public System.Windows.Input.ICommand CommandDelTemplateRow { get => (System.Windows.Input.ICommand)GetValue(nameof(CommandDelTemplateRow)); set => SetValue(value, nameof(CommandDelTemplateRow)); }
        /// <summary>
        /// 医嘱类型变更事件
        /// </summary>
        public System.Windows.Input.ICommand CommandTemplateItemTypeChanged { get => (System.Windows.Input.ICommand)GetValue(nameof(CommandTemplateItemTypeChanged)); set => SetValue(value, nameof(CommandTemplateItemTypeChanged)); }
        /// <summary>
        /// Stored in the same GetValue/SetValue store as the other commands, so a binding reads
        /// whatever ICommand was last assigned.
        /// </summary>
        public System.Windows.Input.ICommand CommandOpeningItem { get => (System.Windows.Input.ICommand)GetValue(nameof(CommandOpeningItem)); set => SetValue(value, nameof(CommandOpeningItem)); }

        /// <summary>
        /// 初始化模板操作权限
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public YiZhuTemplateViewModel()
        {
            // Init runs before InitCommand, and the constructor does nothing else.
            Init();
            InitCommand();
        }
        #endregion
    }
}
