/*
 * Commands for a template editor that builds a list of order rows in YiZhuEditDatas, with
 * YiZhuEditRow as the current row that every handler reads or changes. Rows are either top-level
 * (FyzNo 0) or children whose FyzNo holds the parent's YzNo, and children never nest below a
 * child. Adding or deleting a child also updates the YzGroup markers, Begin, Middle or Over, that
 * tie a parent to its children. A change of order type resets the row's item fields, then applies
 * column enable rules, default values and receiving departments for the looked-up type name. Route
 * and main/detached changes spread from a parent to its children or remove them.
 */
using System;
using System.Collections.Generic; 
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using RenneZa.Common;
using System.Dynamic;
using RenneZa.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.Common.Command;
using RenneZa.Controls;
using System.Windows;
using System.Security.Cryptography;
using RenneZa.Common.Constant;

using static RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice.YiZhuEditViewModel;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class YiZhuTemplateViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// 主/脱标识选择
        /// </summary>
        public ICommand CommandZhuTuoChecked
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 使用途径变更
        /// </summary>
        public ICommand CommandTemplateTuJinChanged
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 执行频次变更
        /// </summary>
        public ICommand CommandTemplatePinLvChanged
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 接收科室变更
        /// </summary>
        public ICommand CommandTemplateDeptChanged
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 总量计算
        /// </summary>
        public ICommand CommandTotalCountChanged
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 单次量计算
        /// </summary>
        public ICommand CommandOnceCountChanged
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 会诊更改
        /// </summary>
        public ICommand CommandHuiZhenChecked
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 批示更改
        /// </summary>
        public ICommand CommandPiShiChecked
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 保存模板
        /// </summary>
        public ICommand CommandSaveTemplate
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 添加费用行
        /// </summary>
        public ICommand CommandNewFareData
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 移除费用行
        /// </summary>
        public ICommand CommandRemoveNewFareRow
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 费用条目编辑改变事件
        /// </summary>
        public ICommand CommandItemTypeChanged
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 关闭
        /// </summary>
        public ICommand CommandCancle
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 初始化命令
        /// </summary> 
        private void InitCommand()
        {
            // Must run before the view uses any command property, because the getters only return
            // what was stored here. Opening an item, saving and closing are built with an extra
            // 500 argument to ActionCommand.
            CommandNewTemplateRow = new ActionCommand(NewTemplateRow);
            CommandNewTemplateSub = new ActionCommand(NewTemplateSub);
            CommandDelTemplateRow = new ActionCommand(DelTemplateRow); 
            CommandTemplateItemTypeChanged = new ActionCommand(TemplateItemTypeChanged);
            CommandOpeningItem = new ActionCommand(YiZhuEditSearchBox_beforeSelected, 500);
            CommandZhuTuoChecked = new ActionCommand(ZhuTuoChecked);
            CommandTemplateTuJinChanged = new ActionCommand(TemplateTuJinChanged);
            CommandTemplatePinLvChanged = new ActionCommand(TemplatePinLvChanged);
            CommandTemplateDeptChanged = new ActionCommand(TemplateDeptChanged);
            CommandOnceCountChanged = new ActionCommand(OnceCountChanged);
            CommandTotalCountChanged = new ActionCommand(TotalCountChanged);
            CommandHuiZhenChecked = new ActionCommand(HuiZhenChecked);
            CommandPiShiChecked = new ActionCommand(PiShiChecked);
            CommandNewFareData = new ActionCommand(AddFareDataRow);
            CommandRemoveNewFareRow = new ActionCommand(RemoveNewFareRow);
            CommandItemTypeChanged = new ActionCommand(ItemTypeSelectChanged);
            CommandSaveTemplate = new ActionCommand(SaveTemplate, 500);
            CommandCancle = new ActionCommand(ButtomClose, 500);
        }
        /// <summary>
        /// 添加一行医嘱
        /// </summary> 
        private void NewTemplateRow(object obj)
        {
            try
            {
                // Creates the collection on first use so the first added row has somewhere to go.
                if (YiZhuEditDatas == null)
                {
                    YiZhuEditDatas = new ObservableCollection<PatientYiZhuRec>();
                }
                // A new row is top-level: FyzNo 0 is the mark that NewTemplateSub and
                // TemplateTuJinChanged check, and the YzNo from SnowflakeTool.NextId is the value
                // that its children later store in FyzNo.
                PatientYiZhuRec addRow = new PatientYiZhuRec();
                addRow.YzTypeCode = YP_TYPE_CODE;
                addRow.FyzNo = 0;
                addRow.YzNo = SnowflakeTool.NextId();
                addRow.RecDate = DateTime.Now;
                addRow.PriceTang = 0;
                addRow.IsZt = false;
                addRow.IsRowEdit = true;
                addRow.YzFareDatas = new ObservableCollection<ZyYzCostRecExt>();
                
                YiZhuEditDatas.Add(addRow);
                // The new row becomes current so later commands such as adding a child act on it.
                YiZhuEditRow = addRow;
                addRow.YzThingFocus = true;
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// 添加子医嘱
        /// </summary> 
        private void NewTemplateSub(object obj)
        {
            try
            {
                // A child needs a selected row to copy from and attach to, so with nothing
                // selected the user gets a warning.
                if (YiZhuEditRow == null)
                {
                    Messager.Send("请先选择一行医嘱！", IconType.Warning);
                    return;
                }
                var addRow = new PatientYiZhuRec();
                // Finds the parent. A selected top-level row becomes the parent, and a selected
                // child passes on its own parent. For example, if parent 7 has a child with FyzNo
                // 7, adding while that child is selected also gives FyzNo 7, never the child's
                // YzNo.
                if (YiZhuEditRow.FyzNo == 0)
                {
                    addRow.FyzNo = YiZhuEditRow.YzNo;
                }
                else
                {
                    addRow.FyzNo = YiZhuEditRow.FyzNo;
                }
                // The type code is blank while fields are copied and is set to YP_TYPE_CODE after
                // the copy block.
                addRow.YzTypeCode = "";
                addRow.YzNo = SnowflakeTool.NextId();
                addRow.RecDate = DateTime.Now;
                addRow.PriceTang = 0;
                addRow.IsRowEdit = true;
                addRow.YzFareDatas = new ObservableCollection<ZyYzCostRecExt>();
                var copyRow = YiZhuEditRow;
                try
                {
                    // Route, frequency, receiving department and related fields are copied so the
                    // child matches its group. IsNotAddRow is true only while ReceiveDeptId is
                    // assigned, and IsHz is reset to 0 rather than copied.
                    addRow.DrugWayCode = copyRow.DrugWayCode;
                    addRow.FrequenceCode = copyRow.FrequenceCode;
                    addRow.IsNotAddRow = true;
                    addRow.ReceiveDeptId = copyRow.ReceiveDeptId;
                    addRow.IsNotAddRow = false;
                    addRow.IsHz = 0;
                    addRow.IsJj = copyRow.IsJj;
                    addRow.IsFirstAll = copyRow.IsFirstAll;
                    addRow.PerformNum = copyRow.PerformNum;
                    // Frequency details and PerformDate are copied only when the source row has a
                    // non-blank FrequenceCode.
                    if (!string.IsNullOrWhiteSpace(copyRow.FrequenceCode))
                    {
                        addRow.FrequenceName = copyRow.FrequenceName;
                        addRow.IntervalNum = copyRow.IntervalNum;
                        addRow.IntervalUnit = copyRow.IntervalUnit;
                        addRow.IntervalPerformTimes = copyRow.IntervalPerformTimes;
                        addRow.PerformDate = copyRow.PerformDate;
                    }
                }
                catch (Exception e)
                {

                }
                addRow.YzTypeCode = YP_TYPE_CODE;
                // The child goes after the last entry of the parent's child list, or straight
                // after the selected row when the parent has none. That last child is marked
                // Middle, or else the parent is marked Begin, and the new row is Over. For
                // example, with the parent at index 2 and children at 3 and 4, the child at 4
                // becomes Middle and the new row is inserted at 5.
                var subList =QuerySubYiZhuInfo(addRow.FyzNo);
                int subIndex = 0;
                if (subList?.Count > 0)
                {
                    PatientYiZhuRec subRow = subList[subList.Count - 1];
                    subIndex =YiZhuEditDatas.IndexOf(subRow);
                    subRow.YzGroup = SysConstant.YzGroupMiddle;
                }
                else
                {
                    subIndex =YiZhuEditDatas.IndexOf(YiZhuEditRow);
                    YiZhuEditRow.YzGroup = SysConstant.YzGroupBegin;
                }
                addRow.YzGroup = SysConstant.YzGroupOver;
                if (subIndex ==YiZhuEditDatas.Count)
                {
                   YiZhuEditDatas.Add(addRow);
                }
                else
                {
                   YiZhuEditDatas.Insert(subIndex + 1, addRow);
                }
                // After the new child becomes current, TemplateItemTypeChanged applies type-based
                // column rules, defaults and the department list to it.
                this.YiZhuEditRow = addRow;
                this.TemplateItemTypeChanged(null);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
        /// <summary>
        /// 删除当前行
        /// </summary> 
        private void DelTemplateRow(object obj)
        {
            try
            {
                if (this.YiZhuEditRow == null)
                {
                    return;
                }
                // Removes every child of the current row before the row itself, so no orphan keeps
                // a FyzNo pointing at a deleted row. If rows remain, the first becomes current and
                // the list is regrouped. If the list empties, YiZhuEditRow still refers to the
                // removed row.
                var subList = QuerySubYiZhuInfo(this.YiZhuEditRow.YzNo);
                foreach (var subRow in subList ?? new List<PatientYiZhuRec>())
                {
                    this.YiZhuEditDatas.Remove(subRow);
                }
                this.YiZhuEditDatas.Remove(this.YiZhuEditRow);
                if (YiZhuEditDatas.Count > 0)
                {
                    this.YiZhuEditRow = YiZhuEditDatas[0];
                    ZhuYuanUtils.YiZhuDatasGroup(YiZhuEditDatas);
                }
            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// 项目类型变更事件
        /// </summary> 
        private void TemplateItemTypeChanged(object obj)
        {
            // A row with IsZt set is forced to ZT_TYPE_CODE, and the type-based setup below is
            // skipped. A row with no type code is left alone.
            var data =YiZhuEditRow;
            if (data != null && data.IsZt)
            {
                data.YzTypeCode = ZT_TYPE_CODE;
                return;
            }
            if(data == null || string.IsNullOrEmpty(data.YzTypeCode))
            {
                return;
            }
            // The type name picks the ItemType: 1 and 2 for the medicine and material names, 3 for
            // the public name, 4 otherwise. Each branch clears the item name and code so an item
            // from the old type is not kept.
            string typeName =RowTypeName(data);
            if (YiZhuUtils.YzTypeMedicine.Equals(typeName))
            {
                data.ItemType = 1;
                data.YjType = 0;
                data.ItemNames = "";
                data.ItemCode = "";
            }
            else if (YiZhuUtils.YzTypeMaterial.Equals(typeName))
            {
                data.ItemType = 2;
                data.YjType = 0;
                data.ItemNames = "";
                data.ItemCode = "";
            }
            else if (YiZhuUtils.YzTypeZhuYuanPublic.Equals(typeName))
            {
                // A parent with children cannot change type. Its type code and item type are set
                // back from the first child, with a warning, and the rest of the setup is skipped.
                data.SetDisenableColumn();
                var subList = QuerySubYiZhuInfo(data.YzNo);
                if (subList?.Count > 0)
                {
                    data.YzTypeCode =subList[0].YzTypeCode;
                    data.ItemType =subList[0].ItemType;
                    ShowErrorMsg("子医嘱不能更改父医嘱类型!", IconType.Warning);
                    return;
                }
                data.ItemType = 3;
                data.YjType = 0;
                data.ItemNames = "";
                data.ItemCode = "";
            }
            else
            {
                var subList = QuerySubYiZhuInfo(data.YzNo);
                if (subList?.Count > 0)
                {
                    data.YzTypeCode = subList[0].YzTypeCode;
                    data.ItemType = subList[0].ItemType;
                    ShowErrorMsg("子医嘱不能更改父医嘱类型!", IconType.Warning);
                    return;
                }
                // Besides the item, type 4 clears total and single quantities and their units.
                data.ItemType = 4;
                data.YjType = 0;
                data.ItemNames = "";
                data.ItemCode = "";
                data.TotalNum = null;
                data.TotalUnit = "";
                data.SingleNum = null;
                data.MeasureUnit = "";
            }
            if (data.IsZt)
            {
                data.ItemNames = "通用转抄";
            }
            // Every type except memo gets a temp or long prefix, temp when YiZhuType is 1 and long
            // for any other value, and the combined name selects the column rules from
            // CisUtils.GetJzLm. Memo rows use SetDisenableColumn with no argument. The same name,
            // prefixed or not, then drives the defaults and the receiving departments.
            if (!YiZhuUtils.YzTypeMemo.Equals(typeName))
            {
                if (YiZhuType == 1)
                {
                    typeName = YiZhuUtils.YzTypeTemp + typeName;
                }
                else
                {
                    typeName = YiZhuUtils.YzTypeLong + typeName;
                }
                var lm = CisUtils.GetJzLm(typeName);
                data.SetDisenableColumn(lm);
            }
            else
            {
                data.SetDisenableColumn();
            }
            string def = CisUtils.GetDefValue(typeName);
            ZhuYuanUtils.SetColumnDefValue(data, def);
            data.RecvDeptDict = HisLocalCacheUtil.HospitalDeptsByYzType(typeName);
        }
        
        /// <summary>
        /// 转换医嘱类型
        /// </summary> 
        private string RowTypeName(PatientYiZhuRec rowData)
        {
            // Looks up the row's code in TemplateItemType and, when the text holds a dash, keeps
            // the second piece. For example, "A-B" gives "B" and "A-B-C" also gives "B", while
            // text with no dash is returned whole. If the lookup throws, the result is ""; if the
            // looked-up value is null, the Length check throws and null is returned.
            var typeName = "";
            try
            {
                typeName = TemplateItemType[rowData.YzTypeCode]?.ToString();
                var types = typeName?.Split('-');
                if (types.Length > 1)
                {
                    typeName = types[1];
                }
            }
            catch (Exception e)
            {
            }
            return typeName;
        }

        /// <summary>
        /// 过滤医嘱数据源
        /// </summary> 
        private void FilterYiZhuDataSource(String type)
        {
            // Keeps the entries of OpenYiZhuDatas whose dynamic YzTypeCode equals type, giving
            // null when the source list is null. The type argument must not be null, since Equals
            // is called on it.
            OpenYiZhuViewDatas = OpenYiZhuDatas?.FindAll(n => { dynamic tmp = n;
            return type.Equals(tmp.YzTypeCode); });
        }
        /// <summary>
        /// 主脱标识选择
        /// </summary> 
        private void ZhuTuoChecked(object obj)
        {
            var data =YiZhuEditRow;
            if (data == null)
            {
                return;
            }
            // Runs after the check box has already changed IsZt. When a checked row has children,
            // a true answer from AlertConfirm unchecks it and returns. Otherwise the children are
            // removed and the row's group marker is cleared.
            if (data.IsZt)
            {
                List<PatientYiZhuRec> subList = QuerySubYiZhuInfo(data.YzNo);
                if (subList?.Count > 0)
                {
                    if (WdWinUtils.AlertConfirm("该医嘱存在子医嘱,是否继续操作!"))
                    {
                        data.IsZt = false;
                        return;
                    }

                    foreach (var subRow in subList)
                    {
                        YiZhuEditDatas.Remove(subRow);
                    }
                    data.YzGroup = "";
                }
                // The row becomes a text row of item type 4 with ZT_TYPE_CODE. Its receiving
                // department is the current department, and editing of the executing department is
                // turned off.
                data.IsZt = true;
                data.ItemNames = "脱注明:";
                data.ItemType = 4;
                data.YzTypeCode = ZT_TYPE_CODE;
                data.ReceiveDeptId = RenneZa.His.Common.His.his.DepartmentIdInt;
                data.IsExecuteDeptEdit = false;
                data.SetDisenableColumn();
            }
            else
            {
                if (string.IsNullOrEmpty(data.ItemNames))
                {
                    data.YzThing = data.ItemNames;
                }
                data.IsZt = false;
                // Unchecking makes the executing department editable again.
                data.IsExecuteDeptEdit = true;
            }
        }
        /// <summary>
        /// 使用途径联动子医嘱
        /// </summary> 
        private void TemplateTuJinChanged(object obj)
        {
            if (YiZhuEditRow == null)
            {
                return;
            }
            // The route spreads only from a top-level row to its children. Changing a child's
            // route leaves the parent and the other children as they were.
            if (YiZhuEditRow.FyzNo == 0)
            {
                var subArray = QuerySubYiZhuInfo(YiZhuEditRow.YzNo);
                foreach (var item in subArray ?? new List<PatientYiZhuRec>())
                {
                    item.DrugWayCode = YiZhuEditRow.DrugWayCode;
                }
            }
        }
    }
}
