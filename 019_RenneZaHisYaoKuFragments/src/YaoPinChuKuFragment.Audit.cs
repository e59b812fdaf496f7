/*
 * Confirm-then-call actions for the document held in Model.DocumentNumber, plus a loader for its
 * items. Audit, rollback and cancel-audit each ask for OK, send the hospital code, a user code and
 * the document number to the API, show a result box and close the fragment. LoadData runs DoAction
 * for the document and reports the item count. All four use Model.WaitMessage as the busy
 * indicator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Data.Common;

using Dict = System.Collections.Generic.IDictionary<string, object>;
using StrObjDict = System.Collections.Generic.Dictionary<string, object>;
using NameObjectList = System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, object>>;

using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Extension;
using RenneZa.His.Common;
using RenneZa.Common.Constant;

using Convert = System.Convert;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YaoKu.Fragments
{
	public partial class YaoPinChuKuFragment : FragmentList
	{
		private async void AuditAsync()
		{
			if (MessageBox.Show(ParentWindow, "是否审核单据", "任务确认", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
			{
				try
				{
					Model.WaitMessage = "请稍候...";

                   // The user code is the hospital code with the user account appended directly,
                   // with no separator. The same three-key payload is built for audit, rollback
                   // and cancel-audit.
                   string msg= await YkOutStockRecApi.Audit(new StrObjDict
					{
						{"hospitalCode", RenneZa.His.Common.His.his.HospitalCode},
						{"userCode", RenneZa.His.Common.His.his.HospitalCode + RenneZa.His.Common.His.his.UserAccount},
						{"recId",Model.DocumentNumber},
				});

                    // The string returned by the audit call is placed between "单据" and "已审核" in
                    // the confirmation text.
                    MessageBox.Show(ParentWindow, "单据" + msg + "已审核",  "审核单据",MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    Model.WaitMessage = null;

					// Close is reached only when the call succeeds. If an exception is thrown, the
					// fragment stays open and the error goes to Model.ShowMessage.
					Close();
				}
				catch (Exception ex)
				{
					Model.ShowMessage(ex);
				}
				finally
				{
					// The finally block clears the busy text on the error path too. On success it
					// has already been cleared, so the overlay is gone before the modal box
					// appears.
					Model.WaitMessage = null;
				}
			}
		}

		private async void RollbackAsync()
		{
			if (MessageBox.Show(ParentWindow, "是否退回单据", "任务确认", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
			{
				try
				{
					Model.WaitMessage = "请稍候...";

					await YkOutStockRecApi.Back(new StrObjDict
					{
						{"hospitalCode", RenneZa.His.Common.His.his.HospitalCode},
						{"userCode", RenneZa.His.Common.His.his.HospitalCode + RenneZa.His.Common.His.his.UserAccount},
						{"recId",Model.DocumentNumber},
				});
                    Model.WaitMessage = null;
                    MessageBox.Show(ParentWindow, "单据已退回", "退回单据", MessageBoxButton.OK, MessageBoxImage.Asterisk);

					Close();
				}
				catch (Exception ex)
				{
					Model.ShowMessage(ex);
				}
				finally
				{
					Model.WaitMessage = null;
				}
			}
		}

		private async void CancelAudit()
		{
			if (MessageBox.Show(ParentWindow, "是否取消审核单据", "任务确认", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
			{
				try
				{
					Model.WaitMessage = "请稍候...";

					await YkOutStockRecApi.CancelAudit(new StrObjDict
					{
						{"hospitalCode", RenneZa.His.Common.His.his.HospitalCode},
						{"userCode", RenneZa.His.Common.His.his.HospitalCode + RenneZa.His.Common.His.his.UserAccount},
						{"recId",Model.DocumentNumber},
				});
                    Model.WaitMessage = null;
                    MessageBox.Show(ParentWindow, "审核单据已取消", "取消单据审核", MessageBoxButton.OK, MessageBoxImage.Asterisk);

					Close();
				}
				catch (Exception ex)
				{
					Model.ShowMessage(ex);
				}
				finally
				{
					Model.WaitMessage = null;
				}
			}
		}

		private async void LoadData()
		{
			// Without a document number, nothing is loaded and the messages are left unchanged.
			if (string.IsNullOrEmpty(Model.DocumentNumber)) return;

			Model.Message = "已取消操作";
			Model.MessageLevel = IconType.Warning;

			try
			{
				// The busy text is shown only when Items is still null, so it appears on the first
				// load and not on reloads.
				Model.WaitMessage = Model.Items == null ? "已取消操作" : null;

				await DoAction(Model.DocumentNumber);

				// This line reads Model.Items.Count after DoAction, so it depends on DoAction
				// having set Items.
				Model.ShowMessage(string.Format("装载成功，当前装载 {0} 条记录", Model.Items.Count), IconType.Success);
			}
			catch (Exception ex)
			{
				// Load errors go to the message bar with the exception text, not to a dialog box.
				Model.MessageLevel = IconType.Error;
				Model.Message = "装载时发生错误。" + ex.GetMessage();
			}
			finally
			{
				Model.WaitMessage = null;
			}
		}
	}
}
