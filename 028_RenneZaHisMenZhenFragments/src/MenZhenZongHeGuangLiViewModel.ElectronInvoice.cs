/*
 * Runs electronic invoice actions for one outpatient settlement record. "ChongZhi" checks that no
 * invoice number exists and the prescription status is 2, then asks the invoice service to issue
 * one. Any other type needs an existing invoice number and may send a print request, unless the
 * configured invoice parameter is "小诺云". Errors become alerts, and the loading indicator is hidden
 * on every exit.
 */
using System;
using System.Threading.Tasks;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RT = RenneZa.His.Models;

namespace RenneZa.His.MenZhen.Fragments
{
	public partial class MenZhenZongHeGuangLiViewModel : ListViewModel<object>
	{
		/// <summary>
		/// Being async void, callers cannot await this. Exceptions from the try block are shown as
		/// alerts instead.
		/// </summary>
		public async void ElectronInvoice(string type, RenneZa.His.MenZhen.ViewModel.MzSettPatientInfoViewModel jieSuanInfo)
		{
            try
            {
                #region
                if (string.Equals(type, "ChongZhi"))
                {
                    if (!string.IsNullOrWhiteSpace(jieSuanInfo.No))
                    {
                        WdWinUtils.Alert($"该记录已开具发票，不能进行发票充值操作！", "提示");
                        return;
                    }

                    // PrescriptStatus is compared by its string form, so only a value that renders
                    // as "2" passes.
                    if (!string.Equals(jieSuanInfo.PrescriptStatus.ToString(), "2"))
                    {
                        WdWinUtils.Alert($"未开具门诊处方，不能进行发票充值操作！", "提示");
                        return;
                    }

                    var invoiceInfo = new ThirdParty.Interface.ElectronicInvoice.Model.InvoiceInfo();
                    invoiceInfo.JieSuanID = jieSuanInfo.Id;
                    Loading.Show($"发票充值中，请耐心等待..");
                    await ThirdParty.Interface.ElectronicInvoice.InvoiceService.New().MzJieSuanKaiPiao(invoiceInfo);
                }
                #endregion

                #region
                else
                {
                    //退票和开票公用同一个逻辑
                    if (string.IsNullOrWhiteSpace(jieSuanInfo.No))
                    {
                        WdWinUtils.Alert($"该记录未开具发票，不能进行退票操作！", "提示");
                        return;
                    }

                    Loading.Show("发票退票中，请耐心等待..");
                    // Yields once before the synchronous service calls that follow.
                    await Task.Delay(1);
                    if (!string.Equals(HisUtils.GetElectronicInvoiceParam(), "小诺云"))
                    {
                        // The last argument is true for every type except "KaiPiao".
                        if (ThirdParty.Interface.ElectronicInvoice.InvoiceService.New().IsHavePrint())
                            ThirdParty.Interface.ElectronicInvoice.InvoiceService.New().Print(jieSuanInfo.Id, SysConstant.MZ, !string.Equals("KaiPiao", type));
                    }
                }
                #endregion

            }
            catch (Exception ee)
            {
                WdWinUtils.Alert(ee.Message, "提示");
            }
            finally
            {
                Loading.Hide();
                // Runs even after an early validation return, so a "ChongZhi" attempt always
                // requeries the list.
                if(string.Equals(type, "ChongZhi"))
                    OnCommandQuery(null);
            }
        }
	}
}
