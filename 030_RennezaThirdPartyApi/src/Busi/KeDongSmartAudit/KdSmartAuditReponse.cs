using System;

namespace RenneZa.ThirdParty.Api.Busi.KeDongSmartAudit
{
    /// <summary>
    /// Response type for the smart audit client; its result fields are in KdSmartAuditReponse.Result.cs.
    /// </summary>
    [Serializable]
    public partial class KdSmartAuditReponse : WdResponse
    {
    }
}
