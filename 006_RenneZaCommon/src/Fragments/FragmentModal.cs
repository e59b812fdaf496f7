/*
 * A modal fragment that wires cancel, submit and refresh-cache commands onto a ModalViewModel data
 * context. FragmentWaitable calls InitialCommand from OnInitialized, so the commands are attached
 * only if DataContext is already a ModalViewModel at that moment; otherwise Model stays null and
 * no commands are set. Subclasses override the handlers: by default cancel closes the fragment,
 * submit only posts a warning when validation fails, and refresh does nothing.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;

namespace RenneZa.Common.Fragments;

[DesignTimeVisible(false)]
public class FragmentModal : FragmentWaitable
{
	private ModalViewModel model;

	private ModalViewModel Model
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return model;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			model = value;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected override void InitialCommand()
	{
		ModalViewModel modalViewModel = base.DataContext as ModalViewModel;
		// Any other data context is left alone, so bindings to the three commands find nothing on
		// it.
		if (modalViewModel != null)
		{
			Model = modalViewModel;
			modalViewModel.CommandCancel = new ActionCommand(OnCommandCancel, 500L);
			modalViewModel.CommandSubmit = new ActionCommand(OnCommandSubmit, 500L);
			modalViewModel.CommandRefreshCache = new ActionCommand(OnCommandRefreshCache, 500L);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected virtual void OnCommandRefreshCache(object obj)
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected virtual void OnCommandCancel(object obj)
	{
		Close();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected virtual void OnCommandSubmit(object obj)
	{
		// Relies on Model having been set by InitialCommand; on success nothing happens here, so
		// subclasses add the submit work.
		if (!Model.Validate())
		{
			Model.Message = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53460);
			Model.MessageLevel = IconType.Warning;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public FragmentModal()
	{
		cJxwT5Abi5ieaPFhYb.VGBw0HDkD6ecRxNgrT.aMFgsKlzH1glv();
	}
}
