/*
 * Asks the user to confirm, then requests a price adjustment for one stock item by its id, showing
 * a loading indicator and reporting success or the caught error through the fragment's model.
 */
using System;
using System.Windows.Controls;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// KuCunFenXiFragment.xaml 的交互逻辑
    /// </summary>
    public partial class KuCunFenXiFragment : FragmentList
    {
        #region API

        /// <summary>
        /// Being async void, this method cannot be awaited, so the try block below handles failures
        /// itself.
        /// </summary>
        private async void AdjustChangeItem( dynamic item)
        {
            // Declining returns before the loading indicator is shown.
            if (WdWinUtils.WinConfirm("是否要进行调价操作？","调价确认") == false)
                return;

            try
            {
                Loading?.Show("正在请求...");

                await
                    YkDrugStockApi.YkStockAdjustPriceByIdAsync(
                        item.Id.ToString());

                Messager.Success("调价成功");

                Model.MessageLevel = IconType.Success;
            }
            catch (Exception ex)
            {
                Model.ShowMessage(ex);
            }
            finally
            {
                // Runs on both success and failure, so the indicator never stays visible.
                Loading?.Hide();
            }
        }

        #endregion

        #region 成员和属性

        #endregion
    }
}
