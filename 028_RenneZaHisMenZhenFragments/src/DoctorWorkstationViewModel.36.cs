using System;
using System.Windows;
using System.Windows.Threading;
using RenneZa.Api.V2.LTFunctions;
using RenneZa.Common.Fragments;
using RenneZa.His.CheLiaoShenQingADT;
using RenneZa.His.CheLiaoShenQingADT.Models;
using RenneZa.His.DataRepositiory;
using RenneZa.His.MenZhen.Controls;
using RenneZa.His.Models.Enums;
using RenneZa.His.NurseWorkStationADT;
using RenneZa.His.NurseWorkStationADT.Enums;
using RenneZa.His.NurseWorkStationADT.Models.YiZhu;
using RenneZa.His.PiGenCeShi.Models.JianYan;
using RenneZa.HuanXin;
using RenneZa.Models;
using RenneZa.Models.NongYeBin;
using RenneZa.Models.Profiles;
using RenneZa.MultiMedia;
using RenneZa.Network.ApiRequest;
using RenneZa.Network.Windows;
using RenneZa.Windows;
using RenneZa.Windows.WindowBase;
using RenneZa.Windows.WindowCommands;
using RenneZa.Windows.Windows;
using Microsoft.WindowsAPICodePack.Dialogs;
using RenneZa.His.DocView.ViewModels;
using RenneZa.His.Models;
using The_File_Uoload.Utils;
using RenneZa.His.Models.NongYeBin;
using RenneZa.His.NurseWorkStationADT.Models;
using Aliyun.OSS.Util;
using RenneZa.His.Bridge;
using RenneZa.His.NurseWorkStationADT.Models.JiuZhen;
using RenneZa.His.YiJi;
using System.Windows.Controls;
using RenneZa.His.CommonUI.ViewModels;
using RenneZa.His.MenZhen.Models;
using RenneZa.Loading;
using THR.Image;
using Renneza.Service.Client;
using RenneZa.His.NurseWorkStationADT.Models.BingLi;
using RenneZa.HisApp.Function.Implements.Clouds;
using RenneZa.His.EmrView.Event;
using RenneZa.HisApp.Function.Implements.LocalWeb;
using RenneZa.HisApp;
using RenneZa.Controls;
using RenneZa.His.MenZhen.Windows;
using RenneZa.His.Common;
using RenneZa.Common;
using static RenneZa.His.MenZhen.Models.JiZhenData;
using RenneZa.His.MenZhen.Function.SignalR;
using RenneZa.His.YiBao.Windows;
using RenneZa.His.CommonUI.Wap;
using RenneZa.His.YiBao;
using RenneZa.His.YiBao.Models.Interface;
using RenneZa.His.YiBao.Implement;
using RenneZa.His.YiBao.Models;
using RenneZa.His.MenZhen.PingGuPages;
using RenneZa.His.YiBao.Models.Enum;
using Renneza.ChiZhong_Component.ChiZhongXuanXian;
using RenneZa.Admin.Models;
using DevExpress.Mvvm;
using Renneza.Signal.Client;
using RenneZa.Admin;
using RenneZa.His.MenZhen.Windows.Templates;
using static RenneZa.His.MenZhen.Windows.Templates.ShortCutsSettingView;
using Spire.Pdf.Exporting.XPS.Schema;
using static RenneZa.His.CheLiaoShenQingADT.CheLiaoShenQingViewModel;
using RenneZa.His.MenZhen.Function;
using RenneZa.His.CheLiaoShenQingADT.View;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel : ListViewModel<Object>
    {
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
    }
}
