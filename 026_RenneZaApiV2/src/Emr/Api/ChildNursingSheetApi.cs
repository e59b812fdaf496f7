/*
 * Calls a remote service to work with child nursing sheets: list a patient's sheets, save one
 * sheet, and sign or cancel the signature on a sheet by its id. Every method is static and builds
 * and awaits one ServiceRequestV2 chain, with no state kept between calls. Only the list call
 * reads data back from the reply; save and sign return nothing to the caller.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Common;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Api.V2.Emr.Api
{
    /// <summary>
    /// 儿科护理单基础接口
    /// </summary>
    public class ChildNursingSheetApi : RenneZa.Api.V2.Emr.Api.Auto.ChildNursingSheetAutoApi
    {
        /// <summary>
        /// 儿科护理单相关操作
        /// </summary>
        /// <returns></returns>
        public static async Task<List<ChildNursingSheet>> List(string hospCode,
            long patientId)
        {
            // List parses each entry found under the looked-up reply key into its own sheet
            // object, so a patient with several sheets gets them all in one call.
            return (await ServiceRequestV2
                    .Get(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(51676))
                    .Arg(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(394), hospCode)
                    .Arg(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(834), patientId.ToString())
                    .RequestAsync()) //完成查询请求操作
                .List<ChildNursingSheet>(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(138)); //返回的结果解析为ChildNursingSheet类的实例列表
        }

        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task Save(ChildNursingSheet data)
        {
            // The whole sheet is sent as the JSON body, and the reply is awaited but not read.
            await ServiceRequestV2
                .Post(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(51752)) //设置需要请求的url
                .Json() //设置请求数据为json类型
                .AddDataValues(data, true) //添加请求体参数
                .RequestAsync(); //完成查询请求操作
        }

        /// <summary>
        /// 签名
        /// </summary>
        /// <param name="id"></param>
        /// <param name="cancel"></param>
        /// <returns></returns>
        public static async Task Sign(string id,
            bool cancel)
        {
            // A single body field carries the direction. When cancel is true it sends one
            // looked-up value and when false the other, so this one address both signs a sheet and
            // takes a signature back.
            await ServiceRequestV2
                .Post(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(51828)) //设置需要请求的url
                .Json() //设置请求数据为json类型
                .Add(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(2076), id, false) //添加请求体参数
                .Add(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(48772), cancel ? btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1478) : btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1472), false) //添加请求体参数
                .RequestAsync(); //完成查询请求操作
        }
    }
}
