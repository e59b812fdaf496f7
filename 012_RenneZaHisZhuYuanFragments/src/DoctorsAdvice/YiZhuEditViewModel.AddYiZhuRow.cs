/*
 * Exposes this view model's bindable command properties, wires each one to its handler in
 * InitCommand, and adds new doctor's-advice rows to the edit list. NewYiZhuRow turns the command
 * parameter into an insert flag and passes it to AddYiZhuRow. AddYiZhuRow builds a PatientYiZhuRec
 * from defaults (the last row's values or current settings) and the logged-in user's identity. It
 * then appends the row, or inserts it after the selected row or after the selected row's group.
 * The new row becomes YiZhuEditRow, so later commands work on it.
 */
using System;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Emr.Models;
using RenneZa.His.Common;
using RenneZa.His.Common.Fragments;
using RenneZa.His.Common.Util;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class YiZhuEditViewModel : ListViewModel<ExpandoObject>
    {
        #region 新增相关医嘱

        /// <summary>
        /// 删除新增费用行
        /// </summary>
        public ICommand CommandRemoveNewFareRow
        {
            // Like the other command properties here, the value is held through the inherited
            // GetValue/SetValue pair rather than a backing field, and InitCommand assigns it.
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 选择项目类型
        /// </summary>
        public ICommand CommandItemTypeChanged
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 取消
        /// </summary>
        public ICommand CommandCancle
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 打开费用明细表
        /// </summary>
        public ICommand CommandOpeningFareItem
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        ///医嘱加急Checked
        /// </summary>
        public ICommand CommandJiaJiChecked
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        ///医嘱加急失去焦点
        /// </summary>
        public ICommand CommandYzJiaJiLostFocus
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        ///医嘱嘱托失去焦点
        /// </summary>
        public ICommand CommandYzZhuTuoLostFocus
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        #endregion

        #region 医嘱命令

        /// <summary>
        /// 医嘱是否皮试
        /// </summary>
        public ICommand CommandPiShiChecked
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Command for the first-day total checkbox, bound to FirstDayTotalChecked in InitCommand.
        /// </summary>
        public ICommand CommandFirstDayTotalChecked
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 检查部位弹出
        /// </summary>
        public ICommand CommandCheckBodyOpening
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 提交
        /// </summary>
        public ICommand CommandSubmit
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 新的费用增加
        /// </summary>
        public ICommand CommandNewFareData
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 组成套餐
        /// </summary>
        public ICommand CommandGroupSetting
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 当前选中行
        /// </summary>
        public ICommand CommandSelectedRows
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 新增医技行
        /// </summary>
        public ICommand CommandNewYjRow
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 标准/非标准价格改变
        /// </summary>
        public ICommand CommandPriceChanged
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 自备药添加
        /// </summary>
        public ICommand CommandSelfFunded
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        #endregion

        #region 病历内模板

        /// <summary>
        /// 贴医嘱
        /// </summary>
        public ICommand CommandPasteYiZhu
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        #endregion
        #region 用到的属性



    /**
     * @brief医嘱编辑初始化命令
     */
    private void InitCommand()
        {
            //增加新行
            CommandNewYzRow = new ActionCommand(NewYiZhuRow);
            //增加子行
            CommandNewYzSub = new ActionCommand(NewYiZhuSub);
            //加载模板
            CommandLoadTemplate = new ActionCommand(LoadTemplate);
            //刷新医嘱
            CommandReloadYz = new ActionCommand(ReloadYiZhu, 500);
            //行上下移
            CommandUpAndDown=new ActionCommand(CmdYiZhuUpAnDown);
            //删除医嘱行
            CommandDelYzRow = new ActionCommand(DelYiZhuRow);
            //批量删除医嘱
            CommandBatchDelYzRow = new ActionCommand(BatchDelYzRow);
            // 医嘱类型值选中改变
            CommandYzItemTypeChanged = new ActionCommand(YzItemTypeChanged, 500);
            //行复选框值改变
            CommandRowCheckedChange = new ActionCommand(RowCheckedChange);
            //执行时间改变
            CommandKdDateChanged = new ActionCommand(KdDateChanged);
            //药品改变
            CommandOpeningItem = new ActionCommand(YzNameBeforeRowOpenEvent, 500);
            //转授/备用改变
            CommandZhuTuoChecked = new ActionCommand(ZhuTuoChecked);
            //开嘱科室改变
            CommandYzDeptChanged = new ActionCommand(YzDeptChanged);
            //开嘱科室失去焦点
            CommandYzDeptLostFocus = new ActionCommand(YzDeptLostFocus);
            //单次制量改变
            CommandOnceCountChanged = new ActionCommand(OnceCountChanged);
             //药品用量丢失
            CommandNumberLostFocus = new ActionCommand(NumberLostFocus);
            //项目零散大包转换
            CommandOpeningDoctZt = new ActionCommand(OpeningDoctZt);
            //种类总量选择搜索
            CommandTotalCountChanged = new ActionCommand(TotalCountChanged);
            //会诊选中改变
            CommandHuiZhenChecked = new ActionCommand(HuiZhenChecked);
            //费用频次改变
            CommandFareTypeChanged = new ActionCommand(FareTypeChanged);
            //加急失去焦点
            CommandYzJiaJiLostFocus = new ActionCommand(NextAddRow);
            //皮试改变
            CommandPiShiChecked = new ActionCommand(PiShiChecked);
            // Routes the first-day total checkbox to its handler.
            CommandFirstDayTotalChecked = new ActionCommand(FirstDayTotalChecked);
            //检查部位弹出
            CommandCheckBodyOpening = new ActionCommand(CheckBodyOpening, 500);
            //医嘱费用加急
            CommandJiaJiChecked = new ActionCommand(JiaJiChecked);
            //提交
            CommandSubmit = new ActionCommand(SaveYiZhu, 500);
            //新的费用
            CommandNewFareData = new ActionCommand(AddFareDataRow, 500);
            //删除新行
            CommandRemoveNewFareRow = new ActionCommand(RemoveNewFareRow, 500);
            //项目类型改变
            CommandItemTypeChanged = new ActionCommand(ItemTypeSelectChanged, 500);
            //打开项目详情
            CommandOpeningFareItem = new ActionCommand(OpeningSearchPane, 500);
            //组成套餐
            CommandGroupSetting = new ActionCommand(GroupSetting, 500);
            //当前选中行
            CommandSelectedRows = new ActionCommand(OnSelectedRows);
            //改变价格
            CommandPriceChanged=new ActionCommand(OnPriceChanged);
            //自备药
            CommandSelfFunded=new ActionCommand(OnSelfFunded);

            //取消
            CommandCancle = new ActionCommand(arg =>
            {
                // Cancel does nothing when no advice data is loaded, so the confirmation dialog
                // never appears on an empty view.
                if (YiZhuDatas == null)
                {
                    return;
                }

                // The edit state is reset only after the user confirms, by calling YiZhuEditInit
                // with false.
                if (WdWinUtils.WinConfirm("是否取消医嘱信息修改?"))
                {
                    YiZhuEditInit(false);
                }
            }, 500);

            // Losing focus on the entrust field only calls SelectUpdate, and the command argument
            // is ignored.
            CommandYzZhuTuoLostFocus = new ActionCommand(arg =>
            {
                
                SelectUpdate();
            }, 500);
            // Medical-technology rows and pasting advice are wired last.
            CommandNewYjRow = new ActionCommand(NewYjRow, 500);
            CommandPasteYiZhu = new ActionCommand(PasteYiZhuCommand, 500);

        }

        /**
         * @brief 增加医嘱行
         */
        internal void NewYiZhuRow(object obj)
        {
            // A null parameter adds no row at all, so the view must always pass a value.
            if (obj == null)
            {
                return;
            }

            // Only the parameter text "2" requests an insert after the selected row, and any other
            // text appends at the end. For example, "2" gives isInsert true, while "1" gives
            // false.
            var groupFlag = "2".Equals(obj.ToString());
            AddYiZhuRow(groupFlag);
        }

        /**
         * @brief 医嘱行添加
         * @param isInsert 是否为插入行 true表示插入行
         * @param dateTime 医嘱开始时间,医嘱行提供指定开始时间使用
         */
        private void AddYiZhuRow(bool isInsert, bool isSelfAdd = false, DateTime? dateTime = null)
        {
            // Every failure, including a null PatientInfo, is caught and shown as a warning. The
            // finally block hides the loading indicator even on the early return for a missing
            // selection.
            try
            {
                this.Loading?.Show();
                // The collection is created on first use so the first row can be added to an empty
                // view.
                if (YiZhuEditDatas == null)
                {
                    YiZhuEditDatas = new ObservableCollection<PatientYiZhuRec>();
                }

                // An insert position comes from the selected row, so a non-empty list with no
                // selection is refused. An insert into an empty list falls through and is
                // appended.
                if (isInsert && YiZhuEditDatas.Count > 0 && YiZhuEditRow == null)
                {
                    ShowErrorMsg("请先选中1行医嘱!", IconType.Warning);
                    return;
                }

                var newRow = new PatientYiZhuRec();
                // For an append, the send date (unless dateTime is given), baby number, urgent
                // flag and first-day flag are copied from the last row. A run of appended rows
                // therefore shares these settings.
                if (!isInsert && YiZhuEditDatas.Count > 0)
                {
                    newRow.SendDate = dateTime ?? YiZhuEditDatas[YiZhuEditDatas.Count - 1].SendDate;
                    newRow.BabyNum = YiZhuEditDatas[YiZhuEditDatas.Count - 1].BabyNum;
                    newRow.IsJj = YiZhuEditDatas[YiZhuEditDatas.Count - 1].IsJj;
                    newRow.IsFirstAll = YiZhuEditDatas[YiZhuEditDatas.Count - 1].IsFirstAll;
                }
                else
                {
                    // For an insert, only the send date is copied, and it comes from the list's
                    // last row, not from the selected row.
                    if (isInsert && YiZhuEditDatas.Count > 0)
                    {
                        newRow.SendDate = dateTime ?? YiZhuEditDatas[YiZhuEditDatas.Count - 1].SendDate;
                    }
                    else
                    {
                        // With no rows, the start time is the given dateTime or the current time.
                        newRow.SendDate = dateTime ?? DateTime.Now;
                    }
                    // Outside the append case, the first-day flag comes from the view model's
                    // IsFirstAllDay setting instead of a neighbouring row.
                    newRow.IsFirstAll = IsFirstAllDay;
                }
                // Each row gets a fresh id from SnowflakeTool. FyzNo is set to 0 for the new row.
                newRow.YzNo = SnowflakeTool.NextId();
                newRow.FyzNo = 0;
                // PatientInfo must be set. If it is null, the exception is caught and the row is
                // not added.
                newRow.RegisterId = PatientInfo.RegisterId;
                newRow.RecDate = DateTime.Now;
                newRow.Virtue = YiZhuType;
                // The operator, department and sending doctor all come from the logged-in user
                // held in the shared His instance.
                newRow.OperatorId = RenneZa.His.Common.His.his.UserId;
                newRow.OperatorName = RenneZa.His.Common.His.his.UserName;
                newRow.SendDeptId = RenneZa.His.Common.His.his.DepartmentIdInt;
                newRow.SendDoctorId = RenneZa.His.Common.His.his.DoctorId;
                newRow.SendDoctorName = RenneZa.His.Common.His.his.UserName;
                newRow.PerformNum = 1;
                newRow.IsHz = ConsultTypePatient;

                // Column enablement is set on the new row before it enters the collection.
                newRow.SetDisenableColumn();
                //新医嘱费用集合
                newRow.YzFareDatas = new ObservableCollection<ZyYzCostRecExt>();
                // Appends happen for non-insert calls and for inserts into an empty list.
                if (!isInsert || YiZhuEditDatas.Count == 0)
                {
                    YiZhuEditDatas.Add(newRow);
                }
                else
                {
                    //插入行
                    var index = 0;
                    // For a grouped row, the new row goes after the whole group, so it never
                    // splits a group. For example, with rows A, B1, B2 and C, and B1 selected in
                    // group B, B2 is at index 2 and the new row is inserted at 3, before C.
                    if (!string.IsNullOrEmpty(YiZhuEditRow.YzGroup))
                    {
                        //组号不为空 插入到该组的末尾
                        var groupDatas = ZhuYuanUtils.FindZyYzGroupDatas(YiZhuEditDatas.ToList(), YiZhuEditRow);
                        // This takes the last element, so FindZyYzGroupDatas must return at least
                        // one row for the selected row.
                        var currGroupEnd = groupDatas[groupDatas.Count - 1];
                        index = YiZhuEditDatas.IndexOf(currGroupEnd);
                    }
                    else
                    {
                        // An ungrouped row gets the new row directly after it.
                        index = YiZhuEditDatas.IndexOf(YiZhuEditRow);
                    }

                    YiZhuEditDatas.Insert(index + 1, newRow);
                }

                // These flags are set after the row is already in the collection, so the view sees
                // the row first and then these property changes.
                newRow.IsUpdate = false;
                newRow.YzTypeCode = "2_2";
                // Making the new row the edit row lets the following field commands act on it. It
                // also makes it the anchor for the next insert.
                YiZhuEditRow = newRow;

                // When isSelfAdd is true, focus is not moved to the item field, so the caller
                // keeps control of focus.
                if (!isSelfAdd)
                {
                    newRow.YzThingFocus = true;
                }
            }
            catch (Exception e)
            {
                Messager?.Warning(e.Message);
            }
            finally
            {
                this.Loading?.Hide();
            }
        }

        #endregion
    }
}
