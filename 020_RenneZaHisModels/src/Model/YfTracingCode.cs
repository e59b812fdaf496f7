/*
 * Extends YfZyTracingCode with keyed properties for a scanned drug tracing code, and can turn the
 * row's stored entries into dynamic snapshots. Every property except IsProcessed reads through
 * inherited typed getters and writes through the inherited SetValue instead of its own field.
 * GetConversion and GetConversion2 both copy the inherited KeyValues dictionary at the moment of
 * the call. After that, adding, replacing or removing a key in the row or in the copy does not
 * reach the other. The two differ when a missing member is read: the Conversion wrapper yields
 * null, while the ExpandoObject throws when read through dynamic.
 */
using System.Collections.Generic;
using System.Dynamic;
using Newtonsoft.Json;
using RenneZa.His.Models.Db;

namespace RenneZa.His.Models.Model
{
    /// <summary>
    /// 药品追溯码
    /// </summary>
    public class YfTracingCode : YfZyTracingCode
    {
        /// <summary>
        /// 是否标记处理
        /// </summary>
        public bool IsProcessed { get; set; } = false;

        /// <summary>
        /// 是否关注此追溯码
        /// </summary>
        public bool IsTracingFocus
        {
            // The key is passed as an explicit string, so it must stay in step with any other code
            // that reads or writes "IsTracingFocus" on the same row.
            get { return GetBool("IsTracingFocus"); }
            set { SetValue(value, "IsTracingFocus"); }
        }

        /// <summary>
        /// 是否已经使用：提供给网关存储使用(null or 0 or false 是未使用；)
        /// </summary>
        public bool IsUsed
        {
            // The property type is a non-nullable bool, so callers get no separate null case here,
            // whatever the stored entry holds.
            get { return GetBool("IsUsed"); }
            set { SetValue(value, "IsUsed"); }
        }

        /// <summary>
        /// 变动类型
        /// </summary>
        [JsonProperty]
        public int Update
        {
            // Update is an int read via GetInt. It is the only member of this explicitly keyed
            // group that carries [JsonProperty].
            get { return GetInt("Update"); }
            set { SetValue(value, "Update"); }
        }

        /// <summary>
        /// PatientName, ItemName and IdChg carry no [JsonProperty] and name their keys explicitly.
        /// PatName further down is a separate property that uses the parameterless helpers.
        /// </summary>
        public string PatientName
        {
            get { return GetString("PatientName"); }
            set { SetValue(value, "PatientName"); }
        }

        public string ItemName
        {
            get { return GetString("ItemName"); }
            set { SetValue(value, "ItemName"); }
        }

        public int IdChg
        {
            get { return GetInt("IdChg"); }
            set { SetValue(value, "IdChg"); }
        }

        /// <summary>
        /// 生产批次
        /// </summary>
        public string ProduceBatchNo
        {
            get { return GetString("ProduceBatchNo"); }
            set { SetValue(value, "ProduceBatchNo"); }
        }


        /// <summary>
        /// 构造函数
        /// </summary>
        public YfTracingCode()
        {
        }

        /// <summary>
        /// From here on the getters and SetValue calls pass no key string, so the helper decides
        /// which entry each property maps to. AccQty and PackNum are int? and can carry null, while
        /// ScanCount, TracingState and the other int members cannot.
        /// </summary>
        [JsonProperty]
        public int? AccQty { get => GetValue<int?>(); set => SetValue(value); }

        [JsonProperty]
        public string Administration { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string AttribInd { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string BarCode1 { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string BePh { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string BedNo { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// BindPercentage is the only double in this class, read via GetDouble.
        /// </summary>
        [JsonProperty]
        public double BindPercentage { get => GetDouble(); set => SetValue(value); }

        [JsonProperty]
        public string CertificateNumber { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string DepCode { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string DepName { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string DispId { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string DistUserId { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string DrugCode { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string DrugContainer { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string DrugType { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string EntireCode { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string Fdacode { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string Frequency { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string Gmp { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string GmpName { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string IS_SPEC { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string IsEnable { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string IsSpecialDrug { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string Model { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string Mrn { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// NewPrice, Qty, TotalCnt and ita_qty are strings rather than numbers, so callers must
        /// parse them before doing arithmetic, unlike the decimal Quantity on YkTracingCode.
        /// </summary>
        [JsonProperty]
        public string NewPrice { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string OrderNo { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string OverdueTime { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string PH { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public int? PackNum { get => GetValue<int?>(); set => SetValue(value); }

        [JsonProperty]
        public string PatId { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string PatName { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string ProdFormCode { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string ProdFormName { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string ProdLicNo { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string ProdOrgCode { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string ProdOrgName { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string ProdercAliasAddress { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string ProdercAllias { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string ProductTime { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string ProductionAddress { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string Qty { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string RegistrationCerName { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string RegistrationCerNo { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public int ScanCount { get => GetInt(); set => SetValue(value); }

        [JsonProperty]
        public string SerialIndex { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string SinDoseText { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string Spec { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string SputumSCCMDR { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string StoCodeAccepted { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string StoCodeAcceptedHigh { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string StoCon { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string TotalCnt { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string TraceStateDesc { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string UnqualDeclaration { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// ValidEnd is the only long here, while OverdueTime and ProductTime are strings, so these
        /// time-like values need different handling by callers.
        /// </summary>
        [JsonProperty]
        public long ValidEnd { get => GetLong(); set => SetValue(value); }

        [JsonProperty]
        public string Visitid { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string YwryId { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string ZS { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string ZsUpCode { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string ZxbzsmCode { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string ZylBmFormat { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string ita_qty { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// 撤销前的追溯码
        /// </summary>
        [JsonProperty]
        public string OldTracingCode { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// 追溯码状态 (0 未绑定)
        /// </summary>
        [JsonProperty]
        public int TracingState { get => GetInt(); set => SetValue(value); }

        /// <summary>
        /// 扫码关联信息：本行字段的副本，行中没有的字段读作 null
        /// </summary>
        public dynamic GetConversion()
        {
            // The Conversion constructor copies KeyValues at once. Because the return type is
            // dynamic, member access is bound at run time: GetConversion().Mrn yields null if the
            // copy has no "Mrn" key.
            return new Conversion(KeyValues);
        }

        /// <summary>
        /// 本行字段的副本 (ExpandoObject)
        /// </summary>
        public ExpandoObject GetConversion2()
        {
            // The ExpandoObject is used through its IDictionary<string, object> interface so that
            // entries can be added by key name rather than as compile-time members.
            IDictionary<string, object> copy = new ExpandoObject();
            // Each value is copied by reference. A mutable object stored in the row is therefore
            // shared with the copy, while key additions and removals are not.
            foreach (var kv in KeyValues)
            {
                copy[kv.Key] = kv.Value;
            }
            // The cast cannot fail because copy was created as an ExpandoObject. Reading a key it
            // lacks through dynamic throws RuntimeBinderException, unlike Conversion.
            return (ExpandoObject)copy;
        }

        /// <summary>
        /// Dynamic view over a private dictionary in which every member lookup succeeds.
        /// </summary>
        private sealed class Conversion : DynamicObject
        {
            private readonly Dictionary<string, object> values;

            public Conversion(Dictionary<string, object> keyValues)
            {
                // The entries are copied so that writes through TrySetMember never reach the row.
                // A null keyValues makes this constructor throw ArgumentNullException. The copy
                // uses the default string comparer, so member names match case-sensitively.
                values = new Dictionary<string, object>(keyValues);
            }

            public override bool TryGetMember(GetMemberBinder binder, out object result)
            {
                // TryGetValue sets result to null when the key is absent, and the method still
                // returns true. The runtime binder therefore never raises a missing-member error,
                // and callers cannot tell an absent key from a stored null.
                values.TryGetValue(binder.Name, out result);
                return true;
            }

            public override bool TrySetMember(SetMemberBinder binder, object value)
            {
                // Indexer assignment adds a new key or overwrites an existing one, so any member
                // name can be set. Returning true tells the binder the set succeeded.
                values[binder.Name] = value;
                return true;
            }
        }
    }
}
