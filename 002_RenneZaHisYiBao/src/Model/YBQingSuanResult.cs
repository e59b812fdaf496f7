using System;
using System.Collections.Generic;
using RenneZa.Api.V2;
using Map = System.Collections.Generic.Dictionary<string, string>;

namespace RenneZa.His.YiBao.Model
{
    /// <summary>
    /// Unlike the other models here, this type does not derive from YBObject. ClrApplyDate is not
    /// nullable, so a result whose date was never set reads as DateTime.MinValue.
    /// </summary>
    public class YBQingSuanResult
    {
        /// <summary>
        /// 清算流水号
        /// </summary>
        public string ClrNumber { get; set; }
        /// <summary>
        /// 医保结算流水号
        /// </summary>
        public string ClrYbSerialNumber { get; set; }
        /// <summary>
        /// 医保中心返回的核心医院代码
        /// </summary>
        public string YBHospitalCode { get; set; }
        /// <summary>
        /// 申请人姓名
        /// </summary>
        public string ClrApplyUserName { get; set; }
        /// <summary>
        /// 申请日期
        /// </summary>
        public DateTime ClrApplyDate { get; set; }
        /// <summary>
        /// 险种类型，见“险种类型字典表”
        /// </summary>
        public string InsureType { get; set; }
        /// <summary>
        /// 地区分类，参见“医疗保险地区分类字典表” 
        /// </summary>
        public string AreaClassify { get; set; }
        /// <summary>
        /// 清算类型，参照“医疗保险清算类型字典表”
        /// </summary>
        public string QingSuanType { get; set; }
    }
}
