namespace RenneZa.His.Common.MedicalTechnology
{
    /// <summary>
    /// 医技申请类别（与医嘱的医技类型 1 检验、2 检查、3 心电 对应）
    /// </summary>
    public enum ApplyType
    {
        DefaultType = 0,
        JianYan = 1,
        JianCha = 2,
        XinDian = 3
    }

    /// <summary>
    /// 申请来源
    /// </summary>
    public enum ApplyChannel
    {
        ZhuYuan = 2
    }

    /// <summary>
    /// 医技服务地址
    /// </summary>
    public static class AppService
    {
        public static readonly string PACsController = "/api/v1/PACs";
    }
}
