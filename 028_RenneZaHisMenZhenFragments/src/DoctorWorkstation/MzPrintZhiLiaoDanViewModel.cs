/*
 * Lists a visit's orders that can go on a treatment slip and prints the ones the user picks.
 * InitData fills two lookup dictionaries from the drug-route cache and a fixed code table.
 * LoadData keeps the visit's flow code and order list, then rebuilds the dynamics rows from orders
 * that pass a status, group and slip-type filter. Print reads those rows and the stored flow code,
 * so LoadData must run first with a non-blank flow code. Errors in InitData and Print are shown in
 * an alert rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;
using System.Dynamic;

using RenneZa.His.Common;
using RenneZa.His.MenZhen.Util;
using RenneZa.His.MenZhen.ViewModel;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    public class MzPrintZhiLiaoDanViewModel : RenneZa.Common.Fragments.ListViewModel<Object>
    {
        /// <summary>
        /// Both fields are set only by LoadData and keep the values of the last call that had a
        /// non-blank flow code.
        /// </summary>
        List<MzYzRecViewModel> yiZhuList;
        string flowCode;
        /// <summary>
        /// One ExpandoObject per printable order; its IsChecked flag decides whether Print includes
        /// the order's YzCode.
        /// </summary>
        public ObservableCollection<dynamic> dynamics
        {
            get { return (ObservableCollection<dynamic>)GetValue("dynamics"); }
            set { SetValue(value, "dynamics"); }
        }

        public dynamic SelItem
        {
            get { return GetValue("SelItem"); }
            set { SetValue(value, "SelItem"); }
        }

        public Dictionary<Object,Object> GyCodeDict
        {
            get { return (Dictionary<Object,Object>)GetValue("GyCodeDict"); }
            set { SetValue(value, "GyCodeDict"); }
        }

        public Dictionary<Object, Object> YzFyBsDict
        {
            get { return (Dictionary<Object, Object>)GetValue("YzFyBsDict"); }
            set { SetValue(value, "YzFyBsDict"); }
        }

        internal void InitData()
        {
            try
            {
                var gyDrugWayLst = RenneZa.His.MenZhen.Util.CommDataCache.DrugWayList;
                // This is null when the drug-way cache is null. A duplicate cHowId makes
                // ToDictionary throw into the catch below, which leaves YzFyBsDict unset.
                // The route rows carry no slip type: its value is empty.
                GyCodeDict = gyDrugWayLst?.ToDictionary(k => k.cHowId, v => (object)"");

                // A new dictionary is built on every call, so calling InitData again does not fail
                // on the Add calls below with duplicate keys.
                YzFyBsDict = new Dictionary<Object, Object>();
                YzFyBsDict.Add("O", "1");  //外购药 1.写入附页2
                YzFyBsDict.Add("I", "1");  //院内药 1.写入附页2
                YzFyBsDict.Add("Z1", "1");  //中药饮片 1.写入附页2
                YzFyBsDict.Add("Z2", "11");  //中药颗粒  11写入附页4
                YzFyBsDict.Add("CO", "1"); //自备药 1.写入附页2
                YzFyBsDict.Add("EX", "12"); //制剂 12写入附页1  
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message, "执行错误");
            }
        }

        internal void LoadData(List<MzYzRecViewModel> yzLst,string flowCode)
        {
            // A blank flow code returns at once and leaves the stored fields and the existing rows
            // unchanged.
            if (string.IsNullOrWhiteSpace(flowCode)){
                return;
            }

            this.flowCode = flowCode;
            yiZhuList = yzLst;

            // The collection is created once and then cleared, so each load replaces the previous
            // rows in the same instance.
            if (dynamics == null)
            {
                dynamics = new ObservableCollection<dynamic>();
            }
            dynamics.Clear();

            // The parameter defaults to "3" and holds slip types separated by semicolons, e.g.
            // "3;7" gives ["3","7"], with empty pieces dropped.
            var noFswZzDanXiang = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100266, 3.ToString(), false); 
            var noFswZzDanXiangLst = noFswZzDanXiang.Split(new string[] { ";", }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var m in yiZhuList)
            {
                // Only orders with Status above 10 and FyzCode equal to Constants.FyzZZ are
                // candidates.
                if (m.Status > 10 && string.Equals(m.FyzCode, Constants.FyzZZ))
                {
                    // Slip type "5" is used when the order has no route code.
                    string ypgycode = 5.ToString() ?? "";
                    if (!string.IsNullOrWhiteSpace(m.DrugWayCode))
                    {
                        ypgycode = ChuFangUtil.GetDanJuTypeByGytj(m.DrugWayCode);
                    }
                    // Orders whose slip type is in the parameter list skip both checks below.
                    // Others need FareType 4 and a DbId that is null or 0, and must not have
                    // YzTypeCode equal to SysConstant.ZhongYaoCode. Example: with list ["3"], an
                    // order whose type is "5", FareType 4 and DbId 0 is kept unless it has that
                    // type code.
                    if (!noFswZzDanXiangLst.Contains(ypgycode))
                    {
                        if(m.FareType != 4 || (m.DbId != null && m.DbId != 0)){
                            continue;
                        }
                        if (string.Equals(m.YzTypeCode, SysConstant.ZhongYaoCode))
                        {
                            continue;
                        }
                    }

                    dynamic dynamic = new ExpandoObject();
                    dynamic.IsChecked = false;
                    dynamic.DbId = m.FareType;
                    dynamic.YzThing = m.YzThing;
                    dynamic.DrugWayCode = m.DrugWayCode;
                    dynamic.DrugWayName = m.DrugWayName;
                    // Print collects this value from the checked rows.
                    dynamic.YzCode = m.YzCode;  //医嘱Code
                    dynamics.Add(dynamic);
                }
            }
        }

        internal void Print(bool isPrintAll, bool isPreview,bool isFk)
        {
            try
            {
                // With no rows loaded, nothing is printed and no message is shown.
                if(dynamics == null || dynamics.Count == 0)
                {
                    return;
                }
                if (isPrintAll)
                {
                    // The flag is set on the shared rows, so they stay checked after this print.
                    dynamics.ToList().ForEach(c => { c.IsChecked = true; });
                }
                string reportCode = "";
                // The fee flag wins. Otherwise SYS_PA_100027 equal to Flag1 chooses the mzBbgy07
                // report and any other value chooses mzYfgy03.
                if (isFk)
                {
                    reportCode = "repfk17";
                }
                else if (string.Equals(Common.HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100027, ""), Constants.Flag1))
                {
                    reportCode = Common.HisModule.HisReport(ModuleId, "mzBbgy07", "");
                }
                else
                {
                    reportCode = Common.HisModule.HisReport(ModuleId, "mzYfgy03", "");
                }

                StringBuilder sbYzCode = new StringBuilder();
                dynamics.ToList().ForEach(t => { 
                    if(t.IsChecked)
                    {
                        if (sbYzCode.Length > 0)
                        {
                            sbYzCode.Append(",");
                        }
                        sbYzCode.Append("'").Append(t.YzCode).Append("'");
                    }
                });
                // If no row is checked, the user is alerted and no report is printed.
                if(sbYzCode.Length <= 0)
                {
                    WdWinUtils.Alert("请勾选需要打印的药品信息！", "执行错误");
                    return;
                }
                else
                {
                    Dictionary<String, Object> paramDict = new Dictionary<String, Object>();
                    paramDict.Add("flowCode", flowCode);
                    paramDict.Add("yzCodes", $"({sbYzCode})");
                    paramDict.Add("showTotalMoney", Constants.Flag1);
                    MzReportUtil.MzChuFangPrint(reportCode, paramDict, isPreview);
                }

            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message, "执行错误");
            }
        }
    }
}
