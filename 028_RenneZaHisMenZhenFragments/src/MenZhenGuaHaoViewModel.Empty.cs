using RenneZa.Common.Fragments;


namespace RenneZa.His.MenZhen.Fragments
{

    /// <summary>
    /// 门诊挂号ViewModel
    /// </summary>
    public partial class MenZhenGuaHaoViewModel : ListViewModel<object>
    {
    }
}
