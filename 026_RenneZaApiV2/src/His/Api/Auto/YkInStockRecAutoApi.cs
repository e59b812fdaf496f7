/*
 * Wraps calls to one His service endpoint for YkInStockRec records. Insert posts and Update puts
 * the whole record as JSON through AddDataValues. Delete and Get name a record by id plus
 * hospitalCode. Each method builds a request and awaits it.
 */
using System;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;
namespace RenneZa.Api.V2.His.Api.Auto
{
    public  class YkInStockRecAutoApi
    {
        public static async Task  Insert(YkInStockRec data)
        {
            await ServiceRequestV2.Post(V.API.His.V1.YkInStockRec)
                      .Json()
                      .AddDataValues(data, true)
                      .RequestAsync();
        }
        /// <summary>
        /// Update differs from Insert only in using PUT instead of POST on the same endpoint and
        /// payload setup.
        /// </summary>
        public static async Task Update(YkInStockRec data)
        {
            await ServiceRequestV2.Put(V.API.His.V1.YkInStockRec)
                      .Json()
                      .AddDataValues(data, true)
                      .RequestAsync();
        }
		 public static async Task Delete(string id, string hospitalCode)
        {
			await ServiceRequestV2.Delete(V.API.His.V1.YkInStockRec)
			 .Arg("id", id)
			 .Arg("hospitalCode", hospitalCode)
			 .RequestAsync();
        }
        /// <summary>
        /// Get turns the response into a single typed record with One&lt;YkInStockRec&gt;().
        /// </summary>
        public static async Task<YkInStockRec> Get(string id, string hospitalCode)
        {
            return (await ServiceRequestV2.Get(V.API.His.V1.YkInStockRec)
				    .Arg("id", id)
			 .Arg("hospitalCode", hospitalCode)
				.RequestAsync()).One<YkInStockRec>();
        }
    }
}
