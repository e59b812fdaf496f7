/*
 * Holds one user record as a DictionaryModel whose properties are all strings, each read through
 * base.GetString and written through SetValue. Both accessors of a property pass the result of
 * ol99ukmDA for one number fixed to that property. No property keeps its own field, so all of the
 * record's state lives in the base class's storage. Every property carries [JsonProperty], so
 * Json.NET serializes it and fills it on deserializing. Values such as the birthday, the flags and
 * the state stay as text instead of being parsed into typed values.
 */
namespace RenneZa.His.Models.Db
{
    using System.Text;
    using RenneZa.Common.Model;
    using Newtonsoft.Json;

    /// <summary>
    /// Inherits its storage and the GetString/SetValue helpers from DictionaryModel and adds no
    /// constructor or fields of its own, so a new instance starts with whatever DictionaryModel
    /// sets up.
    /// </summary>
    public class ThirdUserInfo : DictionaryModel
    {
        [JsonProperty]
        public string Skey
        {
            // Passes 44534 to ol99ukmDA and hands the result to GetString; the setter below passes
            // the same number, and every other property in this class uses a different one, so
            // changing one accessor's number without the other would send reads and writes through
            // different arguments.
            get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(44534)); }
            // SetValue takes the new value first and the ol99ukmDA result second, while GetString
            // receives only the latter.
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(44534)); }
        }

        [JsonProperty]
        public string SloginName
        {
            get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(44546)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(44546)); }
        }

        [JsonProperty]
        public string Password
        {
            // The string passes between caller and storage unchanged; this class applies no
            // transformation of its own to it.
            get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(44570)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(44570)); }
        }
        /// <summary>
        /// 姓名
        /// </summary>
        [JsonProperty]
        public string Name
        {
            // Uses 2258, the same number that the Name property of ThirdWomanChildArea passes, so
            // both models read their name through an identical ol99ukmDA call.
            get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(2258)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(2258)); }
        }
        /// <summary>
        /// 性别编号
        /// </summary>
        [JsonProperty]
        public string SsexCode
        {
            get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(44590)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(44590)); }
        }

        [JsonProperty]
        public string Dbirthday
        {
            // Kept as a string, not a DateTime; no parsing or format check happens here, so
            // callers must interpret the text themselves.
            get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(44610)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(44610)); }
        }

        [JsonProperty]
        public string SidCard
        {
            get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(44632)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(44632)); }
        }

        [JsonProperty]
        public string NationCode
        {
            get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(31464)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(31464)); }
        }

        [JsonProperty]
        public string SmaritalCode
        {
            get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(44650)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(44650)); }
        }
        
        /// <summary>
        /// 手机号
        /// </summary>
        [JsonProperty]
        public string MobilePhone
        {
            get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23556)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23556)); }
        }
        /// <summary>
        /// 座机号
        /// </summary>
        [JsonProperty]
        public string StelePhone
        {
            get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(44678)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(44678)); }
        }
        /// <summary>
        /// 联系地址
        /// </summary>
        [JsonProperty]
        public string Address
        {
            get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(14816)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(14816)); }
        }

        /// <summary>
        /// Memo1 to Memo5 each pass a distinct number to ol99ukmDA; reusing one number for two of
        /// them would give both properties the same GetString/SetValue argument.
        /// </summary>
        [JsonProperty]
        public string Memo1
        {
            get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(44702)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(44702)); }
        }
        [JsonProperty]
        public string Memo2
        {
            get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(44716)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(44716)); }
        }
        [JsonProperty]
        public string Memo3
        {
            get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(44730)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(44730)); }
        }
        [JsonProperty]
        public string Memo4
        {
            get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(44744)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(44744)); }
        }
        [JsonProperty]
        public string Memo5
        {
            get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(44758)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(44758)); }
        }

        /// <summary>
        /// Typed as string here, while ThirdWomanChildArea.State reads the same number 4100 through
        /// GetInt as an int.
        /// </summary>
        [JsonProperty]
        public string State
        {
            get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(4100)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(4100)); }
        }

        [JsonProperty]
        public string Operator
        {
            get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(26142)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(26142)); }
        }

        /// <summary>
        /// OrganKey, OrganCode and OrganizationName are three independent strings; nothing in this
        /// class keeps them consistent with each other.
        /// </summary>
        [JsonProperty]
        public string OrganKey
        {
            get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(44772)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(44772)); }
        }
        [JsonProperty]
        public string OrganCode
        {
            get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(14930)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(14930)); }
        }
        [JsonProperty]
        public string OrganizationName
        {
            get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(44792)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(44792)); }
        }

        /// <summary>
        /// The two SuperIorHospital properties are likewise read and written separately; setting
        /// the code does not fill in the name.
        /// </summary>
        [JsonProperty]
        public string SuperIorHospitalCode
        {
            get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(44828)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(44828)); }
        }

        [JsonProperty]
        public string SuperIorHospitalName
        {
            get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(44872)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(44872)); }
        }
        /// <summary>
        /// Stored as a string rather than a bool, so any text is accepted and callers must agree on
        /// which values mean yes or no.
        /// </summary>
        [JsonProperty]
        public string IsPrimaryOrg
        {
            get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(44916)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(44916)); }
        }
        /// <summary>
        /// Same string-typed flag form as IsPrimaryOrg, using number 44944.
        /// </summary>
        [JsonProperty]
        public string IsAppUser
        {
            get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(44944)); }
            set { SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(44944)); }
        }
    }
}
