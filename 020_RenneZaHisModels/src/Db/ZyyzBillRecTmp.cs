/*
 * Holds one temporary matching row. Each value is stored under a key identical to its property
 * name, including the Chinese names, and read back through GetString or a cast of GetValue.
 */
using Newtonsoft.Json;
using System;
using System.Text;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 压对临时记录
    /// </summary>
    public class ZyyzBillRecTmp : DictionaryModel
    {
        [JsonProperty]
        
        public String Choscode { set => SetValue(value, "Choscode"); get => this.GetString("Choscode"); }
        [JsonProperty]
        
        public String 住院号 { set => SetValue(value, "住院号"); get => this.GetString("住院号"); }
        [JsonProperty]      
        public String 编码 { set => SetValue(value, "编码"); get => this.GetString("编码"); }
        [JsonProperty]      
        public Int64? 医嘱序号 { set => SetValue(value, "医嘱序号"); get => (Int64?)this.GetValue("医嘱序号"); }
        /// <summary>
        /// 数量 is declared Int64?, not decimal, so a stored quantity must already be a 64-bit
        /// integer or null for this cast to work.
        /// </summary>
        [JsonProperty]       
        public Int64?  数量 { set => SetValue(value, "数量"); get => (Int64?)this.GetValue("数量"); }
        [JsonProperty]      
        public decimal? 执行单价{ set => SetValue(value, "执行单价"); get => (decimal?)this.GetValue("执行单价"); }
        public ZyyzBillRecTmp() : base()
        {
        }
    }
}
