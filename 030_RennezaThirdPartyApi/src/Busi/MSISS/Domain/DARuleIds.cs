using Newtonsoft.Json;
using System;

namespace RenneZa.ThirdParty.Api.Busi.MSISS.Domain
{
    /// <summary>
    /// 信息修正
    /// </summary>
    [Serializable]
    public class DARuleIds
    {
    }
}
