namespace RenneZa.His.Common.Util
{
    /// <summary>
    /// 配置信息变更方式：HisConfiguration.SetConfig 写入，DelConfig 删除
    /// </summary>
    public enum HisConfigurationChangedMode
    {
        Set,
        Delete
    }
}
