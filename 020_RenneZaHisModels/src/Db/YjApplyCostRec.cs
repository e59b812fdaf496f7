/*
 * Holds one apply cost record in the inherited DictionaryModel store. Each property reads and
 * writes one camelCase key through GetLong, GetString or GetInt, and none of them is nullable or a
 * date.
 */
using RenneZa.Common.Converter;
using Newtonsoft.Json;
using System;

namespace RenneZa.His.Models.Db
{
    public class YjApplyCostRec : RenneZa.Common.Model.DictionaryModel
    {
        /// <summary>
        /// 申请单Id
        /// </summary>		
        [JsonProperty]
        public Int64 ApplyId
        {
            get { return this.GetLong("applyId"); }
            set { this.SetValue(value, "applyId"); }
        }
        /// <summary>
        /// 处方号
        /// </summary>		
        [JsonProperty]
        public String RecipeCode
        {
            get { return this.GetString("recipeCode"); }
            set { this.SetValue(value, "recipeCode"); }
        }
        /// <summary>
        /// 发药类型(1:医嘱 0：收费确认 )
        /// </summary>		
        [JsonProperty]
        public Int32 RecipeKind
        {
            // RecipeKind and FareThing are plain Int32 flags read through GetInt; the setters
            // accept any int, with no check against the values listed in their summaries.
            get { return this.GetInt("recipeKind"); }
            set { this.SetValue(value, "recipeKind"); }
        }
        /// <summary>
        /// 统筹标志（0：未统筹；1:已统筹）
        /// </summary>		
        [JsonProperty]
        public Int32 FareThing
        {
            get { return this.GetInt("fareThing"); }
            set { this.SetValue(value, "fareThing"); }
        }
        /// <summary>
        /// 医疗机构编码
        /// </summary>		
        [JsonProperty]
        public String HospitalCode
        {
            get { return this.GetString("hospitalCode"); }
            set { this.SetValue(value, "hospitalCode"); }
        }

        public YjApplyCostRec() { }

    }
}
