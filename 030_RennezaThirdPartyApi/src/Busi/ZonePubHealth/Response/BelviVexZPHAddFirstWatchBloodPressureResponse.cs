using System;

namespace RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Response
{
    /// <summary>
    /// 区卫生三级扩张A521_高血压首诊测量血压记录
    /// </summary>
    [Serializable]
    public class BelviVexZPHAddFirstWatchBloodPressureResponse : WdZPHResponse
    {

    }
}
