using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Windows;
using System.Windows.Threading;
using RenneZa.Common.Validation;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.Common;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YaoFang;
using RenneZa.Common.Util;
using System.Xml.Xsl;
using RenneZa.Emr.Main;
using System.Windows.Controls;
using System.Drawing.Printing;
using System.Windows.Documents;
using System.Windows.Markup;
using Microsoft.Win32;
using System.Windows.Media.Animation;

namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
    public partial class PatientCostQueryFgmVM : ModalViewModel
    {
        private void FilterCostDatas()
        {
            // With no cost data the method returns early, so CostList keeps whatever it held
            // before.
            if ((CostDatas?.Count ?? 0) == 0) return;
            var list = new List<object>();
            foreach (dynamic item in CostDatas)
            {
                var isStateTrue = false;
                // A state value outside these four cases leaves isStateTrue false, so such items
                // never pass the filter.
                switch ((string)item.stateVal)
                {
                    case "正常":
                        if (IsNormal) isStateTrue = true;
                        break;
                    case "部分退药":
                        if (IsPartBack) isStateTrue = true;
                        break;
                    case "全部退药":
                        if (IsAllBack) isStateTrue = true;
                        break;
                    case "退费待确认":
                        if (IsBackNeedFare) isStateTrue = true;
                        break;
                    default:
                        break;
                }
                if (isStateTrue)
                {
                    // The search key is only checked for items whose refund state already passed.
                    var filterKey = FilterKey;
                    if (!string.IsNullOrWhiteSpace(filterKey))
                    {
                        var code = (string)item.code;
                        var cfCode = (string)item.cfCode;
                        var drugStockId = (string)item.drugStockId;
                        var itemCode = (string)(item.itemCode?.ToString() ?? "");
                        var name = (string)(item.name?.ToString() ?? "");
                        string namePyString = "";
                        string nameWbString = "";
                        if (!string.IsNullOrEmpty(name))
                        {
                            namePyString = PyWbCode.getPyCode(name).ToLower();
                            nameWbString = PyWbCode.getWbCode(name).ToLower();
                        }

                        // Prescription, item code and name are matched case-sensitively against
                        // the key as typed. The phonetic and stroke codes are lowercased on both
                        // sides, so "ABC" and "abc" find the same code.
                        if (!cfCode.Contains(filterKey) && !itemCode.Contains(filterKey) && !name.Contains(filterKey) &&
                            !namePyString.Contains(filterKey.ToLower()) && !nameWbString.Contains(filterKey.ToLower()))
                        {
                            isStateTrue = false;
                        }
                        else
                        {
                            // A non-empty Prescriptions list further restricts a key match to
                            // items whose cfCode equals some prescription's cfCode. An empty list
                            // adds no restriction.
                            var prescriptions = Prescriptions;
                            if (prescriptions.Count > 0)
                            {
                                var prescription = prescriptions.FirstOrDefault(x => cfCode == (string)x.cfCode);
                                isStateTrue = prescription != null;
                            }
                        }
                    }
                }
                // The kind filter is applied with AND after the state and key checks, so an
                // unchecked kind hides its items whatever else matched.
                if (item.adviceType == 1)
                {
                    isStateTrue = (isStateTrue && IsZhenLiao);
                }
                else if (((string)item.drugStockId)?.StartsWith("cl") == true)
                {
                    isStateTrue = (isStateTrue && IsCaiLiao);
                }
                else
                {
                    // Anything that is neither adviceType 1 nor taken as a material falls under
                    // the drug switch.
                    isStateTrue = (isStateTrue && IsYaoPin);
                }
                if (isStateTrue)
                {
                    list.Add(item);
                }
            }
            // CostList is always replaced with a new list, which may be empty.
            CostList = list;
        }

        /// <summary>
        /// Refresh and search both reload with the current QueryType.
        /// </summary>
        private void OnRefreshCommand(Object obj)
        {
            LoadData(QueryType);
        }

        private void OnSearchCommand(Object obj)
        {
            LoadData(QueryType);
        }

#if false // another version's bill print: an XSLT/FlowDocument page (XmlTool, FlowDocumentPaginator, PCostPreviewPrint, APMOperationManager, LoadingView, ThreadPoolUtil, IDispatcherService) filled from a patient model (Patient.patientno, sectName, noMain, ...) that no part has; the page's PrintCommand runs .13's ToChuFangPrint, which prints through the program's ReportHelper
        private async void OnPrintCommand(object obj)
        {
            bool byDay = false;
            // The loading view is shown before the try, so the finally below hides it on every
            // exit, including the early return for an empty list.
            LoadingView.Show();

            try
            {
                // The bill prints the filtered list, not the full cost data.
                var data = CostList;
                if (data == null || data.Count == 0)
                    return;

                // isPreview is set inside the background lambda and read only after the await, in
                // PrintQinDan.
                bool isPreview = false;
                // The XML and the XSLT are prepared inside ThreadPoolUtil.RunAsync. The pages are
                // built later inside DispatcherService calls in PrintQinDan.
                await ThreadPoolUtil.RunAsync(() =>
                {
                    // 检测是否使用预览模式打印
                    isPreview = APMOperationManager.GetInstance().CheckState("PatientCostQueryFgm", "预览账本") == 1;

                    XmlTool xml = new XmlTool(ClientInfo.FilePathPrefix + "Template/PatientCostQuery/table.xml");
                    var tableXml = xml.NewXmlDocument;
                    //清除历史
                    tableXml.SelectSingleNode("Root").RemoveAll();
                    //加入适配
                    var adapterParams = tableXml.CreateElement("AdapterParams");
                    adapterParams.SetAttribute("printdate", DateTime.Now.ToClientTime().ToString("yyyy年MM月dd日 HH:mm:ss"));
                    adapterParams.SetAttribute("operator", ClientInfo.STAFF_NM);
                    adapterParams.SetAttribute("patientno", Patient.patientno);
                    adapterParams.SetAttribute("patientname", Patient.patientname);
                    adapterParams.SetAttribute("noname", "流水号");
                    tableXml.SelectSingleNode("Root").AppendChild(adapterParams);

                    //加入登记信息
                    var reginfo = tableXml.CreateElement("Reginfo");
                    //科室
                    reginfo.SetAttribute("sectName", Patient.sectName);
                    //病区
                    reginfo.SetAttribute("staffName", Patient.staffName);
                    //床号
                    reginfo.SetAttribute("bedNo", Patient.bedNo);
                    //登记号
                    reginfo.SetAttribute("regNumber", Patient.noMainWithPrefix);
                    //性别
                    reginfo.SetAttribute("sex", Patient.sex == 1 ? "男" : "女");
                    //费别
                    reginfo.SetAttribute("categry", Patient.categryName);
                    //年龄
                    reginfo.SetAttribute("age", Patient.age);
                    //姓名
                    reginfo.SetAttribute("patientname", Patient.patientname);
                    //手机号码
                    reginfo.SetAttribute("telPhone", Patient.telphone);
                    //诊断
                    var diagnose = Patient.inDiseaseName;
                    reginfo.SetAttribute("diagnose", diagnose);
                    //合同单位
                    reginfo.SetAttribute("hetong", Patient.juTiaoYiYaoName);
                    tableXml.SelectSingleNode("Root").AppendChild(reginfo);

                    var styles = tableXml.CreateElement("Styles");
                    // These titles must stay in step with the "fields" list of GridSource_0 below.
                    // Each gets a centered GridStyle.
                    var titles = new[] { "序号", "名称", "规格", "数量", "单价", "金额", "自负", "自付", "执行日期", "执行科室", "执行者", "医嘱医生", "开嘱日期", "项目编码", "发药批次" };
                    foreach (var title in titles)
                    {
                        var style = tableXml.CreateElement("GridStyle");
                        style.SetAttribute("name", title);
                        style.SetAttribute("align", "center");
                        styles.AppendChild(style);
                    }

                    {
                        // A second GridStyle for 名称 with left alignment is appended after its
                        // centered entry.
                        var style = tableXml.CreateElement("GridStyle");
                        style.SetAttribute("name", "名称");
                        style.SetAttribute("align", "left");
                        styles.AppendChild(style);
                    }

                    tableXml.SelectSingleNode("Root").AppendChild(styles);

                    var grid1 = tableXml.CreateElement("GridSource_0");
                    // The field names double as the attribute names set on each Data row.
                    grid1.SetAttribute("fields", "序号,名称,规格,数量,单价,金额,自负,自付,执行日期,执行科室,执行者,医嘱医生,开嘱日期,项目编码,发药批次");
                    grid1.SetAttribute("gridId", "grid1");
                    tableXml.SelectSingleNode("Root").AppendChild(grid1);

                    decimal total = 0;
                    // Row numbers start at 1 in list order.
                    int index = 1;
                    foreach (dynamic item in data)
                    {
                        var row = tableXml.CreateElement("Data");
                        row.SetAttribute("序号", index.ToString());
                        row.SetAttribute("名称", item.name);
                        row.SetAttribute("规格", item.spec);
                        row.SetAttribute("数量", item.cntStr);
                        row.SetAttribute("单价", item.priceStr);
                        row.SetAttribute("金额", item.amountStr);
                        row.SetAttribute("自负", item.su_amountStr);
                        row.SetAttribute("自付", item.self_amountStr);
                        row.SetAttribute("执行日期", item.triggerTime);
                        row.SetAttribute("执行科室", item.staffName);
                        row.SetAttribute("执行者", item.costTriggerUsers);
                        row.SetAttribute("医嘱医生", item.oriUserName);
                        row.SetAttribute("开嘱日期", item.oriTime);
                        row.SetAttribute("项目编码", item.code);
                        row.SetAttribute("发药批次", item.drugStockId);
                        grid1.AppendChild(row);
                        // The total sums the raw amount, counting null as 0. The rows show the
                        // preformatted amountStr, so the printed figures and the total come from
                        // different fields.
                        total += item.amount == null ? 0 : item.amount;
                        index += 1;
                    }

                    var resulttemplet = tableXml.CreateElement("ResultTemplet");
                    resulttemplet.SetAttribute("TempletType", "Right");
                    resulttemplet.SetAttribute("ResultKind", "chn");
                    // N2 gives two decimals with grouping in the current culture, e.g. 1234.5
                    // becomes "1,234.50" where commas group digits.
                    resulttemplet.SetAttribute("ResultValue", total.ToString("N2"));
                    {
                        var para = tableXml.CreateElement("Parameter");
                        para.InnerText = "合计";
                        resulttemplet.AppendChild(para);
                    }
                    grid1.AppendChild(resulttemplet);

                    if (System.Environment.MachineName != "PRINTPC01")
                    {
                        tableXml.SelectSingleNode("Root").AppendChild(tableXml.CreateElement("BarcodePara"));
                    }

                    // The filled document is written back to the XmlTool before the stylesheet is
                    // loaded.
                    xml.NewXmlDocument = tableXml;

                    xsltTemplet = new XslCompiledTransform(); //实例化xslt（模板）

                    string xslt = ClientInfo.FilePathPrefix + "Template/PatientCostQuery/output.xsl";
                    xsltTemplet.Load(xslt);
                });

                if (XMLSource != null)
                {
                    var printParams = new Dictionary<string, Object>();
                    // Discharged patients are printed under noMain. All other query types use
                    // patientno.
                    printParams["patientno"] = QueryType == CostQueryType.DISCHARGE ? Patient.noMain : Patient.patientno;
                    printParams["patientname"] = Patient.patientname;
                    printParams["sectCode"] = Patient.sectCode;
                    printParams["sectName"] = Patient.sectName;
                    printParams["staffCode"] = Patient.staffCode;
                    printParams["staffName"] = Patient.staffName;
                    printParams["queryType"] = QueryType == CostQueryType.DISCHARGE ? "out" : "in";
                    printParams["isLog"] = true;

                    // PrintQinDan is not awaited. The finally hides the loading view before the
                    // preview or print completes, and exceptions thrown inside it do not reach
                    // this catch.
                    PrintQinDan(printParams, byDay, isPreview);
                }
            }
            catch (Exception ex)
            {
                DoLogByBusinessException("PatientCostQueryFgm", "OnPrintCommand", ex);
            }
            finally
            {
                LoadingView.Hide();
            }
        }

        private async void PrintQinDan(IDictionary<string, Object> printParams, bool byDay, bool isPreview)
        {
            try
            {
                if (isPreview)
                {
                    IDispatcherService operation1 = DispatcherService;
                    await operation1.InvokeAsync2(() =>
                    {
                        // Preview and direct print build their pages with the same arguments, so a
                        // layout change must be made in both branches.
                        var page = new FlowDocumentPaginator(this.xsltTemplet, this.XMLSource, 18, 17.7);
                        var win = new PCostPreviewPrint();
                        var vm = win.ViewModel;
                        vm.IsPreview = true;
                        vm.PrintParams = printParams;
                        page.PrintToPreview(win);
                    });
                }
                else
                {
                    IDispatcherService operation2 = this.DispatcherService;
                    await operation2.InvokeAsync2((Action)(() =>
                    {
                        var page = new FlowDocumentPaginator(this.xsltTemplet, this.XMLSource, 18, 17.7);
                        PrintDocument PrintDoc = new PrintDocument();
                        // PaperSize is in hundredths of an inch: 827 × 1169 is 8.27 × 11.69 inches,
                        // the A4 size.
                        PrintDoc.DefaultPageSettings.PaperSize = new PaperSize("", 827, 1169); // A4
                        PrintDoc.DefaultPageSettings.Landscape = false;
                        page.PrintToPrinter(PrintDoc);
                    }));
                }
            }
            catch (Exception ex)
            {
                DoLogByBusinessException("PatientCostQueryFgm", "PrintQinDan", ex);
            }
        }
#endif
    }
}
