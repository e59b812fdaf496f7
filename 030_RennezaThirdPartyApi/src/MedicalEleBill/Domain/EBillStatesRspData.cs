using Newtonsoft.Json;
using System;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.Domain
{
    /// <summary>
    /// 查询单据状态响应对象
    /// </summary>
    [Serializable]
    public class EBillStatesRspData
    {
        /// <summary>
        /// 单据名称
        /// </summary>
        [JsonProperty("billName")]
        public string BillName { get; set; }

        /// <summary>
        /// 单据批次号
        /// </summary>
        [JsonProperty("billBatchCode")]
        public string BillBatchCode { get; set; }

        /// <summary>
        /// 流水号
        /// </summary>
        [JsonProperty("billNo")]
        public string BillNo { get; set; }

        /// <summary>
        /// 校验码
        /// </summary>
        [JsonProperty("random")]
        public string Random { get; set; }

        /// <summary>
        /// 开票时间（2.11新增字段）
        /// </summary>
        [JsonProperty("ivcDateTime")]
        public string IvcDateTime { get; set; }

        /// <summary>
        /// 单据状态(0未开票或作废   1已开票)
        /// </summary>
        [JsonProperty("state")]
        public string State { get; set; }

        /// <summary>
        /// 【开票】是否打印纸质账单，0打印，1不打印，(废弃)
        /// </summary>
        [JsonProperty("isPrtPaper")]
        public string IsPrtPaper { get; set; }

        /// <summary>
        /// 原票据批次号
        /// </summary>
        [JsonProperty("pBillBatchCode")]
        public string PBillBatchCode { get; set; }

        /// <summary>
        /// 原票据号码
        /// </summary>
        [JsonProperty("pBillNo")]
        public string PBillNo { get; set; }

        /// <summary>
        /// 原票开票时间
        /// </summary>
        [JsonProperty("pCreateTime")]
        public string PCreateTime { get; set; }

        /// <summary>
        /// 业务日期
        /// </summary>
        [JsonProperty("pBillBusDate")]
        public string PBillBusDate { get; set; }

        /// <summary>
        /// 是否关联红冲(0表示未生成红字单据；1表示该单据关联生成了红字单据)
        /// </summary>
        [JsonProperty("isScarlet")]
        public string IsScarlet { get; set; }

        /// <summary>
        /// 红冲批次号
        /// </summary>
        [JsonProperty("scarletBillBatchCode")]
        public string ScarletBillBatchCode { get; set; }

        /// <summary>
        /// 红冲账单号
        /// </summary>
        [JsonProperty("scarletBillNo")]
        public string ScarletBillNo { get; set; }

        /// <summary>
        /// 红冲校验码
        /// </summary>
        [JsonProperty("scarletRandom")]
        public string ScarletRandom { get; set; }

        /// <summary>
        /// 红冲二维码串
        /// </summary>
        [JsonProperty("scarletBillQRCode")]
        public string ScarletBillQRCode { get; set; }

        /// <summary>
        /// 红冲开票时间
        /// </summary>
        [JsonProperty("scarletCreateTime")]
        public string ScarletCreateTime { get; set; }

        /// <summary>
        /// 红冲业务日期
        /// </summary>
        [JsonProperty("scarletBillBusDate")]
        public string ScarletBillBusDate { get; set; }
    }
}
