/*
 * Hosts the EMR patient info list fragment. The constructor wires its model to the module id and
 * to this view before initialising it. On close, it stops the view model's shared timer.
 */
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;

namespace RenneZa.ThirdParty.Interface.IDRS.Fragments
{
	/// <summary>
	/// EmrPatientInfoMgrFgm. xaml 的交互逻辑
	/// </summary>
	public partial class EmrPatientInfoMgrFgm : FragmentList
	{
		/// <summary>
		/// 模块标识
		/// </summary>
		public static int MODULE_ID = -1;

		#region 构造函数
		public EmrPatientInfoMgrFgm()
		{
			InitializeComponent();
			//模块
			Model.ModuleId = MODULE_ID;
			Model.Fragment = this;
			// Init runs after ModuleId and Fragment are assigned, so it already sees both.
			Model.Init();
		}
        public override void OnClosing(System.ComponentModel.CancelEventArgs e) {
            //关闭时相应停掉定时器
            if (EmrPatientInfoMgrFgmVM._timer != null && EmrPatientInfoMgrFgmVM._timer.Enabled) {
                // Stop the timer.
                EmrPatientInfoMgrFgmVM._timer.Enabled = false;
                // The timer is static and shared through the type, so the handler is detached to
                // stop later ticks reaching a closed fragment's model.
                EmrPatientInfoMgrFgmVM._timer.Elapsed -= Model.OnTimeTicked;
            }
            base.OnClosing(e);
        }
        #endregion
    }
}
