/*
 * Wraps the module endpoints of a remote service as static async calls. Each call builds one
 * ServiceRequestV2 request, awaits it, and shares no state with the others. Only Get reads the
 * reply.
 */
using Renneza.Service.Client;
using RenneZa.His.Models.Db;
using Newtonsoft.Json;
using System;

namespace RenneZa.His.Common.Api.Auto
{
    public class BaseModuleAutoApi
    {
        /// <summary>
        /// 增加模块
        /// </summary>
        public static async System.Threading.Tasks.Task Insert(BaseModule data)
        {
            // The module goes out as a JSON body, and the awaited response is not read, so the
            // caller gets only completion of the task.
            await ServiceRequestV2.Post("Base/Module/Insert")
                .Json()
                .AddDataValues(data)
                .RequestAsync("");
        }
        /// <summary>
        /// 修改模块
        /// </summary>
        public static async System.Threading.Tasks.Task Update(BaseModule data)
        { 
            await ServiceRequestV2.Put("Base/Module/Update")
                .Json()
                .AddDataValues(data)
                .RequestAsync("");
        }
        /// <summary>
        /// 删除模块
        /// </summary>
        public static async System.Threading.Tasks.Task Delete(Object id)
        {
            // The id is joined into the path by string concatenation, so an id of 42 requests
            // Base/Module/Delete/42.
            await ServiceRequestV2.Delete("Base/Module/Delete/" + id )
                .RequestAsync("");
        }
        /// <summary>
        /// 返回模块
        /// </summary>
        public static async System.Threading.Tasks.Task< BaseModule > Get(Object id)
        {
            // The "data" member of the reply is turned into a single BaseModule for the caller.
            return (await ServiceRequestV2.Get("Base/Module/Get/" + id)
                .RequestAsync(""))
                .One<BaseModule>("data",true);
        }

    }
}
