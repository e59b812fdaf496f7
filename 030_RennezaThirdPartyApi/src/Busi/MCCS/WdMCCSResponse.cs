/*
 * Maps the state, error and data fields of the MCCS JSON reply and derives IsError from state.
 */
using System;
using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Api.Busi.MCCS
{
    /// <summary>
    /// 数据集成服务响应基类
    /// </summary>
    [Serializable]
    public class WdMCCSResponse : WdResponse
    {
        /// <summary>
        /// 响应状态
        /// </summary>
        [JsonProperty("state")]
        public string State { get; set; }
        /// <summary>
        /// 错误信息
        /// </summary>
        [JsonProperty("error")]
        public string ErrorMsg { get; set; }
        /// <summary>
        /// 响应数据
        /// </summary>
        [JsonProperty("data")]
        public string Data { get; set; }

        /// <summary>
        /// 是否成功响应
        /// </summary>
        public override bool IsError
        {
            get
            {
                // Only the exact string "0" means success, so a missing state (null), "00" or "-9"
                // all count as errors.
                return !"0".Equals(State);
            }
        }      
    }
}
