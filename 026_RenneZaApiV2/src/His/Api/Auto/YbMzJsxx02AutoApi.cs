/*
 * Static wrappers that map insert, update, delete and fetch of YbMzJsxx02 records onto POST, PUT,
 * DELETE and GET against the Api/V2/His/YbMzJsxx02 endpoint. Insert and update send the whole
 * record as JSON, while delete and fetch pick out one record by five key values.
 */
using System;
using System.Threading.Tasks;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.His.Api.Auto
{
    public class YbMzJsxx02AutoApi
    {
        public static async Task Insert(YbMzJsxx02 data)
        {
            await ServiceRequestV2.Post("Api/V2/His/YbMzJsxx02").Json().AddDataValues(data, true, false).RequestAsync("", true, 1);
        }
        public static async Task Update(YbMzJsxx02 data)
        {
            await ServiceRequestV2.Put("Api/V2/His/YbMzJsxx02").Json().AddDataValues(data, true, false).RequestAsync("", true, 1);
        }
        public static async Task Delete(string hospitalCode, string ylType, string ybJslsh, string code, long hisJslsh)
        {
            // Each key part is sent as its own named argument, and hisJslsh is turned into a
            // string first.
            await ServiceRequestV2.Delete("Api/V2/His/YbMzJsxx02").Arg("hospitalCode", hospitalCode).Arg("ylType", ylType).Arg("ybJslsh", ybJslsh).Arg("code", code).Arg("hisJslsh", hisJslsh.ToString()).RequestAsync("", true, 1);
        }
        public static async Task<YbMzJsxx02> Get(string hospitalCode, string ylType, string ybJslsh, string code, long hisJslsh)
        {
            // Unlike Delete, this call goes to the /Get sub-path, and the record is taken from the
            // response under the name data.
            return (await ServiceRequestV2.Get("Api/V2/His/YbMzJsxx02/Get").Arg("hospitalCode", hospitalCode).Arg("ylType", ylType).Arg("ybJslsh", ybJslsh).Arg("code", code).Arg("hisJslsh", hisJslsh.ToString()).RequestAsync("", true, 1)).One<YbMzJsxx02>("data", true);
        }
    }
}
