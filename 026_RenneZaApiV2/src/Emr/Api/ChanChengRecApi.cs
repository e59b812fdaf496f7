/*
 * Calls a remote service to fetch and save a patient's labour record. Each static method builds a
 * ServiceRequestV2 chain: an address, then URL arguments or a JSON body. It then awaits
 * RequestAsync and parses one value from the reply with One. The methods keep no shared state and
 * need no call order, and the same lookup selects the part of the reply that is parsed in both.
 */
using System;
using System.Dynamic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Common;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Api.V2.Emr.Api
{
    /// <summary>
    /// 产程记录单基础接口
    /// </summary>
    public class ChanChengRecApi : RenneZa.Api.V2.Emr.Api.Auto.ChanChengRecAutoApi
    {
        /// <summary>
        /// 获取产程记录单
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="patientId"></param>
        /// <returns></returns>
        public static async Task<ChanChengRec> FindChanChengInfo(string hospCode,
            long patientId)
        {
            // Hospital code and patient id go as URL arguments. Unlike the list-style calls
            // elsewhere, the reply is read with One, so a single record object comes back for the
            // patient rather than a collection.
            return (await ServiceRequestV2
                    .Get(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(51554))
                    .Arg(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(394), hospCode)
                    .Arg(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(834), patientId.ToString())
                    .RequestAsync()) //完成查询请求操作
                .One<ChanChengRec>(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(138)); //返回的结果解析为Model.ChanChengRec类的实例对象
        }

        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task<string> Save(ChanChengRec data)
        {
            // The service's reply is read back as one string and returned.
            return (await ServiceRequestV2
                    .Post(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(51610))
                    .Json() //设置请求数据为json类型
                    .AddDataValues(data, true) //添加请求体参数
                    .RequestAsync()) //完成查询请求操作
                .One<string>(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(138)); //返回的结果解析为String类的实例对象
        }
    }
}
