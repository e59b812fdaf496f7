/*
 * Holds the state and commands behind an outpatient order list view: the order rows, the selected
 * row and its fee rows, lookup dictionaries, visibility flags and command properties. Most
 * properties live in the base view-model's value store through GetValue and SetValue, but
 * IsShowCountryYbInfo is kept in the field faw instead. Choosing an order first stores it and then
 * calls ShowFareToView and ShowYongYaoTiShi with it, in that order. ChangeFareDept copies a
 * changed order's departments onto linked sibling rows in YiZhuList and flags those rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Controls;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.His.Models.Model;
using RenneZa.His.YiBao;
using RenneZa.Admin;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenYiZhuControlNewViewModel : ListViewModel<Object>
    {
        /// <summary>
        /// These command properties are held in the value store, so a read returns the instance
        /// last assigned through the setter. The three ICommand properties that build a new
        /// ActionCommand on every read work differently.
        /// </summary>
        public ActionCommand CommandYzfyChanged { get { return (ActionCommand)GetValue(); } set { SetValue(value); } }//医嘱费用单价修改
        public ActionCommand OpeningYzFareItemCommand { get { return (ActionCommand)GetValue(); } set { SetValue(value); } }//打开费用
        public ActionCommand YzPsCheckedCommand { get { return (ActionCommand)GetValue(); } set { SetValue(value); } }//皮试
        public ActionCommand YzLPCheckedCommand { get { return (ActionCommand)GetValue(); } set { SetValue(value); } }//立皮钩
        public ActionCommand YzSelfFundCheckedCommand { get { return (ActionCommand)GetValue(); } set { SetValue(value); } }//自费检查
        public ActionCommand YzCheckedCommand { get { return (ActionCommand)GetValue(); } set { SetValue(value); } }//详检
        public ActionCommand CommandCalculateTotal { get { return (ActionCommand)GetValue(); } set { SetValue(value); } }//计算总量
        public ActionCommand CommandFareMxPriceChanged { get { return (ActionCommand)GetValue(); } set { SetValue(value); } }//费用明细单价修改
        public ActionCommand CommandKDate { get { return (ActionCommand)GetValue(); } set { SetValue(value); } }//开始时间
        public ActionCommand CommandMenu { get { return (ActionCommand)GetValue(); } set { SetValue(value); } }//菜单
        public ActionCommand CommandPrint { get { return (ActionCommand)GetValue(); } set { SetValue(value); } }//打印
        public ActionCommand CommandMTotalNumChanged { get { return (ActionCommand)GetValue(); } set { SetValue(value); } }//计算总数
        public ActionCommand CommandMinPackageNumChanged { get { return (ActionCommand)GetValue(); } set { SetValue(value); } }//最小包装数量修改
        public ICommand CommandCheckBodyOpening { get { return (ICommand)GetValue(); } set { SetValue(value); } }//打开检查部位
        public ICommand CommandDoctZtGotFocus { get { return (ICommand)GetValue(); } set { SetValue(value); } }//诊疗检查模板
        public ICommand CommandOpeningDoctZt { get { return (ICommand)GetValue(); } set { SetValue(value); } }//诊疗模板修改
        public ICommand CommandYzUpload { get { return (ICommand)GetValue(); } set { SetValue(value); } }//上传
        public ICommand CommandAIAuditLog { get { return (ICommand)GetValue(); } set { SetValue(value); } }//AI审核日志
        /// <summary>
        /// Each read creates a fresh ActionCommand around the method, so two reads never return the
        /// same instance.
        /// </summary>
        public ICommand CommandImportYiZhu { get { return new ActionCommand(ImportToTemplate); } }//协定方导入
        public ICommand CommandRecvDeptChanged { get { return new ActionCommand(SelectReceiveDept); } }
        public ICommand CommandMoveToNext { get { return new ActionCommand(FocusMoveTo); } }
        /// <summary>
        /// Like the commands above, this one only has a value once something assigns it through
        /// SetValue.
        /// </summary>
        public ActionCommand CommandYzZhuTuoLostFocus { get { return (ActionCommand)GetValue(); } set { SetValue(value); } }
        /// <summary>
        /// Copies the send department id, the send department name, the receive department id and
        /// the receive department name from yzModel onto each linked row. For example, if order A
        /// was sent at 10:00:00 and order B has the same ItemCode and YzThing and was sent at
        /// 10:00:02, B takes A's four department fields.
        /// </summary>
        private void ChangeFareDept(MzYzRecViewModel yzModel)
        {
            //暂开联动费用
            if (YiZhuList == null || YiZhuList.Count() == 0)
            {
                // No row changes unless YiZhuList holds at least one row and YzCostCacheList also
                // holds at least one item.
                return;
            }
            if (YzCostCacheList == null || YzCostCacheList.Count() == 0)
            {
                return;
            }
            // Linked rows share the changed order's item code and name, are not that row itself, and
            // were entered within 3 seconds of it in either direction. For example, rows entered 3
            // seconds apart are linked, and rows 4 seconds apart are not.
            var LdModel = YiZhuList.Where(e => e.ItemCode == yzModel.ItemCode && e.YzThing == yzModel.YzThing && e != yzModel
             && Math.Abs((e.SendDate - yzModel.SendDate).TotalSeconds) <= 3);
            if (LdModel == null)
            {
                return;
            }
            // ToList runs the deferred Where query once, before any row is changed, so the loop
            // works on a fixed set of matches.
            LdModel.ToList().ForEach((ldModel) =>
            {
                ldModel.SendDeptId = yzModel.SendDeptId;
                ldModel.KfDeptName = yzModel.KfDeptName;
                ldModel.ReceiveDeptId = yzModel.ReceiveDeptId;
                ldModel.RecvDeptName = yzModel.RecvDeptName;
                // Only the linked rows get this flag here; yzModel itself is not flagged by this
                // method.
                ldModel.IsChangeMoveDept = true;
            });
        }

        public ICommand CommandNewYjRow { get { return (ICommand)GetValue(); } set { SetValue(value); } }//医嘱执行部门增行
        /// <summary>
        /// These visibility flags are read with GetBool and written with SetValue, so each keeps
        /// its value in the shared store like the other properties.
        /// </summary>
        public bool IsAddVis { get { return GetBool(); } set { SetValue(value); } }
        public bool IsAddChildVis { get { return GetBool(); } set { SetValue(value); } }
        public bool IsInsertVis { get { return GetBool(); } set { SetValue(value); } }
        public bool IsDelVis { get { return GetBool(); } set { SetValue(value); } }
        public bool IsSaveVis { get { return GetBool(); } set { SetValue(value); } }
        public bool IsSubmitVis { get { return GetBool(); } set { SetValue(value); } }
        public bool IsPrintVis { get { return GetBool(); } set { SetValue(value); } }
        public bool IsImportVis { get { return GetBool(); } set { SetValue(value); } }
        public bool IsTemplateVis { get { return GetBool(); } set { SetValue(value); } }
        public bool IsShowAssistDept { get { return GetBool(); } set { SetValue(value); } }
        public bool IsUseCopyYiZhu { get { return GetBool(); } set { SetValue(value); } }
        /// <summary>
        /// The setter is internal, so only code in the same assembly can change it, and the value
        /// bypasses SetValue because it is stored straight in faw.
        /// </summary>
        public bool IsShowCountryYbInfo { get { return faw; } internal set { faw = value; } }//是否显示读国家医保卡数据
        public string YzFyTjStr { get { return this.GetString(); } set { this.SetValue(value); } }//费用计算

        /// <summary>
        /// ChangeFareDept searches this collection for linked rows, so whatever set it holds
        /// decides which siblings receive department changes.
        /// </summary>
        public ObservableCollection<MzYzRecViewModel> YiZhuList
        {
            get { return (ObservableCollection<MzYzRecViewModel>)GetValue(); }
            set
            {
                SetValue(value);
            }
        }
        /// <summary>
        /// The setter stores the value before calling the two helpers, so they run after the new
        /// selection is already in place, including when the value is null.
        /// </summary>
        public MzYzRecViewModel SelectedYiZhuItem
        {
            get { return (MzYzRecViewModel)GetValue(); }
            set
            {
                SetValue(value);
                ShowFareToView(value);
                ShowYongYaoTiShi(value);
            }
        }
        /// <summary>
        /// This is a plain List rather than an ObservableCollection, so replacing the whole list
        /// through the setter is the only change that passes through SetValue.
        /// </summary>
        public List<MzYzCostRecViewModel> YiZhuFeiYongList
        {
            get { return (List<MzYzCostRecViewModel>)GetValue(); }
            set { SetValue(value); }
        }

        public MzYzCostRecViewModel SelYiZhuFeiYongItem
        {
            get { return (MzYzCostRecViewModel)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// This dictionary and the four below it map object keys to object values, so a lookup only
        /// matches when the key has the same type and value as the stored one.
        /// </summary>
        public Dictionary<object, object> YzlxDict
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        public Dictionary<object, object> YzFyBsDict
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        public Dictionary<object, object> ZxksDict
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        public Dictionary<object, object> FylxDict
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        public Dictionary<object, object> JxDict
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
    }
}
