/*
 * Handles callbacks for the cost-detail upload view model. It copies one patient field to the
 * clipboard and reacts to upload progress and completion. On success the completion handlers show
 * a success message and reload the current page through LoadData(PageIndex). On failure they add
 * the exception message, if there is one, to an error message.
 */
using RenneZa.His.Common;
using System;
using System.Collections.Generic;
using RenneZa.Common.Fragments;
using RenneZa.Common.Constant;
using RenneZa.His.YiBao.Model;
using System.Xml.Serialization;
using BribeFen;
using RenneZa.Common;
using System.Windows;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class UploadCostDetailToYBMgrFgmVM : ListViewModel<Object> , IYbProcessMessage
    {
        private void CopyPatientField(object f)
        {
            // Patient is cast to a string-keyed dictionary and f.ToString() is used as the key. A
            // missing key, a null or empty value, or any exception (such as a failed cast or a
            // clipboard error) ends the copy silently.
            if (Patient == null || f==null) return;
            try
            {
                var dic = (System.Collections.Generic.IDictionary<string, object>)Patient;
                if (!dic.ContainsKey(f.ToString())) return;
                var yllb = dic[f.ToString()]?.ToString();
                if (string.IsNullOrEmpty(yllb)) return;
                System.Windows.Clipboard.SetText(yllb);
                ShowSuccessMsg("已复制 " + yllb);
            }
            catch (Exception) { }
        }

        void IYbProcessMessage.OnYBUploadCostDetailOk()
        {
            ShowErrorMsg("明细上传成功", IconType.Success);
            // Reloads the page at PageIndex so the list shows the details after the upload.
            LoadData(this.PageIndex);
        }

        void IYbProcessMessage.OnYBMessageProcess(string msg)
        {
            // The Info icon marks this as a progress message.
            this.ShowErrorMsg(msg, IconType.Info);
        }

        private void ClearYbPanel()
        {
            // The null-conditional access skips the clear when Fragment is not set.
            this.Fragment?.ybPanel.Children.Clear();
        }

        private void OnUploadCompleted(YBCallbackObject cObj)
        {
            if (cObj.IsOk)
            {
                ShowErrorMsg("下载医生医院基础字典成功", IconType.Success);
                LoadData(this.PageIndex);
            }
            else
            {
                // Exception may be null, and then only the fixed text is shown.
                ShowErrorMsg("上传医生医院基础字典失败!" + cObj.Exception?.Message, IconType.Error);
            }
        }

        private void OnRevokeCompleted(YBCallbackObject cObj)
        {
            if (cObj.IsOk)
            {
                ShowErrorMsg("下载医院基础字典成功", IconType.Success);
                LoadData(this.PageIndex);
            }
            else
            {
                ShowErrorMsg("上传医院基础字典失败!" + cObj.Exception?.Message, IconType.Error);
            }
        }

        private void OnSubmitCompleted(YBCallbackObject cObj)
        {
            if (cObj.IsOk)
            {
                ShowErrorMsg("下载医院目录基础字典成功", IconType.Success);
                LoadData(this.PageIndex);
            }
            else
            {
                ShowErrorMsg("上传医院目录基础字典失败!" + cObj.Exception?.Message, IconType.Error);
            }
        }
    }
}
