/*
 * Holds one purchase upload record: hospital code, purchase id, status, operator and operation
 * time. The values are kept in the inherited DictionaryModel storage under keys equal to the
 * property names. Status, UserId and UploadTime are nullable and are read back by unboxing the
 * result of GetValue, so each key must hold exactly its declared type or null.
 */
using System;
using System.Text;
using Newtonsoft.Json;
using RenneZa.Common.Model;
using RenneZa.Common.Converter;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    ///  YK采购记录表
    /// </summary>
    public class YbGyPriberixYkCaiGouUpload : DictionaryModel
    {
        /// <summary>
        /// 医院编码
        /// </summary>
       [JsonProperty]
        public string HospitalCode
        {
            get { return base.GetString("HospitalCode"); }
            set { SetValue(value, "HospitalCode"); }
        }

        /// <summary>
        /// 采购ID
        /// </summary>
       [JsonProperty]
        public string CgId
        {
            // CgId is a string here, unlike the numeric ApplyId of the abnormal-upload record.
            // Purchase ids are therefore kept exactly as given, including leading zeros or
            // letters.
            get { return base.GetString("CgId"); }
            set { SetValue(value, "CgId"); }
        }

        /// <summary>
        /// 状态（0.正常-1.异常）
        /// </summary>
       [JsonProperty]
        public int? Status
        {
            get { return (int?)base.GetValue("Status"); }
            set { SetValue(value, "Status"); }
        }

        /// <summary>
        /// 操作人账户
        /// </summary>
       [JsonProperty]
        public string UserName
        {
            get { return base.GetString("UserName"); }
            set { SetValue(value, "UserName"); }
        }

        /// <summary>
        /// 操作人ID
        /// </summary>
       [JsonProperty]
        public long? UserId
        {
            get { return (long?)base.GetValue("UserId"); }
            set { SetValue(value, "UserId"); }
        }

        /// <summary>
        /// 操作时间
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? UploadTime
        {
            get { return (DateTime?)base.GetValue("UploadTime"); }
            set { SetValue(value, "UploadTime"); }
        }
       

    }
}
