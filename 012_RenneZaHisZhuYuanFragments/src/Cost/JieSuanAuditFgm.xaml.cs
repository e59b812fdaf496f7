/*
 * Hosts a settlement-audit fragment that hands its diagnosis panel's view model to its own model,
 * routes that panel's add-diagnosis event to the model, and runs an optional callback after the
 * fragment closes.
 */
using System;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Common.Constant;
using RenneZa.Common;

namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
    /// <summary>
    /// JieSuanAuditFgm.xaml 的交互逻辑
    /// </summary>
    public partial class JieSuanAuditFgm : FragmentModal
    {
        public static int MODULE_ID = 802001;
        public Action ClosedEventAction;

        public JieSuanAuditFgm()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;

            Model.ZhenDuanVM = zdPanel.ViewModel;
            Model.ZhenDuanVM.OnAddZhenDuanEvent += Model.OnAddZhenDuan;
        }

        public override void OnClosed(EventArgs e)
        {
            // Base handling runs first, so ClosedEventAction fires only after normal close
            // processing, and a null action is skipped.
            base.OnClosed(e);
            if (ClosedEventAction != null)
            {
                ClosedEventAction();
            }
        }
    }
}
