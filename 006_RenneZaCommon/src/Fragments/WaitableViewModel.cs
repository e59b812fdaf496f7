/*
 * Intermediate view model that adds no members to FragmentViewModel; ModalViewModel derives from
 * it.
 */
using System.Runtime.CompilerServices;

namespace RenneZa.Common.Fragments;

public class WaitableViewModel : FragmentViewModel
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public WaitableViewModel()
	{
		cJxwT5Abi5ieaPFhYb.VGBw0HDkD6ecRxNgrT.aMFgsKlzH1glv();
	}
}
