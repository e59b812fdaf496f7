using System.Threading.Tasks;
using Newtonsoft.Json;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.His.Api.Auto
{
    public class ZyDictSickroomAutoApi
    {
        public static async Task Insert(ZyDictSickroom data)
        {
           await ServiceRequestV2.Post("his://zydictsickroom").Json().AddDataValues(data).RequestAsync();
        }
        public static async Task Update(ZyDictSickroom data)
        {
            await ServiceRequestV2.Put("his://zydictsickroom").Json().AddDataValues(data).RequestAsync();
        }
        public static async Task Delete(object id)
        {
            // The id's string form is appended to the path, so a null id leaves only a trailing
            // slash.
            await ServiceRequestV2.Delete("his://zydictsickroom/" + id).RequestAsync();
        }
        public static async Task<ZyDictSickroom> Get(object id)
        {
            return (await ServiceRequestV2.Get("his://zydictsickroom/" + id).RequestAsync()).One<ZyDictSickroom>(isHis: true);
        }
    }
}
