/*
 * Declares the case history content API, adding no members to those inherited from its base class.
 */
using RenneZa.Api.V2.Emr.Api.Auto;
using RenneZa.Emr;
using RenneZa.Emr.Models;
using RenneZa.Emr.Models.Db;
using RenneZa.Pacs.Models;

namespace RenneZa.Api.V2.Emr.Api
{
    public class CaseHistoryContentApi : CaseHistoryContentAutoApi
    {
        
    }
}
