/*
 * Edits one order record (YiZhuInfo) and its list of cost rows (YzFareDatas) for a fragment
 * screen. InitDatas must run first: it loads the receiving departments, the order, its rows, the
 * display flags read from module parameters, and every command. A drug picked in the search
 * control fills the currently selected row (FareRow). Changes to the single dose or the order's
 * total count recompute each row's money and quantity, then the overall total. The order's content
 * text is rebuilt from the rows. Deleted rows that are marked IsUpdate are recorded in a list
 * owned by the caller, and submit checks the order and then each row before closing the parent
 * fragment.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// The view model keeps its bindable values in the base class's named value store through
    /// GetValue and SetValue. Only GyPinLv, the two ZyYzShow flags, ZhongYaoYiZhu, PreSelectFareRow
    /// and delFareBuilder are plain members.
    /// </summary>
    public class ZhongYaoChuFangViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// CloseFrament closes this fragment's parent, so this must be set before submit or cancel
        /// can run.
        /// </summary>
        internal Fragment Fragment { get; set; }

        /// <summary>
        ///     上一次选中的费用行
        /// </summary>
        private ZyYzCostRecExt PreSelectFareRow;

        /// <summary>
        ///     护理医嘱
        /// </summary>
        public PatientYiZhuRec YiZhuInfo
        {
            // Returns null until InitDatas or a caller assigns the order.
            get => (PatientYiZhuRec)GetValue("YiZhuInfo");
            set
            {
                // The display text YzThing starts as a copy of ItemNames on every assignment, so
                // the two match until ResetYiZhuContent rewrites both.
                if (value != null) value.YzThing = value.ItemNames;
                SetValue(value, "YiZhuInfo");
            }
        }

        /// <summary>
        ///     是否长期医嘱
        /// </summary>
        public int YiZhuType
        {
            get => GetInt("YiZhuType");
            set => SetValue(value, "YiZhuType");
        }

        /// <summary>
        ///     是否为长期医嘱
        /// </summary>
        public bool IsLong
        {
            // An unset value reads as true, so the screen treats the order as long-term until
            // InitDatas sets the flag from yiZhuType.
            get => GetValue(nameof(IsLong)) as bool? ?? true;
            set => SetValue(value, nameof(IsLong));
        }

        /// <summary>
        ///     费用数据集合
        /// </summary>
        public ObservableCollection<ZyYzCostRecExt> YzFareDatas
        {
            get => (ObservableCollection<ZyYzCostRecExt>)GetValue(nameof(YzFareDatas));
            set => SetValue(value, nameof(YzFareDatas));
        }

        /// <summary>
        ///     根据医嘱内容明细生成医嘱内容
        /// </summary>
        private void ResetYiZhuContent()
        {
            // A non-empty ZhongYaoYiZhu, loaded from a module parameter in InitDatas, is used as
            // the content text as it stands, and the rows are then ignored.
            var yzContent = ZhongYaoYiZhu;

            if (string.IsNullOrEmpty(yzContent))
            {
                var sb = new StringBuilder(30);

                var fareds = YzFareDatas ?? new ObservableCollection<ZyYzCostRecExt>();

                foreach (var yzFare in fareds)
                {
                    var countAndYongFa = "";

                    try
                    {
                        // Rows with no item name, such as a freshly added empty row, add nothing
                        // to the text.
                        if (string.IsNullOrEmpty(yzFare.ItemName)) continue;

                        var special_example_desc = "";
                        // Special usage is shown only when both its flag is on and the row has
                        // non-blank usage text. It then appears inside the dose brackets, so it is
                        // dropped whenever ZyYzShowOnceCount is off.
                        if (ZyYzShowSpecialUse && !string.IsNullOrWhiteSpace(yzFare.SpecialUsage))
                            special_example_desc = "," + yzFare.SpecialUsage;

                        if (ZyYzShowOnceCount)
                            countAndYongFa =
                                "(" + yzFare.SingleNum + yzFare.UnitName + special_example_desc + ")";

                        // Example with both flags on: a row A with SingleNum 10, UnitName g and
                        // usage X, followed by a row B with 5 g, gives "A(10g,X),B(5g),". The
                        // trailing comma is removed below.
                        sb.Append(yzFare.ItemName + countAndYongFa + ",");
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                }

                if (sb.Length > 0) sb.Remove(sb.Length - 1, 1);

                yzContent = sb.ToString();
            }

            // YiZhuInfo must be set before this runs, since both fields are written through it.
            YiZhuInfo.ItemNames = yzContent;
            YiZhuInfo.YzThing = yzContent;
        }

        /// <summary>
        ///     药品查询控件父级行
        /// </summary>
        public dynamic YaoPinSeachRow
        {
            get => GetValue(nameof(YaoPinSeachRow));
            set
            {
                SetValue(value, nameof(YaoPinSeachRow));
                // Setting the search row immediately fills the selected cost row from it.
                this.YaoPinRowSelected(value);
            }
        }

        /// <summary>
        ///     共用频次数据
        /// </summary>
        public List<dynamic> GyPinLv { get; set; }

        /// <summary>
        ///     选中的费用行
        /// </summary>
        public ZyYzCostRecExt FareRow
        {
            get => (ZyYzCostRecExt)GetValue("FareRow");
            set
            {
                // Only the previously selected row loses its edit flag. A null value does nothing
                // else, so the stored FareRow keeps the old row.
                if (PreSelectFareRow!=null)
                {
                    PreSelectFareRow.IsFareRowEdit = false;
                }

                if (value == null) return;
                value.IsFareRowEdit = true;
                // Selecting a row makes the row editable but turns off quantity editing on it.
                value.IsFareQuantEdit = false;
                PreSelectFareRow = value;
                SetValue(value, "FareRow");
            }
        }

        /// <summary>
        ///     界面加载成功后设置界面默认焦点获取
        /// </summary>
        public bool InitFocus
        {
            get => GetBool("InitFocus");
            set => SetValue(value, "InitFocus");
        }

        /// <summary>
        ///     特殊用法
        /// </summary>
        public dynamic SpecialUse
        {
            get => GetValue("SpecialUse");
            set => SetValue(value, "SpecialUse");
        }

        /// <summary>
        ///     总费用
        /// </summary>
        public decimal TotalMoney
        {
            get => GetDecimal("TotalMoney");
            set => SetValue(value, "TotalMoney");
        }

        /// <summary>
        ///     打开录入界面过去的数据
        /// </summary>
        public List<dynamic> OpenYiZhuViewDatas
        {
            get => (List<dynamic>)GetValue("OpenYiZhuViewDatas");
            set => SetValue(value, "OpenYiZhuViewDatas");
        }

        /// <summary>
        ///     费用界面配药名称输入框显示名称和医嘱行名称
        /// </summary>
        public string NameItemStyle
        {
            get => GetString("NameItemStyle");
            set => SetValue(value, "NameItemStyle");
        }

        /// <summary>
        ///     特殊用法数据
        /// </summary>
        public List<dynamic> SpecialUseDatas
        {
            get => (List<dynamic>)GetValue("SpecialUseDatas");
            set => SetValue(value, "SpecialUseDatas");
        }

        /// <summary>
        ///     是否展示单次剂量
        /// </summary>
        public bool ZyYzShowOnceCount { get; set; }

        /// <summary>
        ///     是否显示特殊用法
        /// </summary>
        public bool ZyYzShowSpecialUse { get; set; }

        /// <summary>
        ///     接收科室
        /// </summary>
        public Dictionary<dynamic, dynamic> ReceiveDeptDatas
        {
            get => (Dictionary<dynamic, dynamic>)GetValue("ReceiveDeptDatas");
            set => SetValue(value, "ReceiveDeptDatas");
        }

        /// <summary>
        /// Holds the fixed content text from a module parameter. It is loaded last in InitDatas, so
        /// it is empty until then.
        /// </summary>
        string ZhongYaoYiZhu { get; set; }

        /// <summary>
        ///     科室变化command
        /// </summary>
        public ICommand CommandDeptChanged
        {
            get => (ICommand)GetValue("CommandDeptChanged");
            set => SetValue(value, "CommandDeptChanged");
        }

        /// <summary>
        ///     共用频次的command
        /// </summary>
        public ICommand CommandPinLvChanged
        {
            get => (ICommand)GetValue("CommandPinLvChanged");
            set => SetValue(value, "CommandPinLvChanged");
        }

        /// <summary>
        ///     增加费用行command
        /// </summary>
        public ICommand CommandAddFareRow
        {
            get => (ICommand)GetValue("CommandAddFareRow");
            set => SetValue(value, "CommandAddFareRow");
        }

        /// <summary>
        ///     删除费用行command
        /// </summary>
        public ICommand CommandDelFareRow
        {
            get => (ICommand)GetValue("CommandDelFareRow");
            set => SetValue(value, "CommandDelFareRow");
        }

        /// <summary>
        ///     总量改变时重新计算
        /// </summary>
        public ICommand CommandTotalCountChanged
        {
            get => (ICommand)GetValue("CommandTotalCountChanged");
            set => SetValue(value, "CommandTotalCountChanged");
        }

        /// <summary>
        ///     单次剂量加变化重新计算
        /// </summary>
        public ICommand CommandOnceCountChanged
        {
            get => (ICommand)GetValue("CommandOnceCountChanged");
            set => SetValue(value, "CommandOnceCountChanged");
        }

        /// <summary>
        ///     药品搜索框关闭命令
        /// </summary>
        public ICommand CommandUseClosed
        {
            get => (ICommand)GetValue("CommandUseClosed");
            set => SetValue(value, "CommandUseClosed");
        }

        /// <summary>
        ///     费用界面提交
        /// </summary>
        public ICommand CommandSubmit
        {
            get => (ICommand)GetValue("CommandSubmit");
            set => SetValue(value, "CommandSubmit");
        }

        /// <summary>
        ///     费用界面关闭命令
        /// </summary>
        public ICommand CommandCancel
        {
            get => (ICommand)GetValue("CommandCancel");
            set => SetValue(value, "CommandCancel");
        }

        /// <summary>
        ///     已删除的费用行Id
        /// </summary>
        List<long> delFareBuilder;

        /// <summary>
        ///     初始化一个页面中使用的数据项
        /// </summary>
        /// <param name="yiZhuInfo">护理医嘱item</param>
        /// <param name="yiZhuType">医嘱类型</param>
        /// <param name="gyPinLv">共用频率</param>
        public void InitDatas(PatientYiZhuRec yiZhuInfo, int yiZhuType,
            List<dynamic> gyPinLv, List<long> delFareBuilder)
        {
            WaitMessage = "数据加载中......";
            try
            {
                InitFocus = true;

                #region ZhongYao为页面中使用的列表数据集

                // The department list is filtered by an attribute from the local cache. It feeds
                // both the department dictionary, keyed by Id as a string, and the default choice
                // below.
                var tbDept = HisLocalCacheUtil.DeptDatasByAttr("Attr4");

                ReceiveDeptDatas = tbDept.ToDictionary(k => k.Id.ToString(), v => v.Name);

                #endregion

                #region 护理医嘱对象

                YiZhuInfo = yiZhuInfo;

                // When the order has no receiving department, the first cached department whose
                // name contains the fixed text becomes the default. If none matches, the Id stays
                // 0 and submit will refuse the order.
                if (YiZhuInfo.ReceiveDeptId == 0)
                {
                    var item = tbDept.FirstOrDefault(a => (bool)a.Name.Contains("指纳吗林颗粒"));
                    if (item != null)
                        YiZhuInfo.ReceiveDeptId = long.Parse(item.Id.ToString());
                }

                #endregion

                #region 费用数据

                // The row collection is shared with the order object when it has one, so edits
                // here change the order's own collection.
                YzFareDatas = yiZhuInfo.YzFareDatas ??
                              new ObservableCollection<ZyYzCostRecExt>();

                // Rows are recomputed and totalled before YiZhuType, the flags and the commands
                // are set. This only works because YiZhuInfo was assigned above.
                TotalCountChangedCommand(null);

                BuildTotalCost();

                #endregion

                YiZhuType = yiZhuType;
                IsLong = yiZhuType == 1;
                // The caller's list is stored as it is, and DeleteFareRow appends ids to it, so
                // the caller sees the deletions without any copy.
                this.delFareBuilder = delFareBuilder;

                GyPinLv = gyPinLv;

                // These two flags decide whether ResetYiZhuContent adds the dose and the special
                // usage to each item name.
                ZyYzShowOnceCount = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100001, "0", "1", false);
                ZyYzShowSpecialUse = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100310, "0", "1", false);
                dynamic dynamicObj = new System.Dynamic.ExpandoObject();
                // The helper writes the style onto a scratch dynamic object, and only its
                // ItemNameStyle is kept.
                SearchBoxColumnStyleUtils.YzNameItemStyle(dynamicObj, "指纳吗林颗粒", false, ModuleId);
                NameItemStyle = dynamicObj.ItemNameStyle;
                SpecialUseDatas = HisLocalCacheUtil.LoadGroupData("1168");
                CommandDeptChanged = new ActionCommand(DeptChanged, 0);
                CommandPinLvChanged = new ActionCommand(PinLvChanged, 0);
                CommandAddFareRow = new ActionCommand(AddFareRow, 0);
                CommandDelFareRow = new ActionCommand(DelFareRow, 0);
                CommandOnceCountChanged = new ActionCommand(OnceCountChangedCommand, 0);
                CommandTotalCountChanged = new ActionCommand(TotalCountChangedCommand, 0);

                CommandUseClosed = new ActionCommand(OnUseClosed, 500);
                CommandSubmit = new ActionCommand(YiZhuFareSummit, 500);
                CommandCancel = new ActionCommand(CloseFrament, 500);

                ZhongYaoYiZhu = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100248,"");

            }
            catch (Exception ex)
            {
                // Any failure here is only written to the console, so the properties and commands
                // after the failing step stay unset. WaitMessage is still cleared by the finally
                // block.
                Console.WriteLine(ex.Message);
            }
            finally
            {
                WaitMessage = "";
            }
        }

        /// <summary>
        ///     计算总费用
        /// </summary>
        void BuildTotalCost()
        {
            // Sums each row's TotalMoney and multiplies the sum by the order's total count, which
            // counts as 1 when unset. For example, rows of 2.5 and 1.5 with TotalNum 3 give 12.
            var decimalTotalCost = 0.0m;

            foreach (var item in YzFareDatas)
            {
                decimalTotalCost += item.TotalMoney;
            }

            TotalMoney = decimalTotalCost * (YiZhuInfo.TotalNum ?? 1);
        }

        private void OnUseClosed(object obj)
        {
            // Runs when the drug search closes. A row left without an item code gets focus back so
            // the user can search again.
            var fareItem = FareRow;

            if (fareItem == null) return;

            if (string.IsNullOrWhiteSpace(fareItem.ItemCode))
            {
                FareRow.NewZyRowFocus = true;
                // 未选择或者搜索到的为空
                return;
            }

            // Closing the search on the last row after a drug was chosen appends a new empty row.
            // Closing it on an earlier row leaves the list as it is.
            var num = YzFareDatas.IndexOf(fareItem);
            if (YzFareDatas.Count - 1 == num)
                AddFareRow(null);
        }

        /// <summary>
        ///     科室变化时同步费用行接收科室
        /// </summary>
        public void DeptChanged(object obj)
        {
            // Copies the order's receiving department to every row, so all rows share one
            // department.
            foreach (var fareRow in YzFareDatas ?? new ObservableCollection<ZyYzCostRecExt>())
                fareRow.ReceiveDeptId = YiZhuInfo.ReceiveDeptId;
        }

        /// <summary>
        ///     药品搜索控件选中行
        /// </summary>
        /// <param name="rowData"></param>
        private void YaoPinRowSelected(dynamic rowData)
        {
            var num = 1;

            try
            {
                var fareRow = FareRow;

                // Nothing happens without both a picked drug and a selected row. Any exception in
                // the mapping below is swallowed, leaving the row only partly filled.
                if (rowData == null || fareRow == null) //为空时
                {
                    return;
                }

                //检测是否重复录入
                if (YzFareDatas.FirstOrDefault(t => t.ItemCode == rowData.Id) != null)
                {
                    WdWinUtils.Alert($"{rowData.Name}不能重复录入", "提醒");
                    fareRow.ItemName = "";
                    fareRow.ItemCode = "";
                    return;
                }

                fareRow.FareType = 3;
                fareRow.ItemCode = rowData.Id;
                fareRow.ItemName = rowData.Name;
                // The price is rounded to four decimal places by formatting it and parsing it
                // back. The retail price copies it.
                fareRow.Price = decimal.Parse(rowData.Sfdj.ToString("0.0000"));

                //药品
                fareRow.RetailPrice = fareRow.Price;
                fareRow.Spec = rowData.BigPack;
                fareRow.Jx = rowData.Jx;
                fareRow.UnitId = long.Parse(rowData.UnitId);
                fareRow.UnitName = rowData.UnitName;
                fareRow.DictMeterFactor = NumberUtil.ToDecimal(rowData.ChangeRate, 1);
                fareRow.FareTypeName = (rowData.TypeName);

                fareRow.CostCategoryId = rowData.CostClass;
                // Every newly picked drug starts with a single dose of 1. The row's money is not
                // recomputed here, so the totals update only on the next dose or total-count
                // change.
                fareRow.SingleNum = num;
                fareRow.MeasureUnit = rowData.UnitName;
                fareRow.RecvDeptMap = YiZhuInfo.RecvDeptDict;
                // The content text is rebuilt right away so that the order shows the new drug
                // name.
                ResetYiZhuContent();
            }
            catch
            {
            }
        }

        /// <summary>
        ///     新增空费用行
        /// </summary>
        private void AddFareRow(object obj)
        {
            var num = 1;
            // The new row gets a fresh Snowflake id. It takes its Virtue from YiZhuType and its
            // order number from YiZhuInfo, so InitDatas must have set both first.
            var fareRow = new ZyYzCostRecExt
            {
                IsPriceEdit = false, // 是否价格可编辑
                IsFareRowEdit = true,
                IsFareDbData = false,
                ItemName = "", // 费用名称
                ItemCode = "", // 费用代码
                SingleNum = num, // 单次剂量
                Farely = "1", // 数量
                Flag = 0, // 是否已经完结
                Virtue = YiZhuType,
                YzNo = YiZhuInfo.YzNo, // 医嘱序号
                PriceTang = 0, // 药品的几倍价
                MeasureUnit = "",
                YzFareId = SnowflakeTool.NextId()
            };

            YzFareDatas.Add(fareRow);

            // Selecting the new row clears the edit flag on the previously selected row.
            FareRow = fareRow;

            YzRowFocusAfterAdded();
        }

        /// <summary>
        ///     新增行之后对焦到新增行
        /// </summary>
        private async void YzRowFocusAfterAdded()
        {
            // Focus is raised 100 ms later on whatever row is selected at that moment, after the
            // new row has been added and selected.
            await Task.Delay(100);
            FareRow.NewZyRowFocus = true;
        }

        /// <summary>
        ///     共用频次
        /// </summary>
        private void PinLvChanged(object obj)
        {
            var yzRow = YiZhuInfo;
            // Looks up the order's frequency code in the shared frequency list and copies its
            // name, interval and daily perform values onto the order. An unknown code changes
            // nothing.
            var item = GyPinLv.FirstOrDefault(_ => _.Id == yzRow.FrequenceCode);
            if (item == null)
                return;

            yzRow.FrequenceName = item.Name;
            yzRow.IntervalNum = (int)item.IntervalNum;
            yzRow.IntervalUnit = item.IntervalUnit;
            yzRow.IntervalPerformTimes = (int)item.PerformNumOneDay;
            yzRow.PerformDate = item.PerformTimes;
        }

        /// <summary>
        ///     删除制定行
        /// </summary>
        private void DelFareRow(object obj)
        {
            // Needs a non-empty list and a selected row. The row is recorded as deleted before it
            // is removed.
            if ((YzFareDatas?.Count ?? 0) == 0 || FareRow == null) return;

            DeleteFareRow(FareRow);

            var rowIndex = YzFareDatas.IndexOf(FareRow);

            YzFareDatas.Remove(FareRow);

            if (YzFareDatas.Count > 0)
            {
                // Selection moves to the row that takes the removed row's place. When the last row
                // was removed it moves back one: with 3 rows, removing index 2 leaves 2 rows, so
                // index 2 becomes 1.
                if (rowIndex == YzFareDatas.Count) rowIndex--;
                FareRow = YzFareDatas[rowIndex];
            }

            BuildTotalCost();
        }

        /// <summary>
        ///     记录已删除的费用行
        /// </summary>
        /// <param name="fareRow"></param>
        private void DeleteFareRow(ZyYzCostRecExt fareRow)
        {
            // Only rows marked IsUpdate are recorded, so rows added in this session are dropped
            // without a trace. delFareBuilder must have come from InitDatas.
            if (fareRow.IsUpdate) delFareBuilder.Add(fareRow.YzFareId);
        }

        private void TotalCountChangedCommand(object obj)
        {
            // A change to the total count affects every row's quantity, so all rows are recomputed
            // before the total.
            foreach (var fareRow in YzFareDatas) OnceCountChanged(fareRow);

            BuildTotalCost();
        }

        /// <summary>
        ///     单次剂量数量发生变化
        /// </summary>
        private void OnceCountChangedCommand(object obj)
        {
            // Only the selected row is recomputed, and then the text and the total follow from it.
            OnceCountChanged(FareRow);

            ResetYiZhuContent();

            BuildTotalCost();
        }

        /// <summary>
        ///     费用界面单次和总数数量发生变化重新计算金额
        /// </summary>
        /// <param name="fareRow"></param>
        private void OnceCountChanged(ZyYzCostRecExt fareRow)
        {
            try
            {
                // An unset dose counts as 1. For example, a price of 0.5 with a dose of 10 gives
                // money of 5, and a total count of 7 gives a quantity of 70. Exceptions are
                // swallowed, leaving the row's old values.
                var singleNum = fareRow.SingleNum ?? 1;
                fareRow.TotalMoney = fareRow.Price * singleNum;
                fareRow.Quantity = singleNum * (YiZhuInfo.TotalNum ?? 1);
            }
            catch
            {
            }
        }

        /// <summary>
        ///     费用界面保存
        /// </summary>
        private void YiZhuFareSummit(object obj)
        {
            var yzRow = YiZhuInfo;

            // The text is rebuilt from the current rows before this check; the rows are
            // re-validated and the text rebuilt again afterwards.
            ResetYiZhuContent();
            // The checks run in order and stop at the first failure: content text, receiving
            // department, total count, drug route, and a frequency only for long-term orders.
            if (string.IsNullOrEmpty(yzRow.ItemNames))
            {
                WdWinUtils.Alert(Messager, "医嘱内容字段未检测到数据，请选择药品", IconType.Warning, "提醒");
                return;
            }

            if (yzRow.ReceiveDeptId == 0)
            {
                WdWinUtils.Alert(Messager, "接收科室未选择或录入", IconType.Warning, "提醒");
                return;
            }

            if (yzRow.TotalNum == null)
            {
                WdWinUtils.Alert(Messager, "总量未录入", IconType.Warning, "提醒");
                return;
            }

            if (string.IsNullOrEmpty(yzRow.DrugWayCode))
            {
                WdWinUtils.Alert(Messager, "请未录入用药途径", IconType.Warning, "提醒");
                return;
            }

            if (IsLong && string.IsNullOrEmpty(yzRow.FrequenceCode))
            {
                WdWinUtils.Alert(Messager, "命令为长期时，请选择频率", IconType.Warning, "提醒");
                return;
            }

            // Each row needs an item code and a non-negative dose, so a zero dose passes. The
            // first bad row is selected and focused, and rows after it are not checked or
            // recomputed.
            foreach (var fareItem in YzFareDatas ?? new ObservableCollection<ZyYzCostRecExt>())
            {
                if (string.IsNullOrEmpty(fareItem.ItemCode))
                {
                    FareRow = fareItem;
                    fareItem.NewZyRowFocus = true;
                    WdWinUtils.Alert(Messager, "请录入费用项目名称", IconType.Warning, "提醒");
                    return;
                }

                if (fareItem.SingleNum == null)
                {
                    FareRow = fareItem;
                    fareItem.ZyRowShuLiangFocus = true;
                    WdWinUtils.Alert(Messager, "请录入单次剂量", IconType.Warning, "提醒");
                    return;
                }

                decimal num;
                if (!decimal.TryParse(fareItem.SingleNum.ToString(), out num) || num < 0)
                {
                    // A negative dose is cleared so that the user must enter it again.
                    fareItem.SingleNum = null;
                    FareRow = fareItem;
                    fareItem.ZyRowShuLiangFocus = true;
                    WdWinUtils.Alert(Messager, "单次剂量为小于0的数据,请重新录入", IconType.Warning, "提醒");
                    return;
                }

                // Each valid row's money and quantity are refreshed. The overall TotalMoney is not
                // rebuilt here.
                OnceCountChanged(fareItem);
            }

            // The text is rebuilt again after every row has passed.
            ResetYiZhuContent();

            // A successful submit closes the parent fragment. The edited data stays in YiZhuInfo
            // and its row collection.
            CloseFrament(null);
        }

        private void CloseFrament(object obj)
        {
            // Fails if Fragment or its parent was never set.
            Fragment.ParentFragment.Close();
        }
    }
}
