/*
 * Uploads trace codes for each selected item of the chosen patient. Each row is first sent through
 * UploadRowToSoldevex, and when that call succeeds with a non-empty success list, those codes go
 * on to UploadTracingCodeAsync and the row's result flag is set. Collected messages are shown at
 * the end, and the patient's payment state is refreshed once every row is flagged fully uploaded.
 */
using System;
using System.Linq;
using System.Text;
using RenneZa.Common.Fragments;
using RenneZa.ThirdParty.Api;

namespace RenneZa.ThirdParty.Interface.Soldevex.Fragments
{
    public partial class TraceCodeToAliViewModel : ListViewModel<dynamic>
    {
        public async void UpLoadTraceItems()
        {
            try
            {
                if (Patient == null)
                {
                    throw new Exception("请选择患者");
                }

                if (RecList == null || !RecList.Any())
                {
                    throw new Exception("请选择需要上传追溯码的项目");
                }
                string patientId = Patient.PatientId;
                // Only the first selected row is checked against the current patient; a null
                // patient id throws here and ends in the outer catch's alert.
                if (!patientId.Equals(RecList[0].PatientId))
                {
                    throw new Exception("选中的项目省医保编码不能为空");
                }
                Loading?.Show("正在上传中...");
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < RecList.Count; i++)
                {
                    var recitem = RecList[i];
                    // A row that throws is skipped without a message, so the remaining rows are
                    // still tried.
                    try
                    {
                        UploadTracingCodeResult r = await UploadRowToSoldevex(Patient, recitem, true);
                        if (r.CallSuccess)
                        {
                            sb.Append(r.ShowMsg);
                            if (r.SuccessList?.Count > 0)
                            {
                                await UploadTracingCodeAsync(Patient, recitem, r.SuccessList, r.NoError, false);
                                // A value of 2 means the upload reported no error and 1 means it
                                // did; rows without successes keep their earlier value.
                                recitem.cuploadtraceresult = r.NoError ? 2 : 1;
                            }

                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                if (sb.Length > 0)
                {
                    WdMessageBox.Alert(sb.ToString(), "提示");
                    // Example: three rows flagged 2, 2 and 1 give a count of 2 against 3, so no
                    // refresh happens.
                    if (RecList.FindAll(p => Convert.ToString(p?.cuploadtraceresult) == "2")?.Count == RecList.Count)
                    {
                        await RefreshFromPayStateWithoutThirdPay(Patient);
                        WdMessageBox.Alert(Messager, "病人已缴费完成", Common.Constant.IconType.Info, "提示");
                    }

                }
                else
                {
                    WdMessageBox.Alert(Messager, "上传追溯码未成功", Common.Constant.IconType.Error, "提示");
                }
            }
            catch (Exception ex)
            {
                WdMessageBox.Alert(Messager, ex.Message, Common.Constant.IconType.Error, "提示");
            }
            finally
            {
                // This also runs when validation throws before Show was called.
                Loading?.Hide();
            }
        }
    }
}
