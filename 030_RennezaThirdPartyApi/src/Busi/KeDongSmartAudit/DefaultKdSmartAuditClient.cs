using System.ComponentModel.Design;
using RenneZa.ThirdParty.Api.Core;

namespace RenneZa.ThirdParty.Api.Busi.KeDongSmartAudit
{
    /// <summary>
    /// Client for the KeDong smart audit service; its members are in
    /// DefaultKdSmartAuditClient.Execute.cs.
    /// </summary>
    public partial class DefaultKdSmartAuditClient : EltaLiaBase
    {
    }
}
