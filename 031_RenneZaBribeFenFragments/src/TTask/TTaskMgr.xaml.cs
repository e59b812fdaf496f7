/*
 * Runs as a modal fragment that attaches itself to its Model, starts that model with fixed title,
 * codes and a label, and stops the model's scheduled scanning when the fragment closes, whether
 * through OnClosed or through FragmentClose.
 */
using RenneZa.Common;
using RenneZa.Common.Fragments;
using System;
using System.Windows;
using System.Windows.Controls;

namespace RenneZa.BribeFen.Fragments.TTask
{
    /// <summary>
    /// TTaskMgr.xaml 的交互逻辑
    /// </summary>
    public partial class TTaskMgrFgm : FragmentModal
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public TTaskMgrFgm()
        {
            InitializeComponent();

            // The model gets a back-reference to this fragment before Init runs, so the model can
            // reach the fragment during setup.
            Model.MgrFgm = this;

            Model.Init("基础数据下载", "ATTask", "ADAttData01", "修订人");
        }

        /// <summary>
        /// Fragment关闭时，停止扫描更新
        /// </summary>
        /// <param name="e"></param>
        public override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            // The schedule is stopped only after the base close handling has finished.
            Model.StopSchedule();
        }

        /// <summary>
        /// Fragment关闭时，停止扫描更新
        /// </summary>
        /// <param name="fragment"></param>
        /// <returns></returns>
        public override bool FragmentClose(Fragment fragment)
        {
            Model.StopSchedule();
            return base.FragmentClose(fragment);
        }
    }
}
