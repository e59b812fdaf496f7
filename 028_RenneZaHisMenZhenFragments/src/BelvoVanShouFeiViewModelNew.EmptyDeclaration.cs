using RenneZa.Common.Fragments;
using System.Dynamic;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class BelvoVanShouFeiViewModelNew : ListViewModel<ExpandoObject>
    {
    }
}
