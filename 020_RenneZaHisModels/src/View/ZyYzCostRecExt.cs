/*
 * Extends an inpatient order cost record with extra state: a display flag, type names, fare-type
 * and edit flags, a receiving-department map, insurance codes, focus flags, a total, and stop and
 * charge details. Nearly every property reads and writes the inherited keyed store under its own
 * name. IsGroupBinding and IsUpdate are plain auto-properties outside that store. FlagShow is the
 * only setter with a side effect, because it copies its value into the inherited Flag.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using RenneZa.His.Models.Db;

namespace RenneZa.His.Models.View
{
    public class ZyYzCostRecExt:ZyYzCostRec
    {
        /// <summary>
        /// Setting FlagShow stores the value first and then also assigns it to the inherited Flag.
        /// For example, FlagShow = 1 leaves both at 1. The getter reads only the store, so
        /// assigning Flag directly does not change what FlagShow returns.
        /// </summary>
        public int FlagShow { get { return GetInt("FlagShow"); } set
            {
                SetValue(value, "FlagShow");
                Flag = value;
            } }
        public string TypeName { get { return GetString("TypeName"); } set { SetValue(value, "TypeName"); } }
        /// <summary>
        /// 是否是费别数据
        /// </summary>
        public bool IsFareDbData { get { return GetBool("IsFareDbData"); } set { SetValue(value, "IsFareDbData"); } }
        /// <summary>
        /// 财务记费类型
        /// </summary>
        public string CaiWuType { get { return GetString("CaiWuType"); } set { SetValue(value, "CaiWuType"); } }
        /// <summary>
        /// The three edit flags are separate booleans in the store. Nothing in this class derives
        /// one from another or from IsFareDbData.
        /// </summary>
        public bool IsFareRowEdit { get { return GetBool("IsFareRowEdit"); } set { SetValue(value, "IsFareRowEdit"); } }
        public bool IsFareQuantEdit { get { return GetBool("IsFareQuantEdit"); } set { SetValue(value, "IsFareQuantEdit"); } }
        public bool IsPriceEdit { get { return GetBool("IsPriceEdit"); } set { SetValue(value, "IsPriceEdit"); } }
        public bool IsTuJingData { get { return GetBool("IsTuJingData"); } set { SetValue(value, "IsTuJingData"); } }
        /// <summary>
        /// 费别名称
        /// </summary>
        public string FareTypeName { get { return GetString("FareTypeName"); } set { SetValue(value, "FareTypeName"); } }
        /// <summary>
        /// 接收科室数据
        /// </summary>
        public Dictionary<object,object> RecvDeptMap { get { return (Dictionary<object, object>)GetValue("RecvDeptMap"); } set { SetValue(value, "RecvDeptMap"); } }
        public int ColumnCount { get { return GetInt("ColumnCount"); } set { SetValue(value, "ColumnCount"); } }
        public string NameItemStyle { get { return GetString("NameItemStyle"); } set { SetValue(value, "NameItemStyle"); } }
        /// <summary>
        /// 是否是合并数据,1:合并数据，0:拆分遗嘱数据
        /// </summary>
        public bool IsGroupBinding { get;set; }
        /// <summary>
        /// IsUpdate is an auto-property outside the keyed store. Newtonsoft.Json writes and reads
        /// it under the name "Update" instead of IsUpdate.
        /// </summary>
        [JsonProperty("Update")]
        public bool IsUpdate { get; set; }
        public string CountryYbCode { get { return GetString("CountryYbCode"); } set { SetValue(value, "CountryYbCode"); } }
        public string CountryYbName { get { return GetString("CountryYbName"); } set { SetValue(value, "CountryYbName"); } }
        public string PayType { get { return GetString("PayType"); } set { SetValue(value, "PayType"); } }
        public string YbCode { get { return GetString("YbCode"); } set { SetValue(value, "YbCode"); } }
        public string YbName { get { return GetString("YbName"); } set { SetValue(value, "YbName"); } }
        public bool IsItemNameFocus { get { return GetBool("IsItemNameFocus"); } set { SetValue(value, "IsItemNameFocus"); } }
        public int ExecuteCount { get { return GetInt("ExecuteCount"); } set { SetValue(value, "ExecuteCount"); } }
        public bool NewZyRowFocus { get { return GetBool("NewZyRowFocus"); } set { SetValue(value, "NewZyRowFocus"); } }
        /// <summary>
        /// Decimal keeps money exact in base ten. For example, 0.1 + 0.2 adds to exactly 0.3, which
        /// a double would not give.
        /// </summary>
        public Decimal TotalMoney { get { return GetDecimal("TotalMoney"); } set { SetValue(value, "TotalMoney"); } }
        public bool ZyRowShuLiangFocus { get { return GetBool("ZyRowShuLiangFocus"); } set { SetValue(value, "ZyRowShuLiangFocus"); } }
        /// <summary>
        /// 医生停嘱时间
        /// </summary>
        public DateTime? DoctorStopTime { get { return (DateTime?)GetValue("DoctorStopTime"); } set { SetValue(value, "DoctorStopTime"); } }
        /// <summary>
        /// 费用类型编码、二级费用类型编码
        /// </summary>
        public string YflxCode { get { return GetString("YflxCode"); } set { SetValue(value, "YflxCode"); } }
        /// <summary>
        /// Yflx2Code uses its own key, separate from YflxCode, so setting one never changes the
        /// other.
        /// </summary>
        public string Yflx2Code { get { return GetString("Yflx2Code"); } set { SetValue(value, "Yflx2Code"); } }
        /// <summary>
        /// 停止标记（0 未停）、收费类型
        /// </summary>
        public int Stoped { get { return GetInt("Stoped"); } set { SetValue(value, "Stoped"); } }
        /// <summary>
        /// The stored object is unboxed straight to int?. A null entry gives null and a boxed int
        /// works, but a value stored as another type, such as long or short, throws
        /// InvalidCastException.
        /// </summary>
        public int? ChargeType { get { return (int?)GetValue("ChargeType"); } set { SetValue(value, "ChargeType"); } }
        /// <summary>
        /// 费用项目ID、费用ID、交易类别
        /// </summary>
        public long ItemId { get { return GetLong("ItemId"); } set { SetValue(value, "ItemId"); } }
        /// <summary>
        /// CostId and ItemId go through GetLong and are non-nullable longs, unlike the nullable
        /// ChargeType above.
        /// </summary>
        public long CostId { get { return GetLong("CostId"); } set { SetValue(value, "CostId"); } }
        public string TransType { get { return GetString("TransType"); } set { SetValue(value, "TransType"); } }
    }
}
