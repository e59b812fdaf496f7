/*
 * Handles a detail or operation request for a tree node. It shows a wait message, dispatches on
 * the sender's runtime type to the matching handler, shows a warning when a handler returns false,
 * and raises OperateEvent unless a handler succeeded. Any exception becomes a warning, and the
 * wait message is cleared in every case.
 */
using System;
using Renneza.Service.Client;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Network;
using RenneZa.Emr.Models;

namespace RenneZa.Emr.Main.Fragments.HuanZhe
{
    public partial class HuanZheMgrVM : ListViewModel<object>, ILoadNodeDetail
    {
        /// <summary>
        /// Because the method is async void, callers cannot observe its failures, so every
        /// exception is caught here and shown instead.
        /// </summary>
        public async void LoadNodeDetail(object sender, string option)
        {
            try
            {
                WaitMessage = "正在获取详细信息...";
                // A view-model sender runs DoOperation and then still falls through to
                // OperateEvent.
                if (sender is HuanZheMgrVM)
                    DoOperation(option);
                if (sender is BingLiDocNode doc)
                {
                    // A true result returns early and skips OperateEvent; the finally block still
                    // clears WaitMessage.
                    if (await ExecuteNodeOption(doc, option))
                        return;
                    // After a false result the warning is shown and control continues on to
                    // OperateEvent.
                    ShowErrorMsg($"文书查询操作{option}失败", IconType.Warning);
                }
                if (sender is DocTypeNode type)
                {
                    if (await HandleOpetation(option, type))
                        return;
                    ShowErrorMsg($"文书查询操作{option}失败", IconType.Warning);
                }
                if (sender is PatientNode pat)
                {
                    if (await OnBingLiAddNode(option, pat))
                        return;
                    ShowErrorMsg($"文书查询操作{option}失败", IconType.Warning);
                }

                OperateEvent?.Invoke(option, sender);
            }
            catch (ServerException se)
            {
                ShowErrorMsg($"病人查询{option}: {se.Message}", IconType.Warning);
            }
            catch (Exception ex)
            {
                ShowErrorMsg($"病人查询{option}: {ex.Message}", IconType.Warning);
            }
            finally
            {
                WaitMessage = null;
            }
        }
    }
}
