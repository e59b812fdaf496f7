/*
 * Keeps the bindable state of the drug management view model: selections, lists and lookup maps
 * for insurance code matching and same-spec drugs, plus the command objects the view binds to.
 * Almost every property reads and writes a shared store through GetValue and SetValue, keyed by
 * the property's own name. Some setters trigger others: choosing a matching type sets YiBaoType,
 * which copies its text into ReqYiBaoYaoPinParam. Picking a hospital insurance drug may call
 * OnAddRelation, and assigning SameSpecDrugs selects its first row, which calls
 * SameSpecsRowChanged. IsInited is the one property held in a plain field instead of the store.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Input;
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;

namespace RenneZa.His.WeiHu.Fragments
{
    /// <summary>
    /// 药品管理ViewModel
    /// </summary>
    public partial class YaoPinManageViewModel : ListViewModel<System.Dynamic.ExpandoObject>
    {
        #region 医保对码相关属性

        #region 医保对码类型
        /// <summary>
        /// 医保对码类型
        /// </summary>
        public dynamic YiBaoDuiMaItem
        {
            // The value is dynamic, so any object bound from the view can be stored here without a
            // cast.
            get { return GetValue("YiBaoDuiMaItem"); }
            set
            {
                // The item is stored before the null check, so clearing the selection stores null
                // but leaves YiBaoType at its last value.
                SetValue(value, "YiBaoDuiMaItem");
                if (value != null)
                {
                    // PC_YIBAO_TYPE is resolved at run time; an object without that member makes
                    // the runtime binder throw. Assigning YiBaoType here also refreshes
                    // ReqYiBaoYaoPinParam through its setter.
                    YiBaoType = value.PC_YIBAO_TYPE;
                }
            }
        }
        #endregion
        #region 医保对码类型列表
        /// <summary>
        /// 医保对码类型列表
        /// </summary>
        public List<System.Dynamic.ExpandoObject> PTYiBaoDuiMaDatas
        {
            // A direct cast, so a stored value of another type throws InvalidCastException, while
            // an unset or null entry comes back as null.
            get { return (List<System.Dynamic.ExpandoObject>)GetValue("PTYiBaoDuiMaDatas"); }
            set { SetValue(value, "PTYiBaoDuiMaDatas"); }
        }
        #endregion
        #region X医保对码类型对应的医院医保对码集合
        /// <summary>
        /// X医保对码类型对应的医院医保对码集合
        /// </summary>
        public Dictionary<object, object> HospitalYiBaoDatas
        {
            // Same cast rule as the list above: null passes through and a value of another type
            // throws.
            get { return (Dictionary<object, object>)GetValue("HospitalYiBaoDatas"); }
            set { SetValue(value, "HospitalYiBaoDatas"); }
        }
        #endregion
        #region 医保对码类型
        /// <summary>
        /// 医保对码类型
        /// </summary>
        public string YiBaoType
        {
            // GetString reads the same store entry that SetValue writes under the name
            // "YiBaoType".
            get { return GetString("YiBaoType"); }
            set
            {
                SetValue(value, "YiBaoType");
                // Copies the same text into the request parameter, so the two properties hold
                // identical stored values. They differ only by the suffix the ReqYiBaoYaoPinParam
                // getter appends.
                ReqYiBaoYaoPinParam = value;
            }
        }
        #endregion
        #region 查询医院医保对码类型对应的药品入参
        /// <summary>
        /// 查询医院医保对码类型对应的药品入参
        /// </summary>
        public string ReqYiBaoYaoPinParam
        {
            // The getter appends a fixed "classification":"ALL_HOSPITAL" pair and a closing brace
            // to the stored text. For the result to be valid JSON, the stored text must be an
            // unclosed object. For example, a stored {"type":"A" reads back as
            // {"type":"A","classification":"ALL_HOSPITAL"}. The stored value itself is not
            // changed, so repeated reads do not stack the suffix.
            get { return GetString("ReqYiBaoYaoPinParam")+ ",\"classification\":\"ALL_HOSPITAL\"}"; }
            // Stores the text without the suffix; the suffix is only added on read.
            set { SetValue(value, "ReqYiBaoYaoPinParam"); }
        }
        #endregion
        #region 选中的医院医保药品
        /// <summary>
        /// 选中的医院医保药品
        /// </summary>
        public System.Dynamic.ExpandoObject YiBaoYaoPinItem
        {
            get { return (System.Dynamic.ExpandoObject)GetValue("YiBaoYaoPinItem"); }
            set
            {
                // The item is stored before the prompt, so the selection stays set whichever way
                // the dialog is answered.
                SetValue(value, "YiBaoYaoPinItem");
                if (value != null)
                {
                    // When AlertConfirm returns true, the setter returns here and OnAddRelation is
                    // not called. Any other result falls through to it.
                    if (WdWinUtils.AlertConfirm("具有相同标准名称的药品将被关联对世,是否继续？", "提示"))
                    {
                        return;
                    }
                    // Runs the add-relation handler directly with a null argument, without going
                    // through CommandAddRelation.
                    OnAddRelation(null);
                }
            }
        }
        #endregion
        #region 药品医保对码导出数据
        /// <summary>
        /// 药品医保对码导出数据
        /// </summary>
        public List<Object> YaoPinYbExportDatas
        {
            // Same cast behaviour as the other list properties: null passes and a value of another
            // type throws.
            get { return (List<Object>)GetValue("YaoPinYbExportDatas"); }
            set { SetValue(value, "YaoPinYbExportDatas"); }
        }
        #endregion
        #region 是否已初始化
        /// <summary>
        /// 是否已初始化
        /// </summary>
        private bool IsInited
        {
            // Backed by the field cal and not by the GetValue/SetValue store, unlike the other
            // properties here.
            get => cal; set => cal = value;
        }
        #endregion

        #endregion

        #region 相同规格药品列表
        #region 是否属于相同规格药品
        /// <summary>
        /// 是否属于相同规格药品
        /// </summary>
        public bool IsSameSpecs
        {
            // Passes true to GetBool, while IsUseSoldevex passes false for its own entry.
            get { return GetBool(true, "IsSameSpecs"); }
            set { SetValue(value, "IsSameSpecs"); }
        }
        #endregion

        #region 相同规格数据集合
        /// <summary>
        /// 相同规格数据集合
        /// </summary>
        public List<YfSameSpecDrug> SameSpecDrugs
        {
            get { return (List<YfSameSpecDrug>)GetValue("SameSpecDrugs"); }
            // The list is stored first, so SameSpecDrugRow is set only after the new list is in
            // place.
            set { SetValue(value, "SameSpecDrugs");
                // Only a non-empty list moves the current row. A null or empty list keeps the
                // previous SameSpecDrugRow, even if that row is not in the new list.
                if (value != null&&value.Count>0)
                {
                    // Assigning through the property, not the store, makes SameSpecsRowChanged run
                    // for the first row. A list of three drugs therefore selects and processes
                    // index 0.
                    SameSpecDrugRow = value[0];
                }
            }
        }
        #endregion

        #region 相同规格当前行数据
        /// <summary>
        /// 相同规格当前行数据
        /// </summary>
        public YfSameSpecDrug SameSpecDrugRow
        {
            get { return (YfSameSpecDrug)GetValue("SameSpecDrugRow"); }
            // The row is stored before the change handler runs, so SameSpecsRowChanged can read it
            // back from this property.
            set { SetValue(value, "SameSpecDrugRow");
                // Called on every assignment, including null and re-assigning the same row, with
                // no comparison against the old value.
                SameSpecsRowChanged();
            }
        }
        #endregion
        #region 药品和厂家关联列表
        /// <summary>
        /// 药品和厂家关联列表
        /// </summary>
        public Dictionary<object, object> YaoPinMap
        {
            // A direct cast like the other map properties: null passes and a non-dictionary value
            // throws.
            get { return (Dictionary<object, object>)GetValue("YaoPinMap"); }
            set { SetValue(value, "YaoPinMap"); }
        }
        #endregion
        #region 库存关联列表
        /// <summary>
        /// 库存关联列表
        /// </summary>
        public Dictionary<object, object> StockMap
        {
            get { return (Dictionary<object, object>)GetValue("StockMap"); }
            set { SetValue(value, "StockMap"); }
        }
        #endregion
        #region 医生关联列表
        /// <summary>
        /// 医生关联列表
        /// </summary>
        public Dictionary<object, object> DoctorMap
        {
            get { return (Dictionary<object, object>)GetValue("DoctorMap"); }
            set { SetValue(value, "DoctorMap"); }
        }
        #endregion
        #region 是否属于相同规格信息
        /// <summary>
        /// 是否属于相同规格信息
        /// </summary>
        public string SameSpecsInfo
        {
            // A plain string entry; its setter stores the value and does nothing else.
            get { return GetString("SameSpecsInfo"); }
            set { SetValue(value, "SameSpecsInfo"); }
        }
        #endregion

        #region 相同规格启用软件的医院药品取值
        /// <summary>
        /// 相同规格启用软件的医院药品取值
        /// </summary>
        public bool IsUseSoldevex
        {
            // Passes false to GetBool, the opposite of what IsSameSpecs passes.
            get { return GetBool(false, "IsUseSoldevex"); }
            set { SetValue(value, "IsUseSoldevex"); }
        }
        #endregion

        #endregion

        #region 修改当前行作废
        /// <summary>
        /// 修改当前行作废
        /// </summary>
        public ICommand CommandUpdate { get { return (ICommand)GetValue("CommandUpdate"); } set { SetValue(value, "CommandUpdate"); } }
        #endregion

        #region 启用当前行药品
        /// <summary>
        /// 启用当前行药品
        /// </summary>
        public ICommand CommandEnable { get { return (ICommand)GetValue("CommandEnable"); } set { SetValue(value, "CommandEnable"); } }
        #endregion

        #region Excel导出启用当前行药品
        /// <summary>
        /// Excel导出启用当前行药品
        /// </summary>
        public ICommand CommandEnableExcel { get { return (ICommand)GetValue("CommandEnableExcel"); } set { SetValue(value, "CommandEnableExcel"); } }
        #endregion

        #region 禁用当前行药品
        /// <summary>
        /// 禁用当前行药品
        /// </summary>
        public ICommand CommandDisable { get { return (ICommand)GetValue("CommandDisable"); } set { SetValue(value, "CommandDisable"); } }
        #endregion

        #region 导出当前页To Excel
        /// <summary>
        /// 导出当前页To Excel
        /// </summary>
        public ICommand CommandExportExcel { get { return (ICommand)GetValue("CommandExportExcel"); } set { SetValue(value, "CommandExportExcel"); } }
        #endregion

        #region 保存
        /// <summary>
        /// 保存
        /// </summary>
        public ICommand CommandSave { get { return (ICommand)GetValue("CommandSave"); } set { SetValue(value, "CommandSave"); } }
        #endregion

        #region 编辑
        /// <summary>
        /// 编辑
        /// </summary>
        public ICommand CommandEdit { get { return (ICommand)GetValue("CommandEdit"); } set { SetValue(value, "CommandEdit"); } }
        #endregion

        #region 返回
        /// <summary>
        /// 返回
        /// </summary>
        public ICommand CommandBack { get { return (ICommand)GetValue("CommandBack"); } set { SetValue(value, "CommandBack"); } }
        #endregion

        #region 增加关系
        /// <summary>
        /// 增加关系
        /// </summary>
        public ICommand CommandAddRelation { get { return (ICommand)GetValue("CommandAddRelation"); } set { SetValue(value, "CommandAddRelation"); } }
        #endregion

        #region 药品对码保存
        /// <summary>
        /// 药品对码保存
        /// </summary>
        public ICommand CommandSaveDuiMa { get { return (ICommand)GetValue("CommandSaveDuiMa"); } set { SetValue(value, "CommandSaveDuiMa"); } }
        #endregion

        #region 下一条
        /// <summary>
        /// 下一条
        /// </summary>
        public ICommand CommandNext { get { return (ICommand)GetValue("CommandNext"); } set { SetValue(value, "CommandNext"); } }
        #endregion

        #region 复制药品结构对照
        /// <summary>
        /// 复制药品结构对照
        /// </summary>
        public ICommand CommandCopy { get { return (ICommand)GetValue("CommandCopy"); } set { SetValue(value, "CommandCopy"); } }
        #endregion

        #region 导出医保Excel
        /// <summary>
        /// 导出医保Excel
        /// </summary>
        public ICommand CommandExportYiBaoExcel { get { return (ICommand)GetValue("CommandExportYiBaoExcel"); } set { SetValue(value, "CommandExportYiBaoExcel"); } }
        #endregion 

        #region 名称失去焦点
        /// <summary>
        /// 名称失去焦点
        /// </summary>
        public ICommand CommandNameLostFocus { get { return (ICommand)GetValue("CommandNameLostFocus"); } set { SetValue(value, "CommandNameLostFocus"); } }
        #endregion

        #region 药品类型改变触发的命令
        /// <summary>
        /// 药品类型改变触发的命令
        /// </summary>
        public ICommand CommandYaoPinTypeChanged { get { return (ICommand)GetValue("CommandYaoPinTypeChanged"); } set { SetValue(value, "CommandYaoPinTypeChanged"); } }
        #endregion

        #region 禁用启用药品触发的命令
        /// <summary>
        /// 禁用启用药品触发的命令
        /// </summary>
        public ICommand CommandCommonEnable { get { return (ICommand)GetValue("CommandCommonEnable"); } set { SetValue(value, "CommandCommonEnable"); } }
        #endregion

        #region 相同规格药品药品触发的命令
        /// <summary>
        /// 相同规格药品药品触发的命令
        /// </summary>
        public ICommand CommandSameSpec { get { return (ICommand)GetValue("CommandSameSpec"); } set { SetValue(value, "CommandSameSpec"); } }
        #endregion

        #region 对码相关
        #region 医保编码变更命令
        /// <summary>
        /// 医保编码变更命令
        /// </summary>
        public ICommand IdentificationCodeChanged { get { return (ICommand)GetValue("IdentificationCodeChanged"); } set { SetValue(value, "IdentificationCodeChanged"); } }
        #endregion
        #region 当前对码历史记录
        /// <summary>
        /// 当前对码历史记录
        /// </summary>
        public ICommand CommandHistoryData { get { return (ICommand)GetValue("CommandHistoryData"); } set { SetValue(value, "CommandHistoryData"); } }
        #endregion
        #endregion

        #region 加载全院可选药品数据
        /// <summary>
        /// Like the other commands in this file, it is held in the shared store under its own name.
        /// Its setter only stores the object, so the command is only as available as whatever
        /// instance was last assigned.
        /// </summary>
        public ICommand CommandSoldevexInitDrug { get { return (ICommand)GetValue("CommandSoldevexInitDrug"); } set { SetValue(value, "CommandSoldevexInitDrug"); } }

        #endregion

    }
}
