/*
 * Runs the audit, return and reload actions for a transfer document from this fragment. Audit and
 * Back each ask for OK/Cancel confirmation, then send the hospital code, a user key made of
 * hospital code plus user account, and the model's document number to the remote API. Each then
 * reports the result and closes the fragment. Execute reloads the document through GetObjectAsync
 * and reports the item count. All three set the Model's message fields and clear WaitMessage in
 * finally, so the busy state ends on success or error.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using RenneZa.Common.Extension;
using System.Windows.Controls;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using System.Windows.Markup;
using RenneZa.His.Common.Fragments;

namespace RenneZa.His.YaoKu.Fragments
{
    public partial class YaoPinDiaoBoFragment : FragmentList
	{
		/// <summary>
		/// 审核
		/// </summary>
		public async void Audit()
		{
            // Any answer other than OK returns before a request is sent.
            if (MessageBox.Show(this.ParentWindow, "你确定要审核该单据吗？", "提示", MessageBoxButton.OKCancel, MessageBoxImage.Question) != MessageBoxResult.OK)
				return;
			try
			{
				Model.WaitMessage = "请稍等，正在审核单据...";
                var failMessage = await Api.V2.His.Api.YkTransferRecApi.Audit(new Dictionary<string, object>()
				{
                    { "hospitalCode", RenneZa.His.Common.His.his.HospitalCode },
                    { "opHospUser", RenneZa.His.Common.His.his.HospitalCode+RenneZa.His.Common.His.his.UserAccount },
                    { "opHospUserCode", Model.DocumentNumber },
				});
				// Cleared before the modal result box, which blocks until dismissed; finally
				// clears it again if the call throws.
				Model.WaitMessage = null;
                MessageBox.Show(this.ParentWindow, "验收完成" + failMessage + "人。", "详情", MessageBoxButton.OK, MessageBoxImage.Asterisk);
				this.Close();
			}
			catch (Exception ex)
			{
				// On error the fragment stays open, since Close is skipped.
				this.Model.ShowMessage(ex);
			}
			finally
			{
				Model.WaitMessage = null;
			}
		}

		/// <summary>
		/// 退回
		/// </summary>
		public async void Back()
		{
			if (MessageBox.Show(this.ParentWindow, "确定要退回吗？", "提示", MessageBoxButton.OKCancel, MessageBoxImage.Question) != MessageBoxResult.OK)
				return;
			try
			{
				Model.WaitMessage = "请稍等，正在审核单据...";
                var failMessage = await Api.V2.His.Api.YkTransferRecApi.Back(new Dictionary<string, object>()
				{
                    { "hospitalCode", RenneZa.His.Common.His.his.HospitalCode },
                    { "opHospUser", RenneZa.His.Common.His.his.HospitalCode+RenneZa.His.Common.His.his.UserAccount },
                    { "opHospUserCode", Model.DocumentNumber },
				});
				Model.WaitMessage = null;
                MessageBox.Show(this.ParentWindow, "退回完成", "详情", MessageBoxButton.OK, MessageBoxImage.Asterisk);
				this.Close();
			}
			catch (Exception ex)
			{
				this.Model.ShowMessage(ex);
			}
			finally
			{
				Model.WaitMessage = null;
			}
		}

		public async void Execute()
		{
			try
			{
				// Without a document number nothing loads and no status text is set.
				if (string.IsNullOrEmpty(this.Model.DocumentNumber))
					return;
				this.Model.Message = "正在读取数据...";
				this.Model.MessageLevel = IconType.Info;
				// The wait overlay appears only on first load, while Items is null; a reload only
				// shows the status text.
				this.Model.WaitMessage = this.Model.Items == null ? "正在读取数据..." : null;
				await GetObjectAsync(this.Model.DocumentNumber);
				// If Items is still null, the count appears as empty text.
				this.Model.ShowMessage(string.Format("数据读取完毕，已获得{0}条数据。", this.Model.Items?.Count), IconType.Success);
			}
			catch (Exception x)
			{
				this.Model.MessageLevel = IconType.Error;
				this.Model.Message = "数据读取失败:" + x.GetMessage();
			}
			finally
			{
				this.Model.WaitMessage = null;
			}
		}
	}
}
