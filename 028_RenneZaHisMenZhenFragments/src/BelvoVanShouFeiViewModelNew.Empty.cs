using System.Dynamic;
using RenneZa.Common.Fragments;
namespace RenneZa.His.MenZhen.Fragments
{
    public partial class BelvoVanShouFeiViewModelNew : ListViewModel<ExpandoObject>
    {
    }
}
