/*
 * The same static async wrappers serve DictDeMacroConf records on the /PacsV2/DictDeMacroConf/
 * route, sending each request through ServiceRequestV2 without shared state or a required call
 * order.
 */
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Pacs.Models.Db;
/*
 此文件由工具自动生成，请不要手动修改
*/
namespace RenneZa.Api.V2.Pacs.Api.Auto
{
    public class DictDeMacroConfAutoApi
    {
        public static async Task<DictDeMacroConf> Get(object id)
        {
            return (await ServiceRequestV2.Get($"/PacsV2/DictDeMacroConf/{id}").RequestAsync()).One<DictDeMacroConf>();
        }
        public static async Task Insert(DictDeMacroConf data)
        {
            await ServiceRequestV2.Post($"/PacsV2/DictDeMacroConf/")
                .Json()
                .AddDataValues(data, true)
                .RequestAsync();
        }
        /// <summary>
        /// Same route and body as Insert; only the PUT verb sets an update apart from a create.
        /// </summary>
        public static async Task Update(DictDeMacroConf data)
        {
            await ServiceRequestV2.Put($"/PacsV2/DictDeMacroConf/")
                .Json()
                .AddDataValues(data, true)
                .RequestAsync();
        }
        /// <summary>
        /// The id is sent only in the path, and no result is returned.
        /// </summary>
        public static async Task Delete(object id)
        {
            await ServiceRequestV2.Delete($"/PacsV2/DictDeMacroConf/{id}")
                .RequestAsync();
        }
    }
}
