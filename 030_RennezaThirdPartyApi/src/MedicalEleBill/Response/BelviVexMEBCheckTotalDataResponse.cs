/*
 * Reads summary totals out of the decoded Message JSON on demand through GetValueFromMessageBody.
 * Every getter reparses Message, and the numeric ones fall back to 0 whenever the text is missing
 * or will not parse. JsonIgnore stops Newtonsoft from trying to fill or write these computed
 * properties.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain.EBill;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.Response
{
    /// <summary>
    /// 分页查询汇总（已开票/已关账/已统计[未做他用]）信息
    /// 针对Data中的Message的详细内容进一步解析
    /// </summary>
    //{"AllTotalAmt":"48.18","AllTotalNum":3,"BillNoList":"[{\"BillNo\":\"02005874\",\"BillStatus\":2,\"TotalAmt\":47.18}]","BusDate":"2021-07-21","CopyNum":1,"ResultCode":"S0000","TotalAmt":48.18,"TotalNum":3}
    public class BelviVexMEBCheckTotalDataResponse : WdMEBResponse
    {
        /// <summary>
        /// Returned as the raw string: "" when ResBody is empty, null when the key is missing.
        /// </summary>
        [JsonIgnore]
        public string BusDate => GetValueFromMessageBody("BusDate");

        [JsonIgnore]
        public int CopyNum
        {
            get
            {
                int value = 0;
                int.TryParse(GetValueFromMessageBody("CopyNum"), out value);
                return value;
            }
        }

        [JsonIgnore]
        public decimal TotalAmt
        {
            get
            {
                decimal value = 0;
                decimal.TryParse(GetValueFromMessageBody("TotalAmt"), out value);
                return value;
            }
        }
        /// <summary>
        /// A short holds at most 32767, so a larger count fails TryParse and reads as 0.
        /// </summary>
        [JsonIgnore]
        public short TotalNum
        {
            get
            {
                short value = 0;
                short.TryParse(GetValueFromMessageBody("TotalNum"), out value);
                return value;
            }
        }

        [JsonIgnore]
        public decimal AllTotalAmt
        {
            get
            {
                decimal value = 0;
                decimal.TryParse(GetValueFromMessageBody("AllTotalAmt"), out value);
                return value;
            }
        }

        [JsonIgnore]
        public int AllTotalNum
        {
            get
            {
                int value = 0;
                int.TryParse(GetValueFromMessageBody("AllTotalNum"), out value);
                return value;
            }
        }

        /// <summary>
        /// The array is stored as an escaped JSON string, so it is parsed again here. On any parse
        /// failure, for example an absent key, the message goes to the console and null is returned
        /// rather than an empty list.
        /// </summary>
        [JsonIgnore]
        public List<ExCheckBillNo> BillNoList
        {
            get
            {
                try
                {
                    return JArray.Parse(GetValueFromMessageBody("BillNoList")).ToObject<List<ExCheckBillNo>>();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
                return null;
            }
        }

    }
}
