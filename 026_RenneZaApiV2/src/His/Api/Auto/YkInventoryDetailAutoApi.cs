/*
 * Wraps calls to one His service endpoint for YkInventoryDetail records. Insert (POST) and Update
 * (PUT) send the record as JSON, while Delete and Get address one row by a three-part key:
 * inventoryId, drugStockId and hospitalCode.
 */
using System;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;
namespace RenneZa.Api.V2.His.Api.Auto
{
    public  class YkInventoryDetailAutoApi
    {
        public static async Task  Insert(YkInventoryDetail data)
        {
            await ServiceRequestV2.Post(V.API.His.V1.YkInventoryDetail)
                      .Json()
                      .AddDataValues(data, true)
                      .RequestAsync();
        }
        public static async Task Update(YkInventoryDetail data)
        {
            await ServiceRequestV2.Put(V.API.His.V1.YkInventoryDetail)
                      .Json()
                      .AddDataValues(data, true)
                      .RequestAsync();
        }
		 /// <summary>
		 /// The two numeric key parts are sent as text via ToString(), and hospitalCode is passed
		 /// unchanged.
		 /// </summary>
		 public static async Task Delete(long inventoryId, long drugStockId, string hospitalCode)
        {
			await ServiceRequestV2.Delete(V.API.His.V1.YkInventoryDetail)
			 .Arg("inventoryId", inventoryId.ToString())
			 .Arg("drugStockId", drugStockId.ToString())
			 .Arg("hospitalCode", hospitalCode)
			 .RequestAsync();
        }
        /// <summary>
        /// Get uses the same three-part key as Delete and reads one YkInventoryDetail from the
        /// response with One&lt;YkInventoryDetail&gt;().
        /// </summary>
        public static async Task<YkInventoryDetail> Get(long inventoryId, long drugStockId, string hospitalCode)
        {
            return (await ServiceRequestV2.Get(V.API.His.V1.YkInventoryDetail)
				    .Arg("inventoryId",inventoryId.ToString())
			 .Arg("drugStockId",drugStockId.ToString())
			 .Arg("hospitalCode", hospitalCode)
				.RequestAsync()).One<YkInventoryDetail>();
        }
    }
}
