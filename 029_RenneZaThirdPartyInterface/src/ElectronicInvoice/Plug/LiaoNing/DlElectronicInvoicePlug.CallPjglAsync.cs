/*
 * Builds a reversal ("红冲") invoice record for an undone outpatient settlement, and prints invoices
 * by launching an external executable with the invoice data as command-line arguments. The print
 * call starts that process and returns without waiting for it to finish.
 */
using RenneZa.His.Common;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;
using System;
using System.Linq;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.LiaoNing
{
    public partial class DlElectronicInvoicePlug : InvoiceBase
    {
        /// <summary>
        /// 截取
        /// </summary>
        private string SubString(string value, int len = 50)
        {
            // Throws if value is null. A string at or under len comes back unchanged; with len 50,
            // an 80-character string returns its first 50 characters.
            if (value.Length<=len)
            {
                return value;
            }
            return value.Substring(0, len);
        }


        public override InvoiceTable MzJieSuanUndo(ReturnInvoiceInfo invoice)
        {
            // Batch, number and check code are copied from the original invoice so the record
            // points at the invoice being reversed. The QR and picture fields are left empty.
            return new InvoiceTable
            {
                JsID = invoice.JieSuanID,
                HospitalCode = His.Common.His.his.HospitalCode,
                BatchCode = invoice.InvoiceTable.BatchCode,
                No = invoice.InvoiceTable.No,
                CheckCode = invoice.InvoiceTable.CheckCode,
                CreateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                QRCodePath = "",
                QRCode = "",
                PictureUrl = "",
                PictureNetUrl = "",
                CreateUser = His.Common.His.his.UserId.ToString(),
                Status = "红冲",
            };
        }

        public override void MzPrintInvoice(InvoiceInfo invoice, bool isShowPreview = false)
        {
            // "门诊" is not "2", so the outpatient executable is launched. Payment method, cheque
            // number and check code are passed as empty strings.
            CallPjglAsync(placeCode, invoice.JieSuanID, His.Common.His.his.FpUser, "", "","", "门诊");
        }
        /// <summary>
        /// 打印票据
        /// </summary>
        public static void CallPjglAsync(string zsdwbm, string ywlsh, string userId, string fkfs, string zph, string jym, string mzorzy = "1")
        {
            string appPath=@"C:\RenneZa.Net 1.8\YiBao\dlPjgl\dlPjgl.exe";
            // Only exactly "2" selects the inpatient executable; the default "1" and any other
            // value use the outpatient one.
            if (string.Equals(mzorzy, "2"))
            {
                appPath= @"C:\RenneZa.net 1.8\YiBao\dlPjgl\dlZyPjgl.exe";
            }
            System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo
            {
                FileName = appPath,
                Arguments = FormatArguments(zsdwbm, ywlsh, userId, fkfs, zph, jym),
                UseShellExecute = false,
                CreateNoWindow = true,
            };
            try
            {
                // 启动应用程序
                System.Diagnostics.Process process = new System.Diagnostics.Process();
                process.StartInfo = startInfo;
                process.EnableRaisingEvents = true;
                process.Exited += (sender, e) =>
                {
                };
                // Returns as soon as the process starts, and the Exited handler does nothing. A
                // failure to start is written to the console and not rethrown, so callers never
                // see it.
                process.Start();

            }
            catch (Exception ex)
            {
                Console.WriteLine("启动外部应用程序时发生错误：" + ex.Message);
            }
           
            
        }

        // 构造命令行参数
        private static string FormatArguments(params string[] args)
        {
            // Values are joined with single spaces and no quoting, so ("A","B","","") gives "A B
            // ".
            return string.Join(" ", args);
        }
    }
}
