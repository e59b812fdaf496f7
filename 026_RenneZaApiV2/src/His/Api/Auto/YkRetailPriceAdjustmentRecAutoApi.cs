/*
 * Gives remote create, update, delete and read access to retail price adjustment records through
 * stateless static async methods. Each method builds a single ServiceRequestV2 request and awaits
 * it. Insert and Update serialize the full record as JSON. Delete and Get pass id and hospitalCode
 * as named arguments. No call depends on another having run first.
 */
namespace RenneZa.Api.V2.His.Api.Auto
{
    using System.Threading.Tasks;
    using RenneZa.Common;
    using RenneZa.His.Models.Db;
    using Renneza.Service.Client;
    public partial class YkRetailPriceAdjustmentRecAutoApi
    {public static async Task Insert(YkRetailPriceAdjustmentRec data)
        {
            // Uses POST with the full record as JSON; the method returns once the awaited request
            // completes.
            await ServiceRequestV2.Post(Yk_RetailPriceAdjustment_Rec_Controller)
                       .Json()
                                     .AddDataValues(data,true,false)
                       .RequestAsync();
        }

  public static async Task Update(YkRetailPriceAdjustmentRec data)
        {
            // Carries the same JSON body as Insert under the PUT verb.
            await ServiceRequestV2.Put(Yk_RetailPriceAdjustment_Rec_Controller)
                       .Json()
                                     .AddDataValues(data,true,false)
                       .RequestAsync();
        }

  public static async Task  Delete(string id,string hospitalCode)
        {
           // Identifies the record by id and hospitalCode together.
           await ServiceRequestV2.Delete(Yk_RetailPriceAdjustment_Rec_Controller)
                                 .Arg("id",id)
                                 .Arg("hospitalCode",hospitalCode)
                                 .RequestAsync();
        }

        public static async Task<YkRetailPriceAdjustmentRec> Get(string id,string hospitalCode)
        {
            // Reads from the endpoint named by Yk_RetailPriceAdjustmentRec_Controller, keyed as in
            // Delete.
            var resp= await ServiceRequestV2.Get(Yk_RetailPriceAdjustmentRec_Controller)
                                 .Arg("id",id)
                                 .Arg("hospitalCode",hospitalCode)
                                 .RequestAsync();
            // Extracts one YkRetailPriceAdjustmentRec from the "_result_" entry of the response
            // and returns it as is.
            var _result_ = resp.One<YkRetailPriceAdjustmentRec>("_result_",true);
            return _result_;
        }
   }
}
