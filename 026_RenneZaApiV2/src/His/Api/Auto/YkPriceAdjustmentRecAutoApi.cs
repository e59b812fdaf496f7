/*
 * Creates, updates, deletes and reads price adjustment records on a remote service through static
 * async calls. Each call builds one ServiceRequestV2 request and awaits it. Writes send the whole
 * record as JSON. Delete and read identify a record by id together with hospitalCode. The calls
 * share no state and need no order.
 */
namespace RenneZa.Api.V2.His.Api.Auto
{
    using System.Threading.Tasks;
    using RenneZa.Common;
    using RenneZa.His.Models.Db;
    using Renneza.Service.Client;
    public partial class YkPriceAdjustmentRecAutoApi
    {public static async Task Insert(YkPriceAdjustmentRec data)
        {
            // Posts the record as a JSON body; nothing from the response is read or returned.
            await ServiceRequestV2.Post(Yk_PriceAdjustment_Rec_Controller)
                       .Json()
                                     .AddDataValues(data,true,false)
                       .RequestAsync();
        }

  public static async Task Update(YkPriceAdjustmentRec data)
        {
            // Builds the same body as Insert and differs only in using PUT.
            await ServiceRequestV2.Put(Yk_PriceAdjustment_Rec_Controller)
                       .Json()
                                     .AddDataValues(data,true,false)
                       .RequestAsync();
        }

  public static async Task  Delete(string id,string hospitalCode)
        {
           // Both id and hospitalCode are sent, so one id alone does not select the record.
           await ServiceRequestV2.Delete(Yk_PriceAdjustment_Rec_Controller)
                                 .Arg("id",id)
                                 .Arg("hospitalCode",hospitalCode)
                                 .RequestAsync();
        }

        public static async Task<YkPriceAdjustmentRec> Get(string id,string hospitalCode)
        {
            // Queries the endpoint named by Yk_PriceAdjustmentRec_Controller with the same key
            // pair that Delete uses.
            var resp= await ServiceRequestV2.Get(Yk_PriceAdjustmentRec_Controller)
                                 .Arg("id",id)
                                 .Arg("hospitalCode",hospitalCode)
                                 .RequestAsync();
            // Takes the single record from the response entry named "_result_".
            var _result_ = resp.One<YkPriceAdjustmentRec>("_result_",true);
            return _result_;
        }
   }
}
