/*
 * Response with no fields of its own; success or failure is read from the inherited ResultCode.
 */
using System;

namespace RenneZa.ThirdParty.Api.Busi.HLJeHID.Response
{
    [Serializable]
    public class BelviVexHLJeHIDSyncCardInfoResponse : WdHLJeHIDResponse
    {
        
    }
}
