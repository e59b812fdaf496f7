using System;

namespace RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Response
{
    /// <summary>
    /// 区卫生三级扩张A520_获取高血压舒张压收缩压范围值
    /// </summary>
    [Serializable]
    public class BelviVexZPHDownloadHealthDiagnosticInfoResponse : WdZPHResponse
    {
        /// <summary>
        /// 减半剂量
        /// </summary>
        public string JBMC { get; set; }
        /// <summary>
        /// Iorder
        /// </summary>
        public string IORDER { get; set; }
    }
}
