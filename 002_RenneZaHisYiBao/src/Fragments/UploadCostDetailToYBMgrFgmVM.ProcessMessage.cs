using System.Threading.Tasks;
using System.Windows;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// 医保上传费用明细
    /// </summary>
    public partial class UploadCostDetailToYBMgrFgmVM : RenneZa.Common.Fragments.ListViewModel<object>
    {
        /// <summary>
        /// 处理消息
        /// </summary>
        /// <param name="uploadDetail"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public async Task ProcessMessage(YBUploadCostDetail uploadDetail, string status)
        {
        }
    }
}
