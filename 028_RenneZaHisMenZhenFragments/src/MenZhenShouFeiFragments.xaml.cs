/*
 * Connects the outpatient charging screen to its view model. The constructor gives the model a
 * module id and a reference back to this fragment. The command hook then creates one ActionCommand
 * for each model handler, and loading calls Model.Init. Grid double-clicks are passed straight to
 * the model. On close, the four print-option flags are written back through HisConfiguration.
 */
using System;
using System.Net.Http.Headers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Admin;
using RenneZa.Api.V2;
using RenneZa.Calling.Core;
using RenneZa.Calling.Core.Model;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.Common.Util;
using RenneZa.Controls;
using RenneZa.DocView;
using RenneZa.Emr.View;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.MenZhen.Util;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.His.Models;
using System.Windows.Xps.Packaging;
using System.Windows.Xps;
using RenneZa.His.YiBao;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// 门诊收费界面.
    /// </summary>
    public partial class MenZhenShouFeiFragments : FragmentList
    {
        public static int MODULE_ID = 102100;
        #region 构造
        public MenZhenShouFeiFragments()
        {
            InitializeComponent();
            // Set in the constructor, so the module id and owning fragment are on the model before
            // the loaded handler calls Init.
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
        }
        #endregion

        protected override void InitialCommand()
        {
            base.InitialCommand();
            Model.CommandQuery = new ActionCommand(Model.OnCommandQuery, 500L, null);
            Model.CommandGzHealthCodeVerify = new ActionCommand(Model.GzHealthCodeVerify, 500L, null);
            // JieSuanAsync is wrapped in a lambda that drops the command parameter, and it gets
            // 3000 as its interval argument where most commands get 500.
            Model.CommandSettlement = new ActionCommand(obj => Model.JieSuanAsync(), 3000L, null);
            Model.CommandExtract = new ActionCommand(Model.OnCommandExtract, 500L, null);
            Model.CheckedChangeCommand = new ActionCommand(Model.OnCheckedChangeCommand, 0L, null);
            Model.CommandMenu = new ActionCommand(Model.OnCommandMenu, 500L, null);
            Model.CommandChargedPrint = new ActionCommand(Model.OnChargedPrint, 500L, null);
            Model.CommandReadYBCard = new ActionCommand(Model.OnCommandReadYBCard, 500L, null);
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // Runs after base.OnFragmentLoaded, so the base load handling finishes first.
            Model.Init();
        }

        #region DataGrid双击事件
        private void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Model.DataGrid_OnMouseDoubleClick(sender, e);
        }
        #endregion

        public override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // All four flags are saved on every close, each under its own GlobalConstant key,
            // whether or not it changed.
            HisConfiguration.SetConfig(GlobalConstant.IS_PRINT_FAPIAO, Model.IsPrintFaPiao);
            HisConfiguration.SetConfig(GlobalConstant.IS_PRINTMZBILLCF, Model.IsPrintChuFangDan);
            HisConfiguration.SetConfig(GlobalConstant.IS_PRINTMZBILLQD, Model.IsPrintQingDan);
            HisConfiguration.SetConfig(GlobalConstant.IS_PRINTYIBAOJIESUANDAN, Model.IsPrintYiBaoJieSuanDan);
        }
    }
}
