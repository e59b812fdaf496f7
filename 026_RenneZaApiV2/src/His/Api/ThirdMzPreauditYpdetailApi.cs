/*
 * Empty subclass whose behaviour comes entirely from its generated base.
 */
using RenneZa.Api.V2.His.Api.Auto;

namespace RenneZa.Api.V2.His.Api
{
    public class ThirdMzPreauditYpdetailApi : ThirdMzPreauditYpdetailAutoApi
    {
    }
}
