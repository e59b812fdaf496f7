/*
 * Backs a window where a doctor builds a list of order records (YzList) and a matching list of
 * cost records (YzFyList), which are linked by equal YzCode values. InitData must run first: it
 * creates both collections, hooks ComputeFare to every YzList change and builds the lookup
 * dictionaries from the shared caches. The add, delete and move commands edit YzList and keep the
 * YzCode links in YzFyList in step. Save checks frequency, dose count and route, runs ComputeFare
 * and SetYzAttributes, closes the fragment, then hands both lists to the fragment's
 * ActionFragmentClosed callback.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.MenZhen.Util;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.Common.Fragments;
using RenneZa.Common.Constant;
using RenneZa.Common.Model;
using RenneZa.Common.Util;
using RenneZa.His.Models.Model;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    public partial class ZyCfWindowViewModel : ListViewModel<object>
    {
        #region 公共属性
        /// <summary>
        /// 给药途径
        /// </summary>
        public ExpandoObject SelGyCode
        {
            get { return GetValue<ExpandoObject>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Route key. Save accepts it only if it is a key of GyCodeDict. At the end of InitData it
        /// is set to the key whose name is "口服", if one exists.
        /// </summary>
        public string GYCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        #endregion

        #region 集合属性
        /// <summary>
        /// Text form of CalculationTotalAumont. OnCommandCalculateTotal is the only code here that
        /// sets it.
        /// </summary>
        public string TotalAmount
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 传入的当病人医嘱列表
        /// </summary>
        public ObservableCollection<MzYzRecViewModel> YzList
        {
            // InitData creates this collection and attaches ComputeFare to its CollectionChanged
            // event, so every Add, Remove and Move recomputes. Assigning a new collection later
            // drops that handler.
            get { return GetValue<ObservableCollection<MzYzRecViewModel>>(); }
            set { SetValue(value); }
        }

        public MzYzRecViewModel SelYzItem
        {
            get { return GetValue<MzYzRecViewModel>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Cost records belong to an order when their YzCode equals the order's YzCode. Delete and
        /// move rely on that link. This is a plain List, so edits to it raise no change
        /// notifications.
        /// </summary>
        public List<MzYzCostRecViewModel> YzFyList
        {
            get { return GetValue<List<MzYzCostRecViewModel>>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 药顿 数据源
        /// </summary>
        public List<object> GyPinLvDatas
        {
            get { return GetValue<List<object>>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 药顿 字典
        /// </summary>
        public Dictionary<object, object> YzplDict
        {
            // Built in InitData from the cached frequency list, keyed by cGiveCode as a string. A
            // duplicate or null code makes ToDictionary throw, and InitData's catch reports it as
            // a warning.
            get { return GetValue<Dictionary<object, object>>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 给药途径 数据源
        /// </summary>
        public List<object> GyTuJinDatas
        {
            get { return GetValue<List<object>>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 给药途径 字典
        /// </summary>
        public Dictionary<object, object> GyCodeDict
        {
            get { return GetValue<Dictionary<object, object>>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 单位 数据源
        /// </summary>
        public Dictionary<object, object> DwDict
        {
            // Built in InitData by reading the UnitCode and UnitName properties of each cached
            // unit entry.
            get { return GetValue<Dictionary<object, object>>(); }
            set { SetValue(value); }
        }
        #endregion

        #region 医嘱名称列元素
        /// <summary>
        /// Set together with NameItemStyle in InitData, to either 16 with "*" or 14 with "*,*,#",
        /// depending on parameter SYS_PA_100203.
        /// </summary>
        public int ColumnCount
        {
            get { return GetInt(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 医嘱名称列元素
        /// </summary>
        public string NameItemStyle
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        #endregion

        #region Method
        /// <summary>
        /// 添加药品
        /// </summary>
        /// <param name="obj"></param>
        internal void OnCommandYpAdd(object obj)
        {
            // There are two modes. When EditMode is off, the selected drug is validated and
            // appended with its single dose. When EditMode is on, a blank record is appended
            // instead.
            if (!EditMode)
            {
                if (!Validate())
                {
                    return;
                }
                if (SelYp == null)
                {
                    ShowErrorMsg("请先选择要添加的药品", IconType.Warning);
                    return;
                }
                //添加验证。
                if (string.IsNullOrWhiteSpace(DCL))
                {
                    ShowErrorMsg("请先填写药品的单次量，再进行添加！", IconType.Warning);
                    return;
                }
                // The dose must be non-empty and decimal text. For example, "2.5" passes and later
                // becomes SingleNum 2.5, while "2,5x" is rejected.
                if (!NumberUtil.StrIsDecimal(DCL))
                {
                    ShowErrorMsg("药品的单次量必须是数字，请核实后重试！", IconType.Warning);
                    return;
                }
                if (SelYzItem == null)
                {
                    ShowErrorMsg("请先选择要添加的药品", IconType.Warning);
                    return;
                }
                // A duplicate is rejected and focus goes back to the drug search box so another
                // drug can be picked.
                if (IsExistYp(SelYzItem))
                {
                    ShowErrorMsg("该药品已经添加，请选择其他药品！", IconType.Warning);
                    Fragment.sboxYp.Focus();
                    return;
                }
                // The SelYzItem instance itself is added, so the row in YzList and SelYzItem are
                // the same object.
                SelYzItem.SingleNum = NumberUtil.ToDecimal(DCL);
                SelYzItem.SpecialUsage = TSYF;
                YzList.Add(SelYzItem);
                // Dose, special usage, name, selection and search text are all cleared so the next
                // drug starts from empty inputs.
                DCL = "";
                TSYF = "";
                YpMc = "";
                SelYp = null;
                Fragment.sboxYp.Text = "";
                Fragment.sboxYp.Focus();
            }
            else
            {
                // Blank rows cannot be added while any record has ColectFlag "1" or "3"; each flag
                // has its own message.
                var index = YzList.ToList().FindIndex(u => u.ColectFlag == "1");
                if (index > -1)
                {
                    ShowErrorMsg("代录不能在模板状态下添加!", IconType.Warning);
                    return;
                }

                index =  YzList.ToList().FindIndex(u => u.ColectFlag == "3");
                if (index > -1)
                {
                    ShowErrorMsg("病假条不能在模板状态下添加!", IconType.Warning);
                    return;
                }

                // The new row starts with LiaoCheng 0 and UnitPrice 0. Adding it fires
                // CollectionChanged and so ComputeFare.
                MzYzRecViewModel item = new MzYzRecViewModel();
                item.LiaoCheng = 0;
                item.UnitPrice = 0m;
                YzList.Add(item);
            }
        }


        /// <summary>
        /// 删除药品
        /// </summary>
        /// <param name="obj"></param>
        internal void OnCommandYpDel(object obj)
        {

            // Does nothing when no row is selected.
            if (SelYzItem == null)
            {
                return;
            }

            try
            {
                // FindAll returns a separate list, so removing from YzFyList inside ForEach does
                // not change the list being iterated. All cost records with the selected YzCode
                // are removed.
                YzFyList.FindAll(u => u.YzCode == SelYzItem.YzCode)?.ForEach(s =>
                {
                    YzFyList.Remove(s);
                });

                // The order row is removed after its costs, so the ComputeFare triggered by this
                // removal no longer sees those cost records.
                YzList.Remove(SelYzItem);
            }
            catch (Exception ex)
            {
                ShowErrorMsg(ex, IconType.Error);
            }
        }

        /// <summary>
        /// 药品上移
        /// </summary>
        /// <param name="obj"></param>
        internal void OnCommandYpMoveUp(object obj)
        {
            try
            {
                // Moves the selected row up one place by swapping its YzCode with the row above
                // and then moving the row object. A failure is shown as an error message.
                var currYzCode = "";
                var exchangeYzCode = "";
                var tmpYzCode = "";

                if (SelYzItem == null)
                {
                    return;
                }
                var index = YzList.IndexOf(SelYzItem);
                // The first row cannot move up.
                if (index == 0)
                {
                    return;
                }

                var currItem = SelYzItem;
                var moveUpItem = YzList[index - 1];

                // A temporary Snowflake id keeps the two rows' cost records from merging during
                // the swap. Trace with selected code A and the code above B: the selected row and
                // its costs get T, then the upper row and its costs get A, then the selected row
                // and the T costs get B.
                tmpYzCode = SnowflakeTool.NextId().ToString();
                currYzCode = currItem.YzCode;
                exchangeYzCode = moveUpItem.YzCode;

                currItem.YzCode = tmpYzCode;
                YzFyList.ForEach(m =>
                {
                    if (m.YzCode == currYzCode)
                    {
                        m.YzCode = tmpYzCode;
                    }
                });

                moveUpItem.YzCode = currYzCode;
                YzFyList.ForEach(m =>
                {
                    if (m.YzCode == exchangeYzCode)
                    {
                        m.YzCode = currYzCode;
                    }
                });

                currItem.YzCode = exchangeYzCode;
                YzFyList.ForEach(m =>
                {
                    if (m.YzCode == tmpYzCode)
                    {
                        m.YzCode = exchangeYzCode;
                    }
                });

                // The arguments are evaluated left to right, so an index of 5 becomes Move(5, 4).
                // After the move each position keeps its original YzCode, and every cost record
                // stays with the row it belonged to.
                YzList.Move(index, --index);
            }
            catch (Exception ex)
            {
                ShowErrorMsg(ex, IconType.Error);
            }
        }

        /// <summary>
        /// 药品下移
        /// </summary>
        /// <param name="obj"></param>
        internal void OnCommandYpMoveDown(object obj)
        {
            // Mirrors OnCommandYpMoveUp, swapping with the row below. The variable moveUpItem here
            // holds the lower row.
            try
            {
                var currYzCode = "";
                var exchangeYzCode = "";
                var tmpYzCode = "";

                if (SelYzItem == null)
                {
                    return;
                }
                var index = YzList.IndexOf(SelYzItem);
                // The last row cannot move down.
                if (index == YzList.Count - 1)
                {
                    return;
                }

                var currItem = SelYzItem;
                var moveUpItem = YzList[index + 1];

                // The same three-step swap through a temporary id as in the move-up command, so
                // the cost records follow their rows.
                tmpYzCode = SnowflakeTool.NextId().ToString();
                currYzCode = currItem.YzCode;
                exchangeYzCode = moveUpItem.YzCode;

                currItem.YzCode = tmpYzCode;
                YzFyList.ForEach(m =>
                {
                    if (m.YzCode == currYzCode)
                    {
                        m.YzCode = tmpYzCode;
                    }
                });

                moveUpItem.YzCode = currYzCode;
                YzFyList.ForEach(m =>
                {
                    if (m.YzCode == exchangeYzCode)
                    {
                        m.YzCode = currYzCode;
                    }
                });

                currItem.YzCode = exchangeYzCode;
                YzFyList.ForEach(m =>
                {
                    if (m.YzCode == tmpYzCode)
                    {
                        m.YzCode = exchangeYzCode;
                    }
                });

                // For example, an index of 2 becomes Move(2, 3).
                YzList.Move(index, ++index);
            }
            catch (Exception ex)
            {
                ShowErrorMsg(ex, IconType.Error);
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="obj"></param>
        internal void OnCommandSave(object obj)
        {
            // The checks run in this order and each stops the save with a warning: frequency
            // present, frequency code among the YzplDict keys, dose count present and an integer,
            // route present and a GyCodeDict key.
            if (string.IsNullOrEmpty(YZPLCode))
            {
                ShowErrorMsg("药频不能为空,请重新选择药频!", IconType.Warning);
                return;
            }
            if (!YzplDict.Keys.Contains(YZPLCode))
            {
                ShowErrorMsg("未匹配药频代码, 请重新输入药频！", IconType.Warning);
                return;
            }

            // FS must parse as an int, so "1.5" or "abc" is rejected. The parsed count is not used
            // afterwards.
            if (string.IsNullOrWhiteSpace(FS) || !int.TryParse(FS, out int count))
            {
                ShowErrorMsg("请先填写药品的付数，再进行添加！", IconType.Warning);
                return;
            }

            if (string.IsNullOrWhiteSpace(GYCode))
            {
                ShowErrorMsg("给药途径不能为空，不能保存！", IconType.Warning);
                return;
            }

            if (!string.IsNullOrWhiteSpace(GYCode))
            {
                if (!GyCodeDict.ContainsKey(GYCode))
                {
                    ShowErrorMsg("未匹配到给药途径，请重新填写！", IconType.Warning);
                    return;
                }
            }
            
            try
            {
                // If ComputeFare or SetYzAttributes throws, Close and the callback are skipped,
                // the window stays open and the message is shown in an alert.
                ComputeFare();
                SetYzAttributes();
                Fragment.Close();
                // The callback gets a new List copied from YzList and the YzFyList instance
                // itself.
                Fragment.ActionFragmentClosed?.Invoke(YzList.ToList(), YzFyList);
            }
            catch (Exception exception)
            {
                WdWinUtils.Alert(exception.Message, "提示");
            }
        }

        /// <summary>
        /// 取消 or 关闭
        /// </summary>
        /// <param name="obj"></param>
        internal void OnCommandClose(object obj)
        {
            Fragment.Close();
        }
        /// <summary>
        /// 计算总价
        /// </summary>
        /// <param name="obj"></param>
        internal void OnCommandCalculateTotal(object obj)
        {
            // Only this command refreshes TotalAmount. Adding, removing or moving rows does not
            // update it.
            TotalAmount = CalculationTotalAumont().ToString();
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        internal void InitData(List<object> jieDanDeptList, bool isMbEdit, string zsCode, object SelectJiuZhenPatient)
        {
            try
            {
                // EditMode is on only when parameter SYS_PA_100357 equals "是".
                EditMode = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100357, "") == "是" ? true : false;
                this.SelectJiuZhenPatient = SelectJiuZhenPatient;
                MeasureUnit = "mL";
                FS = "1";//默认增加一天药量
                _jieDanDeptList = jieDanDeptList;
                _isMbEdit = isMbEdit;
                _zsCode = zsCode;
                YzList = new ObservableCollection<MzYzRecViewModel>();
                YzList.CollectionChanged += (l, m) => ComputeFare();
                YzFyList = new List<MzYzCostRecViewModel>();
                // The default passed for SYS_PA_100203 is "是" or "否", depending on
                // IsShowCountryInfo. The parameter's value then picks the column layout.
                if("是".Equals(HisModule.HisParam(ModuleId,HisSysParam.SYS_PA_100203,
                    RenneZa.His.Common.His.his.IsShowCountryInfo ? "是" : "否", false)))
                {
                    ColumnCount = 16;
                    NameItemStyle = "*";
                }
                else
                {
                    ColumnCount = 14;
                    NameItemStyle = "*,*,#";
                }

                //医院标识
                ChosCode = RenneZa.His.Common.His.his.HospitalCode;

                #region 缓存
                GyPinLvDatas = CommDataCache.FrequenceList;
                if (CommDataCache.FrequenceList != null)
                {
                    // Each dictionary is built only when its cache list is non-null; otherwise the
                    // property keeps its previous value.
                    YzplDict = CommDataCache.FrequenceList.ToDictionary(u => (object)u.cGiveCode?.ToString(), v => (object)v.cGiveName);
                }

                if (CommDataCache.DrugWayList != null)
                {
                    GyCodeDict = CommDataCache.DrugWayList.ToDictionary(u => (object)u.cHowId?.ToString(), v => (object)v.cHowName);
                }

                GyTuJinDatas = CommDataCache.DrugWayList;

                if (CommDataCache.ProjectUnit != null)
                {
                    DwDict = CommDataCache.ProjectUnit.ToDictionary(u => ObjectPropertyExtension.GetProperty((object)u, "UnitCode"), m => ObjectPropertyExtension.GetProperty((object)m, "UnitName"));
                }

                // Loads table HIS_SUG_0019 filtered on BZ_STATE "0", passing USE_SORTNO as the
                // third argument.
                SpecialUseDatas = HisLocalCacheUtil.LoadTableData("HIS_SUG_0019", new Dictionary<string, object>
                {
                    { "BZ_STATE","0" }
                }, "USE_SORTNO");
                if (SpecialUseDatas != null)
                {
                    // SpecialUsage is both key and value, so the dictionary works as a lookup set
                    // of the allowed texts.
                    SpecialUseDict = SpecialUseDatas.ToDictionary(m => ObjectPropertyExtension.GetProperty((object)m, "SpecialUsage"), n => ObjectPropertyExtension.GetProperty((object)n, "SpecialUsage"));
                }
                #endregion

                //药频
                if (YzList != null && YzList.Count > 0)
                {


                    var yzs = YzList.Where(m => m.YzTypeCode == "05");
                    if (yzs != null && yzs.Count() > 0)
                    {

                        var yz = yzs.First();
                        if (yz == null)
                        {
                            return;
                        }

                        YZPLCode = yz.FrequenceCode;

                        FS = yz.FuShu.ToString();



                        GYCode = yz.DrugWayCode;


                        ZT = yz.DoctorZt;
                    }

                    
                }


                // The route named "口服" becomes the default. Comparing with default(KeyValuePair)
                // detects that no entry matched, in which case GYCode keeps any value set above.
                var defaultGei = GyCodeDict.FirstOrDefault(m => "口服".Equals(m.Value));
                if (!default(KeyValuePair<object, object>).Equals(defaultGei))
                {
                    GYCode = defaultGei.Key.ToString();
                }
            }
            catch(Exception e)
            {
                // Any exception ends initialization at that step, and only its message is sent as
                // a warning.
                Messager.Send(e.Message, IconType.Warning);
            }
        }

        /// <summary>
        /// 计算总价
        /// </summary>
        /// <returns></returns>
        private decimal CalculationTotalAumont()
        {
            // Adds up Amount over all rows and multiplies the sum by NumberUtil.ToInt(FS, 1). For
            // example, amounts 10.5 and 4.5 with FS "3" give 15 × 3 = 45. An empty or null YzList
            // gives 0.
            decimal tmpTotalAumont = 0;
            if(YzList != null && YzList.Count > 0)
            {
                YzList.ToList().ForEach(u =>
                {
                    tmpTotalAumont += u.Amount;
                });
            }

            return tmpTotalAumont * NumberUtil.ToInt(FS,1);
        }
        #endregion


    }
}
