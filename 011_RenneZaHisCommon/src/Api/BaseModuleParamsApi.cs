/*
 * Derives from the generated base API class and adds no members.
 */
using RenneZa.Api.V2;
using RenneZa.His.Common.Api.Auto;

namespace RenneZa.His.Common.Api
{
    public class BaseModuleParamsApi : BaseModuleParamsAutoApi
    { 
    }
}
