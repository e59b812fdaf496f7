/*
 * Models one supplier record as a DictionaryModel: each property reads its value from a camelCase
 * key with GetString or GetValue<T> and writes it back with SetValue under the same key, so the
 * dictionary is the single store and the properties only give it names and types. Json.NET
 * serializes the properties marked [JsonProperty], and LicenceExpiryDate goes through
 * JavaDateTimeConvert. Most fields are strings; the three amounts, SyncIndex and the licence
 * expiry date are nullable, so they can hold null. No property here checks its value or relates it
 * to another field.
 */
using System;
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    public class BaseSupplierInfo : DictionaryModel
    {
        /// <summary>
        /// Id is a string here, unlike the long Id of BaseUnit, so it can hold non-numeric values
        /// and comparing ids across the two types needs a conversion.
        /// </summary>
        [JsonProperty]
        public string Id
        {
            get { return GetString("id"); }
            set { SetValue(value, "id"); }
        }
        [JsonProperty]
        public string MerchantType
        {
            get { return GetString("merchantType"); }
            set { SetValue(value, "merchantType"); }
        }
       [JsonProperty]
        public string Name
        {
            get { return GetString("name"); }
            set { SetValue(value, "name"); }
        }
        /// <summary>
        /// CreditLimit, PayMoney and QiChuPay are long? values read with GetValue&lt;long?&gt;;
        /// they hold whole numbers only, so a fractional amount cannot be stored without rounding
        /// or scaling.
        /// </summary>
        [JsonProperty]
        public long? CreditLimit
        {
            get { return GetValue<long?>("creditLimit"); }
            set { SetValue(value, "creditLimit"); }
        }
        [JsonProperty]
        public string LegalDeputy
        {
            get { return GetString("legalDeputy"); }
            set { SetValue(value, "legalDeputy"); }
        }
        [JsonProperty]
        public string Contacts
        {
            get { return GetString("contacts"); }
            set { SetValue(value, "contacts"); }
        }
        [JsonProperty]
        public string Cellphone
        {
            get { return GetString("cellphone"); }
            set { SetValue(value, "cellphone"); }
        }
        /// <summary>
        /// WbCode and SpellCode are independent strings; nothing in this class fills them from
        /// Name, so code that changes Name must set them itself if they are to stay in step.
        /// </summary>
        [JsonProperty]
        public string WbCode
        {
            get { return GetString("wbCode"); }
            set { SetValue(value, "wbCode"); }
        }
        [JsonProperty]
        public string SpellCode
        {
            get { return GetString("spellCode"); }
            set { SetValue(value, "spellCode"); }
        }
        [JsonProperty]
        public string Address
        {
            get { return GetString("address"); }
            set { SetValue(value, "address"); }
        }
        [JsonProperty]
        public string PostCode
        {
            get { return GetString("postCode"); }
            set { SetValue(value, "postCode"); }
        }
        [JsonProperty]
        public string Tel 
         {
            get { return GetString("tel"); }
            set { SetValue(value, "tel"); }
        }
        [JsonProperty]
        public string Fax
        {
            get { return GetString("fax"); }
            set { SetValue(value, "fax"); }
        }
        [JsonProperty]
        public string BusinessLicense
        {
            get { return GetString("businessLicense"); }
            set { SetValue(value, "businessLicense"); }
        }
        [JsonProperty]
        public string TaxNo
        {
            get { return GetString("taxNo"); }
            set { SetValue(value, "taxNo"); }
        }
        [JsonProperty]
        public string Bank
        {
            get { return GetString("bank"); }
            set { SetValue(value, "bank"); }
        }
        [JsonProperty]
        public string BankAccount
        {
            get { return GetString("bankAccount"); }
            set { SetValue(value, "bankAccount"); }
        }
        [JsonProperty]
        public string OrganCode
        {
            get { return GetString("organCode"); }
            set { SetValue(value, "organCode"); }
        }
        [JsonProperty]
        public string CertificateNo
        {
            get { return GetString("certificateNo"); }
            set { SetValue(value, "certificateNo"); }
        }
        [JsonProperty]
        public string ExecLicence
        {
            get { return GetString("execLicence"); }
            set { SetValue(value, "execLicence"); }
        }
        [JsonProperty]
        public string ProduceLicence
        {
            get { return GetString("produceLicence"); }
            set { SetValue(value, "produceLicence"); }
        }
        [JsonProperty]
        public string ManageLicence
        {
            get { return GetString("manageLicence"); }
            set { SetValue(value, "manageLicence"); }
        }
        [JsonProperty]
        public string ManageRange
        {
            get { return GetString("manageRange"); }
            set { SetValue(value, "manageRange"); }
        }

        [JsonProperty]
        public string Remark
        {
            get { return GetString("remark"); }
            set { SetValue(value, "remark"); }
        }
        [JsonProperty]
        public string Code
        {
            get { return GetString("code"); }
            set { SetValue(value, "code"); }
        }
        [JsonProperty]
        public long? PayMoney
        {
            get { return GetValue<long?>("payMoney"); }
            set { SetValue(value, "payMoney"); }
        }
        /// <summary>
        /// Nullable date read through GetValue&lt;DateTime?&gt;, unlike BaseRoleRight.CreateDate,
        /// which uses GetDateTime and a plain DateTime; both are written to JSON by
        /// JavaDateTimeConvert, so changing that converter changes the JSON form of both.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? LicenceExpiryDate
        {
            get { return GetValue<DateTime?>("licenceExpiryDate"); }
            set { SetValue(value, "licenceExpiryDate"); }
        }
        /// <summary>
        /// ValidStatus is a free string rather than a bool or enum, so any value is accepted here
        /// and the set of allowed codes is up to the code that reads it.
        /// </summary>
        [JsonProperty]
        public string ValidStatus
        {
            get { return GetString("validStatus"); }
            set { SetValue(value, "validStatus"); }
        }
        [JsonProperty]
        public long? QiChuPay
        {
            get { return GetValue<long?>("qiChuPay"); }
            set { SetValue(value, "qiChuPay"); }
        }
        [JsonProperty]
        public string ClassifyCode
        {
            get { return GetString("classifyCode"); }
            set { SetValue(value, "classifyCode"); }
        }
        /// <summary>
        /// SyncIndex is a nullable long read with GetValue&lt;long?&gt;, so null is a separate
        /// state from 0.
        /// </summary>
        [JsonProperty]
        public long? SyncIndex
        {
            get { return GetValue<long?>("syncIndex"); }
            set { SetValue(value, "syncIndex"); }
        }
        [JsonProperty]
        public string HospitalCode
        {
            get { return GetString("hospitalCode"); }
            set { SetValue(value, "hospitalCode"); }
        }
        /// <summary>
        /// As with every property in this class, the getter and setter use the same key string;
        /// renaming one without the other makes a value written through the property unreadable
        /// through it.
        /// </summary>
        [JsonProperty]
        public string SoldevexRefEntId
        {
            get { return GetString("soldevexRefEntId"); }
            set { SetValue(value, "soldevexRefEntId"); }
        }
    }
}
