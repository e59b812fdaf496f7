/*
 * Describes one bill-type record over DictionaryModel's key store. Some property names differ from
 * their keys: Brlx maps to BILL_ID and Type to BILL_TYPE. The last three properties are lowercase,
 * so their JSON names are lowercase while their stored keys stay upper-case.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// 单据类型
    public class BaseDjlx : DictionaryModel
    {
        /// 类型id
        [JsonProperty]
        public long Brlx
        {
          
            // Brlx reads BILL_ID, while the JSON field is named Brlx, so code cannot match JSON
            // names to store keys by spelling.
            get { return GetLong("BILL_ID"); }
            set { SetValue(value, "BILL_ID"); }
        }
        /// 单据类型编码
        [JsonProperty]
        public string Code
        {
           
            get { return GetString("CODE"); }
            set { SetValue(value, "CODE"); }
        }
        /// 名称
        [JsonProperty]
        public string Name
        {
           
            get { return GetString("NAME"); }
            set { SetValue(value, "NAME"); }
        }
        /// 类别
        [JsonProperty]
        public int Type
        {
           
            // Type is non-nullable and read with GetInt. Status and OrderNo below are nullable and
            // unboxed, so they need a boxed int and a boxed long respectively.
            get { return GetInt("BILL_TYPE"); }
            set { SetValue(value, "BILL_TYPE"); }
        }
        /// 状态 1-正常 0-已停用
        [JsonProperty]
        public int? Status
        {
            
            get { return (int?) GetValue("STATUS"); }
            set { SetValue(value, "STATUS"); }
        }
        /// 排序
        [JsonProperty]
        public long? OrderNo
        {
            
            get { return (long?) GetValue("ORDER_NO"); }
            set { SetValue(value, "ORDER_NO"); }
        }
        /// 分类
        [JsonProperty]
        public string member
        {
            // JsonProperty without a name serializes this under the member name, so the JSON field
            // is member in lowercase, unlike the PascalCase fields above.
            get { return GetString("MEMBER"); }
            set { SetValue(value, "MEMBER"); }
        }
        /// 备注
        [JsonProperty]
        public string remark
        {
            get { return GetString("REMARK"); }
            set { SetValue(value, "REMARK"); }
        }
        /// 对照标志
        [JsonProperty]
        public string convid
        {
            get { return GetString("CONVID"); }
            set { SetValue(value, "CONVID"); }
        }
    }
}
