/*
 * Two static wrappers turn create, update, delete and fetch for two record kinds into calls to a
 * remote service through ServiceRequestV2, with one resource path per kind. Insert and Update send
 * the whole object as JSON values by POST and PUT. Delete and Get instead put the id into the
 * path. The classes keep no state, and each method awaits its own request.
 */
using System;
using System.Threading.Tasks;
using RenneZa.Pacs.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.Pacs.Models;
using Renneza.Service.Client;
namespace RenneZa.Api.V2.Pacs.Api.Auto
{
    public class CheckTypeAutoApi
    {
        //------检查类别------
        static async public Task Insert(CheckType data)
        {
            await Renneza.Service.Client.ServiceRequestV2.Post(@"CheckType").Json().AddDataValues(data).RequestAsync();
        }
        static async public Task Update(CheckType data)
        {
            await Renneza.Service.Client.ServiceRequestV2.Put(@"CheckType").Json().AddDataValues(data).RequestAsync();
        }
        static async public Task Delete(object id)
        {
            // The id is joined to the path as text, so a null id gives just "CheckType/".
            await Renneza.Service.Client.ServiceRequestV2.Delete(@"CheckType/" + id).RequestAsync();
        }
        static async public Task<CheckType> Get(object id)
        {
            var data = await Renneza.Service.Client.ServiceRequestV2.Get(@"CheckType/" + id).RequestAsync();
            // The reply is read back as a single CheckType through One.
            return data.One<CheckType>(null, true);
        }
    }
    public class ComfromTypeAutoApi
    {
        //------检查方式------
        static async public Task Insert(ComfromType data)
        {
            await Renneza.Service.Client.ServiceRequestV2.Post(@"ComfromType").Json().AddDataValues(data).RequestAsync();
        }
        static async public Task Update(ComfromType data)
        {
            await Renneza.Service.Client.ServiceRequestV2.Put(@"ComfromType").Json().AddDataValues(data).RequestAsync();
        }
        static async public Task Delete(object id)
        {
            // As with CheckType, a null id leaves only "ComfromType/" as the path.
            await Renneza.Service.Client.ServiceRequestV2.Delete(@"ComfromType/" + id).RequestAsync();
        }
        static async public Task<ComfromType> Get(object id)
        {
            var data = await Renneza.Service.Client.ServiceRequestV2.Get(@"ComfromType/" + id).RequestAsync();
            return data.One<ComfromType>(null, true);
        }
    }
}
