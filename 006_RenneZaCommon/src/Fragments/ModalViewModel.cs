/*
 * View model for modal fragments, holding cancel, submit and refresh-cache commands and a cache
 * flag. All four are stored through the inherited keyed GetValue/SetValue and GetBool/SetBool
 * accessors. FragmentModal assigns the three commands during initialization, so they are unset
 * before then.
 */
using System.Runtime.CompilerServices;
using System.Windows.Input;
using RenneZa.Common.Constant;

namespace RenneZa.Common.Fragments;

public class ModalViewModel : WaitableViewModel
{
	public ICommand CommandCancel
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			// A getter and its setter must use the same key, or a read will not see the stored
			// command.
			return (ICommand)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(51884));
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			// SetValue takes the value first and the key second, while GetValue takes only the
			// key.
			SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(51884));
		}
	}

	public ICommand CommandSubmit
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return (ICommand)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(51914));
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(51914));
		}
	}

	public ICommand CommandRefreshCache
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return (ICommand)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(51944));
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(51944));
		}
	}

	public bool IsHasCache
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return GetBool(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(51860));
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			SetBool(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(51860));
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public ModalViewModel()
	{
		cJxwT5Abi5ieaPFhYb.VGBw0HDkD6ecRxNgrT.aMFgsKlzH1glv();
	}
}
