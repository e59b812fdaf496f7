using System;
using System.Windows;
using System.Windows.Threading;
using RenneZa.Common.Fragments;
using RenneZa.His.Models;
using System.Windows.Controls;
using RenneZa.His.MenZhen.Models;
using Renneza.Service.Client;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.Common;
using RenneZa.His.YiBao;
using RenneZa.Admin;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel : ListViewModel<Object>
    {
#if false // another version's MainTabSelectChangedHandler: nothing calls it; IMainWindow and NavigationBarWindowCommands exist nowhere
        /// <summary>
        /// async void because it runs as an event handler. Every failure must be caught inside,
        /// since nothing outside can observe the returned task.
        /// </summary>
        private async void MainTabSelectChangedHandler(DoctorWorkstationFragment p, IMainWindow mainWindow, NavigationBarWindowCommands cmds)
        {
            // With no visit selected, nothing is saved or loaded and the busy indicator is never
            // shown.
            if (SelectedJiuZhenItem == null)
                return;

            try
            {
                // Draft orders are saved only when leaving the orders tab (index 0), and this
                // happens before the new page loads. A failed save is reported below and the new
                // page is not loaded.
                if (PreMainTabIndex == 0)
                    Fragment.CommandYzTempSave();

                Loading.Show();
                // Indexes 6, 8 and above 9 load nothing, so the busy indicator only flashes.
                if (MainTabIndex == 0)
                {
                    await Fragment.ChuangJianChuFangYeBtn_Click(SelectedJiuZhenItem.JiuZhenId.ToString());
                }
                else if (MainTabIndex == 1)
                {
                    await Fragment.BingLiTab_Loaded(SelectedJiuZhenItem);
                }
                else if (MainTabIndex == 2)
                {
                    await this.JianYanTab_Loaded(SelectedJiuZhenItem);
                }
                else if (MainTabIndex == 3)
                {
                    await Fragment.JianChaTab_Loaded(SelectedJiuZhenItem);
                }
                else if (MainTabIndex == 4)
                {
                    await Fragment.ChuFangTab_Loaded(SelectedJiuZhenItem);
                }
                else if (MainTabIndex == 5)
                {
                    await Fragment.JianYanSuoYinTab_Loaded(SelectedJiuZhenItem);
                }
                else if (MainTabIndex == 7)
                {
                    await ChuFangYinTab_Loaded(SelectedJiuZhenItem);
                }
                else if (MainTabIndex == 9)
                {
                    // Not awaited, so the indicator hides as soon as this call returns.
                    Fragment.JianKangTab_Loaded(SelectedJiuZhenItem);
                }
            }
            catch (Exception ex)
            {
                // Only the message is shown. The tab stays selected with whatever content it had.
                Messager.Error(ex.Message);
            }
            finally
            {
                // Runs on every path once the try is entered, including a failed draft save that
                // happens before Show.
                Loading.Hide();
            }
        }
#endif
    }
}
