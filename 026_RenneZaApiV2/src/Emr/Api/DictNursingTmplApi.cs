/*
 * Reads and saves nursing templates through two independent requests. List sends four filters as
 * named arguments and returns the rows from "listData". Save posts a single template as a JSON
 * body. Neither method keeps state between calls.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Api.V2.Emr.Api.Auto;
using RenneZa.Common;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Api.V2.Emr.Api
{
    public class DictNursingTmplApi: DictNursingTmplAutoApi
    {
        #region 查看护理模板

        /// <summary>
        /// 查看护理模板
        /// </summary>
        /// <param name="hospCode">机构编号</param>
        /// <param name="deptId">科室Id</param>
        /// <param name="userId">人员Id</param>
        /// <param name="type">范围（all全部、dept科室）</param>
        public async static Task<List<DictNursingTmpl>> List(string hospCode, string deptId, string userId, string type)
        {
            // Each filter goes out as its own named argument. Per the doc comment, type chooses
            // the scope, either all or dept.
            ResponseEntityV2 result = await ServiceRequestV2.Get(542297435512L.ToService())
                .Arg("hospCode", hospCode)
                .Arg("deptId", deptId)
                .Arg("userId", userId)
                .Arg("type", type)
                .RequestAsync("");

            return result.List<DictNursingTmpl>("listData");
        }

        #endregion

        #region 保存护理模板

        /// <summary>
        /// 保存护理模板
        /// </summary>
        public async static Task Save(DictNursingTmpl data)
        {
            // The whole template object is added as JSON data values, and nothing from the
            // response is returned to the caller.
            await ServiceRequestV2.Post(542300720668L.ToService()).Json().AddDataValues(data).RequestAsync("");
        }

        #endregion
    }
}
