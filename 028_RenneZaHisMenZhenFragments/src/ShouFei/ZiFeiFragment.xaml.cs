/*
 * Hosts a settlement screen whose logic lives in Model. The constructor tags Model with the module
 * id, this fragment and a title, and keeps the caller's dictionary until loading, when Model.Init
 * receives it. Settlement and close commands are bound to Model's handlers.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;

namespace RenneZa.His.MenZhen.Fragments.ShouFei
{
    /// <summary>
    /// ZiFeiFragment.xaml 的交互逻辑
    /// </summary>
    public partial class ZiFeiFragment : FragmentList
    {
        public static int MODULE_ID = 101400;
        private Action<Dictionary<string, object>> _actionFragmentSuccClosed;
        public Action<Dictionary<string, object>> ActionFragmentSuccClosed
        {
            get
            {
                return _actionFragmentSuccClosed;
            }

            set
            {
                _actionFragmentSuccClosed = value;
            }
        }

        Dictionary<string, object> param;
        public ZiFeiFragment(Dictionary<string, object> param)
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
            Model.Title = "门诊结算";
            // Stored rather than used here, so Model.Init runs at load time, after the base load
            // handler has finished.
            this.param = param;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.Init(param);
        }

        protected override void InitialCommand()
        {
            base.InitialCommand();
            // Both commands call straight into Model, so settlement and close behaviour is changed
            // there, not in this class.
            Model.CommandSettlement = new ActionCommand(Model.OnCommandSettlement);
            Model.CommandClose = new ActionCommand(Model.OnCommandClose);
        }
    }
}
