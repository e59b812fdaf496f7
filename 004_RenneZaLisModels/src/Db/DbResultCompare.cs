/*
 * A comparison row that sets a current result against an earlier value for one project and
 * channel, together with a range and a creation time. Like the other database models, each
 * property reads and writes the keyed storage inherited from DbAttributeBaseModel under its own
 * name. None of its properties carries IntTypeValue, so Validate adds no defaults here.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Model;

namespace RenneZa.Lis.Models.Db
{
    /// <summary>  
    /// 结果对比数据模型
    /// </summary>  
    public class DbResultCompare : DbAttributeBaseModel
    {
        /// <summary>
        /// 项目名称
        /// </summary>
        [JsonProperty]
        public string ProjectName
        {
            get
            {
                return this.GetString("ProjectName");
            }
            set
            {
                this.SetValue(value, "ProjectName");
            }
        }

        /// <summary>
        /// 通道
        /// </summary>
        [JsonProperty]
        public string ChannelName
        {
            get
            {
                return this.GetString("ChannelName");
            }
            set
            {
                this.SetValue(value, "ChannelName");
            }
        }

        /// <summary>
        /// 检验值
        /// </summary>
        [JsonProperty]
        public string ResultValue
        {
            get
            {
                // Both the current and the earlier value are strings, so no numeric comparison or
                // range check happens here. Any such logic must parse the strings itself.
                return this.GetString("ResultValue");
            }
            set
            {
                this.SetValue(value, "ResultValue");
            }
        }

        /// <summary>
        /// 原值
        /// </summary>
        [JsonProperty]
        public string OldValue
        {
            get
            {
                return this.GetString("OldValue");
            }
            set
            {
                this.SetValue(value, "OldValue");
            }
        }

        /// <summary>
        /// 范围
        /// </summary>
        [JsonProperty]
        public string ValueRange
        {
            get
            {
                // The range is kept as one string, not as separate bounds, so its format is set by
                // whoever writes it.
                return this.GetString("ValueRange");
            }
            set
            {
                this.SetValue(value, "ValueRange");
            }
        }

        /// <summary>
        /// 创建时间
        /// </summary>
        [JsonProperty]
        public DateTime CreateDate
        {
            get
            {
                // Read with GetDateTime under the key "CreateDate". No converter attribute is
                // applied to it.
                return this.GetDateTime("CreateDate");
            }
            set
            {
                this.SetValue(value, "CreateDate");
            }
        }
    }
}
