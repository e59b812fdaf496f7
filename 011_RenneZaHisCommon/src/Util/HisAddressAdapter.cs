using RenneZa.Common.Helper;
using RenneZa.Common.Model;
using System.Runtime.CompilerServices;

namespace RenneZa.His.Common.Util
{
    /// <summary>
    /// 地址簿适配器，用于获取地址簿数据，和动态控制菜单。
    /// </summary>
    public class HisAddressAdapter : WCAAddressAdapter
    {
    }
}
