using RenneZa.His.YiBao.Interface;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    public partial class RaldaVioYbPlug : YBBase
    {
        /// <summary>
        /// 对账查询
        /// </summary>
        private async void OnDuiZhangSearchCommand(object obj)
        {
            DuiZhang();
        }

        /// <summary>
        /// 对账
        /// </summary>
        private async void OnDuiZhangCommand(object obj)
        {
            BizPullYbDuiZhang();
        }
    }
}
