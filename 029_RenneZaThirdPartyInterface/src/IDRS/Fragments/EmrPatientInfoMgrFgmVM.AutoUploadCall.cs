/*
 * Runs an automatic batch upload. It clears IsAutoUpload while working and loads patients from the
 * last AutoUploadDays days in one large page. For each patient it queries the upload state, runs
 * UploadTemp when needed, and then runs Upload if the status is still waiting. The finally block
 * restores the previous IsAutoUpload value.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;

namespace RenneZa.ThirdParty.Interface.IDRS.Fragments
{
    public partial class EmrPatientInfoMgrFgmVM: ListViewModel<dynamic>
    {
        public async Task AutoUploadCall()
        {
            // Saved so the finally block restores the caller's setting even after an early return
            // or exception.
            var oldAutoUpload = IsAutoUpload;

            try
            {
                try
                {
                    IsAutoUpload = false;

                    // Accepts 0 to 60 inclusive; any other value shows an error and stops before
                    // loading.
                    if (AutoUploadDays < 0 || AutoUploadDays > 60)
                    {
                        ShowErrorMsg("自动上传天数设置错误", Common.Constant.IconType.Error);
                        return;
                    }

                    // Example: with AutoUploadDays 7, Begin becomes seven days before End.
                    Begin = End.AddDays(-AutoUploadDays);
                    // A large page size lets one LoadData call fetch the whole range.
                    PageSize = 10000;
                    await LoadData(0);

                    if (PatientList == null || PatientList.Any() == false)
                        return;

                    for (int i = 0; i < PatientList.Count; i++)
                    {
                        dynamic item = PatientList[i];
                        // Exceptions for a single patient are swallowed so the loop continues with
                        // the rest.
                        try
                        {
                            Loading?.Show(string.Format("上传中：{0}/{1}", i + 1, PatientList.Count));

                            await QueryUploadState(item);

                            // Appending "" turns a null TempId into an empty string, so a missing
                            // temp id triggers UploadTemp.
                            if (string.IsNullOrEmpty(item.TempId + "") || UploadStateWait.Equals(item.Status))
                                await UploadTemp(item);

                            // Rechecked after UploadTemp so Upload runs only while the status is
                            // still waiting.
                            if (UploadStateWait.Equals(item.Status))
                                await Upload(item);
                        }
                        catch (Exception)
                        {
                        }
                    } //for

                    // Reached only after the loop; sets End to 23:59:59 today.
                    End = DateTime.Now.Date.AddDays(1).AddSeconds(-1);
                }
                catch (Exception ex)
                {
                    ShowErrorMsg("上传失败：" + ex.Message, Common.Constant.IconType.Error);
                }
            }
            finally
            {
                IsAutoUpload = oldAutoUpload;
            }

        }
    }
}
