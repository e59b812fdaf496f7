/*
 * Declares an empty subclass, so every member comes from DocContentAutoApi.
 */
using RenneZa.Pacs.Models.Db;

using Renneza.Service.Client;

using RenneZa.Api.V2.Pacs.Api.Auto;

namespace RenneZa.Api.V2.Pacs.Api
{
    public class DocContentApi : DocContentAutoApi
    {
    }
}
