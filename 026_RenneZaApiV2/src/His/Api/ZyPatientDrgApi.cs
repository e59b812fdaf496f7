using Renneza.Service.Client;
using RenneZa.Api.V2.His.Api.Auto;
using dbAttr = RenneZa.His.Models.Db;
namespace RenneZa.Api.V2.His.Api
{
    /// <summary>
    /// 出院病人的主要诊断API
    /// </summary>
    public class ZyPatientDrgApi : ZyPatientDrgAutoApi
    {
       
    }
}
