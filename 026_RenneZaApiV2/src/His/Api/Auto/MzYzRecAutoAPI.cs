/*
 * Static helpers that create, update, delete and fetch MzYzRec records through calls to a remote
 * service made with ServiceRequestV2. Insert and Update send the whole record as JSON. Delete and
 * Get identify a record by yzCode together with hospitalCode.
 */
using System;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;

namespace RenneZa.Api.V2.His.Api.Auto
{
   public class MzYzRecAutoApi
    {
       
    public static async Task Insert(MzYzRec data)
    {
        await ServiceRequestV2.Post("MzYzRec").Json( ).AddDataValues(data,true,false).RequestAsync();
    }

    
    public static async Task Update(MzYzRec data)
    {
        await ServiceRequestV2.Put("MzYzRec").Json( ).AddDataValues(data,true,false).RequestAsync();
    }

    
    public static async Task Delete(string yzCode ,string hospitalCode )
    {
        await ServiceRequestV2.Delete("MzYzRec").Arg("yzCode",yzCode).Arg("hospitalCode",hospitalCode).RequestAsync();
    }

    public static async Task<MzYzRec> Get(string yzCode ,string hospitalCode )
    {
        // The lookup goes to a resource name different from the MzYzRec one used for writes. The
        // single entity is read from the response.
        var response= await ServiceRequestV2.Get("MzYzRecByCodeAndHospital").Arg("yzCode",yzCode).Arg("hospitalCode",hospitalCode).RequestAsync();
        var entity= response.One<MzYzRec>("",true);
        return entity;
    }

    }
}
