using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.ThirdParty.Api;
using RenneZa.ThirdParty.Api.Common;

namespace RenneZa.ThirdParty.Interface.Soldevex.Fragments
{
    public partial class TraceCodeToAliViewModel : ListViewModel<dynamic>
    {
#if false // another version's single-prescription upload (rows by clinicNo, SendToHis and SaveAsFile exist nowhere); nothing calls it; the page uploads through UpLoadTraceItems (.4)
        /// <summary>
        /// Runs as async void, so every failure must be caught here. The finally block always hides
        /// the loading indicator.
        /// </summary>
        public async void SaveAsCommand(object param)
        {
            Loading?.Show();
            try
            {
                dynamic patient = Patient;
                if (patient == null) throw new System.Exception("未选择病人信息无法上传！");
                dynamic selectedRec = SelectedRec;
                if (selectedRec == null) throw new System.Exception("未选择处方！");
                string clinicNo = patient.clinicNo;
                // A prescription for a different patient is rejected before anything is uploaded.
                if (!clinicNo.Equals(selectedRec.clinicNo)) throw new System.Exception("处方与病人信息不一致！");

                UploadTracingCodeResult uploadResult = null;
                uploadResult = await UploadTracingCode(patient, selectedRec);
                if (uploadResult.CallSuccess)
                {
                    // The upload result is shown before the write-back, so the user sees it even
                    // if writing to the hospital system fails.
                    WdMessageBox.Alert(uploadResult.ShowMsg,"提示");
                    // With no successful codes, nothing is written back and the prescription's
                    // state stays unchanged.
                    if (uploadResult.SuccessList?.Count > 0)
                    {
                        try
                        {
                            bool noError = uploadResult.NoError;
                            await SendToHis(patient, selectedRec, uploadResult.SuccessList, noError, true);
                            // 2 means every code succeeded and 1 means only some did. The state is
                            // not set if the write-back throws.
                            selectedRec.downFlag = noError ? 2 : 1;

                            List<object> recList = RecList;
                            if (recList.FindAll(p => ((dynamic)p).downFlag == 2)?.Count == recList.Count)
                            {
                                await SaveAsFile(patient);
                            }
                            WdMessageBox.Alert(Messager, "回传成功！", IconType.Success, "提示");
                        }
                        catch (Exception)
                        {

                            WdMessageBox.Alert(Messager, "回写溯源码异常！", IconType.Success, "提示");
                        }
                    }
                }
                else
                {
                    WdMessageBox.Alert("上传溯源码失败！","提示");
                }
               
            }
            catch(Exception e)
            {
                WdMessageBox.Alert(Messager, e.Message, IconType.Error, "提示");
            }
            finally
            {
                Loading?.Hide();
            }
        }
#endif
    }
}
