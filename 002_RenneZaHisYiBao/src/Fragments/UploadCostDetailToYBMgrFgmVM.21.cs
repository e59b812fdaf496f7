using AI;
using Devcorp.Controls.Design;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Api.Model;
using RenneZa.BLL.V2;
using RenneZa.Common.Extentions;
using RenneZa.Common.Manager;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.V2;
using RenneZa.Models.V2;
using RenneZa.Models.V2.Constants;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// 医保上传费用明细
    /// </summary>
    public partial class UploadCostDetailToYBMgrFgmVM : Common.Fragments.ListViewModel<object>, Model.IYbProcessMessage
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
