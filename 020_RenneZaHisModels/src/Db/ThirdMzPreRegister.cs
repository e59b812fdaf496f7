/*
 * Holds one pre-registration record as typed properties over the key-value storage of
 * DictionaryModel, with each property reading and writing a single upper-case key. Every property
 * carries JsonProperty, so Json.NET includes it when the object is serialized. RegisterDate is
 * routed through JavaDateTimeConvert instead of the default date handling.
 */
using RenneZa.Common.Converter;
using RenneZa.Common.Model;
using System;

namespace RenneZa.His.Models.Db
{
    public class ThirdMzPreRegister : DictionaryModel
    {        
        [Newtonsoft.Json.JsonProperty]
        public long Id
        {           
            // The getter and setter name the same key. Changing only one of them would send writes
            // to a key that reads never look at.
            get { return GetLong("ID"); }
            set { SetValue(value, "ID"); }
        }

        [Newtonsoft.Json.JsonProperty]
        public string HospitalCode
        {
            
            get { return GetString("HOSPITAL_CODE"); }
            set { SetValue(value, "HOSPITAL_CODE"); }
        }

        [Newtonsoft.Json.JsonProperty]
        public int DeptId
        {
            
            get { return GetInt("DEPT_ID"); }
            set { SetValue(value, "DEPT_ID"); }
        }

        [Newtonsoft.Json.JsonProperty]
        public int? DoctorId
        {
            
            // This unboxes straight to int?, which succeeds only when the stored value is null or
            // a boxed int. A boxed long or decimal under this key throws InvalidCastException.
            get { return (int?)GetValue("DOCTOR_ID"); }
            set { SetValue(value, "DOCTOR_ID"); }
        }

        [Newtonsoft.Json.JsonProperty]
        public string OpenId
        {
           
            get { return GetString("OPEN_ID"); }
            set { SetValue(value, "OPEN_ID"); }
        }

        [Newtonsoft.Json.JsonProperty]
        public string DealNo
        {
            
            get { return GetString("DEAL_NO"); }
            set { SetValue(value, "DEAL_NO"); }
        }

        [Newtonsoft.Json.JsonProperty]
        public int RegisterCode
        {
         
            get { return GetInt("REGISTER_CODE"); }
            set { SetValue(value, "REGISTER_CODE"); }
        }

        [Newtonsoft.Json.JsonProperty]
        public string BillCode
        {
           
            get { return GetString("BILL_CODE"); }
            set { SetValue(value, "BILL_CODE"); }
        }

        [Newtonsoft.Json.JsonConverter(typeof(JavaDateTimeConvert))]
        [Newtonsoft.Json.JsonProperty]
        public DateTime RegisterDate
        {
         
            get { return GetDateTime("REGISTER_DATE"); }
            set { SetValue(value, "REGISTER_DATE"); }
        }
    }
}
