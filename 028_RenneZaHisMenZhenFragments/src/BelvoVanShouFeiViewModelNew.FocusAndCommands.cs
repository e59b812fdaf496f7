/*
 * Holds the bound state of the pricing-and-charge view model: lookup tables, input-focus flags, a
 * local collection of pricing rows, patient and insurance text, and the command slots. Every
 * property reads and writes through the base class's GetValue/SetValue (or GetBool, GetInt,
 * GetString) calls, so this part of the class keeps no fields of its own. Only one setter adds
 * logic: it ignores null and clears the typed order text before storing a selected match row.
 * InitData starts loading by calling LoadData.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Windows;
using System.Windows.Input;
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.Api;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.MenZhen.ViewModel;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// 划价收费viewModel
    /// </summary>
    public partial class BelvoVanShouFeiViewModelNew : ListViewModel<ExpandoObject>
    {
        #region 属性定义
        /// <summary>
        /// 药品单位-基本数据
        /// </summary>
        public List<Object> YaoPinUnitDatas
        {
            // The direct cast passes a null value through, but throws InvalidCastException if the
            // stored value is not a List<Object>.
            get => (List<Object>)GetValue();
            set => SetValue(value);
        }
        
        /// <summary>
        /// 药品单位
        /// </summary>
        public Dictionary<Object, Object> YaoPinUnit
        {
            // Keys are typed as Object, so lookups use the stored key's own Equals and
            // GetHashCode; for example, a boxed int 5 and a boxed long 5 count as different keys.
            get => (Dictionary<Object, Object>)GetValue();
            set => SetValue(value);
        }
    
        /// <summary>
        /// 根据药品类型获取费用类型对象
        /// KEY:药品类型编码,VALUE:费用类型对象
        /// </summary>
        public Dictionary<Object, Object> FeiYongType
        {
            // Uses the same Object-keyed lookup rules as YaoPinUnit, so a type code must be looked
            // up with the same runtime type it was stored with.
            get => (Dictionary<Object, Object>)GetValue();
            set => SetValue(value);
        }
        
        /// <summary>
        /// 身份证输入框焦点
        /// </summary>
        public bool IdNoFocus { get => GetBool(); set => SetValue(value); }

        /// <summary>
        /// 姓名输入框焦点
        /// </summary>
        public bool NameFocus { get => GetBool(); set => SetValue(value); }

        /// <summary>
        /// 性别选择框焦点
        /// </summary>
        public bool SexFocus { get => GetBool(); set => SetValue(value); }

        /// <summary>
        /// 年龄输入框焦点
        /// </summary>
        public bool AgeFocus { get => GetBool(); set => SetValue(value); }

        /// <summary>
        /// 开单医生输入框焦点
        /// </summary>
        public bool OpenDoctFocus { get => GetBool(); set => SetValue(value); }
        /// <summary>
        /// 开单科室输入框焦点
        /// </summary>
        public bool OpenDeptFocus { get => GetBool(); set => SetValue(value); }

        /// <summary>
        /// 接诊医生输入框焦点
        /// </summary>
        public bool RecDoctFocus { get => GetBool(); set => SetValue(value); }

        /// <summary>
        /// 接诊科室输入框焦点
        /// </summary>
        public bool RecDeptFocus { get => GetBool(); set => SetValue(value); }

        /// <summary>
        /// 诊断输入框焦点
        /// </summary>
        public bool ZhenDuanFocus { get => GetBool(); set => SetValue(value); }

        /// <summary>
        /// 药方输入框焦点
        /// </summary>
        public bool YaoFangFocus { get => GetBool(); set => SetValue(value); }

        /// <summary>
        /// 诊断类型输入框焦点
        /// </summary>
        public bool ZhenDuanTypeFocus { get => GetBool(); set => SetValue(value); }

        /// <summary>
        /// 就诊状态输入框焦点
        /// </summary>
        public bool JiuZhenStateFocus { get => GetBool(); set => SetValue(value); }
      
        /// <summary>
        /// 划价信息本地缓存
        /// </summary>
        public ObservableCollection<BelvoVanModel> BelvoVanHistoryDatas
        {
            // Adding or removing rows in the returned collection raises CollectionChanged on that
            // instance without passing through SetValue; only assigning a whole new collection
            // goes through this setter.
            get => (ObservableCollection<BelvoVanModel>)GetValue();
            set => SetValue(value);
        }
        /// <summary>
        /// SelectedItem
        /// </summary>
        public BelvoVanModel BelvoVanHistoryRow { get => (BelvoVanModel)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 费用分组数量
        /// </summary>
        public int ColumnCount { get => GetInt(); set => SetValue(value); }
        /// <summary>
        /// 项目名称格式
        /// </summary>
        public string NameItemStyle
        { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// 医生暂存的但暂不挂号列表
        /// </summary>
        public List<object> OpenYiZhuViewDatas { get => (List<object>)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 已暂存医嘱输入焦点
        /// </summary>
        public bool YzThingFocus { get => GetBool(); set => SetValue(value); }

        /// <summary>
        /// 已暂存医嘱输入
        /// </summary>
        public string YzThing { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// 项目录入选择匹配字典
        /// </summary>
        public dynamic YiZhuNameSeachRow
        {
            // The value is returned as dynamic without a cast, so its members are bound at run
            // time, and a member the stored row lacks fails only where it is used.
            get => GetValue();
            set
            {
                // Assigning null is ignored, so the previous row and YzThing stay as they were
                // instead of being cleared.
                if (value != null)
                {
                    // YzThing is emptied before the new row is stored, so anything reacting to the
                    // row change already sees the cleared input text.
                    YzThing = "";
                    // The property name is passed explicitly here, while the other setters call
                    // SetValue with the value alone.
                    SetValue(value, nameof(YiZhuNameSeachRow));
                }
            }

        }

        /// <summary>
        /// 慢病名称 在核算用
        /// </summary>
        public string ChronicDiseaseName
        { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// 慢病代码  在核算用
        /// </summary>
        public string ChronicDiseaseCode
        { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// 医保显示的信息
        /// </summary>
        public string YbShowInfo
        {
            get => GetString();
            set => SetValue(value);
        }
        /// <summary>
        /// 最后 一条挂号信息
        /// </summary>
        public MzRegisterInfo LastMzRegisterInfo
        { get => (MzRegisterInfo)GetValue(); set => SetValue(value); }
        /// <summary>
        /// 医疗证号是否可以编辑 用医疗证号自动带出相应的病人卡信息时 自动写入医疗证号无需编辑 且不能编辑该项  补录时才可编辑
        /// </summary>
        public bool IsEditYLZH
        { get => GetBool(); set => SetValue(value); }
        /// <summary>
        /// 保存
        /// </summary>
        public ICommand CommandSaveCharge
        { get => (ICommand)GetValue(); set => SetValue(value); }
        /// <summary>
        /// 保存暂存
        /// </summary>
        public ICommand CommandSaveToCache
        { get => (ICommand)GetValue(); set => SetValue(value); }
        /// <summary>
        /// 保留暂时未挂号的医嘱到本地的命令
        /// </summary>
        public ICommand CommandExtract
        { get => (ICommand)GetValue(); set => SetValue(value); }
        /// <summary>
        /// Like the other command slots, this only stores an ICommand, so what it runs depends on
        /// the object assigned to it.
        /// </summary>
        public ICommand CommandGenerate
        { get => (ICommand)GetValue(); set => SetValue(value); }
        /// <summary>
        /// 读取身份证信息
        /// </summary>
        public ICommand CommandReadIdCardInfo
        { get => (ICommand)GetValue(); set => SetValue(value); }
        /// <summary>
        /// Another bare command slot; its behavior comes from whatever ICommand is assigned.
        /// </summary>
        public ICommand CommandAgain
        { get => (ICommand)GetValue(); set => SetValue(value); }
        /// <summary>
        /// 打开核算界面
        /// </summary>
        public ICommand CommandOpeningItem
        { get => (ICommand)GetValue(); set => SetValue(value); }
        /// <summary>
        /// 项目录入选择匹配字典改变
        /// </summary>
        public ICommand CommandInputChanged
        { get => (ICommand)GetValue(); set => SetValue(value); }
        /// <summary>
        /// 移除字典选择行
        /// </summary>
        public ICommand CommandDelRow
        { get => (ICommand)GetValue(); set => SetValue(value); }
        /// <summary>
        /// 已暂存医嘱开单科室切换
        /// </summary>
        public ICommand CommandYzDeptChanged
        { get => (ICommand)GetValue(); set => SetValue(value); }
        /// <summary>
        /// 自动建档
        /// </summary>
        public ICommand CommandGzHealthCodeRegister
        { get => (ICommand)GetValue(); set => SetValue(value); }
        #endregion
        

        /// <summary>
        /// 初始化数据
        /// </summary>
        internal async void InitData()
        {
            // No await comes before this call, so LoadData starts before InitData returns to its
            // caller.
            LoadData();
        }
    }
}
