/*
 * Opens a modal dialog for choosing which rights a role holds. The constructor builds the XAML
 * content, then gives the view model from its resources the role, the role's current right ids,
 * the dialog itself and the module id, and finally asks it to load data.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.His.Models.Db;
using RenneZa.Common.Constant;
using RenneZa.Common.Converter;
using RenneZa.His.Models.View;
using RenneZa.Api.V2.Common;
using RenneZa.His.WeiHu.Dialogs;

#pragma warning disable
namespace RenneZa.His.WeiHu.Dialogs
{
	/// <summary>
	/// AddJueSeQuanXianFragment
	/// </summary>
	public partial class AddJueSeQuanXianFragment : DialogFragmentModal
	{
		/// <summary>The view model declared in the fragment's resources (key "Model").</summary>
		public AddJueSeQuanXianViewModal Model => (AddJueSeQuanXianViewModal)Resources["Model"];

		public static int MODULE_ID = 206002;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public AddJueSeQuanXianFragment(BaseRole baseRole, List<string> roleRights)
		{
			// InitializeComponent must run first, because Model reads the "Model" resource that
			// the XAML creates.
			InitializeComponent();
			Model.RoleData = baseRole;
			Model.RoleRithts = roleRights;
			Model.Fragment = this;
			Model.ModuleId = MODULE_ID;
			// InitData runs last so that it sees the right ids set above, which it uses to
			// pre-select rows.
			Model.InitData();
		}
	}
}
