/*
 * Two async handlers finish or send back a stock-in document through YkInStockRecApi. SubmitData
 * validates trace codes when the model's SoldevexRuKu flag is 1, asks for confirmation, calls
 * Audit, optionally uploads the bill, reports the outcome and closes. ButCancel_Click confirms,
 * then calls Back and closes. Both send the same three keys (hospital code, hospital code
 * concatenated with the user account, and document number), and both show Model.WaitMessage during
 * the call and clear it in a finally block.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.His.Common;
using Top.Api.Response;
using Newtonsoft.Json.Linq;
using RenneZa.Common.Extension;
using RenneZa.Api.V2.His.Api;

namespace RenneZa.His.YaoKu.Fragments
{
    public partial class YaoPinRuKuFragment
    {
        /// <summary>
        /// Runs as async void, so the caller cannot await it. The inner try reports audit and
        /// upload failures through Model.ShowMessage, and the outer try wraps validation and
        /// confirmation.
        /// </summary>
        private async void SubmitData()
        {

            try
            {

                var model = Model;
                bool soldevex = model.SoldevexRuKu == 1;
                int soldevexBillCount = model.SoldevexTraceCount;
                // Duplicates are removed before the count check. For example, codes A, A, B with a
                // count of 3 give 2 distinct codes, so the alert shows and nothing is submitted.
                var traceCodes = model.SoldevexTraceCodes.Distinct().ToList();
                string uniCode = "";
                string uniCompName = "";
                string uniBusiLicenNo = "";
                string registrationNo = "";
                if (soldevex == true)
                {
                    if (soldevexBillCount != traceCodes.Count())
                    {
                        WdMessageBox.Alert(Messager,
                            Body1Text, IconType.Error, HeadText);
                        return;
                    }
                    // Fills the four strings by ref from the manufacturer. When the flag is not 1
                    // they stay empty, and they are only read by the upload.
                    UploadBillCompanyInfo(model.Manufacturer,
                        ref uniCode, ref uniCompName, ref uniBusiLicenNo, ref registrationNo
                        );
                }
                // Confirmation comes after validation, so a count mismatch returns without ever
                // prompting the user.
                if (!WdWinUtils.WinConfirm(Body2Text, HeadText))
                {
                    return;
                }

                try
                {
                    model.WaitMessage = WaitMessage;
                    // The string that Audit returns is shown to the user as the bill code in the
                    // final alert.
                    String downRet = await YkInStockRecApi.Audit(
                        new Dictionary<string, object> {
                            {"hospitalCode", RenneZa.His.Common.His.his.HospitalCode},
                            {"userCode", RenneZa.His.Common.His.his.HospitalCode + RenneZa.His.Common.His.his.UserAccount},
                            {"documentNumber",model.DocumentNumber}
                            }
                        );
                    String BillCode = downRet;
                    // Cleared before the upload so the wait message does not cover it. The finally
                    // block clears it again when Audit throws.
                    model.WaitMessage = null;


                    if (soldevex == true)
                    {

                        // The distinct trace codes are sent as one comma-joined string, for
                        // example "A,B".
                        bool uploadResult = await UploadBill(
                            model.DocumentNumber,
                            model.CreateDate,
                            model.GoodsNumber,
                            model.Manufacturer,
                            uniCode,
                            String.Join(",", traceCodes),
                            uniBusiLicenNo,
                            registrationNo,
                            uniCompName
                        );
                        // A failed upload after a successful audit only changes the alert's
                        // postfix, and the window still closes.
                        if (uploadResult == true)
                        {
                            WdWinUtils.Alert(Body3Prefix + BillCode + Body3PostfixOk, HeadText);
                        }
                        else
                        {
                            WdWinUtils.Alert(Body3Prefix + BillCode + Body3PostfixFalse, HeadText);
                        }
                    }
                    else
                    {
                        WdWinUtils.Alert(Body3Prefix + BillCode + Body3PostfixOk, HeadText);
                    }

                    // Reached only when Audit and the upload returned without throwing. On an
                    // exception the window stays open after the message.
                    Close();
                }
                catch (Exception e3)
                {
                    Model.ShowMessage(e3);
                }
                finally
                {
                    model.WaitMessage = null;
                }
            }
            catch (Exception e2)
            {

            }
        }

        private async void ButCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (WdWinUtils.WinConfirm(Body5Text, HeadText))
            {

                try
                {
                    Model.WaitMessage = WaitMessage;

                    var ret = await YkInStockRecApi.Back(
                        new Dictionary<string, object> {
                            {"hospitalCode", RenneZa.His.Common.His.his.HospitalCode},
                            {"userCode", RenneZa.His.Common.His.his.HospitalCode + RenneZa.His.Common.His.his.UserAccount},
                            {"documentNumber",Model.DocumentNumber}
                            }
                        );
                    Model.WaitMessage = null;
                    WdWinUtils.Alert(Body6Text, Body7Text);
                    // Close runs only after Back returns without throwing. Otherwise the catch
                    // shows the error and the window stays open.
                    Close();
                }
                catch (Exception e3)
                {
                    Model.ShowMessage(e3);
                }
                finally
                {
                    Model.WaitMessage = null;
                }
            }
        }



    }


}
