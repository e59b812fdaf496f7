/*
 * Adds no members; all behaviour comes from the generated base class.
 */
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;
using RenneZa.His.Models.Model;

namespace RenneZa.Api.V2.His.Api
{
    public class ThirdMzPreauditApi : ThirdMzPreauditAutoApi
    {
    }
}
