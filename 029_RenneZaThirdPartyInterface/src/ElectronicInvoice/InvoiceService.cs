/*
 * Wraps a third-party electronic invoice interface for outpatient settlement, inpatient settlement
 * and inpatient deposit invoices, and keeps the local records in step with it through
 * ElectronicInvoiceDao. An instance comes only from New, which loads and initialises the interface
 * and, when it is not connected, may run a QR-code login dialog. Each issuing method asks the
 * interface for an invoice table, then saves it locally with up to three attempts; if saving still
 * fails, it asks the interface to reverse that invoice and rethrows. Reversal and printing rebuild
 * the invoice reference from the locally stored record when the caller supplies none.
 */
using System;
using System.Windows;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Dao;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;
using RenneZa.Common.Util;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice
{
    using His = RenneZa.His.Common.His;
    /// <summary>
    /// 三方电子发票服务
    /// </summary>
    public class InvoiceService
    {
        /// <summary>
        /// The loaded invoice interface, assigned only in New; every public method forwards to it,
        /// so all calls depend on New having completed.
        /// </summary>
        private IInvoiceInterface Interface;

        /// <summary>
        /// Private so that no instance exists without the interface having been created and
        /// initialised by New.
        /// </summary>
        private InvoiceService()
        {
        }

        /// <summary>
        /// 获取实体
        /// </summary>
        public static InvoiceService New()
        {
            // A null factory result becomes an exception here, so a service returned from New
            // always holds an initialised interface.
            var invoice = InvoiceInterfaceFactory.Create();
            if (invoice == null)
            {
                throw new Exception("加载电子发票接口失败！");
            }
            // Init runs before any other interface call, including the connection check below.
            invoice.Init();
            var thiz = new InvoiceService
            {
                Interface = invoice
            };
            // Login is attempted only when the interface reports no connection, and only when the
            // first element of LoginType's result is "1" or "2"; any other value returns the
            // service without a login step.
            if (!invoice.IsConnection())
            {
                var codes = invoice.LoginType();
                if ("1".Equals(codes[0]) || "2".Equals(codes[0]))
                {
                    // The second element of the returned code array is the content shown as the QR
                    // code; the whole array is later handed back to LoginCheck.
                    var code = invoice.LoginCode(codes);
                    var frag = new QRCodeScanFragment(code[1]);
                    var dialog = new FragmentDialogWindow(frag, null);
                    // Each time the fragment invokes TimeSpanAction the login is checked; setting
                    // DialogResult to true closes the modal dialog once the check succeeds.
                    frag.TimeSpanAction = () =>
                    {
                        if (invoice.LoginCheck(code))
                        {
                            dialog.DialogResult = true;
                        }
                    };
                    // ShowDialog blocks until the dialog closes, so New returns only after the
                    // login check succeeds or the dialog is closed some other way.
                    dialog.ShowDialog();
                }
            }
            return thiz;
        }

        /// <summary>
        /// 门特挂号开票
        /// </summary>
        /// <param name="invoice">发票数据</param>
        public void MzGuaHaoKaiPiao(InvoiceInfo invoice)
        {
            if (invoice == null)
            {
                throw new Exception("发票对象为null");
            }
        }

        /// <summary>
        /// 门诊结算开票
        /// </summary>
        public async Task MzJieSuanKaiPiao(InvoiceInfo invoice)
        {
            if (invoice == null)
            {
                throw new Exception("发票对象为null");
            }

            // The interface call runs on a thread-pool thread via Task.Run; a null table is
            // reported as a connection failure, and nothing is saved or reversed.
            var table = await Task.Run(() => Interface.MzJieSuanKaiPiao(invoice));
            if (table == null)
            {
                throw new Exception("电子发票连接服务失败！");
            }

            // count bounds the save at three attempts. Trace: the first failure, with count 2,
            // asks "2 retries left" and on Yes the loop condition decrements it to 1; the second
            // failure asks with 1 and decrements to 0; the third failure skips the prompt because
            // count is 0 and throws. Any answer other than Yes throws at once, and a successful
            // save leaves through break.
            var count = 2;
            try
            {
                do
                {
                    try
                    {
                        if (!ElectronicInvoiceDao.SaveMzInvoiceToService(table))
                        {
                            throw new Exception("保存发票信息失败！");
                        }
                        break;
                    }
                    catch (Exception ex)
                    {
                        // && binds tighter than ||, so this reads (count > 0 and the answer is not
                        // Yes) or count == 0; the prompt is shown only while count > 0.
                        if (count > 0 && WdWinUtils.AskYesNo($"保存发票信息失败！\r\n\r\n还可重试{count}次，是否重试？",
                                "消息提醒") != MessageBoxResult.Yes || count == 0)
                        {
                            throw new Exception("保存发票信息失败！\r\n" + ex.Message);
                        }
                    }
                } while (count-- > 0);
            }
            catch (Exception ex)
            {
                // Any exception from the save loop lands here; the invoice just issued is reversed
                // at the interface using the returned table, so an invoice that could not be
                // recorded locally is withdrawn.
                var returnInvoice = new ReturnInvoiceInfo
                {
                    JieSuanID = invoice.JieSuanID,
                    InvoiceNo = invoice.InvoiceNo,
                    InvoiceTable = table,
                    Reason = "保存发票失败重试冲销"
                };
                // The reversal's result is not used; if this call throws, its exception propagates
                // in place of the save failure.
                Interface.MzJieSuanUndo(returnInvoice);
                // Rethrows the save failure so the caller still sees the error after the reversal.
                throw ex;
            }
        }

        /// <summary>
        /// 门诊结算冲销
        /// </summary>
        public async Task<bool> MzJieSuanUndo(ReturnInvoiceInfo invoice)
        {
            try
            {
                // With no table supplied, the reversal target is rebuilt from the stored
                // outpatient record for JieSuanID, carrying its BatchCode and No, with the current
                // HIS user as CreateUser.
                if (invoice.InvoiceTable == null)
                {
                    invoice.InvoiceTable = new InvoiceTable();
                    var oldTable = ElectronicInvoiceDao.GetMzInvoiceFromService(invoice.JieSuanID);
                    if (oldTable == null)
                    {
                        // No stored invoice for this settlement means there is nothing to reverse,
                        // so this counts as success.
                        return true;
                    }

                    invoice.InvoiceTable.BatchCode = oldTable.BatchCode;
                    invoice.InvoiceTable.No = oldTable.No;
                    invoice.InvoiceTable.CreateUser = His.his.UserName;
                }

                // Runs the interface reversal on a thread-pool thread; the returned table is
                // marked with Status "1" before it is saved, unlike the issuing paths, which save
                // the table as returned.
                var table = await Task.Run(() => Interface.MzJieSuanUndo(invoice));
                table.Status = "1";
                // Same three-attempt save loop as issuing, but a final failure triggers no further
                // reversal; it throws with a message telling the user to issue the invoice
                // manually.
                var count = 2;
                do
                {
                    try
                    {
                        if (!ElectronicInvoiceDao.SaveMzInvoiceToService(table))
                        {
                            throw new Exception("保存发票信息失败！");
                        }
                        break;
                    }
                    catch (Exception ex)
                    {
                        if (count > 0 && WdWinUtils.AskYesNo($"保存发票信息失败！\r\n\r\n还可重试{count}次，是否重试？",
                                "消息提醒") != MessageBoxResult.Yes || count == 0)
                        {
                            throw new Exception("因重试三次失败，荣达结算成功，保存发票信息失败！请重新手工开发票！\r\n" + ex.Message);
                        }
                    }
                } while (count-- > 0);
            }
            catch (Exception ex)
            {
                // The outer catch only rethrows, so failures from lookup, reversal or saving all
                // reach the caller; true comes back only after a successful save or when no stored
                // invoice exists.
                throw ex;
            }
            return true;
        }

        /// <summary>
        /// 判断是否有打印机
        /// </summary>
        public bool IsHavePrint()
        {
            return Interface.IsHavePrint();
        }

        /// <summary>
        /// 是否可用住院预交金
        /// </summary>
        public bool IsHaveZyYjj()
        {
            return Interface.IsHaveZyYjj();
        }

        /// <summary>
        /// 打印发票
        /// </summary>
        /// <param name="hisJsId">his的结算id</param>
        /// <param name="type">类型1门诊;2住院；3住院预交金</param>
        /// <param name="isShowPreview">是否显示预览发票</param>
        public void Print(string hisJsId, int type, bool isShowPreview = false)
        {
            // The invoice starts with an empty table that is replaced from the stored record for
            // the chosen type; a type other than 1, 2 or 3 prints nothing.
            var invoice = new InvoiceInfo
            {
                JieSuanID = hisJsId,
                InvoiceTable = new InvoiceTable()
            };

            if (type == 1)
            {
                var table = ElectronicInvoiceDao.GetMzInvoiceFromService(hisJsId);
                // A settlement with no stored outpatient invoice is skipped silently instead of
                // raising an error.
                if (table == null)
                {
                    return;
                }

                // Only the stored reference fields are copied: a null Id becomes an empty string,
                // PrintNum is converted with 0 passed as the fallback, and CreateUser is the
                // current HIS user.
                invoice.InvoiceTable = new InvoiceTable
                {
                    BatchCode = table.BatchCode,
                    No = table.No,
                    CheckCode = table.CheckCode,
                    CreateUser = His.his.UserName,
                    PictureUrl = table.PictureUrl,
                    QRCode = table.QrCode,
                    ID = table.Id ?? "",
                    PrintNum = NumberUtil.ToInt(table.PrintNum, 0)
                };

                Interface.MzPrintInvoice(invoice, isShowPreview);
            }
            else if (type == 2)
            {
                // Inpatient printing reads the stored inpatient record, whose QR field is Qrcode,
                // while the outpatient record exposes QrCode.
                var table = ElectronicInvoiceDao.GetZyInvoiceFromService(hisJsId);
                if (table == null)
                {
                    return;
                }

                invoice.InvoiceTable = new InvoiceTable
                {
                    BatchCode = table.BatchCode,
                    No = table.No,
                    CheckCode = table.CheckCode,
                    CreateUser = His.his.UserName,
                    PictureUrl = table.PictureUrl,
                    QRCode = table.Qrcode,
                    ID = table.Id ?? "",
                    PrintNum = NumberUtil.ToInt(table.PrintNum, 0)
                };

                Interface.ZyPrintInvoice(invoice, isShowPreview);
            }
            else if (type == 3)
            {
                // Deposit invoices are printed only when the interface reports the deposit feature
                // available; otherwise the call returns without printing.
                if (!Interface.IsHaveZyYjj())
                {
                    return;
                }
                var table = ElectronicInvoiceDao.GetZyYjjInvoiceFromService(hisJsId);
                if (table == null)
                {
                    return;
                }

                invoice.InvoiceTable = new InvoiceTable
                {
                    BatchCode = table.BatchCode,
                    No = table.No,
                    CheckCode = table.CheckCode,
                    CreateUser = His.his.UserName,
                    PictureUrl = table.PictureUrl,
                    QRCode = table.Qrcode,
                    ID = table.Id ?? "",
                    PrintNum = NumberUtil.ToInt(table.PrintNum, 0)
                };

                Interface.ZyYuJiaoJinPrint(invoice, isShowPreview);
            }
        }

        /// <summary>
        /// 门诊发票号
        /// </summary>
        /// <param name="type">类型1门诊;2住院；3住院预交金</param>
        /// <returns></returns>
        public string GetElectronicInvoiceNo(int type)
        {
            // Only type 1 asks the interface for an invoice number; every other type yields an
            // empty string.
            if (type == 1)
            {
                return Interface.GetMzInvoiceNo();
            }

            return "";
        }
        
        /// <summary>
        /// 是否启用获取发票号
        /// </summary>
        /// <returns></returns>
        public bool IsUseInvoiceNo()
        {
            return Interface.IsUseInvoiceNo();
        }

        /// <summary>
        /// 住院结算开票
        /// </summary>
        public void ZyJieSuanKaiPiao(InvoiceInfo invoice)
        {
            if (invoice == null)
            {
                throw new Exception("发票对象为null");
            }

            // Unlike the outpatient path, the interface call runs synchronously on the caller's
            // thread, and the save prompts are shown from that thread too.
            var table = Interface.ZyJieSuanKaiPiao(invoice);
            if (table == null)
            {
                throw new Exception("电子发票连接服务失败！");
            }

            if (invoice == null)
            {
                throw new Exception("发票对象为null");
            }

            // Same bounded retry as MzJieSuanKaiPiao, saving through SaveZyInvoiceToService; on
            // final failure the invoice is reversed with ZyJieSuanUndo before rethrowing.
            var count = 2;
            try
            {
                do
                {
                    try
                    {
                        if (!ElectronicInvoiceDao.SaveZyInvoiceToService(table))
                        {
                            throw new Exception("保存发票信息失败！");
                        }
                        break;
                    }
                    catch (Exception ex)
                    {
                        if (count > 0 && WdWinUtils.AskYesNo($"保存发票信息失败！\r\n\r\n还可重试{count}次，是否重试？",
                                "消息提醒") != MessageBoxResult.Yes || count == 0)
                        {
                            throw new Exception("保存发票信息失败！\r\n" + ex.Message);
                        }
                    }
                } while (count-- > 0);
            }
            catch (Exception ex)
            {
                var returnInvoice = new ReturnInvoiceInfo
                {
                    JieSuanID = invoice.JieSuanID,
                    InvoiceNo = invoice.InvoiceNo,
                    InvoiceTable = table,
                    Reason = "保存发票失败重试冲销"
                };
                Interface.ZyJieSuanUndo(returnInvoice);
                throw ex;
            }
        }

        /// <summary>
        /// 住院结算冲销
        /// </summary>
        public bool ZyJieSuanUndo(ReturnInvoiceInfo invoice)
        {
            try
            {
                // Mirrors MzJieSuanUndo, but looks up the stored inpatient record and calls the
                // interface synchronously.
                if (invoice.InvoiceTable == null)
                {
                    invoice.InvoiceTable = new InvoiceTable();
                    var oldTable = ElectronicInvoiceDao.GetZyInvoiceFromService(invoice.JieSuanID);
                    if (oldTable == null)
                    {
                        return true;
                    }

                    invoice.InvoiceTable.BatchCode = oldTable.BatchCode;
                    invoice.InvoiceTable.No = oldTable.No;
                    invoice.InvoiceTable.CreateUser = His.his.UserName;
                }

                var table = Interface.ZyJieSuanUndo(invoice);
                table.Status = "1";
                var count = 2;
                do
                {
                    try
                    {
                        if (!ElectronicInvoiceDao.SaveZyInvoiceToService(table))
                        {
                            throw new Exception("保存发票信息失败！");
                        }
                        break;
                    }
                    catch (Exception ex)
                    {
                        if (count > 0 && WdWinUtils.AskYesNo($"保存发票信息失败！\r\n\r\n还可重试{count}次，是否重试？",
                                "消息提醒") != MessageBoxResult.Yes || count == 0)
                        {
                            throw new Exception("因重试三次失败，申医结算成功，保存发票信息失败！请重新手工开发票！\r\n" + ex.Message);
                        }
                    }
                } while (count-- > 0);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return true;
        }

        /// <summary>
        /// 判断是否连接
        /// </summary>
        public Task<bool> IsConnection()
        {
            // Wraps the interface check in Task.Run so a caller can await it without blocking on
            // the connection check.
            return Task.Run(() => Interface.IsConnection());
        }

        /// <summary>
        /// 住院预交金开票
        /// </summary>
        public void ZyYuJiaoJinKaiPiao(InvoiceInfo invoice)
        {
            if (invoice == null)
            {
                throw new Exception("发票对象为null");
            }

            // Without the deposit feature the method returns quietly: no invoice is requested,
            // saved or reversed, and the caller gets no error.
            if (!Interface.IsHaveZyYjj())
            {
                return;
            }

            var table = Interface.ZyYuJiaoJinKaiPiao(invoice);
            if (table == null)
            {
                throw new Exception("电子发票连接服务失败！");
            }

            if (invoice == null)
            {
                throw new Exception("发票对象为null");
            }

            // Saves through SaveZyYjjInvoiceToService under the same three-attempt rule; a final
            // failure reverses through ZyYuJiaoJinUndo and rethrows.
            var count = 2;
            try
            {
                do
                {
                    try
                    {
                        if (!ElectronicInvoiceDao.SaveZyYjjInvoiceToService(table))
                        {
                            throw new Exception("保存发票信息失败！");
                        }
                        break;
                    }
                    catch (Exception ex)
                    {
                        if (count > 0 && WdWinUtils.AskYesNo($"保存发票信息失败！\r\n\r\n还可重试{count}次，是否重试？",
                                "消息提醒") != MessageBoxResult.Yes || count == 0)
                        {
                            throw new Exception("保存发票信息失败！\r\n" + ex.Message);
                        }
                    }
                } while (count-- > 0);
            }
            catch (Exception ex)
            {
                var returnInvoice = new ReturnInvoiceInfo
                {
                    JieSuanID = invoice.JieSuanID,
                    InvoiceNo = invoice.InvoiceNo,
                    InvoiceTable = table,
                    Reason = "保存发票失败重试冲销"
                };
                Interface.ZyYuJiaoJinUndo(returnInvoice);
                throw ex;
            }
        }

        /// <summary>
        /// 住院预交金冲销
        /// </summary>
        public bool ZyYuJiaoJinUndo(ReturnInvoiceInfo invoice)
        {
            try
            {
                // When the deposit feature is unavailable the reversal reports success without
                // touching the interface or the stored records, matching ZyYuJiaoJinKaiPiao, which
                // issues nothing in that case.
                if (!Interface.IsHaveZyYjj())
                {
                    return true;
                }

                if (invoice.InvoiceTable == null)
                {
                    invoice.InvoiceTable = new InvoiceTable();
                    var oldTable = ElectronicInvoiceDao.GetZyYjjInvoiceFromService(invoice.JieSuanID);
                    if (oldTable == null)
                    {
                        return true;
                    }

                    invoice.InvoiceTable.BatchCode = oldTable.BatchCode;
                    invoice.InvoiceTable.No = oldTable.No;
                    invoice.InvoiceTable.CreateUser = His.his.UserName;
                }

                var table = Interface.ZyYuJiaoJinUndo(invoice);
                // As in the other reversals, the interface result is marked Status "1" and saved
                // with up to three attempts; exhausting them throws with the manual-invoice
                // message.
                table.Status = "1";
                var count = 2;
                do
                {
                    try
                    {
                        if (!ElectronicInvoiceDao.SaveZyYjjInvoiceToService(table))
                        {
                            throw new Exception("保存发票信息失败！");
                        }
                        break;
                    }
                    catch (Exception ex)
                    {
                        if (count > 0 && WdWinUtils.AskYesNo($"保存发票信息失败！\r\n\r\n还可重试{count}次，是否重试？",
                                "消息提醒") != MessageBoxResult.Yes || count == 0)
                        {
                            throw new Exception("因重试三次失败，申医结算成功，保存发票信息失败！请重新手工开发票！\r\n" + ex.Message);
                        }
                    }
                } while (count-- > 0);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return true;
        }
    }
}
