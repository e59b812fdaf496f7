/*
 * Provides a modal editor for a tree of query conditions, each with its own parameters, over a set
 * of tables. The control exposes Tables and QueryConditions as dependency properties, and their
 * change callbacks copy outside values into the view model. The view model's QueryConditions
 * setter writes its own edits back to the control, with IsUpdateValue stopping that write from
 * echoing back. Selecting a tree node sets the current condition, which looks up its left and
 * right tables by full name. Selecting a parameter loads a data-driven editor into ccParamProp.
 * The control's constructor must link the model and call Init before any parameter is selected.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using RenneZa.Common.Fragments;
using RenneZa.Common.Command;
using RenneZa.BribeFen.Utils;
using BribeFen.TSqlBuilder;
using BribeFen.TDataDriver;
using BribeFen.TDataWork.Model;
using RenneZa.His.Common;
using System.Windows.Controls.Primitives;

namespace RenneZa.BribeFen.Fragments.TDataWork
{
    /// <summary>
	///  查询条点管理窗体
	///  --ccParamProp绑定模块采用数据驱动
	/// </summary>
    public class TQueryConditionMgrFgmVM : ModalViewModel
    {
        #region 属性
        /// <summary>
        /// 查询条件类型
        /// </summary>
        public List<String> ConditionCodeList
        {
            get { return (List<String>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 当前查询条件
        /// </summary>
        public TQueryCondition Condition
        {
            get { return (TQueryCondition)GetValue(); }
            set
            {
                SetValue(value);
                // After the selection is stored, each side's table is found by matching every
                // table's full name against LeftName and RightName. When Tables is null or no name
                // matches, that table reference becomes null. A null selection skips the lookup.
                if (value != null)
                {
                    value.TableLeft = Tables?.Find(tb => tb.GetFullTableName().Equals(value.LeftName));
                    value.TableRight = Tables?.Find(tb => tb.GetFullTableName().Equals(value.RightName));
                }
            }
        }


        /// <summary>
        /// 表
        /// </summary>
        public List<TDbDataFieldTable> Tables
        {
            get { return (List<TDbDataFieldTable>)GetValue(); }
            set { SetValue(value); }   
        }

        /// <summary>
        /// 查询条件的操作符
        /// </summary>
        public List<string> OpCodeList
        {
            get { return (List<string>)GetValue(); }
            set { SetValue(value); }
        }


        /// <summary>
        /// 查询条件
        /// </summary>
        public List<TQueryCondition> QueryConditions
        {
            get { return (List<TQueryCondition>)GetValue(); }
            set
            {
                SetValue(value);

                // MgrFgm is still null when the constructor assigns the first empty list, so that
                // value stays in the model only.
                if (MgrFgm == null)
                    return;
                // IsUpdateValue is raised while writing to the control so that its
                // OnQueryConditionsChanged callback returns at once instead of clearing the
                // selection. The finally block resets the flag even if the write throws.
                IsUpdateValue = true;
                try
                {
                    MgrFgm.QueryConditions = value;
                }
                catch { }
                finally { IsUpdateValue = false; }

            }
        }

        /// <summary>
        /// 查询条件的参数
        /// </summary>
        public TParamsField Param
        {
            get { return (TParamsField)GetValue(); }
            // Every assignment, null included, refreshes the parameter editor through
            // OnSelectedParam. That method uses MgrFgm, so the model must be linked to its control
            // first.
            set { SetValue(value); OnSelectedParam(value); }
        }


        /// <summary>
        /// 参数的类型
        /// </summary>
        public List<string> ParamTypeList
        {
            get { return (List<string>)GetValue(); }
            set { SetValue(value); }
        }


        /// <summary>
        /// 添加参数命令
        /// </summary>
        public ICommand AddParamCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 删除参数命令
        /// </summary>
        public ICommand DeleteParamCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 添加查询条件命令
        /// </summary>
        public ICommand AddConditionCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }


        /// <summary>
        /// 删除查询条件命令
        /// </summary>
        public ICommand DeleteConditionCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }


        /// <summary>
        /// Created by Init; OnSelectedParam fetches works from it to build the parameter editor.
        /// </summary>
        private WorkDriverManager WorkDriverManager { get; set; }

        public TQueryConditionMgrFgm MgrFgm { get; set; }

        /// <summary>
        /// True only while the QueryConditions setter pushes its value to the control; the
        /// control's change callbacks check it and return early.
        /// </summary>
        public bool IsUpdateValue { get; internal set; }

        /// <summary>
        /// Set by the control's change callbacks only for the span in which they copy outside
        /// values into this model.
        /// </summary>
        public bool UpdateFromControl { get; internal set; }


        /// <summary>
        /// 复制命令
        /// </summary>
        public ICommand CopyCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 粘贴命令
        /// </summary>
        public ICommand PasteCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        #endregion


        /// <summary>
        /// 构造函数
        /// </summary>
        public TQueryConditionMgrFgmVM()
        {
            // ConditionCodeList and ParamTypeList are fixed choice lists, while OpCodeList shares
            // the list held by TQueryCondition.OpTypes.
            ConditionCodeList = new List<string> { "代换", "组合" };

            //操作类型安排到全局处理
            OpCodeList = TQueryCondition.OpTypes;

            ParamTypeList = new List<String> { "文本值", "数值", "日期", "布尔" };

            // Gives the commands an empty list to work on before the control supplies one.
            QueryConditions = new List<TQueryCondition>();


            AddConditionCommand = new ActionCommand(OnAddConditionCommand);
            DeleteConditionCommand = new ActionCommand(OnDeleteConditionCommand);


            AddParamCommand = new ActionCommand(OnAddParamCommand);
            DeleteParamCommand = new ActionCommand(OnDeleteParamCommand);


            CopyCommand = new ActionCommand(OnCopyCommand);
            PasteCommand = new ActionCommand(OnPasteCommand);

        }



        public void Init()
        {
            //加载数据驱动
            WorkDriverManager = new WorkDriverManager();
            // Loads the data-driven work definitions for this view model type. It must run before
            // OnSelectedParam, which reads from WorkDriverManager.
            WorkDriverManager.LoadWork("T查询条件管理", typeof(TQueryConditionMgrFgmVM), "", Encoding.UTF8);
        }

        /// <summary>
        /// A null command parameter adds a sibling: under the selected condition's parent, or at
        /// the top level when nothing is selected or the selection is top-level. A non-null
        /// parameter adds a child of the selected condition, or a top-level condition when nothing
        /// is selected. Example: with child B of A selected, null adds C under A, while any other
        /// parameter adds C under B.
        /// </summary>
        private void OnAddConditionCommand(object obj)
        {
            // The method ends by assigning a copy of QueryConditions. For the control's dependency
            // property, a new list instance counts as a change, whereas reassigning the same list
            // would not.
            TQueryCondition condition = new TQueryCondition();

            if (obj == null)
            {
                if (Condition == null || Condition.Parent == null)
                {
                    QueryConditions.Add(condition);
                }
                else
                {
                    condition.Parent = Condition.Parent;
                    Condition.Parent.Children.Add(condition);
                }
            }
            else
            {
                if (Condition != null)
                {
                    condition.Parent = Condition;
                    Condition.Children.Add(condition);
                }
                else
                {
                    QueryConditions.Add(condition);
                }
            }

            //切断引用关系
            QueryConditions = new List<TQueryCondition>(QueryConditions);
        }

        /// <summary>
        /// Does nothing without a selection or without the user's confirmation. A top-level
        /// condition is removed from QueryConditions and a nested one from its parent's Children,
        /// taking its own children with it.
        /// </summary>
        private void OnDeleteConditionCommand(object obj)
        {
            if (Condition == null)
                return;

            if (WdWinUtils.AskYesNo("确定要删除当前查询条件吗？", "提示") != MessageBoxResult.Yes)
            {
                return;
            }


            if (Condition.Parent == null)
            {
                QueryConditions.Remove(Condition);
            }
            else
            {
                Condition.Parent.Children.Remove(Condition);
            }


            //切断引用关系
            QueryConditions = new List<TQueryCondition>(QueryConditions);
        }

        private void OnAddParamCommand(object obj)
        {
            if (Condition == null)
                return;

            // A new parameter defaults to the first entry of ParamTypeList, with fixed ParamType
            // and ParamSetType values.
            TParamsField param = new TParamsField { Type = "文本值", ParamType = "查询参数", ParamSetType = "输入框参数" };

            // Params is then replaced by a copy so that the condition's Params property receives a
            // different list instance.
            Condition.Params.Add(param);

            //切断引用关系
            Condition.Params = new List<TParamsField>(Condition.Params);

            // Selecting the new parameter opens its editor through the Param setter.
            Param = param;
        }

        /// <summary>
        /// Removes the selected parameter from the current condition after confirmation. Param
        /// itself keeps its old value, so the editor stays open.
        /// </summary>
        private void OnDeleteParamCommand(object obj)
        {
            if (Param == null)
                return;

            if (WdWinUtils.AskYesNo("确定要删除当前查询参数吗？", "提示") != MessageBoxResult.Yes)
            {
                return;
            }

            Condition.Params.Remove(Param);


            //切断引用关系
            Condition.Params = new List<TParamsField>(Condition.Params);
        }


        private void OnSelectedParam(TParamsField value)
        {
            // The previous editor is dropped first, so a null selection leaves the panel empty.
            MgrFgm.ccParamProp.Content = null;

            if (value == null)
                return;

            // The named work binds the view node with this id into ccParamProp. Only nodes whose
            // Id equals nodeId receive the selected parameter as their data.
            string nodeId = "查询参数设置编辑";
            //!--驱动绑定；视图；param；

            WorkDriverManager.GetWork("查询控件管理1").BindingView(nodeId, MgrFgm.ccParamProp)
                .InitDataDriver(node => node.BindingData(value), node => nodeId.Equals(node.Id));
        }


        private void OnPasteCommand(object obj)
        {
            // Nothing happens when the clipboard holds no conditions under this key, or holds an
            // empty list.
            List<TQueryCondition> conditions = TDataClipboardUtil.GetCopyData<List<TQueryCondition>>(TDataClipboardUtil.Key.TQueryConditions);

            if (conditions == null || conditions.Count == 0)
                return;

            if (WdWinUtils.AskYesNo("确定要使用剪贴板上的查询条件替换当前查询条件吗？", "提示") != MessageBoxResult.Yes)
            {
                return;
            }

            // After confirmation, the pasted list replaces the whole tree and, through the setter,
            // the control's QueryConditions. The current selection is not cleared here.
            QueryConditions = conditions;
        }

        private void OnCopyCommand(object obj)
        {
            // An empty tree is not copied, so the clipboard keeps whatever it held before.
            if (QueryConditions.Count == 0)
                return;

            TDataClipboardUtil.CopyData(TDataClipboardUtil.Key.TQueryConditions, QueryConditions);
        }
    }
    /// <summary>
    /// TQueryConditionMgrFgm.xaml 的交互逻辑
    /// </summary>
    public partial class TQueryConditionMgrFgm : FragmentModal
    {
        #region Tables
        /// <summary>
        /// 表
        /// </summary>
        public static readonly DependencyProperty TablesProperty = DependencyProperty.Register("Tables", typeof(List<TDbDataFieldTable>), typeof(TQueryConditionMgrFgm),
                                                   new PropertyMetadata(OnTablesChanged));
        public List<TDbDataFieldTable> Tables
        {
            get { return (List<TDbDataFieldTable>)GetValue(TablesProperty); }
            set { SetValue(TablesProperty, value); }
        }

        /// <summary>
        /// 表发生变化时的处理
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnTablesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Runs when Tables is assigned on the control. The callback ignores the change while
            // the model is pushing its own value (IsUpdateValue).
            TQueryConditionMgrFgm mgr = d as TQueryConditionMgrFgm;

            List<TDbDataFieldTable> tables = e.NewValue as List<TDbDataFieldTable>;

            //如果不是外部设置则不需要更新
            if (mgr.Model.IsUpdateValue)
                return;

            // The selection is cleared before the new tables arrive, because its TableLeft and
            // TableRight were looked up against the old list. Null tables become an empty list so
            // that later lookups always have a list to search.
            mgr.Model.UpdateFromControl = true;
            try
            {
                //清空当前选中节点
                mgr.Model.Condition = null;
                mgr.Model.Tables = tables ?? new List<TDbDataFieldTable>();
            }
            catch { }
            finally { mgr.Model.UpdateFromControl = false; }
        }
        #endregion

        #region Query
        /// <summary>
        /// 查询条件
        /// </summary>
        public static readonly DependencyProperty QueryConditionsProperty = DependencyProperty.Register("QueryConditions", typeof(List<TQueryCondition>), typeof(TQueryConditionMgrFgm),
                                                   new PropertyMetadata(OnQueryConditionsChanged));
        public List<TQueryCondition> QueryConditions
        {
            get { return (List<TQueryCondition>)GetValue(QueryConditionsProperty); }
            set { SetValue(QueryConditionsProperty, value); }
        }

        /// <summary>
        /// 查询条件发生变化时的处理
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnQueryConditionsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Follows the same pattern as OnTablesChanged. The model's setter then writes the list
            // back to this property: the same reference counts as unchanged, while a null replaced
            // by a new empty list fires this callback again with IsUpdateValue set.
            TQueryConditionMgrFgm mgr = d as TQueryConditionMgrFgm;

            List<TQueryCondition> conditions = e.NewValue as List<TQueryCondition>;


            if (mgr.Model.IsUpdateValue)
                return;

            mgr.Model.UpdateFromControl = true;
            try
            {
                //清空当前选中节点
                mgr.Model.Condition = null;

                mgr.Model.QueryConditions = conditions ?? new List<TQueryCondition>();
            }
            catch (Exception ex) { Console.WriteLine(ex.Message); }
            finally { mgr.Model.UpdateFromControl = false; }
        }
        #endregion

        public TQueryConditionMgrFgm()
        {
            InitializeComponent();

            // The model must know its control before Init and before any selection, because both
            // the QueryConditions setter and OnSelectedParam use MgrFgm.
            Model.MgrFgm = this;

            Model.Init();

        }

        private void tvCondition_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // SelectedItem is null when the tree has no selection, which clears Model.Condition.
            // The comparison skips reassigning the same condition, which would repeat its table
            // lookups.
            TQueryCondition value = (TQueryCondition)tvCondition.SelectedItem;

            if (value != Model.Condition)
                Model.Condition = value;
        }
    }
}
