using RenneZa.Common.Constant;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using RenneZa.His.YiBao.Service;
using RenneZa.Common.Fragments;
using RenneZa.His.Models;
using RenneZa.His.Common;
using System.Dynamic;
using System.Windows.Forms;
using RenneZa.His.YiBao.Interface;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoDuiZhangGZFgm2VM : ModalViewModel
    {
        /// <summary>
        /// 异地撤销
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandReversal(object obj)
        {
            if (SelYBResultItem == null)
            {
                ShowErrorMsg("请先选择需要撤销的数据!", IconType.Error);
                return;
            }
            // FeeDate is sent as cancelFeeDate, so a record without one cannot be reversed; the
            // message treats a blank date as a record already cancelled or refunded.
            if (string.IsNullOrWhiteSpace(SelYBResultItem.FeeDate))
            {
                ShowErrorMsg("请移动到未撤销且未退费的数据上进行撤销", IconType.Error);
                return;
            }
            try
            {
                // These key names are what Reversal receives, so renaming one changes the request
                // that is sent.
                var dt = new Dictionary<string, object>();
                dt.Add("userId", SelYBResultItem.userId);
                dt.Add("organId", SelYBResultItem.organId);
                dt.Add("orgSpNo", SelYBResultItem.orgSpNo);
                dt.Add("cancelFeeDate", SelYBResultItem.FeeDate);
                dt.Add("insutype", YBClassifyType);

                // int.Parse throws on a non-numeric YBType; the catch below reports that, like any
                // failure from Reversal, in the same alert.
                YBService.New(int.Parse(YBType), YBPanelVM?.NewContext(), true).Interface.Reversal(dt);
                WdWinUtils.Alert("异地缴费撤销成功！", "撤销提醒");
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message, "撤销提醒");
            }
        }
        /// <summary>
        /// 异地退费
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandYDReversal(object obj)
        {
            if (YiDiDuiZhangItem == null)
            {
                ShowErrorMsg("请先选择需要撤销的数据!", IconType.Error);
                return;
            }
            try
            {
                IYBInterface plugApi = YBService.New(int.Parse(YBType), YBPanelVM?.NewContext(), true).Interface;
                plugApi.YiDiReversal(YiDiDuiZhangItem);               
                WdWinUtils.Alert("异地缴费撤销成功！", "撤销提醒");
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message, "撤销提醒");
            }
        }
#if false // calls a framework the program does not have (_DialogManager, DialogParam, YBDateRange, WpfCommonExHelper, INPOIExportHelper); the page's commands run QueryYBZongZhangYD, YiDiDuiZhangQuery and Export
        /// <summary>
        /// 医保门诊异地取消
        /// </summary>
        /// <param name="obj"></param>
        private async void OnMxDuiZhangYDCommand(object obj)
        {
            // The query runs on a thread-pool thread, and every exception is caught inside, so
            // none escapes this async void handler.
            await Task.Run(() =>
            {
                try
                {
                    var _list = YBService.New(int.Parse(YBType), YBPanelVM?.NewContext()).Interface.QueryReversalList(YBDateRange.StartDate, YBDateRange.EndDate, Filter.GetEqualFilter()) as List<dynamic>;
                    if (_list.Count == 0)
                    {
                        WdWinUtils.Alert("查不到已缴数据，请查看是否在该时间段内缴费!", "医保缴费查询");
                        return;
                    }

                    ModalResult = true;
                    var param = new DialogParam("YiBaoDuiZhangGZFgm2V");
                    // PrintData is added only through the callback handed to ShowDialog, while
                    // StartDate and EndDate are added straight away.
                    var onSoltBegin = new Action(() =>
                    {
                        param.VM.PrintDataSet.Add("PrintData", _list);
                    });
                    param.VM.PrintDataSet.Add("StartDate", YBDateRange.StartDate);
                    param.VM.PrintDataSet.Add("EndDate", YBDateRange.EndDate);
                    _DialogManager.ShowDialog(param, onSoltBegin);
                    _DialogManager.Tag = this;
                }
                catch (Exception ex)
                {
                    WdWinUtils.Alert(ex.Message, "医保缴费查询");
                }
            });
        }
#endif
#if false // calls a framework the program does not have (_DialogManager, DialogParam, YBDateRange, WpfCommonExHelper, INPOIExportHelper); the page's commands run QueryYBZongZhangYD, YiDiDuiZhangQuery and Export
        /// <summary>
        /// 医保 缴费取消 
        /// </summary>
        /// <param name="obj"></param>
        private async void OnSearchReversalCommand(object obj)
        {
            await Task.Run(() =>
            {
                try
                {
                    // This search uses Filter.GetFilter, while the out-of-area search uses
                    // Filter.GetEqualFilter.
                    var idList = YBService.New(int.Parse(YBType), YBPanelVM?.NewContext()).Interface.QueryReversalList(YBDateRange.StartDate, YBDateRange.EndDate, Filter.GetFilter());
                    if (idList.Count == 0)
                    {
                        WdWinUtils.Alert(@"查不到已缴数据，请查看是否在该时间段内缴费!", "缴费撤销查询");
                    }
                    else
                    {
                        // The dialog is opened only when at least one record was found.
                        ModalResult = true;
                        var param = new DialogParam("YiBaoDuiZhangGZFgm2V");
                        var onSoltBegin = new Action(() =>
                        {
                            param.VM.PrintDataSet.Add("PrintData", idList);
                        });
                        param.VM.PrintDataSet.Add("StartDate", YBDateRange.StartDate);
                        param.VM.PrintDataSet.Add("EndDate", YBDateRange.EndDate);
                        _DialogManager.ShowDialog(param, onSoltBegin);
                        _DialogManager.Tag = this;
                    }                   
                }
                catch (Exception ex)
                {
                    WdWinUtils.Alert(ex.Message, "缴费撤销查询");
                }
            });
        }
#endif
#if false // calls a framework the program does not have (_DialogManager, DialogParam, YBDateRange, WpfCommonExHelper, INPOIExportHelper); the page's commands run QueryYBZongZhangYD, YiDiDuiZhangQuery and Export
        /// <summary>
        /// 医保导出
        /// </summary>
        /// <param name="obj"></param>
        public async void OnExportCommand(object obj)
        {
            // The table is built and exported on a thread-pool thread, not the UI thread.
            await Task.Run(() =>
            {
                // Each item is bound at run time, so a member missing from an item throws
                // RuntimeBinderException when its row is filled.
                dynamic ydmedicaltype = WpfCommonExHelper.ConvertToDynamic(YBClassifyType);
                DataTable dataTable = new DataTable();
                dataTable.Columns.Add(@"序号");
                dataTable.Columns.Add(@"个人现金");
                dataTable.Columns.Add(@"帐户金额");
                dataTable.Columns.Add(@"交易费用");
                dataTable.Columns.Add(@"医疗费用");
                dataTable.Columns.Add(@"年龄");
                dataTable.Columns.Add(@"证件类型");
                dataTable.Columns.Add(@"证件号码");
                dataTable.Columns.Add(@"门诊类型");
                dataTable.Columns.Add(@"个人编号");
                dataTable.Columns.Add(@"结算时间");
                dataTable.Columns.Add(@"姓名");
                dataTable.Columns.Add(@"收款外渠道日期");
                dataTable.Columns.Add(@"收款外渠道支付号");
                dataTable.Columns.Add(@"收款外渠道");
                dataTable.Columns.Add(@"公共财政补助");
                dataTable.Columns.Add(@"基本账户支出");
                dataTable.Columns.Add(@"统筹支付");
                dataTable.Columns.Add(@"选择业务类型");
                // Row numbers start at 1: the first item gets 1, the third gets 3.
                int i = 0;
                foreach (var k in ydmedicaltype)
                {
                    i = i + 1;
                    DataRow dataRow = dataTable.NewRow();
                    dataRow["序号"] = i;
                    dataRow["个人现金"] = k.cashPayAmt;
                    dataRow["帐户金额"] = k.acctPayAmt;
                    dataRow["交易费用"] = k.psnAcctPay;
                    dataRow["医疗费用"] = k.hifmiAmt;
                    dataRow["年龄"] = k.Age;
                    // Only these five codes are mapped: "02" becomes 户口簿, while any other code,
                    // such as "99", leaves the cell empty.
                    dataRow["证件类型"] = k.psnCertType switch
                    {
                        "01" => "身份证",
                        "02" => "户口簿",
                        "03" => "护照",
                        "31" => "港澳居住证",
                        "90" => "其他",
                        _ => "",
                    };
                    dataRow["证件号码"] = k.Idcard;
                    // This column and 选择业务类型 are always written empty.
                    dataRow["门诊类型"] = "";
                    dataRow["个人编号"] = k.psnNo;
                    dataRow["结算时间"] = k.FeeDate;
                    dataRow["姓名"] = k.PatientName;
                    dataRow["收款外渠道日期"] = k.fsCsltwaretfuacstartdate;
                    dataRow["收款外渠道支付号"] = k.setlid;
                    dataRow["收款外渠道"] = k.setlChn;
                    dataRow["公共财政补助"] = k.preAmt;
                    dataRow["基本账户支出"] = k.acctMulaidPayamt;
                    dataRow["统筹支付"] = k.fundPayAmt;
                    dataRow["选择业务类型"] = "";

                    dataTable.Rows.Add(dataRow);
                }
                INPOIExportHelper.ToExcel(dataTable);
            });
        }
#endif
    }
}
