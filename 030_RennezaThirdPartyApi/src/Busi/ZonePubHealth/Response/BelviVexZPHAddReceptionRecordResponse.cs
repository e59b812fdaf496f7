using System;

namespace RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Response
{
    /// <summary>
    /// 区卫生三级扩张A523_接诊记录
    /// </summary>
    [Serializable]
    public class BelviVexZPHAddReceptionRecordResponse : WdZPHResponse
    {
    }
}
