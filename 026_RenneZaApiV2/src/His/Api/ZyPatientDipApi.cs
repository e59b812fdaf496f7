using Renneza.Service.Client;
using RenneZa.Api.V2.His.Api.Auto;
using dbAttr = RenneZa.His.Models.Db;
namespace RenneZa.Api.V2.His.Api
{
    /// <summary>
    /// 住院DIP诊断
    /// </summary>
    public class ZyPatientDipApi : ZyPatientDipAutoApi
    {
      
    }
}
