/*
 * Static wrappers send create, update, delete and fetch calls for BaseReport records to named
 * service endpoints through ServiceRequestV2; the class holds no state, so calls need no set
 * order.
 */
using System;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Api.V2;
using RenneZa.His.Models.Db;

namespace RenneZa.His.Common.Api.Auto
{
    public class BaseReportAutoApi
    {
        public static async Task Insert(BaseReport data)
        {
            await ServiceRequestV2
                .Post("BaseReportInsertv1")
                .Json()
                .AddDataValues(data)
                .RequestAsync("", true, 1);
        }
        public static async Task Update(BaseReport data)
        {
            await ServiceRequestV2.Put("BaseReportUpdatev1")
                    .Json()
                    .AddDataValues(data)
                    .RequestAsync("", true, 1);
        }
        /// <summary>
        /// The id's string form is appended to the path, so Delete(42) targets
        /// "BaseReportDeletev1/42"; a null id leaves the path ending in a slash.
        /// </summary>
        public static async Task Delete(object id)
        {
            await ServiceRequestV2.Delete("BaseReportDeletev1/" + id)
                   .RequestAsync("", true, 1);
        }
        public static async Task<BaseReport> Get(object id)
        {
            return (await ServiceRequestV2.Get("BaseReportGetv1/" + id)
                 .RequestAsync("", true, 1)).One<BaseReport>("data");
        }
    }
}
