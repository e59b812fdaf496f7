/*
 * Holds two modal fragments. On load, GzOrgReadCardFgm reads a boolean configuration flag into its
 * view model, and when the flag is true it runs the read command at once with "刷脸" as the
 * argument. InputPassFgm and its view model collect an electronic-voucher signature. The fragment
 * registers itself with the view model in its constructor, and confirming closes it through submit
 * before raising OnConfirm.
 */
using System;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Newtonsoft.Json;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Plug.GuiZhou.Fragments;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    /// <summary>
    /// GzOrgReadCardFgm.xaml 的交互逻辑
    /// </summary>
    public partial class GzOrgReadCardFgm
    {
        public GzOrgReadCardFgm()
        {
            InitializeComponent();
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.IsDefFace = Common.Util.HisConfiguration.GetBoolConfig(Common.Util.HisConfiguration.YB_REGISTER_CARD, false);
            if (Model.IsDefFace)
            {
                // The null-conditional call skips the automatic read when no read command has been
                // assigned.
                Model.ReadCardCommand?.Execute("刷脸");
            }
        }

        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void DataGrid_SelectionChanged_1(object sender, SelectionChangedEventArgs e)
        {
        }

        private void DataGrid_SelectionChanged_2(object sender, SelectionChangedEventArgs e)
        {
        }
    }

    public class InputPassFgmVM : ModalViewModel
    {
        public InputPassFgm Fragment { get; internal set; }

        public InputPassFgmVM()
        {
            CommandConfirm = new ActionCommand(OnCommandConfirm,500);
        }
       public ICommand CommandConfirm { get => (ICommand)GetValue(); set => SetValue(value); }
        internal void OnCommandConfirm(object obj)
        {
            // Whitespace-only input counts as empty; the error goes through Messager if one is
            // present, and the dialog stays open.
            if (string.IsNullOrWhiteSpace(Password))
            {
                Messager?.Error("请输入电子凭证签名");
                return;
            }
            // Fragment must already be set, which the InputPassFgm constructor does; the fragment
            // closes before OnConfirm runs.
            Fragment.Close(obj);
            OnConfirm?.Invoke(this);
        }

        public string Password { get => GetString(); set => SetValue(value); }

        public Action<InputPassFgmVM> OnConfirm;

    }
    /// <summary>
    /// InputPassFgm.xaml 的交互逻辑
    /// </summary>
    public partial class InputPassFgm 
    {
        public InputPassFgm() 
        {
            InitializeComponent();
            // Provides the back-reference that OnCommandConfirm uses to close this fragment.
            Model.Fragment = this;
        }
        public void Close(object obj)
        {
            OnCommandSubmit(obj);
        }
    }
}
