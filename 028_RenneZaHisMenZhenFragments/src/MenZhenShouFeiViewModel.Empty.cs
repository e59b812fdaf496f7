using RenneZa.Common.Fragments;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenShouFeiViewModel : ListViewModel<object>
    {
        #region Constructor
        #endregion

        #region 属性
        #endregion
    }
}
