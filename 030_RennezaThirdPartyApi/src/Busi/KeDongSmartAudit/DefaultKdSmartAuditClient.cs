using System.ComponentModel.Design;
using RenneZa.ThirdParty.Api.Core;

namespace RenneZa.ThirdParty.Api.Busi.KeDongSmartAudit
{
    /// <summary>
    /// Client for the KeDong smart audit service. It declares no members, so all of its behaviour
    /// comes from EltaLiaBase.
    /// </summary>
    public class DefaultKdSmartAuditClient : EltaLiaBase
    {
    }
}
