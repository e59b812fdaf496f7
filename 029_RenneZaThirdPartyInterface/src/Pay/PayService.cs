/*
 * Wraps a payment provider chosen by pay type and drives order creation, payment, result polling
 * and refunds through it. New is the only way to get an instance, and it stores the IPayInterface
 * that every other method calls. When that interface is null, Pay and Refund report success
 * without contacting anything. Both Pay overloads convert the amount to hundredths, create an
 * order, get a pay code from a scanning dialog or from the caller, submit the payment and poll for
 * the result if the payment does not report success. Refund submits a refund and falls back to the
 * same ResultQuery polling loop.
 */
using System;
using System.Dynamic;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.Common.Interfaces;
using RenneZa.His.Common;
using RenneZa.ThirdParty.Interface.Pay.Fragments;
using RenneZa.ThirdParty.Interface.Pay.Interface;
using RenneZa.ThirdParty.Interface.Pay.Model;

namespace RenneZa.ThirdParty.Interface.Pay
{
    public class PayService
    {
        /// <summary>
        /// A public pay type value that callers can pass to New.
        /// </summary>
        public static readonly int GznxPayType = 1010;

        /// <summary>
        /// Set once by New and read by every operation. A null value makes Pay and Refund succeed
        /// at once with no order.
        /// </summary>
        private IPayInterface Interface;

        /// <summary>
        /// Private so that instances are built only through New, which sets Interface.
        /// </summary>
        private PayService()
        {

        }

        public static PayService New(int payType)
        {
            // Whatever the factory returns is stored as is, including null.
            var payInterface = PayInterfaceFactory.Create(payType);

            return new PayService
            {
                Interface = payInterface,
            };
        }
        /// <summary>
        /// 支付
        /// </summary>
        /// <returns></returns>
        public async Task<PayResultModel> Pay(Fragment frg, string patientCode, string patientName, string patientType, decimal totalFare)
        {
            var error = "";
            bool success = false;
            // The cast truncates rather than rounds. For example, 12.345 becomes 1234.5 and then
            // 1234, and any amount under 0.01 becomes 0.
            var fee = (int)(totalFare * 100);
            var result = new PayResultModel
            {
                PaySuccess = false,
            };
            if (Interface == null)
            {
                result.PaySuccess = true;
                result.OrderNo = "";
                return result;
            }
            try
            {
                // A zero fee never reaches the provider. The exception is caught below and shown
                // to the user, and the result stays unsuccessful.
                if (fee == 0)
                {
                    throw new Exception($"处方费用{fee}元！");
                }
                await Task.Delay(100);//让窗口加载完成
                frg.Loading?.Show($"正在申请支付...");
                dynamic model = new ExpandoObject();
                model.PatientCode = patientCode;
                model.PatientName = patientName;
                model.PatientType = patientType;
                model.Fee = fee;
                model.AutoPay = true;

                OrderModel order = Interface.CreateOrder(model);
                // From here on, error holds the order number, not an error text. It is passed to
                // Pay and ResultQuery.
                error = order.No?.ToString();
                result.OrderNo = error;
                // "pay" is a sentinel meaning no code was scanned. It survives only if the dialog
                // closes without OnScanCodeAction firing.
                var payCode = "pay";
                var pf = new PayFragment(order);
                var dialog = new FragmentDialogWindow(pf);
                // The lambda replaces the captured payCode and sets DialogResult, which closes the
                // modal dialog so that ShowDialog returns.
                pf.OnScanCodeAction = (code) => { payCode = code; dialog.DialogResult = true; };
                dialog.WindowStyle = System.Windows.WindowStyle.None;
                pf.Model.PayCodeFocus = true;
                // Blocks until a code is scanned or the dialog is closed.
                dialog.ShowDialog();

                frg.Loading?.Show($"正在支付...");
                // With no scanned code, no payment is attempted, and the method returns the order
                // number with PaySuccess false.
                if (!"pay".Equals(payCode))
                {
                    var win = $"确认要退款吗？如果支付成功请点击【取消】按钮。";
                    try
                    {
                        dynamic model1 = new ExpandoObject();
                        model1.OrderNo = error;
                        model1.PayCode = payCode;
                        model1.AutoPay = true;
                        PayResultModel pay = Interface.Pay(model1);
                        success = pay.PaySuccess;

                    }
                    catch (RenneZa.Common.Network.ServerException e)
                    {
                        Console.WriteLine(e.Message);
                        HisUtils.RecordErrorInfo("PayError", e);
                        // Declining this prompt polls the result and returns its outcome at once.
                        if (!WdWinUtils.WinConfirm(win, "退款确认"))
                        {
                            // The early return keeps the order number set above and skips the
                            // later assignment from success.
                            result.PaySuccess = await ResultQuery(frg, error, win);
                            return result;
                        }
                    }
                    catch (RenneZa.Common.Network.NetworkException e)
                    {
                        HisUtils.RecordErrorInfo("PayError", e);
                    }
                    catch (Exception e)
                    {
                        HisUtils.RecordErrorInfo("PayError", e);
                    }
                    // A failed response, a network error and any other exception, as well as a
                    // confirmed server error, all end up in the polling loop.
                    if (success == false)
                    {
                        success = await ResultQuery(frg, error, win);
                    }
                }
            }
            catch (Exception e)
            {
                // Catches the zero-fee exception and failures from CreateOrder or the dialog.
                // success keeps whatever value it had.
                WdWinUtils.Alert(e.Message, "退款失败");
            }
            finally
            {
                frg.Loading?.Hide();
            }
            result.PaySuccess = success;
            return result;
        }

        /// <summary>
        /// Polls Interface.ResultQuery and returns the first answer from a call that does not
        /// throw. It returns false if every attempt throws.
        /// </summary>
        private async Task<bool> ResultQuery(Fragment frg, string orderNo, string msg)
        {
            var count = 1;
            var result = false;
            dynamic model = new ExpandoObject();
            model.OrderNo = orderNo;
            model.AutoPay = true;

            // Each pass waits Interface.QuerySpan before querying. Starting at 1 and stopping at
            // QueryCount gives QueryCount minus 1 attempts, so a QueryCount of 10 gives 9
            // attempts.
            while (count < Interface.QueryCount)
            {
                frg.Loading?.Show($"正在查询支付结果,请稍后{count}...");
                await Task.Delay(Interface.QuerySpan);
                try
                {
                    result = Interface.ResultQuery(model);
                    break;
                }
                catch (Exception)
                {

                }
                count++;
                // When count reaches 12, the user is prompted. If WinConfirm returns true, the
                // counter goes back to 1 and polling continues. Otherwise the loop keeps counting
                // up to QueryCount.
                if (count == 12)
                {
                    if (WdWinUtils.WinConfirm(msg, "退款确认"))
                    {
                        count = 1;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 支付
        /// </summary>
        /// <returns></returns>
        public async Task<PayResultModel> Pay(ILoading loading, string hospitalCode, long doctorId, string patientCode, string patientName, string patientType, decimal totalFare
            , string authCode, string machineId, bool needPayWindow = false)
        {
            // This overload has no catch, so a zero fee or a CreateOrder failure is thrown to the
            // caller after the loading indicator is hidden.
            bool success = false;
            var fee = (int)(totalFare * 100);
            var result = new PayResultModel
            {
                PaySuccess = false,
            };
            if (Interface == null)
            {
                result.PaySuccess = true;
                result.OrderNo = "";
                return result;
            }
            try
            {
                if (fee == 0)
                {
                    throw new Exception($"处方费用{fee}元！");
                }
                loading?.Show($"正在申请支付...");
                dynamic model = new ExpandoObject();
                model.PatientCode = patientCode;
                model.PatientName = patientName;
                model.PatientType = patientType;
                model.Fee = fee;
                model.HospitalCode = hospitalCode;
                model.DoctorId = doctorId;
                model.MachineId = machineId;
                // AutoPay is false here, while the Fragment overload sends true. The same flag is
                // sent in the pay and query models.
                model.AutoPay = false;
                await Task.Delay(100);//让窗口加载完成
                var order = Interface.CreateOrder(model);
                string orderNo = order.No?.ToString();
                result.OrderNo = orderNo;
                // Without the dialog, the caller's authCode is used directly. If authCode equals
                // "pay", it is treated as no code, and no payment is made.
                var payCode = needPayWindow ? "pay" : authCode;
                if (needPayWindow)
                {
                    var pf = new PayFragment(order);
                    var dialog = new FragmentDialogWindow(pf);
                    pf.OnScanCodeAction = (code) => { payCode = code; dialog.DialogResult = true; };
                    dialog.WindowStyle = System.Windows.WindowStyle.None;
                    pf.Model.PayCodeFocus = true;
                    dialog.ShowDialog();
                }
                loading?.Show($"正在支付...");
                if (!"pay".Equals(payCode))
                {
                    try
                    {
                        dynamic model2 = new ExpandoObject();
                        model2.OrderNo = orderNo;
                        model2.PayCode = payCode;
                        model2.HospitalCode = hospitalCode;
                        model2.DoctorId = doctorId;
                        model2.AutoPay = false;
                        var pay = Interface.Pay(model2);
                        success = pay.PaySuccess;
                    }
                    catch (RenneZa.Common.Network.ServerException e)
                    {
                        Console.WriteLine(e.Message);
                    }
                    catch (RenneZa.Common.Network.NetworkException e)
                    {
                        Console.WriteLine(e.Message);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message);
                    }
                    // Every exception from Interface.Pay is only written to the console, so a
                    // failed response and a thrown error both lead to polling.
                    if (success == false)
                    {
                        dynamic queryModel = new ExpandoObject();
                        queryModel.OrderNo = orderNo;
                        queryModel.AutoPay = false;
                        loading?.Show($"正在查询支付结果...");
                        const int countLimit = 12;
                        // At most 11 queries are made, each after a 5000 ms wait, so polling can
                        // take about 55 seconds. The first query that does not throw decides
                        // success.
                        for (int count = 1; count < countLimit; count++)
                        {
                            await Task.Delay(5000);
                            try
                            {
                                success = Interface.ResultQuery(queryModel);
                                break;
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }
            finally
            {
                loading?.Hide();
            }
            result.PaySuccess = success;
            return result;
        }

        /// <summary>
        /// 退款
        /// </summary>
        /// <returns></returns>
        public async Task<bool> Refund(Fragment frg, string orderNo)
        {
            bool success = false;
            try
            {
                // The delay runs before the null check, so even the no-provider path waits 100 ms.
                await Task.Delay(100);//让窗口加载完成
                if (Interface == null)
                {
                    return true;
                }
                frg.Loading?.Show($"正在申请退款...");
                dynamic model1 = new ExpandoObject();
                model1.OrderNo = orderNo;
                var result = new PayResultModel();
                try
                {
                    // If Refund throws, result stays the freshly constructed PayResultModel and is
                    // judged by its PaySuccess and ErrorInfo.
                    result = Interface.Refund(model1);

                }
                catch (Exception e)
                {
                    HisUtils.RecordErrorInfo("PayError", e);
                }
                success = result.PaySuccess;
                if (result.PaySuccess == false)
                {
                    // A provider error message ends the refund at once with no polling. The
                    // finally block still hides the loading indicator.
                    if (!string.IsNullOrEmpty(result.ErrorInfo))
                    {
                        WdMessageBox.Alert(result.ErrorInfo, "退款失败");
                        return false;
                    }
                    var win = $"确认要退款吗？如果支付成功请点击【取消】按钮。";
                    // Polls with the order number from the refund response, or the one passed in
                    // when the response carries none.
                    success = await ResultQuery(frg, result.OrderNo ?? orderNo, win);
                }
            }
            catch (Exception e)
            {
                // Exceptions from polling or from the dialogs end up here. success keeps its last
                // value.
                WdWinUtils.Alert(e.Message, "退款失败");
            }
            finally
            {
                frg.Loading?.Hide();
            }
            return success;
        }

    }
}
