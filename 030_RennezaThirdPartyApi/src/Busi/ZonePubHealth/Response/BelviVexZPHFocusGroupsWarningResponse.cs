namespace RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Response
{
    /// <summary>
    /// 区卫生三级扩张A503_重点人群预警
    /// </summary>
    public class BelviVexZPHFocusGroupsWarningResponse : WdZPHResponse
    {
    }
}
