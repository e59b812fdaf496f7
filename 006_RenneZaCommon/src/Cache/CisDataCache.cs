namespace RenneZa.Common.Cache
{
    /// <summary>
    /// CIS业务相关临时数据
    /// </summary>
    public class CisDataCache
    {
    }
}
