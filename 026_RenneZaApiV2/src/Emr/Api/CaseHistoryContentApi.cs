using RenneZa.Api.V2.Emr.Api.Auto;
using RenneZa.Common.Helper.Json;
using RenneZa.Emr;
using RenneZa.Emr.Models;
using RenneZa.Emr.Models.Beans;
using RenneZa.Emr.Models.Configurations;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Forms;
using RenneZa.Emr.Models.View;
using RenneZa.His.Models.External.Message;
using RenneZa.Pacs.Models;

namespace RenneZa.Api.V2.Emr.Api
{
    /// <summary>
    /// Adds no members of its own; everything it exposes comes from CaseHistoryContentAutoApi.
    /// </summary>
    public class CaseHistoryContentApi : CaseHistoryContentAutoApi
    {
        
    }
}
