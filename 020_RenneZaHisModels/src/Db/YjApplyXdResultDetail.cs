using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// One result file attached to an examination request. Every value lives in the model's
    /// key-value store under a key spelled like its property, so a getter and its setter must use
    /// the same literal or writes land where reads never look.
    /// </summary>
    public class YjApplyXdResultDetail : DictionaryModel
    {
        [JsonProperty]
        public string HospitalCode
        {
            get { return GetString("HospitalCode"); }
            set { SetValue(value, "HospitalCode"); }
        }

        /// <summary>
        /// 申请ID（yj_apply_xd.ApplyId）
        ///            
        /// 数据库字段信息: ApplyId (bigint), Null
        /// </summary>
        [JsonProperty]
        public long ApplyId
        {
            get { return GetLong("ApplyId"); }
            set { SetValue(value, "ApplyId"); }
        }

        /// <summary>
        /// 药品编码（yj_info_xd.YjCode）
        ///            
        /// 数据库字段信息: YjCode (varchar), Null
        /// </summary>
        [JsonProperty]
        public string YjCode
        {
            get { return GetString("YjCode"); }
            set { SetValue(value, "YjCode"); }
        }

        /// <summary>
        /// 结果编号（不唯一）
        ///            
        /// 数据库字段信息: ResultNo (tinyint), Null

        /// </summary>
        [JsonProperty]
        public int ResultNo
        {
            // The property is int while the column is tinyint, so nothing here bounds the value to
            // the column's range.
            get { return GetInt("ResultNo"); }
            set { SetValue(value, "ResultNo"); }
        }

        /// <summary>
        /// 文件名称
        ///            
        /// 数据库字段信息: FileName (varchar), Null
        /// </summary>
        [JsonProperty]
        public string FileName
        {
            get { return GetString("FileName"); }
            set { SetValue(value, "FileName"); }
        }

        /// <summary>
        /// 文件类型（取值字典表yj_apply_xd_sqlx）
        ///            
        /// 数据库字段信息: FileType (varchar), Null
        /// </summary>
        [JsonProperty]
        public string FileType
        {
            get { return GetString("FileType"); }
            set { SetValue(value, "FileType"); }
        }

        /// <summary>
        /// 文件内容
        ///            
        /// 数据库字段信息: FileThing (mediumtext), Null
        /// </summary>
        [JsonProperty]
        public string FileThing
        {
            // The whole file content travels as one string, both in the model and in the JSON.
            get { return GetString("FileThing"); }
            set { SetValue(value, "FileThing"); }
        }

        /// <summary>
        /// 记录时间
        ///            
        /// 数据库字段信息: RecDate (datetime), Null
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime RecDate
        {
            // Dates cross JSON through JavaDateTimeConvert instead of Json.NET's default date
            // format.
            get { return GetDateTime("RecDate"); }
            set { SetValue(value, "RecDate"); }
        }

        /// <summary>
        /// 文件url
        ///            
        /// 数据库字段信息: FileUrl (varchar), Null
        /// </summary>
        [JsonProperty]
        public string FileUrl
        {
            get { return GetString("FileUrl"); }
            set { SetValue(value, "FileUrl"); }
        }
        /**
         * 构造函数
         */
        public YjApplyXdResultDetail()
        {
        }
    }
}
