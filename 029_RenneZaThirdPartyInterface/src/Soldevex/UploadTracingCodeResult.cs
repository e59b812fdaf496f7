using System.Collections.Generic;

namespace RenneZa.ThirdParty.Interface.Soldevex
{
    /// <summary>
    /// 上传追溯码结果
    /// </summary>
    public class UploadTracingCodeResult
    {
        /// <summary>
        /// 执行结果
        /// 1、为True表示没有发生执行异常，具体看返回的具体码是否返回正确。
        /// 2、为False表示调用执行发生异常，具体异常见提示
        /// </summary>
        public bool NoError { get; set; }

        /// <summary>
        /// 请求操作是否成功
        /// </summary>
        public bool CallSuccess { get; set; } = false;

        /// <summary>
        /// 处理结果提示
        /// </summary>
        public string ShowMsg { get; set; } = "";

        /// <summary>
        /// 成功推送列表
        /// </summary>
        public List<string> SuccessList { get; set; }
    }
}
