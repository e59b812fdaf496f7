/*
 * Holds the bindable state and commands of a prescription window, keeping every value in the base
 * ListViewModel store under a string key through GetValue and SetValue. Assigning a non-null
 * patient reloads order data from the local cache and keeps a filtered view of it. Assigning a
 * drug to SelYp either builds the selected order row or, in edit mode, rewrites the selected row
 * of YzList in place while rejecting a drug that is already listed. Assigning FS recomputes
 * TotalAmount. The command properties are only storage slots, so their actions must be assigned
 * before the window binds to them.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common.HisCache;
using RenneZa.His.MenZhen.ViewModel;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    public partial class ZyCfWindowViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Backing field for Fragment; outside code can read it, but only this assembly can set it.
        /// </summary>
        private ZyCfWindow lbw;
        public static readonly string TYPE_NAME;

        /// <summary>
        /// 父窗口
        /// </summary>
        public ZyCfWindow Fragment
        {
            get
            {
                return lbw;
            }
            internal set
            {

                lbw = value;
            }
        }
        //自增
        private int Serri
        {
            // Each read advances the counter and returns the new value, so reads return 1, 2, 3
            // and so on from a fresh instance, and merely reading it uses up a number.
            get
            {
                _seri++;
                return _seri;
            }
        }

        /// <summary>
        /// 选择的病人
        /// </summary>
        public dynamic SelectJiuZhenPatient
        {
            // The store key is the property name, and the setter uses the same key.
            get => GetValue("SelectJiuZhenPatient");
            set
            {

                SetValue(value, "SelectJiuZhenPatient");
                // Setting the patient to null leaves both order lists as they were.
                if (value != null)
                {
                    // OpenYiZhuDatas holds every cached entry for the Mz_Flag category.
                    OpenYiZhuDatas = HisLocalCacheUtil.YiZhuDatas(HisLocalCacheUtil.Mz_Flag);
                    // OpenYiZhuViewDatas gets only the entries whose Type is 0. If the cache
                    // returns null, the view list also becomes null.
                    OpenYiZhuViewDatas = OpenYiZhuDatas?.FindAll(s => s.Type == 0);
                }

            }
        }


        /// <summary>
        /// 开医嘱数据
        /// </summary>
        public List<dynamic> OpenYiZhuDatas
        {
            get => GetValue("OpenYiZhuDatas") as List<dynamic>;
            set => SetValue(value, "OpenYiZhuDatas");
        }

        /// <summary>
        /// 开医嘱
        /// </summary>
        public List<dynamic> OpenYiZhuViewDatas
        {
            get => GetValue("OpenYiZhuViewDatas") as List<dynamic>;
            set => SetValue(value, "OpenYiZhuViewDatas");
        }

        /// <summary>
        /// 药品添加
        /// </summary>
        public ActionCommand CommandYpAdd
        {
            get => GetValue("CommandYpAdd") as ActionCommand;
            set => SetValue(value, "CommandYpAdd");
        }

        /// <summary>
        /// 删除药品
        /// </summary>
        public ActionCommand CommandYpDel
        {
            get => GetValue("CommandYpDel") as ActionCommand;
            set => SetValue(value, "CommandYpDel");
        }
        /// <summary>
        /// 上移药品
        /// </summary>
        public ActionCommand CommandYpMoveUp
        {
            get => GetValue("CommandYpMoveUp") as ActionCommand;
            set => SetValue(value, "CommandYpMoveUp");
        }

        /// <summary>
        /// 下移药品
        /// </summary>
        public ActionCommand CommandYpMoveDown
        {
            get => GetValue("CommandYpMoveDown") as ActionCommand;
            set => SetValue(value, "CommandYpMoveDown");
        }

        /// <summary>
        /// 保存事件
        /// </summary>
        public ActionCommand CommandSave
        {
            get => GetValue("CommandSave") as ActionCommand;
            set => SetValue(value, "CommandSave");
        }


        /// <summary>
        /// 关闭处方
        /// </summary>
        public ActionCommand CommandClose
        {
            get => GetValue("CommandClose") as ActionCommand;
            set => SetValue(value, "CommandClose");
        }

        /// <summary>
        /// 按键事件
        /// </summary>
        public ActionCommand CommandPreviewKeyDown
        {
            get => GetValue("CommandPreviewKeyDown") as ActionCommand;
            set => SetValue(value, "CommandPreviewKeyDown");
        }

        /// <summary>
        /// 计算总价
        /// </summary>
        public ActionCommand CommandCalculateTotal
        {
            get => GetValue("CommandCalculateTotal") as ActionCommand;
            set => SetValue(value, "CommandCalculateTotal");
        }

        /// <summary>
        /// 编辑模式
        /// </summary>
        public bool EditMode
        {
            // Chooses which path the SelYp setter takes.
            get => GetBool("EditMode");
            set => SetValue(value, "EditMode");
        }





        /// <summary>
        /// 计量单位
        /// </summary>
        public string MeasureUnit
        {
            get => GetString("MeasureUnit");
            set => SetValue(value, "MeasureUnit");
        }


        /// <summary>
        /// 当前选择药品
        /// </summary>
        public ExpandoObject SelYp
        {
            get => GetValue("SelYp") as ExpandoObject;
            set
            {
                SetValue(value, "SelYp");
                // A null drug is stored but changes no row and does not move focus.
                if (value == null) return;

                if (EditMode)
                {
                    // If the selected item is not in YzList, IndexOf gives -1 and edit mode
                    // changes nothing.
                    var idx = YzList.IndexOf(SelYzItem);
                    if (idx >= 0)
                    {
                        var ny = SetDataToYzModel(value);

                        // The comparison includes the row at idx, so choosing the drug that row
                        // already holds also counts as a duplicate.
                        if (YzList.Where(s=>s.YzThing==ny.YzThing).Any())
                        {
                            ShowErrorMsg("请不要选择相同的药品");
                            // This blank row, with zero course and zero unit price, is used only
                            // when the current item has no YzThing. Otherwise the current item is
                            // put back unchanged.
                            MzYzRecViewModel vm = new MzYzRecViewModel() { LiaoCheng = 0, UnitPrice = 0m };
                            if (SelYzItem?.YzThing != null)
                            {
                                vm = SelYzItem;
                            }
                            // Removing the row and inserting at the same idx keeps the row's
                            // position, so the list order stays the same.
                            YzList.RemoveAt(idx);
                            YzList.Insert(idx, vm);
                            SelYzItem = vm;
                        }
                        else
                        {
                            // Replacing at idx keeps the row's position and its neighbours.
                            YzList[idx] = ny;
                            SelYzItem = ny;
                        }


                    }
                }
                else
                {
                    // Outside edit mode only SelYzItem is built from the drug, and YzList is left
                    // as it is.
                    SelYzItem = SetDataToYzModel(value);
                }

                // Focus moves after every non-null drug selection, including a rejected duplicate.
                FocusUtil.MoveFocusToNext();
            }
        }


        /// <summary>
        /// 选中处方代码
        /// </summary>
        public string ChosCode
        {
            get => GetString("ChosCode");
            set => SetValue(value, "ChosCode");
        }


        /// <summary>
        /// 选中诊疗数据
        /// </summary>
        public ExpandoObject SelYzPl
        {
            get => GetValue("SelYzPl") as ExpandoObject;
            set
            {
                SetValue(value, "SelYzPl");

                // Unlike SelYp, this setter moves focus even when the value is null.
                FocusUtil.MoveFocusToNext();
            }
        }

        /// <summary>
        /// 诊疗代码
        /// </summary>
        public string YZPLCode
        {
            get => GetString("YZPLCode");
            set => SetValue(value, "YZPLCode");
        }


        /// <summary>
        /// 药品特殊用法字典
        /// </summary>
        public Dictionary<dynamic, dynamic> SpecialUseDict
        {
            get => GetValue("SpecialUseDict") as Dictionary<dynamic, dynamic>;
            set => SetValue(value, "SpecialUseDict");
        }

        /// <summary>
        /// 药品特殊用法集合
        /// </summary>
        public List<dynamic> SpecialUseDatas
        {
            get => GetValue("SpecialUseDatas") as List<dynamic>;
            set => SetValue(value, "SpecialUseDatas");
        }

        /// <summary>
        /// 特殊药品用法
        /// </summary>
        public string TSYF
        {
            get => GetString("TSYF");
            set => SetValue(value, "TSYF");
        }

        /// <summary>
        /// 待处理医嘱
        /// </summary>
        public string DCL
        {
            get => GetString("DCL");
            set => SetValue(value, "DCL");
        }

        /// <summary>
        /// 药品名称
        /// </summary>
        public string YpMc
        {
            get => GetString("YpMc");
            set => SetValue(value, "YpMc");
        }

        /// <summary>
        /// 方式
        /// </summary>
        public string FS
        {
            get => GetString("FS");
            set
            {
                // FS is stored before the total is recomputed.
                SetValue(value, "FS");
                // Every assignment, including null, recomputes the total, and TotalAmount holds
                // its string form.
                TotalAmount = CalculationTotalAumont().ToString();
            }
        }


        /// <summary>
        /// 状态
        /// </summary>
        public string ZT
        {
            get => GetString("ZT");
            set => SetValue(value, "ZT");
        }


        private List<dynamic> _jieDanDeptList;
        private bool _isMbEdit;
        private string _zsCode;

        /// <summary>
        /// Counter behind Serri, starting at zero.
        /// </summary>
        private int _seri;
    }
}
