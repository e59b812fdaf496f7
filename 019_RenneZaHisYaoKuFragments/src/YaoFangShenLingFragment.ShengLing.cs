/*
 * Adds three actions to the fragment. Two ask the user to confirm, then send the hospital code, a
 * keyword and the current document number to the transfer-record API (Audit or Back). The third
 * loads the record for that document number. Each sets Model.WaitMessage while it awaits and
 * clears it in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Models;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// 药房审核Fragment
    /// </summary>
    public partial class YaoFangShenLingFragment : FragmentList
    {
        public async void ShengLing()
        {
            if (MessageBox.Show(ParentWindow, "是否要审领？", "审领确认。", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                try
                {
                    this.Model.WaitMessage = "请稍候...";
                    // Keyword joins hospital code and user account with no separator, e.g. "H01"
                    // and "u7" give "H01u7". The returned value s is shown in the success message.
                    var s = await YkTransferRecApi.Audit(new Dictionary<string, object>
                    {
                        { "HospitalCode", RenneZa.His.Common.His.his.HospitalCode },
                        { "Keyword", $"{RenneZa.His.Common.His.his.HospitalCode}{RenneZa.His.Common.His.his.UserAccount}" },
                        { "DocumentNumber", this.Model.DocumentNumber }
                    });
                    // Cleared before the modal box so the wait indicator is gone while the dialog
                    // is open; finally clears it again.
                    this.Model.WaitMessage = null;
                    MessageBox.Show(ParentWindow, $"审领单据{s}成功！", "审领提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    // Reached only on success; if Audit throws, the fragment stays open and the
                    // error goes to Model.ShowMessage.
                    this.Close();
                }
                catch (Exception e)
                {
                    Model.ShowMessage(e);
                }
                finally
                {
                    Model.WaitMessage = null;
                }
            }
        }

        public async void ShengLingTuiHui()
        {
            if (MessageBox.Show(ParentWindow, "是否要审领退回？", "审领确认。", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                try
                {
                    this.Model.WaitMessage = "请稍候...";
                    // Same payload as Audit; the call's result is not used.
                    await YkTransferRecApi.Back(new Dictionary<string, object>
                    {
                        { "HospitalCode", RenneZa.His.Common.His.his.HospitalCode },
                        { "Keyword", $"{RenneZa.His.Common.His.his.HospitalCode}{RenneZa.His.Common.His.his.UserAccount}" },
                        { "DocumentNumber", this.Model.DocumentNumber }
                    });
                    this.Model.WaitMessage = null;
                    MessageBox.Show(ParentWindow, $"关闭单据成功！", "关闭提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    this.Close();
                }
                catch (Exception e)
                {
                    Model.ShowMessage(e);
                }
                finally
                {
                    Model.WaitMessage = null;
                }
            }
        }

        //无查询词网络加载
        public async void NetworkLoadData()
        {
            // With a null or empty document number nothing happens and no message is set.
            if (!string.IsNullOrEmpty(Model.DocumentNumber))
            {
                this.Model.Message = "正在加载...";
                this.Model.MessageLevel = IconType.Info;
                // The blocking wait message appears only while Items is null, as on the first
                // load; a reload keeps current items visible and shows only the status message.
                this.Model.WaitMessage = this.Model.Items == null ? "正在加载..." : null;
                try
                {
                    await this.GetYkTransferRecModel(Model.DocumentNumber);
                    // If Items is still null, the count formats as empty text.
                    this.Model.ShowMessage(string.Format("共{0}条", this.Model.Items?.Count), IconType.Success);
                }
                catch (Exception ex)
                {
                    this.Model.MessageLevel = IconType.Error;
                    this.Model.Message = "数据加载出错:" + ex.GetMessage();
                }
                finally
                {
                    this.Model.WaitMessage = null;
                }
            }
        }
    }
}
