using System.Dynamic;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.Fragments;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// Base modal whose empty constructor adds nothing to what MoveFocusFragmentModal provides.
    /// </summary>
    public class BLBaseFragmentModal : MoveFocusFragmentModal
    {
        public BLBaseFragmentModal()
        {



        }
    }
}
