using System;
using System.Xml.Serialization;


namespace RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Response
{
    /// <summary>
    /// 居民信息添加接口 响应
    /// </summary>
    [Serializable]
    public class BelviVexZPHResidentInfoAddToDocResponse : WdZPHResponse
    { }
}
