/*
 * Modal fragment that binds its model to itself under a fixed module id, and calls an optional
 * hook once it has closed.
 */
using System;
using RenneZa.Common.Fragments;

namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
	/// <summary>
	/// 结算清单查询
	/// </summary>
	public partial class JieSuanQueryFgm : FragmentModal
	{
        public static int MODULE_ID = 801002;

		public Action ClosedEventAction;

		public JieSuanQueryFgm()
		{
			InitializeComponent();
			Model.Fragment = this;
			Model.ModuleId = MODULE_ID;
        }

		public override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);

			// Runs after the base close logic, and is skipped when no hook is set.
			ClosedEventAction?.Invoke();
        }
	}
}
