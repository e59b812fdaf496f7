/*
 * Base for responses with one typed result: the client finds this closed type by reflection, reads
 * RespDataNodeName and fills RespData.
 */
namespace RenneZa.ThirdParty.Api.Busi.TCMZL.Response.Base
{
    /// <summary>
    /// 基础响应的类型化结果
    /// </summary>
    public abstract class BaseResultResponse<T> : WdTCMZLResponse
    {
        /// <summary>
        /// 响应主节点
        /// </summary>
        public T RespData { get; set; }

        /// <summary>
        /// 响应节点数据
        /// </summary>
        public virtual string RespDataNodeName
        {
            get
            {
                // Null names no element, so every subclass overrides this.
                return null;
            }
        }
    }
}
