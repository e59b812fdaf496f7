using System;

namespace RenneZa.ThirdParty.Api.Busi.TCMZL.Response
{
    /// <summary>
    /// 未指定内容的响应
    /// </summary>
    [Serializable]
    public class BelviVexTCMZLNoResultResponse : WdTCMZLResponse
    {
        /// <summary>
        /// 响应结果
        /// </summary>
        public ResultInfo Result { get; set; }

        /// <summary>
        /// 是否错误的响应
        /// </summary>
        public override bool IsError
        {
            get
            {
                // Success needs an empty ErrMsg and a Result with Code 0. A null Result counts as
                // an error, as when the parser is disabled or resultinfo was not read.
                if (!base.IsError)
                {
                    if(this.Result?.Code == 0)
                    {
                        return false;
                    }
                }
                
                return true;
            }
        }

        /// <summary>
        /// 操作结果
        /// </summary>
        public class ResultInfo
        {
            /// <summary>
            /// 返回代码
            /// 0=表示成功；
            /// 1=系统用户名不存在；
            /// 2=用户验证失败、IP无访问权限；
            /// 3=其它
            /// </summary>
            public short Code { get; set; }

            /// <summary>
            /// 操作结果描述
            /// </summary>
            public string Desc { get; set; }
        }
    }
}
