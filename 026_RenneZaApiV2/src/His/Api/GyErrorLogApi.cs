/*
 * Adds nothing to the members inherited from GyErrorLogAutoApi.
 */
using RenneZa.Api.V2.His.Api.Auto;

namespace RenneZa.Api.V2.His.Api
{
    public class GyErrorLogApi : GyErrorLogAutoApi
    {
    }
}
