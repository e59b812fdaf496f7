/*
 * Turns the decoded Message JSON into typed summary properties, computed fresh on each read by
 * parsing Message through GetValueFromMessageBody. Numeric values default to 0 when absent or
 * unparsable, and the bill list defaults to null. The properties are marked JsonIgnore, so
 * serialization neither reads nor writes them.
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
    public class BelviVexMEBCheckWriteOffDataResponse : WdMEBResponse
    {
        /// <summary>
        /// Gives "" when ResBody is empty and null when BusDate is absent from Message.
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
        /// Values above 32767 overflow short, so TryParse fails and the property reads 0.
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
        /// Parses the string-encoded array a second time; any failure is printed and yields null.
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
