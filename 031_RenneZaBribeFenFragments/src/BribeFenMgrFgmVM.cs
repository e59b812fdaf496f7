/*
 * An empty list view model over plain objects, adding no members.
 */
using RenneZa.Common.Fragments;
using BribeFen.TDataDriver;

namespace RenneZa.BribeFen.Fragments
{
    public class BribeFenMgrFgmVM : ListViewModel<object>
    {
        public BribeFenMgrFgmVM()
        {

        }
    }
}
