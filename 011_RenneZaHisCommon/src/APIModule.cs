namespace RenneZa.His.Common
{
    /// <summary>
    /// 服务器接口模块 (whose login token HisModule.AuditToken checks)
    /// </summary>
    public enum APIModule
    {
        /// <summary>检验</summary>
        Lis
    }
}
