/*
 * Hosts a list fragment. The constructor builds the XAML content and gives the view model from its
 * resources this fragment and its module id. Data loading waits until the fragment is loaded, when
 * OnFragmentLoaded calls Model.InitData after the base handling.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.His.Models.Db;
using RenneZa.His.WeiHu.Dialogs;
using RenneZa.His.Common;
using RenneZa.Api.V2.Common;
using RenneZa.His.Models.View;
using RenneZa.Common.Constant;
using Renneza.Service.Client;

#pragma warning disable
namespace RenneZa.His.WeiHu.Fragments.YiZhuZiDian
{
	/// <summary>
	/// YiZhuPinLvFragment
	/// </summary>
	public partial class YiZhuPinLvFragment : FragmentList
	{
		/// <summary>The view model declared in the fragment's resources (key "Model").</summary>
		public YiZhuPinLvViewModel Model => (YiZhuPinLvViewModel)Resources["Model"];

		public static int MODULE_ID = 201007;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public YiZhuPinLvFragment()
		{
			// InitializeComponent must come first, because Model reads a resource that the XAML
			// creates.
			InitializeComponent();
			Model.Fragment = this;
			Model.ModuleId = MODULE_ID;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
		{
			// The base handling runs before the view model loads its data.
			base.OnFragmentLoaded(sender, e);
			Model.InitData();
		}
	}
}
