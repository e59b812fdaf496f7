/*
 * Holds one record of order, channel, date and amount fields over DictionaryModel storage, with
 * each property reading and writing a single upper-case key and marked for Json.NET serialization.
 * The amount fields are nullable ints unboxed straight from the stored object. TransDate goes
 * through JavaDateTimeConvert, while CompareDate is kept as plain text with no date conversion.
 * The getter and setter of each property must keep using the same key.
 */
using RenneZa.Common.Converter;
using RenneZa.Common.Model;
using System;

namespace RenneZa.His.Models.Db
{
    public class ThirdPayGznxCompare : DictionaryModel
    {        
        [Newtonsoft.Json.JsonProperty]
        public string HospitalCode
        {
            
            get { return GetString("HOSPITAL_CODE"); }
            set { SetValue(value, "HOSPITAL_CODE"); }
        }
      
        [Newtonsoft.Json.JsonProperty]
        public string Mercode
        {
           
            get { return GetString("MERCODE"); }
            set { SetValue(value, "MERCODE"); }
        }

        [Newtonsoft.Json.JsonProperty]
        public string OrderNo
        {
           
            get { return GetString("ORDER_NO"); }
            set { SetValue(value, "ORDER_NO"); }
        }

        [Newtonsoft.Json.JsonProperty]
        public string MainOrderNo
        {          
            get { return GetString("MAIN_ORDER_NO"); }
            set { SetValue(value, "MAIN_ORDER_NO"); }
        }

        [Newtonsoft.Json.JsonProperty]
        public string PayChannel
        {          
            get { return GetString("PAY_CHANNEL"); }
            set { SetValue(value, "PAY_CHANNEL"); }
        }

        [Newtonsoft.Json.JsonProperty]
        public string PayType
        {
           
            get { return GetString("PAY_TYPE"); }
            set { SetValue(value, "PAY_TYPE"); }
        }

        [Newtonsoft.Json.JsonProperty]
        [Newtonsoft.Json.JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime TransDate
        {
           
            // Unlike CompareDate, this value is a DateTime read through GetDateTime and written to
            // JSON by JavaDateTimeConvert.
            get { return GetDateTime("TRANS_DATE"); }
            set { SetValue(value, "TRANS_DATE"); }
        }

        [Newtonsoft.Json.JsonProperty]
        public int? TransAmount
        {
         
            // Each amount property below unboxes to int?, so the stored object must be null or a
            // boxed int, and a long or decimal value from the store throws InvalidCastException.
            // No code here checks these amounts against one another.
            get { return (int?)GetValue("TRANS_AMOUNT"); }
            set { SetValue(value,"TRANS_AMOUNT"); }
        }

        [Newtonsoft.Json.JsonProperty]
        public int? ServiceCharge
        {
          
            get { return (int?)GetValue("SERVICE_CHARGE"); }
            set { SetValue(value, "SERVICE_CHARGE"); }
        }

        [Newtonsoft.Json.JsonProperty]
        public int? PayAmount
        {
            
            get { return (int?)GetValue("PAY_AMOUNT"); }
            set { SetValue(value, "PAY_AMOUNT"); }
        }

        [Newtonsoft.Json.JsonProperty]
        public int? JfAmount
        {
        
            get { return (int?)GetValue("JF_AMOUNT"); }
            set { SetValue(value, "JF_AMOUNT"); }
        }

        [Newtonsoft.Json.JsonProperty]
        public int? Settlement
        {
            
            get { return (int?)GetValue("SETTLEMENT"); }
            set { SetValue(value, "SETTLEMENT"); }
        }

        [Newtonsoft.Json.JsonProperty]
        public string CompareDate
        {
            
            // This is held as a string, so no date parsing or formatting happens here, and JSON
            // carries the text exactly as stored.
            get { return GetString("COMPARE_DATE"); }
            set { SetValue(value, "COMPARE_DATE"); }
        }
    }
}
