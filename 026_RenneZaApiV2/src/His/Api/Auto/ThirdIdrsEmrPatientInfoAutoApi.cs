/*
 * Wraps four remote calls for one patient-info record type. Each is a static method that builds a
 * request on ServiceRequestV2 from a relative handler path and awaits it. The methods share no
 * state and need no call order.
 */
using System;
using System.Web;

using Renneza.Service.Client;
using Newtonsoft.Json.Linq;

using RenneZa.Common.Extension;

namespace RenneZa.Api.V2.His.Api.Auto
{
    public class ThirdIdrsEmrPatientInfoAutoApi
    {
        #region 未命名分组
        public static async System.Threading.Tasks.Task Insert(RenneZa.His.Models.Db.ThirdIdrsEmrPatientInfo data)
        {
             // The record goes out as a JSON body. Update sends it the same way through a PUT.
             await Renneza.Service.Client.ServiceRequestV2.Post("ThirdIdrsEmrPatientInfoBaseApi/ThirdIdrsEmrPatientInfo.ashx/Insert").Json().AddDataValues(data).RequestAsync();
        }

        public static async System.Threading.Tasks.Task Update(RenneZa.His.Models.Db.ThirdIdrsEmrPatientInfo data)
        {
             await Renneza.Service.Client.ServiceRequestV2.Put("ThirdIdrsEmrPatientInfoBaseApi/ThirdIdrsEmrPatientInfo.ashx/Update").Json().AddDataValues(data).RequestAsync();

        } 

        public static async System.Threading.Tasks.Task Delete(object id)
        {
             // The id is appended to the query string as text. A null id yields "id=" with no
             // value, because id?.ToString() gives null and string concatenation treats null as
             // empty.
             await Renneza.Service.Client.ServiceRequestV2.Delete("ThirdIdrsEmrPatientInfoBaseApi/ThirdIdrsEmrPatientInfo.ashx/Delete?id=" + id?.ToString()).RequestAsync();
        }
        
        public static async System.Threading.Tasks.Task<RenneZa.His.Models.Db.ThirdIdrsEmrPatientInfo> Get(object id)
        {
            // The record is taken from the "data" field of the awaited response.
            return (await Renneza.Service.Client.ServiceRequestV2.Get("ThirdIdrsEmrPatientInfoBaseApi/ThirdIdrsEmrPatientInfo.ashx/Get?id=" + id?.ToString()).RequestAsync()).One<RenneZa.His.Models.Db.ThirdIdrsEmrPatientInfo>("data");
        }
        #endregion
    }
}
