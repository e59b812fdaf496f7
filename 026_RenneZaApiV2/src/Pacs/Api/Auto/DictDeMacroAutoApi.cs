/*
 * Static async wrappers turn getting, inserting, updating and deleting DictDeMacro records into
 * HTTP calls on the /PacsV2/DictDeMacro/ route through ServiceRequestV2; they share no state and
 * need no call order.
 */
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Pacs.Models.Db;
/*
 此文件由工具自动生成，请不要手动修改
*/
namespace RenneZa.Api.V2.Pacs.Api.Auto
{
    public class DictDeMacroAutoApi
    {
        public static async Task<DictDeMacro> Get(object id)
        {
            // The id goes into the path in its string form, and the reply is read as one
            // DictDeMacro.
            return (await ServiceRequestV2.Get($"/PacsV2/DictDeMacro/{id}").RequestAsync()).One<DictDeMacro>();
        }
        public static async Task Insert(DictDeMacro data)
        {
            await ServiceRequestV2.Post($"/PacsV2/DictDeMacro/")
                .Json()
                .AddDataValues(data, true)
                .RequestAsync();
        }
        public static async Task Update(DictDeMacro data)
        {
            await ServiceRequestV2.Put($"/PacsV2/DictDeMacro/")
                .Json()
                .AddDataValues(data, true)
                .RequestAsync();
        }
        /// <summary>
        /// Only the id is sent, in the path, and nothing is returned.
        /// </summary>
        public static async Task Delete(object id)
        {
            await ServiceRequestV2.Delete($"/PacsV2/DictDeMacro/{id}")
                .RequestAsync();
        }
    }
}
