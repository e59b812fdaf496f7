/*
 * Exposes fields of the decoded Message JSON as typed, read-only properties. Each getter calls
 * GetValueFromMessageBody, which parses Message again on every access, so repeated reads repeat
 * the parse. JsonIgnore keeps these properties out of Newtonsoft serialization in both directions.
 * The numeric getters use TryParse, so a missing, empty or malformed value reads as 0.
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
    public class BelviVexMEBCheckDataByPlaceReponse : WdMEBResponse
    {
        /// <summary>
        /// 查房日期
        /// </summary>
        [JsonIgnore]
        public string BusDate => GetValueFromMessageBody("BusDate");
        /// <summary>
        /// 请求次数
        /// </summary>
        [JsonIgnore]
        public int CopyNum
        {
            get
            {
                int value = 0;
                // The sample gives "1", which parses to 1; a missing key yields null, TryParse
                // fails, and the value stays 0.
                int.TryParse(GetValueFromMessageBody("CopyNum"), out value);
                return value;
            }
        }
        /// <summary>
        /// 总的开票金额
        /// </summary>
        [JsonIgnore]
        public decimal TotalAmt
        {
            get
            {
                decimal value = 0;
                // decimal.TryParse follows the current culture's number format, so how "48.18" is
                // read depends on that culture.
                decimal.TryParse(GetValueFromMessageBody("TotalAmt"), out value);
                return value;
            }
        }
        /// <summary>
        /// 总的开票数量
        /// </summary>
        [JsonIgnore]
        public short TotalNum
        {
            get
            {
                short value = 0;
                // short tops out at 32767; a larger TotalNum fails TryParse and reads as 0.
                short.TryParse(GetValueFromMessageBody("TotalNum"), out value);
                return value;
            }
        }
        /// <summary>
        /// 总的开票金额(有审批权限的)
        /// </summary>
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
        /// <summary>
        /// 总的开票数量 (有审批权限的)
        /// </summary>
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
        /// 数据信息
        /// </summary>
        [JsonIgnore]
        public List<ExCheckBillNo> BillNoList
        {
            get
            {
                try
                {
                    // BillNoList arrives as a string holding a JSON array, as in the sample above,
                    // so it needs a second parse. Any failure, including a missing key that comes
                    // back as null or "", is printed to the console and the getter returns null.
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
