using RenneZa.Common.Fragments;
using BribeFen.TDataDriver;
using BribeFen.TDataWork.Components;
using RenneZa.Common.Models;

namespace RenneZa.BribeFen.Fragments
{
    /// <summary>
    /// List view model over untyped items, with nothing added to ListViewModel.
    /// </summary>
    public class BribeFenMgrFgmVM : ListViewModel<object>
    {
        public BribeFenMgrFgmVM()
        {

        }
    }
}
