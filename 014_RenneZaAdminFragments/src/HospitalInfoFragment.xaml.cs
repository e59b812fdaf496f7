/*
 * Sets up a modal view whose model is given a reference to the view and initialised as soon as the
 * view is built, and shows 1-based row numbers in its data grid.
 */
using ICSharpCode.SharpZipLib.Zip;
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Api.V2;
using RenneZa.Common.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models;

namespace RenneZa.Admin.Fragments
{
	/// <summary>
	///  HospitalInfoFragment.xaml
	/// </summary>
	public partial class HospitalInfoFragment : FragmentModal
	{
		public HospitalInfoFragment() : base()
		{
			InitializeComponent();
			// Set before Init so the model already holds this fragment when Init runs.
			Model.Fragment = this;
			Model.Init();
		}

		private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
		{
			// GetIndex is zero-based, so the first row is headed 1.
			e.Row.Header = e.Row.GetIndex() + 1;
		}
	}
}
