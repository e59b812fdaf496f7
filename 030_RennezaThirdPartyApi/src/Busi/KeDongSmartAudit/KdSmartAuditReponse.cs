using System;

namespace RenneZa.ThirdParty.Api.Busi.KeDongSmartAudit
{
    /// <summary>
    /// Response type for the smart audit client. It adds nothing to WdResponse.
    /// </summary>
    [Serializable]
    public class KdSmartAuditReponse : WdResponse
    {
    }
}
