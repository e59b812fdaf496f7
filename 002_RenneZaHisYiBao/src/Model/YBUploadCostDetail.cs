using System;
using System.Collections.Generic;
using RenneZa.Api.V2;
using RenneZa.His.Models.Db;

namespace RenneZa.His.YiBao.Model
{
    /// <summary>
    /// 医保费用数据
    /// </summary>
    public partial class YBUploadCostDetail : YBObject
    {
        /// <summary>
        /// 医保属性
        /// YbId=医保id
        /// </summary>
        public Dictionary<string, string> YBProperties { get; set; }
        /// <summary>
        /// 医保费用属性
        /// </summary>
        public Dictionary<string, string> YBCostProperties { get; set; }

        /// <summary>
        /// 医保结算属性
        /// </summary>
        public List<Object> YBJieSuanProperties { get; set; }
        /// <summary>
        /// 住院医保结算属性
        /// </summary>
        public List<YbZyJsxx02> ZyYBJieSuanProperties { get; set; }
 
        /// <summary>
        /// 门诊医保结算属性
        /// </summary>
        public List<YbMzJsxx02> MzYBJieSuanProperties { get; set; }

        /// <summary>
        /// 病例属性
        /// </summary>
        public dynamic CaseInfo { get; set; }

        /// <summary>
        /// 特殊病信息
        /// </summary>
        public List<Object> OpspDiseInfo { get; set; }

        /// <summary>
        /// 诊断信息
        /// </summary>
        public List<YBDiagnosis> Diagnoses { get; set; }

        /// <summary>
        /// 手术信息
        /// </summary>
        public List<YBSurgery> Surgeries { get; set; }

        /// <summary>
        /// 收费明细列表
        /// </summary>
        public List<Object> CostList { get; set; }

        /// <summary>
        /// 重症留护信息
        /// </summary>
        public List<Object> ZhongZhengJianHu { get; set; }

        /// <summary>
        /// None of the list or dictionary properties in this class are created here. Each stays
        /// null until assigned, so check for null before iterating.
        /// </summary>
        public string UploadId { get; set; }
        /// <summary>
        /// Not nullable, so a detail that was never uploaded reads as DateTime.MinValue rather than
        /// null.
        /// </summary>
        public DateTime UploadTime { get; set; }
        public Dictionary<string, string> PayMap { get; set; }
        /// <summary>
        /// Defaults to false when not set.
        /// </summary>
        public bool NeedConvertDict { get; set; }

        //  yb明细列表
        public List<Object> YbCostList { get; set; }
    }
}
