/*
 * Declares an empty public class with no members or behavior.
 */
using System.Net.Http;
using RenneZa.ThirdParty.Api.Core;

namespace RenneZa.ThirdParty.Api.Busi.KeDongSmartAudit
{
    public class KdSmartAuditApi
    {
    }
}
