/*
 * Two static queries send a hospital code, register id and yb id to named remote services, await
 * the reply and convert it. List returns typed YbTyGrxx02 records. ListProperty calls the
 * "_property" variant of the service and returns untyped items, and it takes ybId already as text.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api.Auto;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;

namespace RenneZa.Api.V2.His.Api
{
    /// <remarks>
    /// 点击右边按钮定义该类代码。
    /// <img alt="" src="ms-appx:///Assets/Images/ybtygrxx02_api-z.png" />
    /// </remarks>
    public class YbTyGrxx02Api : YbTyGrxx02AutoApi
    {

        /// <summary>
        /// 通过医保登记号，查询民族信息
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="registerId"></param>
        /// <param name="ybId"></param>
        /// <returns></returns>
        public async static Task<List<YbTyGrxx02>> List(string hospCode, string registerId, int ybId)
        {
            // Every argument passed to Arg here is text, so the int ybId is sent as its decimal
            // string (3 becomes "3"). The awaited response is then mapped into a list of
            // YbTyGrxx02.
            return (await ServiceRequestV2.Get("his_patient_yb_getRegister_p_or_gr_xx02")
                .Arg("hospCode", hospCode)
                .Arg("registerId", registerId)
                .Arg("ybId", ybId.ToString())
                .RequestAsync())
                .List<YbTyGrxx02>();
        }

        /// <summary>
        /// 通过医保登记号，查询民族信息
        /// </summary>
        /// <param name="hospCode">{"ST":"string","min":1,"max":30,"isChain":false,"rel":"","valid":[]}</param>
        /// <param name="registerId">{"ST":"string","min":1,"max":30,"isChain":false,"rel":"","valid":[]}</param>
        /// <param name="ybId">{"ST":"string","min":1,"max":5,"isChain":false,"rel":"","valid":[]}</param>
        /// <returns></returns>
        public async static Task<List<object>> ListProperty(string hospCode, string registerId, string ybId)
        {
            // ybId is forwarded unchanged as a string, and Dynamics returns the response items as
            // plain objects instead of a typed model.
            return (await ServiceRequestV2.Get("his_patient_yb_getRegister_p_or_gr_xx02_property")
                .Arg("hospCode", hospCode)
                .Arg("registerId", registerId)
                .Arg("ybId", ybId)
                .RequestAsync())
                .Dynamics();
        }
    }
}
