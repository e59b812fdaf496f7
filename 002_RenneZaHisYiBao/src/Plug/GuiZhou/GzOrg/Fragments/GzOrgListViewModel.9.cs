using System;
using System.Windows;
using System.Windows.Threading;
using RenneZa.Api.V2.Api.Clients;
using RenneZa.Api.V2.Domain;
using RenneZa.Common;
using RenneZa.Common.Authentication;
using RenneZa.Common.Constant;
using RenneZa.Common.Extensions;
using RenneZa.Common.Fragments;
using RenneZa.Common.Utils;
using RenneZa.Emr.Models;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Domain.Private.GzOrg;
using RenneZa.His.YiBao.Extensions;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.CustomActivities;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.UpLoad.ChronicDisease;
using RenneZa.His.YiBao.Plug.GuiZhou.Utils;
using RenneZa.His.YiBao.Plug.GuiZhou.ZzSsk.CustomActivities;
using RenneZa.His.YiBao.Plug.GuiZhou.ZzSsk.UpLoad.ChronicDisease;
using RenneZa.His.YiBao.Protocols;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    public partial class GzOrgListViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Callers cannot await this method, so every failure has to be caught and shown here
        /// rather than passed back.
        /// </summary>
        public async void LoadData(object param)
        {
            Loading?.Show("加载中...");
            try
            {
                // Only a boxed int counts as a hospital number; null or any other type, including
                // a numeric string, loads with 0.
                if (param is int HosNo)
                {
                    await LoadData(HosNo);
                }
                else
                {
                    await LoadData(0);
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg("故障：" + ex.Message, IconType.Identification);
            }
            finally
            {
                // Runs after success or failure, so the indicator never stays visible.
                Loading?.Hide();
            }
        }
    }
}
