/*
 * Wraps the /dictCaseArchiveDirs endpoint through ServiceRequestV2. Insert and Update send a
 * DictCaseArchiveDir as JSON, while Delete and Get take one key of any type and place it in the
 * path, not in named arguments.
 */
using Renneza.Service.Client;

namespace RenneZa.Api.V2.Emr.Api.Auto
{
    public class DictCaseArchiveDirAutoApi
    {
        public async static System.Threading.Tasks.Task Insert(RenneZa.Emr.Models.Db.DictCaseArchiveDir data)
        {
            await ServiceRequestV2.Post("/dictCaseArchiveDirs")
                .Json()
                .AddDataValues(data, true)
                .RequestAsync("", true);
        }
        public async static System.Threading.Tasks.Task Update(RenneZa.Emr.Models.Db.DictCaseArchiveDir data)
        {
            await ServiceRequestV2.Put("/dictCaseArchiveDirs")
                .Json()
                .AddDataValues(data, true)
                .RequestAsync("", true);
        }
        public async static System.Threading.Tasks.Task Delete(object id)
        {
            // The key is appended to the path as text, so an id of 42 gives
            // "/dictCaseArchiveDirs/42". A null id gives "/dictCaseArchiveDirs/", because string
            // concatenation treats null as empty.
            await ServiceRequestV2.Delete("/dictCaseArchiveDirs/" + id?.ToString())
                
                .RequestAsync("", true);
        }
        public async static System.Threading.Tasks.Task<RenneZa.Emr.Models.Db.DictCaseArchiveDir> Get(object id)
        {
            return (await ServiceRequestV2.Get("/dictCaseArchiveDirs/" + id?.ToString())
                
                .RequestAsync("", true)).One<RenneZa.Emr.Models.Db.DictCaseArchiveDir>("");
        }
    }
}
