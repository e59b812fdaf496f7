/*
 * Base class for fragments that set up their commands after WPF initialization: OnInitialized runs
 * the base handling first and then the InitialCommand hook, which does nothing unless overridden.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RenneZa.Common.Fragments;

[DesignTimeVisible(false)]
public class FragmentWaitable : Fragment
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	protected override void OnInitialized(EventArgs e)
	{
		base.OnInitialized(e);
		InitialCommand();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected virtual void InitialCommand()
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public FragmentWaitable()
	{
		cJxwT5Abi5ieaPFhYb.VGBw0HDkD6ecRxNgrT.aMFgsKlzH1glv();
	}
}
