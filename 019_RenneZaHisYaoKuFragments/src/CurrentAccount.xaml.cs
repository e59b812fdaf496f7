/*
 * Backs the current-account page. The constructor gives the view model its module id and a
 * reference to this page. The view model's data is loaded only once the fragment has finished
 * loading.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;

namespace RenneZa.His.YaoKu.Fragments
{
	/// <summary>
	/// 药库-当前账户查询-当前账户页面
	/// </summary>
	public partial class CurrentAccountFragment : FragmentList
	{
		public static int MODULE_ID = 402300;

		public CurrentAccountFragment() : base()
		{
			InitializeComponent();
			Model.ModuleId = MODULE_ID;
			Model.Fragment = this;
		}

		protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
		{
			base.OnFragmentLoaded(sender, e);
			Model.InitializeData();
		}
	}
}
