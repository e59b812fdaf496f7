/*
 * Sends create, update, delete and read requests for one MzRabiesVaccination record through
 * ServiceRequestV2, following the same pattern as GyHospitalExportJobModelAutoApi but with its own
 * two addresses.
 */
using System;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.His.Models.Db; using btFy13pd5uf4WC4h18;

namespace RenneZa.Api.V2.His.Api.Auto
{
    ///<summary>
    ///MzRabiesVaccination数据操作对象
    ///</summary>
    public class MzRabiesVaccinationAutoApi
    {
        ///<summary>
        ///插入一条数据
        ///<summary>
        public static async Task Insert(MzRabiesVaccination data)
        {
            await ServiceRequestV2.Post(kgbOBx7BanbFa22Hp9.ol99ukmDA(38566))
            .Json().AddDataValues(data)
            .RequestAsync();
        }

        ///<summary>
        ///更新一条数据
        ///<summary>
        public static async Task Update(MzRabiesVaccination data)
        {
            // Shares Insert's address, so only the PUT verb marks this as an update.
            await ServiceRequestV2.Put(kgbOBx7BanbFa22Hp9.ol99ukmDA(38566))
            .Json().AddDataValues(data)
            .RequestAsync();
        }

        ///<summary>
        ///删除一条数据
        ///<summary>
        public static async Task Delete(object id)
        {
            // The id is turned into text with ToString and appended, so an id of 42 becomes the
            // prefix followed by "42".
            await ServiceRequestV2.Delete(kgbOBx7BanbFa22Hp9.ol99ukmDA(38494) + id?.ToString()).RequestAsync();
        }

        ///<summary>
        ///获取一条数据
        ///<summary>
        public static async Task<MzRabiesVaccination> Get(object id)
        {
            var result = await ServiceRequestV2.Get(kgbOBx7BanbFa22Hp9.ol99ukmDA(38494) + id?.ToString()).RequestAsync();
            // Uses the same field entry as GyHospitalExportJobModelAutoApi.Get to pull out a
            // single record.
            var rdata = result.One<MzRabiesVaccination>(kgbOBx7BanbFa22Hp9.ol99ukmDA(138));
            return rdata;
        }
    }
}
