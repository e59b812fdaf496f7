/*
 * Base response for this service. IsError is false only when ResultCode is exactly "000", so a
 * null or missing code counts as an error.
 */
using System;
using System.Xml.Serialization;

namespace RenneZa.ThirdParty.Api.Busi.HLJeHID
{
    [Serializable]
    public class WdHLJeHIDResponse : WdResponse
    {
        public string Message { get; set; }

        public string ResultCode { get; set; }

        public override bool IsError
        {
            get { return !"000".Equals(ResultCode); }
        }
    }
}
