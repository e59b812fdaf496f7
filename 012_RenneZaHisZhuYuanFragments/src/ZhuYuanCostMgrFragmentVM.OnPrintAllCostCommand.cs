/*
 * Helpers for an inpatient cost-management view model. They flag cost rows against an amount,
 * group insurance properties by group id, open a URL in a web view, build dynamic rows, and reload
 * data after a full settlement. The print handler goes through the selected patients in order. For
 * each one it fetches the print data, then waits until the previous print's callback has set a
 * shared local flag before starting the next print.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Model;
using RenneZa.His.Common.Fragments;
using RenneZa.His.YiBao.Model;
using RenneZa.His.Common.Helper;
using RenneZa.His.ZhuYuan.Fragments.Cost;
using RenneZa.His.YiJi;
using RenneZa.His.Models.Db;

namespace RenneZa.His.ZhuYuan.Fragments
{
    public partial class ZhuYuanCostMgrFragmentVM : ModalViewModel
    {
        private void MarkCostColor(PatientCostModel c, decimal cost)
        {
            // The flag is reset first, so any CostColor value without a case leaves the row
            // unmarked. For example, with Money 120 and cost 100, 超过 marks the row and 等于 does
            // not.
            c.IsShowColor = false;
            switch (CostColor)
            {
                case CostColorType.超过:
                    c.IsShowColor = c.Money > cost;
                    break;
                case CostColorType.等于:
                    c.IsShowColor = cost == c.Money;
                    break;
                case CostColorType.不足:
                    c.IsShowColor = c.Money < cost;
                    break;
            }
        }
        private void AddYbPropertyToGroup(Dictionary<string, YBPropertyGroup<YBProperty>> map, YbTyScxx p)
        {
            // The first property seen for a GroupId creates the group and takes its id and name.
            // Later properties with the same GroupId only append, so their GroupName is not used.
            if (!map.ContainsKey(p.GroupId))
            {
                map[p.GroupId] = new YBPropertyGroup<YBProperty>();
                map[p.GroupId].Id = p.GroupId;
                map[p.GroupId].Name = p.GroupName;
            }
            map[p.GroupId].Add(p.Code, p.Name, p.Value, p.IsShow.GetValueOrDefault(), p.ShowName, p.ValueCode);
        }
        private void OpenResultUrl(WebViewFragment fragment, object resUrl)
        {
            // The "{0}" format turns resUrl into its string form, and a null resUrl becomes an
            // empty string.
            fragment.CallUrlFromSys(string.Format("{0}", resUrl), "页面", true);
        }
        private void AddCostCopyItem(List<object> list, PatientCostModel c)
        {
            dynamic nl = new ExpandoObject();
            nl.费用名称 = c.Name;
            nl.单据名称 = c.RegisterId;
            nl.条码号 = c.ZyCode;
            nl.医保类型 = c.MedicalTypeCode;
            // A null MedicalTypeCode is looked up as key 0 through GetValueOrDefault.
            nl.费别 = Domain.PatientCostTypeMapInt[c.MedicalTypeCode.GetValueOrDefault()];
            nl.是否打印发票 = true;
            nl._Code = "#EKP#%this._namevalues = {\"费用名称\":\"单据名称\"}; var htmlTool = grfcore.NewHtml();htmlTool.GZOrderHtmlByRandID(\"HIS\", \"费用清单\"); htmlTool.setNameValues(this._namevalues);grf.PrintHtmlRow(htmlTool.Html);grf.Print();grfcore.FreeObject(htmlTool);%";
            nl.Remark = "-";
            nl.Memo = "-";
            nl.Extra = "";
            list.Add(nl);
        }
        private void OnSelectJieSuanCommand(ZiFeiJieSuanFgm fgm)
        {
            // Data is reloaded only when the settlement was not a pre-settlement only.
            if (!fgm.Model.IsOnlyYuJieSuan)
            {
                LoadData("");
            }
        }
        private void AddJieSuanProperties(List<YBProperty> list, YBJieSuanPropertyGroup g)
        {
            list.AddRange(g.Properties);
        }
        private void OnSelectJieSuanCommand(YiBaoJieSuanFgm fgm)
        {
            if (!fgm.Model.IsOnlyYuJieSuan)
            {
                LoadData("");
            }
        }
        private async void OnPrintAllCostCommand(PatientDayCostFgm fgm, List<PatientCostModel> selectedList)
        {
            var todate = fgm.Model.PrintDate;
            // The flag starts true, so the first patient does not wait.
            bool havePrinted = true;
            foreach (var c in selectedList)
            {
                try
                {
                    // Copies is read again for each patient.
                    var copies = fgm.Model.Copies;
                    var d = await HisUtils.ZhuYuanPatientPrintMap(c.RegisterId, todate);
                    // This polls every 100 ms until the previous patient's print callback sets the
                    // flag.
                    while (!havePrinted)
                    {
                        await Task.Delay(100);
                    }
                    havePrinted = false;
                    // The post-decrement prints Copies times: with 2 it prints at 2 and at 1 and
                    // stops at 0.
                    while (copies-- > 0)
                    {
                        await ReportHelper.PrintAsync(HisModule.HisReport(PatientCostQueryFgm.MODULE_ID, "费用清单/费用清单.rdlc", ""), d, false, (o) =>
                         {
                             havePrinted = true;
                         });
                    }
                }
                catch (Exception ex)
                {
                    WdWinUtils.Alert(ex.Message, "打印错误");
                    // Setting the flag after an error lets the loop go on to the next patient.
                    havePrinted = true;
                }
            }
        }
    }
}
