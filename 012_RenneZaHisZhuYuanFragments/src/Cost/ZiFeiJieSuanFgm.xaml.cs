/*
 * Modal fragment that tags its model with a fixed module id and with itself, focuses tbYouHui on
 * open, and calls an optional hook once closing finishes.
 */
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using System;
using RenneZa.Common.Controls;

namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
	/// <summary>
	/// ZiFeiJieSuanFgm.xaml 的交互逻辑
	/// </summary>
	public partial class ZiFeiJieSuanFgm : FragmentModal
	{
		public Action ClosedEventAction;

		public static int MODULE_ID;

		static ZiFeiJieSuanFgm()
		{
			MODULE_ID = 801008;
		}

		public ZiFeiJieSuanFgm()
		{
			InitializeComponent();
			Model.ModuleId = MODULE_ID;
			Model.Fragment = this;
			tbYouHui.Focus();
		}

		public override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			// The hook runs only after the base close handling, and is skipped when no caller has
			// assigned one.
			if (ClosedEventAction != null)
			{
				ClosedEventAction();
			}
		}
	}
}
