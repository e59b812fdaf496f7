/*
 * A modal fragment that links its view model back to itself and stamps it with module number
 * 801004. When it closes, it runs the base close handling and then calls any callback a caller
 * assigned to ClosedEventAction.
 */
using System;
using System.Windows;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Model.View;
using RenneZa.Controls;
using RenneZa.Emr.Models.Db;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;

namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
    //预缴金管理
    public partial class YuJiaoJinMgrFragment : FragmentModal
    {
        public static int MODULE_ID = 801004;

        public Action ClosedEventAction;

        public YuJiaoJinMgrFragment()
        {
            InitializeComponent();
            Model.Fragment = this;
            Model.ModuleId = MODULE_ID;
        }

        public override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Runs only after the base close handling has finished. When no callback was assigned,
            // nothing is called.
            ClosedEventAction?.Invoke();
        }
    }
}
