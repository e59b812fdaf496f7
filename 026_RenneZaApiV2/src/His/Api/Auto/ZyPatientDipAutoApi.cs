using System.Threading.Tasks;
using Newtonsoft.Json;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.His.Api.Auto
{
    public class ZyPatientDipAutoApi
    {
        public static async Task Insert(ZyPatientDip data)
        {
           await ServiceRequestV2.Post("his://zypatientdip").Json().AddDataValues(data).RequestAsync();
        }
        public static async Task Update(ZyPatientDip data)
        {
            await ServiceRequestV2.Put("his://zypatientdip").Json().AddDataValues(data).RequestAsync();
        }
        public static async Task Delete(object id)
        {
            await ServiceRequestV2.Delete("his://zypatientdip/" + id).RequestAsync();
        }
        public static async Task<ZyPatientDip> Get(object id)
        {
            // Get awaits the response, then One reads it as a single ZyPatientDip with isHis set;
            // Delete and Get both address the record by appending the id to the path.
            return (await ServiceRequestV2.Get("his://zypatientdip/" + id).RequestAsync()).One<ZyPatientDip>(isHis: true);
        }
    }
}
