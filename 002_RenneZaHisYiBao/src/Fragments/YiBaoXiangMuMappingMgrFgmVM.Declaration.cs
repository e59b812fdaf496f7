using RenneZa.His.YiBao.Model;
using RenneZa.His.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// YiBaoXiangMuMappingMgrFgm.xaml 的数据界面逻辑
    /// </summary>
    public partial class YiBaoXiangMuMappingMgrFgmVM : ListViewModel<object>
    {
    }
}
