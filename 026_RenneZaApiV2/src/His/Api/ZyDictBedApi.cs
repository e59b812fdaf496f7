using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.His.Models.Db;
namespace RenneZa.Api.V2.His.Api
{
    /// <summary>
    /// 住院床位字典API
    /// </summary>
    public class ZyDictBedApi : ZyDictBedAutoApi
    {
    }

}
