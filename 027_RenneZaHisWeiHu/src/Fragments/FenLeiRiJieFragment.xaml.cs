/*
 * WPF code-behind for a grid screen. The constructor loads the model's data, links the model back
 * to this fragment, tags it with module 204000, and passes grid double-clicks to the model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Api.V2;
using RenneZa.Common.Model.View;

namespace RenneZa.His.WeiHu.Fragments
{
	/// <summary>
	/// FenLeiRiJieFragment.xaml 的交互逻辑
	/// </summary>
	public partial class FenLeiRiJieFragment
	{
		public static int MODULE_ID = 204000;

		public FenLeiRiJieFragment()
		{
			InitializeComponent();
			Model.InitData();
			Model.Fragment = this;
			Model.ModuleId = MODULE_ID;
		}

		private void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// The sender and event arguments are ignored, so a double-click anywhere on the grid
			// raises the same model call.
			Model.CzyCellDoubleClick();
		}
	}
}
