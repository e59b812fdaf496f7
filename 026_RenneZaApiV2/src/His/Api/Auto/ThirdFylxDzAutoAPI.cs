/*
 * Static helpers that create, update, delete and fetch ThirdFylxDz records through calls to a
 * remote service made with ServiceRequestV2. Insert and Update send the record as a JSON body.
 * Delete and Get name one record by four key values: hospitalCode, hisFylxbm, dssFylxbm and
 * dssType.
 */
using System;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;

namespace RenneZa.Api.V2.His.Api.Auto
{
   public class ThirdFylxDzAutoApi
    {
       
    public static async Task Insert(ThirdFylxDz data)
    {
        await ServiceRequestV2.Post("ThirdFylxDz").Json( ).AddDataValues(data,true,false).RequestAsync();
    }

    
    public static async Task Update(ThirdFylxDz data)
    {
        await ServiceRequestV2.Put("ThirdFylxDz").Json( ).AddDataValues(data,true,false).RequestAsync();
    }

    
    public static async Task Delete(string hospitalCode ,long hisFylxbm ,string dssFylxbm ,int dssType )
    {
        // The numeric keys hisFylxbm and dssType are sent as their ToString text, the same way Get
        // sends them, so both calls name a record by the same four argument values.
        await ServiceRequestV2.Delete("ThirdFylxDz").Arg("hospitalCode",hospitalCode).Arg("hisFylxbm",hisFylxbm.ToString()).Arg("dssFylxbm",dssFylxbm).Arg("dssType",dssType.ToString()).RequestAsync();
    }

    public static async Task<ThirdFylxDz> Get(string hospitalCode ,long hisFylxbm ,string dssFylxbm ,int dssType )
    {
        var response= await ServiceRequestV2.Get("ThirdFylxDzByCodeAndHospital").Arg("hospitalCode",hospitalCode).Arg("hisFylxbm",hisFylxbm.ToString()).Arg("dssFylxbm",dssFylxbm).Arg("dssType",dssType.ToString()).RequestAsync();
        var entity= response.One<ThirdFylxDz>("",true);
        return entity;
    }

    }
}
