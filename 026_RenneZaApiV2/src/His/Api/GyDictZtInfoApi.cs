/*
 * Two static GET wrappers over Cpoe dictionary-query endpoints. One returns typed GyDictZtInfo
 * rows from RET_DATA, filtered by fee classification and hospital code. The other returns untyped
 * detail rows for one record.
 */
using Renneza.Service.Client;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.His.Models.Db;
using System.Collections.Generic;
using System.Threading.Tasks;
using System;

namespace RenneZa.Api.V2.His.Api
{
    public class GyDictZtInfoApi : GyDictZtInfoAutoApi
    {
        public async static Task<List<GyDictZtInfo>> ListByFeeClassify(string feeClassify, string hospCode)
        {
            return (await ServiceRequestV2.Get(SC.Sys.Cpoe.GyDictInfoQuery.ListZTNameByFeeClassify)
                .Arg(Constants.HttpParams.FEE_CLASS_ID, feeClassify)
                .Arg(Constants.HttpParams.HOSPCODE, hospCode)
                .RequestAsync()).List<GyDictZtInfo>(Constants.RET_DATA, true);
        }


        /// <summary>
        /// The int and long are turned into strings before being sent as FEE_CODE and KEY. The
        /// response is read through Dynamics(), with no RET_DATA key given.
        /// </summary>
        public async static Task<List<dynamic>> DetailById(int medCode, long id, string hospCode)
        {
            return (await ServiceRequestV2.Get(SC.Sys.Cpoe.GyDictInfoQuery.ListZTOrderDetailById)
                .Arg(Constants.HttpParams.FEE_CODE, medCode + "")
                .Arg(Constants.HttpParams.KEY, id + "")
                .Arg(Constants.HttpParams.HOSPCODE, hospCode)
                .RequestAsync()).Dynamics();
        }
    }
}
