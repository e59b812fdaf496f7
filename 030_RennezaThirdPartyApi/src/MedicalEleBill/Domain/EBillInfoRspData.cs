/*
 * Holds the JSON replies of the medical e-bill service, which Newtonsoft.Json maps through the
 * JsonProperty keys rather than the C# property names. EBillInfoRspData carries one bill plus its
 * reversal (scarlet) bill, BatchInvoiceEBillRspData carries a success count with one EBillInfo per
 * submitted item, and BillStockNo describes a downloadable range of bill numbers. Every member is
 * a plain backing field with a pass-through getter and setter, so nothing is checked, parsed or
 * converted here. Keys missing from the JSON leave strings and lists null, ints at 0 and the
 * nullable short at null.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.Domain
{
    /// <summary>
    /// 查询电子票据信息响应数据
    /// </summary>
    [Serializable]
    public class EBillInfoRspData
    {
        /// <summary>
        /// The JSON keys billBatchCode, billNo, random, createTime, billQRCode and pictureUrl also
        /// appear on EBillInfo below, so both replies fill these fields from the same key names.
        /// </summary>
        private string billBatchCode;
        /// <summary>
        /// 票据批次代码
        /// </summary>
        [JsonProperty("billBatchCode")]
        public string BillBatchCode
        {
            get { return billBatchCode; }
            set { billBatchCode = value; }
        }

        private string billNo;
        /// <summary>
        /// 票据号码(票据流水号)
        /// </summary>
        [JsonProperty("billNo")]
        public string BillNo
        {
            get { return billNo; }
            set { billNo = value; }
        }

        private string random;
        /// <summary>
        /// 随机码
        /// </summary>
        [JsonProperty("random")]
        public string Random
        {
            get { return random; }
            set { random = value; }
        }

        private string billQRCode;
        /// <summary>
        /// 票据二维码
        /// </summary>
        [JsonProperty("billQRCode")]
        public string BillQRCode
        {
            get { return billQRCode; }
            set { billQRCode = value; }
        }

        /// <summary>
        /// Times stay as the raw JSON string with no date parsing, so whatever format the service
        /// sends passes through unchanged and callers must parse it themselves.
        /// </summary>
        private string createTime;
        /// <summary>
        /// 检查开具时间
        /// </summary>
        [JsonProperty("createTime")]
        public string CreateTime
        {
            get { return createTime; }
            set { createTime = value; }
        }

        /// <summary>
        /// PictureUrl and PictureNetUrl are two separate image addresses mapped from different JSON
        /// keys; the scarlet pair further down mirrors them for the reversal bill.
        /// </summary>
        private string pictureUrl;
        /// <summary>
        /// 图片链接地址（可以从HIS端直接打印）
        /// </summary>
        [JsonProperty("pictureUrl")]
        public string PictureUrl
        {
            get { return pictureUrl; }
            set { pictureUrl = value; }
        }

        private string pictureNetUrl;
        /// <summary>
        /// 图片在线预览访问地址
        /// </summary>
        [JsonProperty("pictureNetUrl")]
        public string PictureNetUrl
        {
            get { return pictureNetUrl; }
            set { pictureNetUrl = value; }
        }

        /// <summary>
        /// The reversal flag is a string, not a bool, so it holds whatever text the service sends
        /// and must be compared as text; the scarlet fields that follow stay null when the JSON
        /// omits them.
        /// </summary>
        private string isScarlet;
        /// <summary>
        /// 是否退票
        /// </summary>
        [JsonProperty("isScarlet")]
        public string IsScarlet
        {
            get { return isScarlet; }
            set { isScarlet = value; }
        }

        private string scarletBillBatchCode;
        /// <summary>
        /// 退票票据批次代码
        /// </summary>
        [JsonProperty("scarletBillBatchCode")]
        public string ScarletBillBatchCode
        {
            get { return scarletBillBatchCode; }
            set { scarletBillBatchCode = value; }
        }

        private string scarletBillNo;
        /// <summary>
        /// 退票票据号码
        /// </summary>
        [JsonProperty("scarletBillNo")]
        public string ScarletBillNo
        {
            get { return scarletBillNo; }
            set { scarletBillNo = value; }
        }

        private string scarletRandom;
        /// <summary>
        /// 退票随机码
        /// </summary>
        [JsonProperty("scarletRandom")]
        public string ScarletRandom
        {
            get { return scarletRandom; }
            set { scarletRandom = value; }
        }

        private string scarletBillQRCode;
        /// <summary>
        /// 退票票据二维码
        /// </summary>
        [JsonProperty("scarletBillQRCode")]
        public string ScarletBillQRCode
        {
            get { return scarletBillQRCode; }
            set { scarletBillQRCode = value; }
        }

        private string scarletCreateTime;
        /// <summary>
        /// 退票开票时间
        /// </summary>
        [JsonProperty("scarletCreateTime")]
        public string ScarletCreateTime
        {
            get { return scarletCreateTime; }
            set { scarletCreateTime = value; }
        }

        /// <summary>
        /// The reversal bill carries a business date in addition to its creation time, and both
        /// remain unparsed strings.
        /// </summary>
        private string scarletBillBusDate;
        /// <summary>
        /// 退票业务时间
        /// </summary>
        [JsonProperty("scarletBillBusDate")]
        public string ScarletBillBusDate
        {
            get { return scarletBillBusDate; }
            set { scarletBillBusDate = value; }
        }

        private string scarletPictureUrl;
        /// <summary>
        /// 退票图片链接地址(可以从HIS端直接打印)
        /// </summary>
        [JsonProperty("scarletPictureUrl")]
        public string ScarletPictureUrl
        {
            get { return scarletPictureUrl; }
            set { scarletPictureUrl = value; }
        }

        private string scarletPictureNetUrl;
        /// <summary>
        /// 退票图片在线预览访问地址
        /// </summary>
        [JsonProperty("scarletPictureNetUrl")]
        public string ScarletPictureNetUrl
        {
            get { return scarletPictureNetUrl; }
            set { scarletPictureNetUrl = value; }
        }
    }

    /// <summary>
    /// 批量提交电子票据的响应数据
    /// </summary>
    [Serializable]
    public class BatchInvoiceEBillRspData
    {
        /// <summary>
        /// Count is a non-nullable int, so a reply without the count key deserializes to 0, which
        /// cannot be told apart from zero successful submissions.
        /// </summary>
        private int count;
        /// <summary>
        /// 成功提交的总个数
        /// </summary>
        [JsonProperty("count")]
        public int Count
        {
            get { return count; }
            set { count = value; }
        }

        /// <summary>
        /// Null when the JSON has no eBillList key, so code that iterates it must guard against
        /// null before reading entries.
        /// </summary>
        private List<EBillInfo> eBillList;
        /// <summary>
        /// 票据列表
        /// </summary>
        [JsonProperty("eBillList")]
        public List<EBillInfo> EBillList
        {
            get { return eBillList; }
            set { eBillList = value; }
        }

        [Serializable]
        public class EBillInfo
        {
            private string busNo;
            /// <summary>
            /// His收费细目编号
            /// </summary>
            [JsonProperty("busNo")]
            public string BusNo
            {
                get { return busNo; }
                set { busNo = value; }
            }

            /// <summary>
            /// Status defaults to 0, which is the 未处理 code, so an item whose JSON lacks status
            /// reads as unprocessed; codes outside 0, 1, 2 and 4 are stored as sent without any
            /// check.
            /// </summary>
            private int status;
            /// <summary>
            /// 处理状态：
            /// <para>0:未处理</para>
            /// <para>1:成功</para>
            /// <para>2:线上审核</para>
            /// <para>4:失败</para>
            /// </summary>
            [JsonProperty("status")]
            public int Status
            {
                get { return status; }
                set { status = value; }
            }

            private string errMsg;
            /// <summary>
            /// 错误消息
            /// </summary>
            [JsonProperty("errMsg")]
            public string ErrMsg
            {
                get { return errMsg; }
                set { errMsg = value; }
            }

            private string billBatchCode;
            /// <summary>
            /// 票据批次代码
            /// </summary>
            [JsonProperty("billBatchCode")]
            public string BillBatchCode
            {
                get { return billBatchCode; }
                set { billBatchCode = value; }
            }

            private string billNo;
            /// <summary>
            /// 票据号码(票据流水号)
            /// </summary>
            [JsonProperty("billNo")]
            public string BillNo
            {
                get { return billNo; }
                set { billNo = value; }
            }

            private string random;
            /// <summary>
            /// 随机码
            /// </summary>
            [JsonProperty("random")]
            public string Random
            {
                get { return random; }
                set { random = value; }
            }

            private string createTime;
            /// <summary>
            /// 检查开具时间
            /// </summary>
            [JsonProperty("createTime")]
            public string CreateTime
            {
                get { return createTime; }
                set { createTime = value; }
            }

            private string billQRCode;
            /// <summary>
            /// 票据二维码
            /// </summary>
            [JsonProperty("billQRCode")]
            public string BillQRCode
            {
                get { return billQRCode; }
                set { billQRCode = value; }
            }

            private string pictureUrl;
            /// <summary>
            /// 图片链接地址（可以从HIS端直接打印）
            /// </summary>
            [JsonProperty("pictureUrl")]
            public string PictureUrl
            {
                get { return pictureUrl; }
                set { pictureUrl = value; }
            }

            /// <summary>
            /// The field and the lowercase property name differ from the other classes, but binding
            /// goes through the JsonProperty key pictureNetUrl, the same key that
            /// EBillInfoRspData.PictureNetUrl uses, so the online preview address lands in this
            /// property.
            /// </summary>
            private string netPictureUrl;
            /// <summary>
            /// 图片在线预览访问地址
            /// </summary>
            [JsonProperty("pictureNetUrl")]
            public string pictureNetUrl
            {
                get { return netPictureUrl; }
                set { netPictureUrl = value; }
            }
        }
    }

    /// <summary>
    /// 电子票据下载编码信息
    /// </summary>
    [Serializable]
    public class BillStockNo
    {
        private string billCode;
        /// <summary>
        /// 票据代码
        /// </summary>
        [JsonProperty("billCode")]
        public string BillCode
        {
            get { return billCode; }
            set { billCode = value; }
        }

        private string billBatchCode;
        /// <summary>
        /// 票据批次代码
        /// </summary>
        [JsonProperty("billBatchCode")]
        public string BillBatchCode
        {
            get { return billBatchCode; }
            set { billBatchCode = value; }
        }

        /// <summary>
        /// Start and end numbers stay strings, so a value with leading zeros such as 00000001 keeps
        /// its exact digits; nothing here checks the 0-11 digit range or that the start number is
        /// not above the end number.
        /// </summary>
        private string billBgnNo;
        /// <summary>
        /// 票据段批次起始号
        /// <para>范围：0-11位整数，一批次不能超过12位</para>
        /// </summary>
        [JsonProperty("billBgnNo")]
        public string BillBgnNo
        {
            get { return billBgnNo; }
            set { billBgnNo = value; }
        }

        private string billEndNo;
        /// <summary>
        /// 票据段批次终止号
        /// <para>范围：0-11位整数，一批次不能超过12位</para>
        /// </summary>
        [JsonProperty("billEndNo")]
        public string BillEndNo
        {
            get { return billEndNo; }
            set { billEndNo = value; }
        }

        /// <summary>
        /// Nullable, so a missing or null copyNum stays null instead of becoming 0, which lets
        /// callers tell an absent suggestion from a count of zero.
        /// </summary>
        private short? copyNum;
        /// <summary>
        /// 建议电子发票交付次数
        /// </summary>
        [JsonProperty("copyNum")]
        public short? CopyNum
        {
            get { return copyNum; }
            set { copyNum = value; }
        }
    }
}
