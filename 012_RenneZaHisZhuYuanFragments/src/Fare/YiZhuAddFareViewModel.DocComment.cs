using System.Dynamic;
using RenneZa.Common.Fragments;

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    /// <summary>
    /// 插入医嘱费用
    /// </summary>
    public partial class YiZhuAddFareViewModel : ListViewModel<ExpandoObject>
    {
    }
}
