using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.His.Models.IN;
using RenneZa.His.Models.OUT;

namespace RenneZa.His.Common.Util
{
    public static partial class ZhuYuanUtils
    {
        /// <summary>
        /// Sends one order operation (stop, pre-stop, their reviews) as JSON and returns the server's answer as memo.
        /// </summary>
        public static async Task<YiZhuTransactionOUT> CallYiZhuTransaction(YiZhuOperateIN yzOperateIn)
        {
            var memo = await ServiceRequestV2.Post("v3.zyyz.operate").Json().AddDataValues(yzOperateIn).RequestOne<object>();
            return new YiZhuTransactionOUT { memo = memo };
        }
    }
}
