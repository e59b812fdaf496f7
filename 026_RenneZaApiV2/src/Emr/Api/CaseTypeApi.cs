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
    /// 病种信息基础接口
    /// </summary>
    public class CaseTypeApi : RenneZa.Api.V2.Emr.Api.Auto.CaseTypeAutoApi
    {
        /// <summary>
        /// 病种信息基本操作
        /// </summary>
        /// <returns></returns>
        public static async Task<List<CaseType>> List(string hospCode,
            long patientId)
        {
            // Both the hospital code and the patient's id narrow the query; the id is sent in its
            // decimal string form.
            return (await ServiceRequestV2
                    .Get(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(51498))
                    .Arg(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(394), hospCode)
                    .Arg(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(834), patientId.ToString())
                    .RequestAsync()) //完成查询请求操作
                .List<CaseType>(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(138)); //返回的结果解析为CaseType类的列表
        }

        /// <summary>
        /// 编辑病种信息
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task Edit(Dictionary<string, object> data)
        {
            // Edit and Delete use the same address, and the verb, PUT or DELETE, picks the
            // operation.
            await ServiceRequestV2
                .Put(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(51436)) //设置需要请求的url
                .Json() //设置请求数据为json类型
                .AddDataValues(data, true) //添加请求体参数
                .RequestAsync(); //完成查询请求操作
        }

        /// <summary>
        /// 删除病种信息
        /// </summary>
        /// <param name="patientId"></param>
        /// <param name="typeId"></param>
        /// <returns></returns>
        public static async Task Delete(long patientId,
            long typeId)
        {
            // No hospital code is sent here, so the entry is picked by patient id and type id
            // alone, both as decimal strings.
            await ServiceRequestV2
                .Delete(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(51436)) //删除url下指定资源
                .Arg(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(834), patientId.ToString()) //设置url参数
                .Arg(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(51482), typeId.ToString()) //设置url参数
                .RequestAsync(); //完成查询请求操作
        }
    }
}
