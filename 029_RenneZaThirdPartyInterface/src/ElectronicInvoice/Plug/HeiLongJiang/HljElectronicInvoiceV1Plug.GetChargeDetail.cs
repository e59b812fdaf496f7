/*
 * Turns a dynamic list of fee rows into merged invoice line items and prints an invoice image.
 * GetChargeDetail maps each row's fee code through GetChargeCode, merges rows sharing a code into
 * one line whose unit price and amount are the summed total, then adds a balancing line so the
 * lines sum to the class field toatalAmt. PrintInvoice takes a base64 image and either previews it
 * in a dialog or saves it to disk and sends it to the configured printer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Domain;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;
using RenneZa.His.Models;
using RenneZa.ThirdParty.Api;
using RenneZa.His.Common.Util;
using RenneZa.Common.Util;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.Fragments;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.HeiLongJiang
{
    public partial class HljElectronicInvoiceV1Plug : InvoiceBase
    {
        /// <summary>
        /// Each row of detailList must expose FEEITEM_CODE and TOTAL_AMOUNT; mzOrZy is only
        /// forwarded to GetChargeCode.
        /// </summary>
        private List<ItemDetail> GetChargeDetail(dynamic detailList, int mzOrZy)
        {
            // jym multiplies the balancing line's amount; at 1 it leaves the difference unchanged.
            int jym = 1;
            #region 获取费用列表
            List<ItemDetail> items = new List<ItemDetail>();
            foreach (var i in detailList)
            {
                ItemDetail t = new ItemDetail();
                t.ItemCode = this.GetChargeCode(i.FEEITEM_CODE.ToString(), mzOrZy);
                t.Unit = "次";
                t.Amt = RenneZa.Common.Util.NumberUtil.GetAmount(i.TOTAL_AMOUNT);
                items.Add(t);
            }


            // Sorting puts equal codes next to each other, so the loop can merge them by comparing
            // each item only with the previous code.
            var distinct = items.OrderByDescending(it => it.ItemCode);

            string last_code = "";
            List<ItemDetail> lastList = new List<ItemDetail>();
            var newItems = new ItemDetail();

            ItemDetail lastLT = null;
            int codeIndex = 1;
            decimal? totalMoney = 0m;
            decimal? countMoney = 0m;
            var number = 0;
            // Example: codes 2 (5), 2 (2), 1 (3) arrive sorted as 2, 2, 1; the first two sum to 7,
            // the change to code 1 emits a line of 7 and restarts the sum at 3, and the last item
            // emits a line of 3, giving totalMoney 10.
            foreach (var item in distinct)
            {
                number++;

                // Seeds the running group with the first item so the code-change check does not
                // fire on it.
                if (string.IsNullOrWhiteSpace(last_code))
                {
                    last_code = item.ItemCode;
                    lastLT = item;
                }
                // A code change closes the previous group: its sum becomes both Std and Amt with
                // Number 1, and the sum is reset for the new code.
                if (!string.Equals(item.ItemCode, last_code))
                {
                    newItems = new ItemDetail();
                    newItems.ItemCode = lastLT.ItemCode;
                    newItems.Unit = lastLT.Unit;
                    newItems.Std = countMoney;
                    newItems.Number = 1;
                    newItems.Amt = newItems.Std;
                    totalMoney = totalMoney + newItems.Amt;
                    lastList.Add(newItems);//添加前一个总数
                    codeIndex++;
                    last_code = item.ItemCode;
                    lastLT = item;
                    countMoney = 0m;
                }
                countMoney = countMoney + item.Amt;

                // The last item has no following code change, so its group is flushed here; an
                // empty list emits nothing.
                if (number == distinct.Count())
                {
                    newItems = new ItemDetail();
                    newItems.ItemCode = item.ItemCode;
                    newItems.Unit = item.Unit;
                    newItems.Std = countMoney;
                    newItems.Number = 1;
                    newItems.Amt = newItems.Std;
                    totalMoney = totalMoney + newItems.Amt;
                    lastList.Add(newItems);
                }
            }

            // A gap between toatalAmt and the merged sum, such as 12 against 10, becomes an extra
            // line with code 77550 carrying the difference, 2 here, which may be negative.
            if (this.toatalAmt != totalMoney)
            {
                decimal? addToatlAmt = this.toatalAmt - totalMoney;
                lastList.Add(new ItemDetail
                {
                    ItemCode = "77550",
                    Unit = "次",
                    Std = addToatlAmt,
                    Number = 1,//设置为1，减免了不用计算
                    Amt = addToatlAmt * jym
                });
            }

            // Lines with zero amount, including groups whose rows cancel out, are dropped.
            return lastList.Where(t => t.Amt != 0).ToList();

            #endregion
        }


        private void PrintInvoice(string base64Img, bool isShowPreview, int mzOrZy)
        {
            // mzOrZy 1 reads the outpatient invoice printer setting; any other value reads the
            // inpatient one, both defaulting to empty.
            var PrinterName = mzOrZy == 1 ?
             RenneZa.His.Common.Util.HisConfiguration.GetConfig("门诊发票打印机", "")
             : RenneZa.His.Common.Util.HisConfiguration.GetConfig("住院发票打印机", "");
            // Preview hands the image and printer name to a modal dialog, which blocks until
            // closed.
            if (isShowPreview)
            {
                ImageShowPrintFgm imageShowPrintFgm = new ImageShowPrintFgm(base64Img, PrinterName);
                FragmentDialogWindow fragmentDialogWindow = new FragmentDialogWindow(imageShowPrintFgm, null);
                fragmentDialogWindow.ShowDialog();
            }
            else
            {
                // Otherwise the image is decoded and saved as Print\image.jpg under the
                // application base directory, replacing any earlier file, and printed from that
                // file.
                string path = AppDomain.CurrentDomain.BaseDirectory + "Print";
                if (!System.IO.Directory.Exists(path))
                {
                    System.IO.Directory.CreateDirectory(path);
                }
                string path1 = path + "\\image.jpg";
                if (System.IO.File.Exists(path1))
                {
                    System.IO.File.Delete(path1);
                }
                using (var ms = new System.IO.MemoryStream(Convert.FromBase64String(base64Img)))
                {
                    System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(ms);
                    bitmap.Save(path1);
                }
                RenneZa.His.Common.PrintServiceUtil.Install(PrinterName).StartPrint(System.Drawing.Image.FromFile(path1), "1");
            }
            
        }
    }
}
