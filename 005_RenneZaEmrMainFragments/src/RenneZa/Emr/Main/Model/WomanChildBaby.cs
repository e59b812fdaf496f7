/*
 * Holds one newborn's birth record as a model whose values are read and written through getters
 * and a SetValue call inherited from DictionaryModel, each keyed by a string equal to its property
 * name. The two identifiers, Uuid and BirthUuid, live in plain private fields instead. Every
 * property except HaveSaved carries Json.NET's JsonProperty attribute.
 */
using System;
using Newtonsoft.Json;
using RenneZa.Common.Model;

namespace RenneZa.Emr.Main.Model
{
    /// <summary>
    /// 母婴
    /// </summary>
    public class WomanChildBaby : DictionaryModel
    {
        /// <summary>
        /// These two fields are kept outside the base class's keyed store, because their properties
        /// never call SetValue.
        /// </summary>
        private string uuid;
        private string birthUuid;

        [JsonProperty]
        public string Uuid
        {
            get { return uuid; }
            set { this.uuid = value; }
        }

        /// <summary>
        /// 关联产妇分娩记录UUID
        /// </summary>
        [JsonProperty]
        public string BirthUuid
        {
            get { return birthUuid; }
            set { this.birthUuid = value; }
        }

        /// <summary>
        /// 序号
        /// </summary>
        [JsonProperty]
        public int BirthNo
        {
            // The getter and setter must use the same key string, or a stored value would not be
            // read back.
            get { return this.GetInt("BirthNo"); }
            set { this.SetValue(value, "BirthNo"); }
        }

        /// <summary>
        /// 性别 1：男；2：女
        /// </summary>
        [JsonProperty]
        public int Sex
        {
            // The setter accepts any int, so nothing here limits the value to the 1 and 2 codes.
            get { return this.GetInt("Sex"); }
            set { this.SetValue(value, "Sex"); }
        }

        /// <summary>
        /// 出生日期
        /// </summary>
        [JsonProperty]
        public DateTime BirthDate
        {
            get { return this.GetDateTime("BirthDate"); }
            set { this.SetValue(value, "BirthDate"); }
        }

        /// <summary>
        /// 体重
        /// </summary>
        [JsonProperty]
        public int Weight
        {
            get { return this.GetInt("Weight"); }
            set { this.SetValue(value, "Weight"); }
        }

        /// <summary>
        /// 身长
        /// </summary>
        [JsonProperty]
        public double Length
        {
            // Length is the only value read as a double. Weight goes through GetInt, so it holds
            // whole numbers only.
            get { return this.GetDouble("Length"); }
            set { this.SetValue(value, "Length"); }
        }

        /// <summary>
        /// 程序记录  1：正常；0：死亡；2：死胎
        /// </summary>
        [JsonProperty]
        public int BirthResult
        {
            // The codes 1, 0 and 2 are stored as plain ints, and the setter does not check them.
            get { return this.GetInt("BirthResult"); }
            set { this.SetValue(value, "BirthResult"); }
        }

        /// <summary>
        ///  Apgar分
        /// </summary>
        [JsonProperty]
        public int Apgar
        {
            // Apgar, Apgar5 and Apgar10 use three separate keys, and each is set on its own.
            get { return this.GetInt("Apgar"); }
            set { this.SetValue(value, "Apgar"); }
        }
        /// <summary>
        ///  Apgar5分
        /// </summary>
        [JsonProperty]
        public int Apgar5
        {
            get { return this.GetInt("Apgar5"); }
            set { this.SetValue(value, "Apgar5"); }
        }

        /// <summary>
        ///  Apgar10分
        /// </summary>
        [JsonProperty]
        public int Apgar10
        {
            get { return this.GetInt("Apgar10"); }
            set { this.SetValue(value, "Apgar10"); }
        }

        /// <summary>
        /// 健康状态 0：健康；1：有重大先天缺陷
        /// </summary>
        [JsonProperty]
        public int HealthStatus
        {
            get { return this.GetInt("HealthStatus"); }
            set { this.SetValue(value, "HealthStatus"); }
        }

        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty]
        public string Remark
        {
            get { return this.GetString("Remark"); }
            set { this.SetValue(value, "Remark"); }
        }

        /// <summary>
        /// 请求异常
        /// </summary>
        [JsonProperty]
        public string RequestError
        {
            // A request failure message is stored under its own key, next to the birth data.
            get { return this.GetString("RequestError"); }
            set { this.SetValue(value, "RequestError"); }
        }

        /// <summary>
        /// HaveSaved has no JsonProperty attribute, unlike every other property here.
        /// </summary>
        public bool HaveSaved
        {
            get { return this.GetBool("HaveSaved"); }
            set { this.SetValue(value, "HaveSaved"); }
        }
        /// <summary>
        /// The constructor sets nothing, so unset values come from whatever the base getters return
        /// for a missing key.
        /// </summary>
        public WomanChildBaby()
        { }
    }
}
