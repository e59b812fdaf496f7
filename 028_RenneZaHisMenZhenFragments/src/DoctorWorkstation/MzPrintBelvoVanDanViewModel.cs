/*
 * Builds a checkable list of one visit's doctor's orders and prints the chosen ones as a report.
 * LoadData filters the incoming orders, keeps them in yiZhuList and turns each into an
 * ExpandoObject row in dynamics with a serial number and IsSelected set to false. Print gathers
 * the YzCode of every selected row, posts the codes with the stored flowCode to a server page,
 * converts the reply to a DataTable and passes it to the report printer. Print relies on the rows
 * and flowCode that LoadData sets, so LoadData must run first. InitData separately fills DeptDict
 * with department codes mapped to names.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Calling.Core;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.MenZhen.Util;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.His.Models;
using static Renneza.Service.Client.ServiceRequestV2;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    public class MzPrintBelvoVanDanViewModel : ListViewModel<object>
    {
        private List<MzYzRecViewModel> yiZhuList;
        /// <summary>
        /// Flow code from the last LoadData call that was not blank; Print sends it with the
        /// request.
        /// </summary>
        private string flowCode;
        public Dictionary<object,object> DeptDict { get => (Dictionary<object, object>)GetValue("DeptDict"); set => SetValue(value, "DeptDict"); }
        public ObservableCollection<dynamic> dynamics { get => (ObservableCollection<dynamic>)GetValue("dynamics"); set => SetValue(value, "dynamics"); }
        public dynamic SelItem
        {
            get => GetValue("SelItem"); set => SetValue(value, "SelItem");
        }

        internal void InitData() {
            try
            {
                // Keys are department codes as strings. A duplicate code makes ToDictionary throw,
                // and the catch then shows the message while DeptDict keeps its previous value.
                DeptDict = CommDataCache.AllDeptList.ToDictionary(a => a.DeptCode.ToString(), a=>a.DeptName);
            }
            catch (Exception e)
            {

                WdWinUtils.Alert(e.Message, "错误提示");
            }

        }


        internal void LoadData(List<MzYzRecViewModel> yzLst,string flowCode)
        {
            
            // A blank flow code returns before anything is cleared, so the earlier rows and
            // flowCode remain in place.
            if (string.IsNullOrWhiteSpace(flowCode))
            {
                return;
            }
            this.flowCode = flowCode;
            if (yiZhuList == null)
            {
                yiZhuList = new List<MzYzRecViewModel>();
            }
            yiZhuList.Clear();
            if(dynamics == null)
            {
                dynamics = new ObservableCollection<dynamic>();
            }
            dynamics.Clear();

            // Only orders with Status above 10 are considered. When parameter SYS_PA_100126 is
            // "1", every such order is kept. Otherwise an order is kept only for type LS, YZ, HY,
            // HC, CZ, TR, ZJ or SP. For example, a status-20 order of type KT is kept only when
            // the parameter is "1".
            yzLst.Where(t => t.Status > 10).ToList().ForEach(c =>
            {
                if (HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100126, "",false).Equals("1"))
                {
                    yiZhuList.Add(c);
                }
                else if (c.YzTypeCode.Equals("LS") ||
                    (!c.YzTypeCode.Equals("KT")
                        && (c.YzTypeCode.Equals("YZ") || c.YzTypeCode.Equals("HY")
                        || c.YzTypeCode.Equals("HC")
                        || c.YzTypeCode.Equals("CZ") || c.YzTypeCode.Equals("TR") || c.YzTypeCode.Equals("ZJ") || c.YzTypeCode.Equals("SP"))))
                {
                    //只有临时医嘱和药品才进入队列
                    yiZhuList.Add(c);
                }
            });
            // If no order passes the filter, dynamics stays empty and a later Print returns at
            // once.
            if (yiZhuList==null || yiZhuList.Count==0)
            {
                return;
            }
            // Serial numbers count from 1 in filtered order, so three kept orders get 1, 2 and 3.
            var index = 1;
            foreach (var item in yiZhuList)
            {
                dynamic stu = new ExpandoObject();
                stu.IsSelected = false;
                stu.Serial = index;
                stu.YzThing = item.YzThing;
                stu.ReceiveDeptId = item.ReceiveDeptId;
                stu.YzCode = item.YzCode;
                dynamics.Add(stu);
                index++;
            }
        }
        internal async Task Print(dynamic reportParam, bool isPrintAll, bool isPreview)
        {
            if (dynamics == null || dynamics.Count == 0)
            {
                return;
            }
            if (isPrintAll)
            {
                // Marking every row as selected also changes the rows themselves, so they stay
                // checked after printing.
                dynamics.ToList().ForEach(a => { a.IsSelected = true; });
            }
            
            string reportName = HisModule.HisReport(ModuleId, HisReportConstants.REPORT_YICHANGPHJD, "");
            // A parameter value of "D" switches to the alternate report template.
            if (string.Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100009, ""), "D"))
            {
                reportName = HisModule.HisReport(ModuleId, HisReportConstants.REPORT_YICHANGPHJD1, "");
            }
            //获取需打印数据
            List<string> yzCodeList = new List<string>();
            dynamics.ToList().ForEach(b =>
            {
                if (b.IsSelected)
                {
                    yzCodeList.Add(b.YzCode);
                }
            });
            if (yzCodeList.Count <= 0)
            {
                WdWinUtils.Alert("请选择数据", "错误提示");
                return;
            }
            var jsonData = await Post("his_mz_doctorworkstation/yzchujiapref.jsp").Json()
                .Add("yzCodeLst", yzCodeList).Add("flowCode",flowCode).Add("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                .RequestAsync("");
            // Serialising to JSON and back turns the dynamic reply into a DataTable the report can
            // use.
            var res = JsonConvert.DeserializeObject<DataTable>(JsonConvert.SerializeObject(jsonData.Dynamics(true)));
            await MzReportUtil.MzDanJuPrint(reportName, reportParam, res, isPreview);
        }
    }
}
