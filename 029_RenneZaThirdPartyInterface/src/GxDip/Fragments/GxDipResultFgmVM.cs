/*
 * A view model for the result dialog that stores the JArray which ShowResult assigns, kept in the
 * base class's keyed store under "Items" for the dialog to bind.
 */
using Newtonsoft.Json.Linq;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using RenneZa.Common.Fragments;

namespace RenneZa.ThirdParty.Interface.GxDip.Fragments
{
    public class GxDipResultFgmVM : ModalViewModel, INotifyPropertyChanged
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public GxDipResultFgmVM()
        {
        }

        public JArray Items
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (JArray)GetValue("Items"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.SetValue(value, "Items"); }
        }
    }
}
