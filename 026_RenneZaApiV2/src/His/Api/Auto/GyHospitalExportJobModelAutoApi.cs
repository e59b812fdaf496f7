/*
 * Sends create, update, delete and read requests for one GyHospitalExportJobModel record to a
 * remote service through ServiceRequestV2. Insert and Update send the whole model as JSON to one
 * shared address, while Delete and Get append the id to a second address.
 */
using System;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.His.Models.Db; using btFy13pd5uf4WC4h18;

namespace RenneZa.Api.V2.His.Api.Auto
{
    ///<summary>
    ///GyHospitalExportJob数据操作对象
    ///</summary>
    public class GyHospitalExportJobModelAutoApi
    {
        ///<summary>
        ///插入一条数据
        ///<summary>
        public static async Task Insert(GyHospitalExportJobModel data)
        {
            await ServiceRequestV2.Post(kgbOBx7BanbFa22Hp9.ol99ukmDA(38410))
            .Json().AddDataValues(data)
            .RequestAsync();
        }

        ///<summary>
        ///更新一条数据
        ///<summary>
        public static async Task Update(GyHospitalExportJobModel data)
        {
            // Uses the same address as Insert, so only the PUT verb marks this as a change to an
            // existing record.
            await ServiceRequestV2.Put(kgbOBx7BanbFa22Hp9.ol99ukmDA(38410))
            .Json().AddDataValues(data)
            .RequestAsync();
        }

        ///<summary>
        ///删除一条数据
        ///<summary>
        public static async Task Delete(object id)
        {
            // A null id makes the appended text null, so the request goes to the bare prefix
            // address.
            await ServiceRequestV2.Delete(kgbOBx7BanbFa22Hp9.ol99ukmDA(38324) + id?.ToString()).RequestAsync();
        }

        ///<summary>
        ///获取一条数据
        ///<summary>
        public static async Task<GyHospitalExportJobModel> Get(object id)
        {
            var result = await ServiceRequestV2.Get(kgbOBx7BanbFa22Hp9.ol99ukmDA(38324) + id?.ToString()).RequestAsync();
            // Reads one typed record from the response field named by entry 138.
            var rdata = result.One<GyHospitalExportJobModel>(kgbOBx7BanbFa22Hp9.ol99ukmDA(138));
            return rdata;
        }
    }
}
