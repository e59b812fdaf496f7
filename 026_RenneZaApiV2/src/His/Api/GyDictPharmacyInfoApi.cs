/*
 * Static wrappers that each send a GET through ServiceRequestV2 to one Cpoe dictionary-query
 * endpoint, with the hospital code as the only argument. Each reads the response's RET_DATA entry
 * as a list of GyDictPharmacyInfo. The methods share no state and can be called in any order.
 */
using Renneza.Service.Client;
using RenneZa.His.Models.Db;
using RenneZa.Api.V2.His.Api.Auto;
using System.Collections.Generic;
using System.Threading.Tasks;
using System;

namespace RenneZa.Api.V2.His.Api
{
    public class GyDictPharmacyInfoApi : GyDictPharmacyInfoAutoApi
    {
        /// <summary>
        /// Calls the ListHealthInsuranceUsual endpoint, while ListControl calls ListControl and
        /// List calls ListHealthInsuranceAll.
        /// </summary>
        public async static Task<List<GyDictPharmacyInfo>> ListNotControl(string hospCode)
        {
            return (await ServiceRequestV2.Get(SC.Sys.Cpoe.GyDictInfoQuery.ListHealthInsuranceUsual).Arg(Constants.HttpParams.HOSPCODE, hospCode).RequestAsync()).List<GyDictPharmacyInfo>(Constants.RET_DATA, true);
        }

        public async static Task<List<GyDictPharmacyInfo>> ListControl(string hospCode)
        {
            return (await ServiceRequestV2.Get(SC.Sys.Cpoe.GyDictInfoQuery.ListControl).Arg(Constants.HttpParams.HOSPCODE, hospCode).RequestAsync()).List<GyDictPharmacyInfo>(Constants.RET_DATA, true);
        }

        public async static Task<List<GyDictPharmacyInfo>> List(string hospCode)
        {
            return (await ServiceRequestV2.Get(SC.Sys.Cpoe.GyDictInfoQuery.ListHealthInsuranceAll).Arg(Constants.HttpParams.HOSPCODE, hospCode).RequestAsync()).List<GyDictPharmacyInfo>(Constants.RET_DATA, true);
        }
        /// <summary>
        /// Like the others, this sends only the hospital code, here to the ListPrescriptionByDeptId
        /// endpoint.
        /// </summary>
        public async static Task<List<GyDictPharmacyInfo>> ListByUser(string hospCode)
        {
            return (await ServiceRequestV2.Get(SC.Sys.Cpoe.GyDictInfoQuery.ListPrescriptionByDeptId).Arg(Constants.HttpParams.HOSPCODE, hospCode).RequestAsync()).List<GyDictPharmacyInfo>(Constants.RET_DATA, true);
        }
    }
}
