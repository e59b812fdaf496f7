/*
 * Drives state changes of the current lab application bill and pushes the bill to outside
 * services. SubmitBkHrTask gets an access token, exports the report as a PDF, uploads it and posts
 * a record built by HrMainBody, all under one token with a fresh nonce per request. PostPatientsHr
 * sends a given state once per distinct application code found among the bill's items, along with
 * the third-party codes matched to their group items. ChangeApplyState checks a requested state
 * against the current one, asks for confirmation when they don't fit, calls the service, reloads
 * data and passes the resulting state on. All three read the shared ApplyBillModel and
 * ApplyProjectModel and wrap their work in Loading Show and Hide.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UserControl = System.Windows.Controls.UserControl;
using MessageBox = System.Windows.MessageBox;
using RenneZa.Lis.Agreement;
using RenneZa.Lis.Models;
using RenneZa.His.Common;
using RenneZa.Common.Fragments;
using RenneZa.Lis.Utils;
using RenneZa.Common.Util;
using Renneza.Service.Client;

namespace RenneZa.Lis.Business.ViewModel
{
    partial class ApplyModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// 提交增补检验单给Contoso
        /// </summary>
        public async Task SubmitBkHrTask()
        {
            try
            {
                // The loading indicator shown here is hidden in the finally block on every path,
                // including the early returns below.
                Loading?.Show();
                var applyBill = ApplyBillModel.ApplyInfo;
                if (applyBill == null)
                {
                    return;
                }
                // Only bills in state 5 or 6 may be submitted; any other state stops with a
                // message before any network call is made.
                if (applyBill.State != 5 && applyBill.State != 6)
                {
                    Messager?.Info("只有已通过或已报告状态才能提交给Contoso");
                    return;
                }
                var patient = ApplyBillModel.Patient;
                if (string.IsNullOrEmpty(patient.CardNo))
                {
                    Messager?.Info("身份证号无效，检验单提交失败");
                    return;
                }
                // The card number must also pass HisUtils validation, and the BirthDate it yields
                // is reused later for the record body.
                ValidateIdNumberResult idNumberRes = HisUtils.CheckIdentityCardNumber(patient.CardNo);
                if (!idNumberRes.IsSuccess)
                {
                    Messager?.Info("身份证号无效，检验单提交失败");
                    return;
                }
                string code = LisConstant.ACCESS_CODE;
                string auth = LisConstant.ACCESS_AUTH;
                string aesKey = LisConstant.ACCESS_AES_KEY;
                // Each request gets its own 16-character nonce; for the token call the auth value
                // is AES-CBC encrypted with the shared key and this nonce, so both must be sent
                // together in the headers.
                var nonce = RenneZa.Common.Util.EncryptUtil.GenerateCharString(16);
                var enAuth = RenneZa.Common.Util.EncryptUtil.AesCbcEncrypt(auth, aesKey, nonce);
                var tokenReq = ServiceRequestV2.Post(LisConstant.TOKEN_URI).Json();
                tokenReq.SecurityKey = aesKey;
                tokenReq.Header("code", code);
                tokenReq.Header("auth", enAuth);
                tokenReq.Header("nonce", nonce);
                var tokenRes = await tokenReq.RequestAsync(LisConstant.ACCESS_URL);
                // The token is read from data.access_token and reused for the upload and report
                // requests; a missing field throws and ends in the catch below.
                var accessToken = (string)tokenRes.One<dynamic>("data").access_token;
                //对报告页面数据导出pdf
                string repName = string.Format("{0}.pdf", SnowflakeTool.NextId());
                // A SnowflakeTool id gives each export its own file name, so repeated exports
                // don't overwrite each other in the application's base directory.
                string outFile = AppDomain.CurrentDomain.BaseDirectory + repName;
                Reporter.ExportPdf(outFile);
                // ExportPdf's success is judged only by whether the file now exists.
                if (!File.Exists(outFile))
                {
                    throw new Exception("检验报告导出失败,未能找到报告文件,操作取消。");
                }
                else
                {
                    // The whole PDF is read into memory and sent as Base64 inside the JSON body.
                    var rptBase64 = Convert.ToBase64String(File.ReadAllBytes(outFile));
                    nonce = RenneZa.Common.Util.EncryptUtil.GenerateCharString(16);
                    var upFileReq = ServiceRequestV2.Post(LisConstant.UPLOAD_FILE_URI).Json();
                    upFileReq.SecurityKey = aesKey;
                    upFileReq.Header("code", code);
                    upFileReq.Header("access_token", accessToken);
                    upFileReq.Header("nonce", nonce);
                    upFileReq.Add("type", "pdf", false);
                    upFileReq.Add("file_name", repName, false);
                    upFileReq.Add("file", rptBase64, false);
                    upFileReq.Add("mime", "pdf", false);
                    var upFileRes = await upFileReq.RequestAsync(LisConstant.ACCESS_URL);
                    // The returned data.file_url ties the uploaded report to the record that
                    // HrMainBody builds.
                    var fileInfo = (string)upFileRes.One<dynamic>("data").file_url;
                    var hrDatas = await HrMainBody(applyBill, patient, idNumberRes.BirthDate, fileInfo);
                    nonce = RenneZa.Common.Util.EncryptUtil.GenerateCharString(16);
                    var hrReportReq = ServiceRequestV2.Post(LisConstant.YJ_JY_HR_URI).Json();
                    hrReportReq.SecurityKey = aesKey;
                    hrReportReq.Header("code", code);
                    hrReportReq.Header("access_token", accessToken);
                    hrReportReq.Header("nonce", nonce);
                    // The endpoint takes a list, so the single record is wrapped in a one-element
                    // list.
                    List<dynamic> reDatas = new List<dynamic>();
                    reDatas.Add(hrDatas);
                    hrReportReq.Add("data", reDatas);
                    var hrReportRes = await hrReportReq.RequestAsync(LisConstant.ACCESS_URL);
                    WdWinUtils.Alert("增补设计提交Contoso成功!", LisConstant.APP_TITLE);
                }

            }
            catch (Exception ex)
            {
                // Any failure, including the missing-file exception, is logged and shown to the
                // user; requests that already succeeded are not undone.
                HisUtils.RecordErrorInfo("医检联接口", ex);
                WdWinUtils.Alert(ex.Message, LisConstant.APP_TITLE);
            }
            finally
            {
                Loading?.Hide();
            }

        }

        /// <summary>
        /// Forwards the given state for every application code on the bill's items.
        /// </summary>
        public async Task PostPatientsHr(int state)
        {
            try
            {
                Loading?.Show();
                string applyCode = ApplyBillModel.ApplyInfo.ApplyCode;
                string source = ApplyBillModel.ApplyInfo.TestSource;
                // Bills whose TestSource equals CRM_FLAG are forwarded only for states 1 and 2;
                // any other state returns without a call.
                bool isCrm = LisConstant.CRM_FLAG.Equals(source);
                if (string.IsNullOrEmpty(applyCode)) return;
                if (isCrm && state != 1 && state != 2) return;
                foreach (var item in ApplyProjectModel.ApplyTordaVioatas)
                {
                    // Items with a blank or literal "null" code take the bill's code; for example,
                    // codes "A", "" and "null" on a bill coded "A" all become "A" and yield one
                    // call.
                    if (string.IsNullOrWhiteSpace(item.ApplyCode) || "null".Equals(item.ApplyCode)) item.ApplyCode = applyCode;
                }
                var distinctIds = ApplyProjectModel.ApplyTordaVioatas.Select(v => v.ApplyCode).Distinct().ToList();
                foreach (var code in distinctIds)
                {
                    try
                    {
                        List<string> matchInterfaceCodes = new List<string>();
                        // For each code, the distinct group item codes of its items are mapped
                        // through GroupMatchs to ThirdPartyCode values; these are not
                        // deduplicated, so two groups matching one third-party code send it twice.
                        var gpCodes = ApplyProjectModel.ApplyTordaVioatas.ToList().FindAll(v => v.ApplyCode == code).Select(v => v.GroupItemCode).Distinct().ToList();
                        foreach (var gpCode in gpCodes)
                        {
                            var matchInterfaceS = ApplyBillModel.GroupMatchs.FindAll(v => v.GroupItemCode == gpCode);
                            foreach (var matchInterface in matchInterfaceS)
                            {
                                matchInterfaceCodes.Add(matchInterface.ThirdPartyCode);
                            }
                        }
                      
                            bool res = await LisApiUtils.ChangeApplyInfo(His.Common.His.his.HospitalYjCode, code, state, ApplyBillModel.ApplyInfo.Id, matchInterfaceCodes, isCrm, ApplyBillModel.ApplyInfo.SourceCode);
                    }
                    catch (Exception ex)
                    {
                        // An error for one code is shown as a warning, and the loop moves on to
                        // the next code.
                        Messager?.Warning(ex.Message);
                    }
                }

            }
            catch (Exception)
            {
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Applies the state carried in obj to the current bill, then runs the follow-up step for
        /// the resulting state.
        /// </summary>
        async public Task ChangeApplyState(object obj)
        {
            try
            {
                Loading?.Show();
                var applyBill = ApplyBillModel.ApplyInfo;
                // obj must hold an integer in text form; otherwise int.Parse throws and the catch
                // ends the method.
                int stateVal = int.Parse(obj.ToString());

                // flag marks whether the requested state fits the current one: 3 needs current 2
                // or 4, 8 needs 5 or 6, and 5 needs 4; any other request always fits.
                bool flag = true;
                if (stateVal == 3 && applyBill.State != 2 && applyBill.State != 4)
                {
                    flag = false;
                }
                else if (stateVal == 8 && applyBill.State != 5 && applyBill.State != 6)
                {
                    flag = false;
                }
                else if (stateVal == 5 && applyBill.State != 4)
                {
                    flag = false;
                }
                // These guards run before any confirmation; for example, requesting 3 on a bill at
                // 5 sets flag false but still stops here with an alert.
                if (stateVal == 2 && applyBill.State > 4)
                {
                    WdWinUtils.Alert("操作已取消,已完成报告的不能撤销!", LisConstant.APP_TITLE);
                    return;
                }

                if (stateVal == 3 && applyBill.State > 4)
                {
                    WdWinUtils.Alert("操作已取消,已完成报告的不能退检!", LisConstant.APP_TITLE);
                    return;
                }

                if (stateVal == 5)
                {
                    // A change to 5 is refused while any item's EngineInfo still contains the
                    // pending-analysis marker text.
                    var items = ApplyProjectModel.ApplyTordaVioatas.FirstOrDefault(v => v.EngineInfo != null && v.EngineInfo.Contains("等待胶体金免疫分析"));
                    if (items != null)
                    {
                        WdWinUtils.Alert("操作已取消,请等待设备的医嘱项目处理完成!", LisConstant.APP_TITLE);
                        return;
                    }
                }
                bool executeFlag = true;
                if (!flag)
                {
                    // A mismatch doesn't block the change; it only asks the user to confirm it.
                    if (!WdWinUtils.WinConfirm($"当前操作将对{ApplyBillModel.Patient.PatientName}的检验单进行审核操作，请确认是否进行相关操作?", LisConstant.APP_TITLE))
                    {
                        executeFlag = false;
                    }
                }

                bool obpFlage = false;
                if (executeFlag)
                {

                    var changeRes = await LisApiUtils.ChangeApplyState(applyBill.Id, stateVal);
                    // The service returns the state it actually set, and that value replaces the
                    // local one; AuditDocId gets the current doctor only when that state is 5.
                    applyBill.State = changeRes;
                    if (changeRes == 5)
                    {
                        applyBill.AuditDocId = His.Common.His.his.DoctorIdString;
                    }
                    else
                    {
                        applyBill.AuditDocId = "";
                    }

                    // Operation records and patient data are reloaded after the change so the view
                    // matches the server.
                    await OptRecordModel.LoadOptRecordDatas();
                    await PatientModel.LoadPatientById();
                    obpFlage = true;

                }
                else
                {
                    // When the user declines, no change is sent, yet obpFlage is still set, so the
                    // follow-up below runs on the unchanged state.
                    if (!flag) obpFlage = true;
                }
                if (!obpFlage) return;

                var newState = applyBill.State;

                if (newState == 2 || newState == 3 || newState == 4)
                {

                    // States 2 and 4 are passed on as they are, while 3 is passed as 1; for
                    // example, a result of 3 calls ChangeApplyInfo(1).
                    await ChangeApplyInfo(newState == 3 ? 1 : newState);


                }
                else if (newState == 5)
                {
                    // A result of 5 goes to AuthApplyInfo instead; other states such as 6 or 8
                    // trigger no follow-up.
                    AuthApplyInfo();

                }

                applyBill = null;
            }
            catch (Exception) { }
            finally
            {
                Loading?.Hide();
            }

        }
    }
}
