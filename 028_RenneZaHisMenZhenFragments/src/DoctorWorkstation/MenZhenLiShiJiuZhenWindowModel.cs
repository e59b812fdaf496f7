using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common.Util;
using RenneZa.Common.Fragments;
using RenneZa.Common.Command;
using RenneZa.Emr.View;
using RenneZa.His.Common;
using RenneZa.His.Common.Enums;
using RenneZa.His.Models;
using RenneZa.His.Models.Model;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.His.MenZhen.Util;
using Renneza.Service.Client;
using RenneZa.Controls;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    //历史就诊
    public partial class MenZhenLiShiJiuZhenWindowModel : ListViewModel<object>
    {
        public MenZhenLiShiJiuZhenWindow Window;

        public string PatientName
        {
            get { return GetString("PatientName"); }
            set { SetValue(value, "PatientName"); }
        }
        public string MenZhenHaoMa
        {
            get { return GetString("MenZhenHaoMa"); }
            set { SetValue(value, "MenZhenHaoMa"); }
        }
        public string ShenFenZhenHao
        {
            get { return GetString("ShenFenZhenHao"); }
            set { SetValue(value, "ShenFenZhenHao"); }
        }

        public DateTime StartTime
        {
            get { return GetDateTime("StartTime"); }
            set { SetValue(value, "StartTime"); }
        }
        public DateTime EndTime
        {
            get { return GetDateTime("EndTime"); }
            set { SetValue(value, "EndTime"); }
        }



        public Dictionary<object, object> YzlxDict
        {
            get { return GetValue("YzlxDict") as Dictionary<object, object>; }
            set { SetValue(value, "YzlxDict"); }
        }

        public Dictionary<object, object> GyCodeDict
        {
            get { return GetValue("GyCodeDict") as Dictionary<object, object>; }
            set { SetValue(value, "GyCodeDict"); }
        }

        public Dictionary<object, object> YzplDict
        {
            get { return GetValue("YzplDict") as Dictionary<object, object>; }
            set { SetValue(value, "YzplDict"); }
        }

        public Dictionary<object, object> ZxksDict
        {
            get { return GetValue("ZxksDict") as Dictionary<object, object>; }
            set { SetValue(value, "ZxksDict"); }
        }

        private List<MzYzCostRecViewModel> yzCostRecList;
        public List<object> PatientJiuZhenList
        {
            get { return GetValue("PatientJiuZhenList") as List<object>; }
            set { SetValue(value, "PatientJiuZhenList"); }
        }

        public dynamic SelPatientJiuZhenItem
        {
            get { return GetValue("SelPatientJiuZhenItem"); }
            set
            {
                SetValue(value, "SelPatientJiuZhenItem");
                // Every non-null selection reloads the orders of that visit.
                if (value != null)
                {
                    GetPatientChengBenRec(value.FlowNo.ToString());
                }
            }
        }

        bool isMenuSelect;
        public ObservableCollection<MzYzRecViewModel> yzRecList
        {
            get
            {
                return GetValue("yzRecList") as ObservableCollection<MzYzRecViewModel>;
            }
            set
            {
                SetValue(value, "yzRecList");
            }
        }

        public MzYzRecViewModel SelYiZhuItem
        {
            get
            {
                return GetValue("SelYiZhuItem") as MzYzRecViewModel;
            }
            set
            {
                SetValue(value, "SelYiZhuItem");
            }
        }


        public int MainTabIndex
        {
            get { return GetInt("MainTabIndex"); }
            set
            {
                SetValue(value, "MainTabIndex");
                // Every tab change reloads the data for that tab.
                LoadInfo(value);
            }
        }

        public Dictionary<object, object> DateSpanDatas
        {
            get { return GetValue("DateSpanDatas") as Dictionary<object, object>; }
            set { SetValue(value, "DateSpanDatas"); }
        }

        public int SelectDateSpanType
        {
            get { return GetInt("SelectDateSpanType"); }
            set
            {
                // Values 1 and 2 change neither bound, so the range stays as it was set before.
                SetValue(value, "SelectDateSpanType");
                //近7天
                if (value == 3)
                {
                    // Starts seven days back at 00:00 and ends today at 23:59:59, so eight
                    // calendar days are covered. On the 10th this is the 3rd 00:00 to the 10th
                    // 23:59:59.
                    StartTime = DateTime.Parse(DateTime.Now.AddDays(-7).ToString("yyyy-MM-dd 00:00:00"));
                    EndTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 23:59:59"));
                }
                //本月
                else if (value == 4)
                {
                    StartTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-01 00:00:00"));
                    // Ends at midnight of the month's last day, not 23:59:59. In March this gives
                    // 03-01 00:00 to 03-31 00:00.
                    EndTime = DateTime.Parse(DateTime.Now.AddMonths(1).ToString("yyyy-MM-01 00:00:00")).AddDays(-1);
                }
                //上月
                else if (value == 5)
                {
                    StartTime = DateTime.Parse(DateTime.Now.AddMonths(-1).ToString("yyyy-MM-01 00:00:00"));
                    // The day before the first of this month at 00:00. In March this gives 02-01
                    // 00:00 to the last day of February at 00:00.
                    EndTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-01 00:00:00")).AddDays(-1);
                }
                //今日
                else if (value == 6)
                {
                    StartTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 00:00:00"));
                    EndTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 23:59:59"));
                }
            }
        }

        public int DateIndex
        {
            get { return GetInt("DateIndex"); }
            set { SetValue(value, "DateIndex"); }
        }

        private List<object> OpenYiZhuDatas
        {
            get { return GetValue("OpenYiZhuDatas") as List<object>; }
            set { SetValue(value, "OpenYiZhuDatas"); }
        }

        public ICommand CommandQuery
        {
            get
            {
                return new ActionCommand(a =>
                {
                    // An equal start and end is allowed. Only a start after the end is rejected.
                    if (StartTime > EndTime)
                    {
                        ShowErrorMsg("起始日期不能大于截至日期，请重新选择", RenneZa.Common.Constant.IconType.Error);
                        return;
                    }

                    LoadInfo(MainTabIndex);
                });
            }
        }

        public ICommand CommandClose
        {
            get
            {
                return new ActionCommand(a => { Window.Close(); });
            }
        }

        public ICommand CommandImport
        {
            get
            {
                return new ActionCommand(a =>
                {
                    importYiZhu(a);
                });
            }
        }

        public ICommand YzCheckedCommand
        {
            get
            {
                return new ActionCommand(a => { selectGroupYiZhu(a); }, 0);
            }
        }

        public ICommand CommandMenu
        {
            get
            {
                return new ActionCommand(a =>
                {
                    // The flag is true only while the matching filter entry's IsSelected is
                    // toggled.
                    isMenuSelect = true;
                    var d = GetList("YiZhuTypeFltList");
                    // Toggles the filter entry whose Type equals the current tab. If none matches,
                    // it only reloads.
                    var t = d.FirstOrDefault(s => GetInt(s, "Type") == MainTabIndex);
                    if (t != null)
                    {
                        SetValue(!GetBool(t, "IsSelected"), t, "IsSelected");
                    }
                    isMenuSelect = false;
                    LoadInfo(MainTabIndex);
                });
            }
        }

        public ICommand CommandReseat
        {
            get
            {
                return new ActionCommand(a =>
                {
                    var cond = GetList("YiZhuTypeFltList");
                    // A null or empty filter list returns without reloading.
                    if (cond == null || cond.Count == 0) return;
                    foreach (var c in cond)
                    {
                        c.SetValue("IsSelected", true);
                    }
                    // Every filter is reselected, then the data is reloaded with no tab index.
                    LoadInfo(null);
                });
            }
        }

        /// <summary>
        /// 加载就诊记录
        /// </summary>
        /// <param name="param"></param>
        private async Task LoadJiuZhenRec(object param)
        {
            try
            {
                // Both import buttons stay disabled until loading and open-infusion marking have
                // finished.
                Window.btn_import_province.IsEnabled = false;
                Window.btn_import_city.IsEnabled = false;
                //门诊历史就诊列表: the patient's visits; the first one becomes the selected visit
                await GetPatientJiuZhenList(null);
                //门诊药嘱: of the given visit, else of the selected one (its rows are JSON objects)
                string flowNo = param.GetDictValue<string>("FlowNo") ?? SelPatientJiuZhenItem?.FlowNo?.ToString();
                GetPatientChengBenRec(flowNo);
                if (yzRecList != null)
                {
                    // Scrolls to the first order of the first group found.
                    var m2 = yzRecList.FirstOrDefault(s => s.IsGroup == true && s.GroupOrder == 1);
                    if (m2 != null)
                    {
                        Window.lv_history.ScrollIntoView(m2);
                    }
                }
                //门诊输液记录
                if (OpenYiZhuDatas != null)
                {
                    foreach (var o in OpenYiZhuDatas)
                    {
                        // Records with IsClosed == 1 are skipped, so only infusions still open
                        // mark orders.
                        if (o.GetDictValue<int>("IsClosed") == 1) continue;
                        foreach (var yz in yzRecList)
                        {
                            if (yz.IsGroup == true)
                            {
                                // A grouped order matches an open record only when both the visit
                                // sequence and the group number are equal.
                                if (o.GetDictValue<string>("MenZhenXuHao") == yz.MenZhenXuHao && o.GetDictValue<string>("FenZuNo") == yz.FenZuNo)
                                {
                                    yz.IsOpen = true;
                                }
                            }
                            else
                            {
                                // An ungrouped order matches an open record of the same visit
                                // sequence whose FenZuNo is 0.
                                if (o.GetDictValue<string>("MenZhenXuHao") == yz.MenZhenXuHao && o.GetDictValue<int>("FenZuNo") == 0)
                                {
                                    yz.IsOpen = true;
                                }
                            }
                        }
                    }
                }
                Window.btn_import_province.IsEnabled = true;
                Window.btn_import_city.IsEnabled = true;
            }
            catch (Exception ex)
            {
                LogUtil.GetErrorLogger(GetType()).Error("PatientInfoWindow LoadJiuZhenRec:" + ex.Message);
            }
        }

#if false // repeat: the visit's orders load through GetPatientChengBenRec (.6, HTTP); this copy calls a WCF module no part has
        private void LoadYz(string flowNo)
        {
            var res = WCFManager.MzModule.MzGetYz(InterfaceEnum.就诊流水号, flowNo, null, null, null, EnumYzType.所有);
            if (res.Suss)
            {
                // A fresh collection on each load, so flags from the previous visit never carry
                // over. On failure the previous list is kept.
                yzRecList = new ObservableCollection<MzYzRecViewModel>((List<MzYzRecViewModel>)res.Data);
                SetYzGroupFlag();
            }
        }
#endif
        /// <summary>
        /// 设置医嘱组标识
        /// </summary>
        private void SetYzGroupFlag()
        {
            if (yzRecList == null || yzRecList.Count == 0) return;
            // Only grouped orders are flagged. Each distinct FenZuNo is handled once.
            var fzNos = yzRecList.Where(s => s.IsGroup == true).Select(s => s.FenZuNo).Distinct();
            foreach (var fz in fzNos)
            {
                var yzListWithGroup = GetGroupYz(fz);
                // A single-order group gets no flag.
                if (yzListWithGroup.Count() == 1) continue;
                foreach (var yz in yzListWithGroup)
                {
                    // Assumes GroupOrder runs 1..n within a group. For a group of three, orders 1,
                    // 2 and 3 get begin, middle and over.
                    if (yz.GroupOrder == 1)
                    {
                        yz.GroupFlag = SysConstant.YzGroupBegin;
                    }
                    else if (yz.GroupOrder == yzListWithGroup.Count())
                    {
                        yz.GroupFlag = SysConstant.YzGroupOver;
                    }
                    else
                    {
                        yz.GroupFlag = SysConstant.YzGroupMiddle;
                    }
                }
            }
        }

        private List<MzYzRecViewModel> GetGroupYz(string yzCode)
        {
            // Returns null for a blank group number or when there are no orders. Otherwise it
            // returns the orders sharing that FenZuNo.
            if (string.IsNullOrWhiteSpace(yzCode) || yzRecList == null || yzRecList.Count == 0) return null;
            return yzRecList.Where(s => s.FenZuNo == yzCode).ToList();
        }
    }
}
