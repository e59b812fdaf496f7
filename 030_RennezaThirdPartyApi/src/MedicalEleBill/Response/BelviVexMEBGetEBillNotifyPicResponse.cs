/*
 * Reads the invoice notice-picture response. Each property looks up one MedicalEleBillConst key in
 * the message body through GetValueFromMessageBody, so nothing is deserialised into a typed object
 * and every value comes back as a string. Unlike the typed responses, no getter checks IsError
 * first, so on an error response the result is whatever GetValueFromMessageBody returns for that
 * key.
 */
using System;
using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.Response
{
    /// <summary>
    /// 读取电子医疗发票，发票提示图样数据返回报文
    /// </summary>
    public class BelviVexMEBGetEBillNotifyPicResponse : WdMEBResponse
    {
        /// <summary>
        /// 电子发票批次号
        /// </summary>
        [JsonIgnore]
        public string BillBatchCode
        {
            get
            {
                return GetValueFromMessageBody(MedicalEleBillConst.BillBatchCode);
            }
        }

        /// <summary>
        /// 电子发票号
        /// </summary>
        [JsonIgnore]
        public string BillNo
        {
            get
            {
                return GetValueFromMessageBody(MedicalEleBillConst.BillNo);
            }
        }

        /// <summary>
        /// 防伪码
        /// </summary>
        [JsonIgnore]
        public string Random
        {
            get
            {
                return GetValueFromMessageBody(MedicalEleBillConst.Random);
            }
        }
    
        /// <summary>
        /// 创建时间
        /// </summary>
        [JsonIgnore]
        public string CreateTime
        {
            get
            {
                // CreateTime stays a string and is not parsed into a date here.
                return GetValueFromMessageBody(MedicalEleBillConst.CreateTime);
            }
        }

        /// <summary>
        /// 提示码网页地址
        /// </summary>
        [JsonIgnore]
        public string BillQRCode
        {
            get
            {
                return GetValueFromMessageBody(MedicalEleBillConst.BillQRCode);
            }
        }

        /// <summary>
        /// 电子发票提示图样文件
        /// </summary>
        [JsonIgnore]
        public string PictureData
        {
            // The picture file is returned as the raw string from the body, and any decoding is
            // left to the caller.
            get
            {
                return GetValueFromMessageBody(MedicalEleBillConst.PictureData);
            }
        }
    }
}
