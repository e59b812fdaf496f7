/*
 * Loads the paper list for a dropdown with one GET request and returns the rows found under
 * "listData".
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
    public class DictPaperApi: DictPaperAutoApi
    {
        #region 下拉框(纸张)列表

        public async static Task<List<DictPaper>> List()
        {
            // The request adds no arguments of its own, unlike the other list calls that filter by
            // hospCode.
            ResponseEntityV2 result = await ServiceRequestV2.Get(542297391214L.ToService()).RequestAsync("");
            return result.List<DictPaper>("listData");
        }

        #endregion
    }
}
