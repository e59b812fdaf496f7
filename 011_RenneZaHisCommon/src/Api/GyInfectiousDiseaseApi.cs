using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.His.Common.Api.Auto;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;

namespace RenneZa.His.Common.Api
{

    public class GyInfectiousDiseaseApi : GyInfectiousDiseaseAutoApi
    {

        /// <summary>
        /// size and page go in the same JSON body as the filter values, and the result is one page.
        /// </summary>
        public static async Task<Paged<GyInfectiousDisease>> List(Dictionary<string, object> queryData, int size, int page)
        {

            ReqV2 request = new ReqV2();
            request.Api(Text.GyInfectiousDisease_List)
                .Json()
                .AddDataValues(queryData)
                .Add(Text.size, size)
                .Add(Text.page, page)
                ;
            return await request.ListPage<GyInfectiousDisease>();
        }



        /// <summary>
        /// A null or empty Id means insert, otherwise update. The new Id is set on data before
        /// posting, and cleared again if that request throws, so a later Save sends an insert.
        /// </summary>
        public static void Save(GyInfectiousDisease data)
        {
            //ID为空 即新增
            if (string.IsNullOrEmpty(data.Id))
            {
                //newid
                data.Id = RenneZa.Common.Util.SnowflakeTool.NextId().ToString();

                //添加
                try
                {
                    ServiceRequestV2.Post(Text.GyInfectiousDisease_Api)
                        .Json()
                        .AddDataValues(data)
                        .Request();
                }
                catch
                {
                    data.Id = null;
                    throw;
                }

                // Without this return, a new record would also be sent as an update.
                return;

            }
            //ID不为空 即修改
            //修改
            ServiceRequestV2.Put(Text.GyInfectiousDisease_Api)
                    .Json()
                    .AddDataValues(data)
                    .Request();




        }




    }
}
