using Newtonsoft.Json;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using RenneZa.Api.V2.His.Api.Auto;

namespace RenneZa.Api.V2.His.Api
{
    /// <summary>
    /// GyDictDeptExtends CLS（CS）
    /// </summary>
    public class GyDictDeptExtendsApi:GyDictDeptExtendsAutoApi 
    {
        
    }
}
