/*
 * Defines a stock-reset record that stores every property in the base DictionaryModel under
 * uppercase string keys. Its ids are plain longs read through GetLong, its hospital code is text,
 * and its one nullable date is serialized through JavaDateTimeConvert. All members carry
 * JsonProperty.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    public class YkStockResetRec : DictionaryModel
    {
        [JsonProperty]
        public long DrugStockId
        {
            get
            {
                // GetLong returns a non-nullable long, so this property cannot report null the way
                // the nullable properties in the other records can.
                return GetLong("DRUG_STOCK_ID");
            }
            set
            {
                SetValue(value, "DRUG_STOCK_ID");
            }
        }

        [JsonProperty]
        public long OperatorId
        {
            get
            {
                return GetLong("OPERATOR_ID");
            }
            set
            {
                SetValue(value, "OPERATOR_ID");
            }
        }

        [JsonProperty]
        public string HospitalCode
        {
            get 
            {
                return GetString("HOSPITAL_CODE");
            }
            set 
            {
                SetValue(value, "HOSPITAL_CODE");
            }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? RecDate 
        {
            // This nullable date uses the same cast rule as the other records: the store must hold
            // a DateTime or null.
            get { return (DateTime?)GetValue("REC_DATE"); }
            set { SetValue(value, "REC_DATE"); }
        }

        [JsonProperty]
        public long Id
        {
            get
            {
                return GetLong("ID");
            }
            set
            {
                SetValue(value, "ID");
            }
        }
    }
}
