/*
 * Lists a patient's drug orders that belong on a slip titled "附药单" and prints the ones the user
 * picks, either through one named report or as pages of five numbered order lines. LoadData must
 * run first: it keeps the order list and flow code in fields and fills the dynamics rows. Each row
 * is an ExpandoObject whose ChoseFlag the user can toggle. Print gathers the YzCode of every
 * flagged row and, depending on system parameter SYS_PA_100056, either hands the comma-joined
 * codes to a report or builds one DataTable per page. The page path rebuilds each line's text from
 * the stored orders through GetYpStrByYzCode and GetInstructions, which look up frequency and
 * route names in CommDataCache.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using System.Collections.ObjectModel;
using RenneZa.His.Common;
using RenneZa.His.MenZhen.Util;
using RenneZa.His.MenZhen.ViewModel;
using System.Data;
using RenneZa.His.Common.Helper;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    /// <summary>
    ///  附药单预览输入框
    /// </summary>
    public class MzPrintFuYaoDanViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Orders from the last LoadData call; GetYpStrByYzCode searches it for both the printed
        /// order and its attached materials, so Print relies on LoadData having run.
        /// </summary>
        private List<MzYzRecViewModel> yiZhuList;
        /// <summary>
        /// Flow code from the last LoadData call, sent to the report as the processCode parameter.
        /// </summary>
        private string flowCode;

        /// <summary>
        /// One row per listable order, rebuilt by LoadData; Print reads only ChoseFlag and YzCode
        /// from each row.
        /// </summary>
        public ObservableCollection<dynamic> dynamics
        {
            get { return GetValue<ObservableCollection<dynamic>>(); }
            set { SetValue(value); }
        }
        public dynamic SelItem
        {
            get { return GetValue<dynamic>(); }
            set { SetValue(value, nameof(SelItem)); }
        }

        /// <summary>
        /// Filled by InitData with one entry per route id.
        /// </summary>
        public Dictionary<dynamic, dynamic> GyCodeDict
        {
            get { return GetValue<Dictionary<dynamic, dynamic>>(); }
            set { SetValue(value); }
        }

        internal void LoadData(List<MzYzRecViewModel> yzLst, string flowCode)
        {
            // A blank flowCode returns at once and leaves the earlier fields and rows as they
            // were.
            if (string.IsNullOrWhiteSpace(flowCode))
            {
                return;
            }
            this.flowCode = flowCode;
            yiZhuList = yzLst;
            if (dynamics == null)
            {
                this.dynamics = new ObservableCollection<dynamic>();
            }
            // The existing collection is reused, so bound views keep the same instance, but all
            // previous rows are dropped.
            this.dynamics.Clear();
            //读取系统参数中处方类型要进行处方总动的集合
            string[] danJuTypes = HisModule.HisParam(this.ModuleId, HisSysParam.SYS_PA_100267, 1.ToString())
                .Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            //给医嘱添加选中标记
            foreach (var yiZhuModel in yiZhuList)
            {
                // Only orders with Status above 10, FyzCode "0" and a route code are listed; an
                // order whose FyzCode holds another order's YzCode is instead printed as attached
                // material of that order.
                if (yiZhuModel.Status > 10 && string.Equals(yiZhuModel.FyzCode, "0") && !string.IsNullOrWhiteSpace(yiZhuModel.DrugWayCode))
                {
                    // The route code is mapped to a slip type, and the order is listed only if
                    // that type is among the comma-separated types from SYS_PA_100267, which
                    // defaults to "1".
                    var danJuType = ChuFangUtil.GetDanJuTypeByGytj(yiZhuModel.DrugWayCode);
                    if (danJuTypes.Contains(danJuType))
                    {
                        dynamic dynamic = new ExpandoObject();
                        // Rows start unselected; Print takes only rows with ChoseFlag true unless
                        // isPrintAll is set.
                        dynamic.ChoseFlag = false;
                        dynamic.YzContent = yiZhuModel.YzThing;
                        // GytjName holds the route code itself, not a looked-up name.
                        dynamic.GytjName = yiZhuModel.DrugWayCode;
                        dynamic.YzCode = yiZhuModel.YzCode;
                        this.dynamics.Add(dynamic);
                    }
                }
            }
        }

        /// <summary>
        /// 初始化给药途径类型字典
        /// </summary>
        internal void InitData()
        {
            // This is null when DrugWayList is null. ToDictionary throws if two routes share a
            // cHowId. The route rows carry no slip type: its value is empty.
            GyCodeDict = CommDataCache.DrugWayList?.ToDictionary(k => k.cHowId, v => (object)"");
        }

        /// <summary>
        /// Exceptions from any step, including lookup failures in GetInstructions, are caught at
        /// the end and shown in an alert.
        /// </summary>
        internal async Task Print(dynamic reportParam, bool isPrintAll, bool isPreview)
        {
            try
            {
                if (this.dynamics == null || this.dynamics.Count == 0)
                {
                    return;
                }
                if (isPrintAll)
                {
                    // Marks every row as chosen; the flags stay set after printing.
                    this.dynamics.ToList().ForEach(d => d.ChoseFlag = true);
                }
                StringBuilder sbYzCode = new StringBuilder();
                // Example: chosen rows with codes A, B and C give "A,B,C".
                this.dynamics.ToList().ForEach(d =>
                {
                    if (d.ChoseFlag)
                    {
                        if (sbYzCode.Length > 0)
                        {
                            sbYzCode.Append(",");
                        }
                        sbYzCode.Append(d.YzCode);
                    }
                });
                // With nothing selected the user is told and no report is printed.
                if (sbYzCode.Length <= 0)
                {
                    WdWinUtils.Alert("请先选择需打印的医嘱", "提示");
                    return;
                }
                //判断是否默认预览
                if (string.Equals(HisModule.HisParam(this.ModuleId, HisSysParam.SYS_PA_100056, ""), "0") || string.Equals(HisModule.HisParam(this.ModuleId, HisSysParam.SYS_PA_100056, ""), "2"))
                {
                    var reportName = "";
                    // Value "0" picks the MzPrintFuYaoDan report and "2" picks
                    // MzPrintFuYaoDanByYzCode; both receive the same parameters.
                    if (string.Equals(HisModule.HisParam(this.ModuleId, HisSysParam.SYS_PA_100056, ""), "0"))
                    {
                        reportName = HisModule.HisReport(this.ModuleId, "MzPrintFuYaoDan", "");
                    }
                    else
                    {
                        reportName = HisModule.HisReport(this.ModuleId, "MzPrintFuYaoDanByYzCode", "");
                    }
                    // reportParam is extended in place, so the caller's object carries these keys
                    // afterwards; the codes go in as one quoted string such as 'A,B,C'.
                    reportParam.Add("processCode", this.flowCode);
                    //医嘱编码,多个以逗号隔开
                    reportParam.Add("yzCode", string.Format("'{0}'", sbYzCode));
                    //处方标题
                    reportParam.Add("danJuTitle", "附药单");
                    await MzReportUtil.MzDanJuPrint(reportName, reportParam, null, isPreview);
                }
                else
                {
                    // Any other parameter value prints in pages of onePageNum codes.
                    string[] ypInfoArr = sbYzCode.ToString().Split(',');
                    int onePageNum = 5;
                    //合并药品编编码
                    StringBuilder sb = new StringBuilder();
                    // Codes are joined with "," inside a group and "|" before every fifth code, so
                    // seven codes c1 to c7 become "c1,c2,c3,c4,c5|c6,c7" and print as two pages.
                    for (int i = 0; i < ypInfoArr.Length; i++)
                    {
                        if (sb.Length > 0)
                        {
                            if (i % onePageNum == 0)
                            {
                                sb.Append("|");
                            }
                            else
                            {
                                sb.Append(",");
                            }
                        }
                        sb.Append(ypInfoArr[i]);
                    }
                    //根据分隔符“|”分割成多个数组
                    string[] ypCodeArr = sb.ToString().Split('|');
                    //调用模板统一打印报表
                    foreach (var ypCodes in ypCodeArr)
                    {
                        //报表名
                        var reportName = HisModule.HisReport(this.ModuleId, "MzPrintFuYaoDanByPage", "");
                        // Each page gets a one-row, one-column table whose YzCodes cell holds all
                        // of that page's order lines.
                        DataTable dt = new DataTable();//要打印的数据源
                        dt.Columns.Add("YzCodes");
                        DataRow dr = dt.NewRow();
                        //设置要引用的字段
                        string[] ypCode = ypCodes.Split(',');
                        // b counts only lines that produced text, so a code with no matching order
                        // leaves no gap in the numbering; with five codes per page b stays within
                        // 1 to 5.
                        int b = 1;
                        string md;
                        StringBuilder sb2 = new StringBuilder();
                        foreach (var item in ypCode)
                        {
                            md = GetYpStrByYzCode(item);
                            if (!string.IsNullOrWhiteSpace(md))
                            {
                                sb2.Append(GetBM(b));
                                sb2.Append(md);
                                sb2.Append("；");
                                b++;
                            }
                        }
                        dr["YzCodes"] = sb2.ToString();
                        dt.Rows.Add(dr);
                        // The same reportParam serves every page, with :dataSource replaced before
                        // each awaited print, so pages print one after another.
                        reportParam[":dataSource"] = dt;
                        await ReportHelper.PrintAsync(reportName, reportParam, isPreview);
                    }
                }
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(e.Message, "提示");
            }
        }
        /// <summary>
        /// Returns a fixed label for 1 through 10; any other value gives the number followed by
        /// "、", so 11 gives "11、".
        /// </summary>
        private string GetBM(int i)
        {
            if (i == 1)
            {
                return "(⒈)";
            }
            else if (i == 2)
            {
                return "(⒉)";
            }
            else if (i == 3)
            {
                return "(⒊)";
            }
            else if (i == 4)
            {
                return "(⒋)";
            }
            else if (i == 5)
            {
                return "(⒌)";
            }
            else if (i == 6)
            {
                return "(⒍)";
            }
            else if (i == 7)
            {
                return "(⒎)";
            }
            else if (i == 8)
            {
                return "(⒏)";
            }
            else if (i == 9)
            {
                return "(⒐)";
            }
            else if (i == 10)
            {
                return "(①0)";
            }
            return i + "、";
        }
        /// <summary>
        /// Builds one printed line for an order code, or an empty string when no loaded order has
        /// that code.
        /// </summary>
        private string GetYpStrByYzCode(string yzCode)
        {
            var yzModels = this.yiZhuList.Where(c => string.Equals(c.YzCode, yzCode));
            if (yzModels == null || yzModels.Count() == 0)
            {
                return string.Empty;
            }
            // If codes repeat, only the first matching order is used.
            MzYzRecViewModel yzModel = yzModels.First();

            string usage = GetInstructions(yzModel);
            // The fields are run together without spaces: YzThing, SingleNum, MeasureUnit, "×",
            // TotalNum, then SpecialUsage.
            string yzContent = string.Format("{0}{1}{2}×{3}{4}",
                                            yzModel.YzThing,
                                            yzModel.SingleNum,
                                            yzModel.MeasureUnit,
                                            yzModel.TotalNum,
                                            yzModel.SpecialUsage);
            //附材信息
            var fuCai = this.yiZhuList.Where(t => t.FyzCode == yzCode);
            // Every order whose FyzCode equals this code is appended in its own full-width
            // parentheses, in list order.
            if (fuCai != null && fuCai.Count() > 0)
            {
                fuCai.ToList().ForEach(c =>
                {
                    yzContent = string.Format("{0}（附材：{1} {2}{3}×{4}{5}）", 
                                                yzContent,
                                                c.YzThing,
                                                c.SingleNum,
                                                c.MeasureUnit,
                                                c.TotalNum, 
                                                c.SpecialUsage);
                });
            }
            // The usage text follows the order text after "；".
            return yzContent + "；" + usage;
        }

        /// <summary> 用法 </summary>
        /// <returns></returns>
        private string GetInstructions(MzYzRecViewModel yiZhuModel)
        {
            var plCode = yiZhuModel.FrequenceCode;
            // First throws when no frequency matches FrequenceCode; the exception reaches Print's
            // catch, which shows an alert and ends the printing.
            var frequence = CommDataCache.FrequenceList.Where(c => string.Equals(c.cGiveCode.ToString(), plCode)).First();
            string plName = frequence.cGiveName;
            string plCouneName = ""; // the frequency rows carry no count name
            // The route follows the same rule: DrugWayCode must match a cHowId in DrugWayList.
            var drugWay = CommDataCache.DrugWayList.Where(c => string.Equals(c.cHowId.ToString(), yiZhuModel.DrugWayCode)).First();
            string gytjName = drugWay.cHowName;
            string Instructions = yiZhuModel.LiaoCheng.ToString();

            // The parts are joined with single spaces, and because plCouneName is empty the text
            // ends with a space before any doctor note.
            var intructions = "用法:" + gytjName + " " + plName + " " + Instructions + " " + plCouneName;
            // A doctor note, when present, is added in full-width parentheses and closed with "。".
            if (!string.IsNullOrWhiteSpace(yiZhuModel.DoctorZt))
            {
                intructions += string.Format("（{0}）。", yiZhuModel.DoctorZt);
            }
            return intructions;
        }
    }
}
