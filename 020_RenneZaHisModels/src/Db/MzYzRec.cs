/*
 * Holds one record as typed properties over the key/value storage it inherits from
 * RenneZa.Common.Model.DictionaryModel; the class declares no fields of its own. Each getter
 * either calls a typed base helper (GetString, GetLong, GetInt, GetDecimal, GetBool, GetDateTime)
 * or casts the object returned by GetValue. Each setter boxes the value and passes it to SetValue,
 * using the same key argument as its getter. Every property carries Json.NET's JsonProperty
 * attribute, so it is written and read under its own member name, and the date and several bool
 * members go through JavaDateTimeConvert or JavaBoolConvert. The four properties at the end call
 * the base helpers with no key argument at all.
 */
using Newtonsoft.Json;
namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// The class declares no fields, so every value below lives only in the inherited
    /// DictionaryModel storage. Properties follow three access patterns: typed base helpers, direct
    /// casts of GetValue, and keyless helper calls. A new member that copies the pattern of its
    /// neighbours of the same type reads and writes in the same way they do.
    /// </summary>
    public class MzYzRec : RenneZa.Common.Model.DictionaryModel
    {
        /// <summary>
        /// The getter and setter both pass 24558 to ol99ukmDA, so they touch one entry of the base
        /// storage. If the number were changed in only one accessor, writes would land where reads
        /// never look. No two properties in this class pass the same argument.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public string YzCode { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(24558)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(24558)); } }
        /// <summary>
        /// This is a text column read through GetString. The setter casts to object before
        /// SetValue, so a null string is stored as a null reference, and what GetString then
        /// returns is decided by the base class.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public string FyzCode { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29016)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29016)); } }
        /// <summary>
        /// This is a non-nullable long read through GetLong, so the getter always yields a long and
        /// can never surface null. It is a separate member from the keyless FlowCode string near
        /// the end, and the two are written independently.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public long FlowNo { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return base.GetLong(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(258)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(258)); } }
        /// <summary>
        /// The value is kept as text, so a code such as "01" keeps its leading zero, which a
        /// numeric property would drop.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public string YzTypeCode { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29034)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29034)); } }
        /// <summary>
        /// This is another GetString text entry. The setter stores whatever string it is given,
        /// empty or null included, without trimming or checking.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public string YzThing { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29058)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29058)); } }
        /// <summary>
        /// JsonProperty with no name makes Json.NET use "ItemCode" as the JSON key. Renaming the
        /// property therefore changes the key in the serialized form.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public string ItemCode { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(6486)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(6486)); } }
        /// <summary>
        /// Unlike the typed helpers, this getter unboxes the raw object. Setting DbId = 5 stores a
        /// boxed long 5, which reads back as 5, and setting null stores a null reference, which
        /// reads back as null. An entry holding any other boxed type, such as an int, makes the
        /// (long?) cast throw InvalidCastException.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public System.Nullable<long> DbId { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return (System.Nullable<long>)this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(21564)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(21564)); } }
        /// <summary>
        /// This text sits beside the nullable DbId, but nothing here links the two, so setting one
        /// never updates the other.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public string DbNames { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29076)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29076)); } }
        /// <summary>
        /// This decimal is read with GetDecimal, which leaves the handling of whatever the entry
        /// holds to the base helper. Compare MeterFactor, MzMeterFactor and UnitPrice below, which
        /// unbox directly and so need an entry that is exactly a boxed decimal.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public decimal TotalNum { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return base.GetDecimal(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29094)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29094)); } }
        [Newtonsoft.Json.JsonPropertyAttribute]
        public string TotalUnit { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29114)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29114)); } }
        /// <summary>
        /// This is a decimal read like TotalNum. Decimal keeps amounts such as 0.1 exact, where a
        /// double would round them.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public decimal SingleNum { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return base.GetDecimal(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29136)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29136)); } }
        [Newtonsoft.Json.JsonPropertyAttribute]
        public string MeasureUnit { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29158)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29158)); } }
        /// <summary>
        /// This is a non-nullable int read through GetInt. Assigning it boxes an Int32, so any code
        /// that reads the entry through GetValue must unbox it to int, not long.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public int FuShu { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return base.GetInt(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29184)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29184)); } }
        /// <summary>
        /// DrugWayCode and DrugWayName further down are separate entries, and setting one never
        /// fills in the other.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public string DrugWayCode { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29198)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29198)); } }
        /// <summary>
        /// FrequenceName and FrequenceCode further down are likewise independent entries with no
        /// sync between them.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public string FrequenceName { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34646)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34646)); } }
        /// <summary>
        /// This getter casts GetValue to long?, so a null entry reads back as null rather than 0.
        /// Callers must check HasValue before using .Value, which throws InvalidOperationException
        /// when there is no value.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public System.Nullable<long> SendDeptId { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return (System.Nullable<long>)this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29254)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29254)); } }
        /// <summary>
        /// This uses the same nullable long cast as SendDeptId: a boxed long reads back unchanged,
        /// and a null entry reads as null.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public System.Nullable<long> ReceiveDeptId { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return (System.Nullable<long>)this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29278)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29278)); } }
        /// <summary>
        /// Unlike the nullable department ids around it, this id is a plain long read through
        /// GetLong and can never read as null. The same split appears between the nullable
        /// InvalidDoctorId and the plain OperatorId.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public long SendDoctorId { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return base.GetLong(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29308)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29308)); } }
        [Newtonsoft.Json.JsonPropertyAttribute]
        public string SendDoctorName { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29336)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29336)); } }
        /// <summary>
        /// The converter attribute makes Json.NET use JavaDateTimeConvert for this member instead
        /// of its default date handling. The getter uses GetDateTime and returns a non-nullable
        /// DateTime. InvalidDate, PerformDate, PsRegDate and PsDate below are nullable and unbox
        /// directly instead.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        [Newtonsoft.Json.JsonConverter(typeof(RenneZa.Common.Converter.JavaDateTimeConvert))]
        public System.DateTime SendDate { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return base.GetDateTime(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29368)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29368)); } }
        /// <summary>
        /// This nullable long is unboxed from GetValue, so null and a boxed long are the only entry
        /// contents that read back without an exception.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public System.Nullable<long> InvalidDoctorId { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return (System.Nullable<long>)this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29388)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29388)); } }
        [Newtonsoft.Json.JsonPropertyAttribute]
        public string InvalidDoctorName { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29422)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29422)); } }
        /// <summary>
        /// This DateTime? is unboxed from GetValue. Assigning a date stores a boxed DateTime that
        /// reads back unchanged, and assigning null stores null. An entry holding a date written as
        /// a string fails the cast, because unboxing never parses.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        [Newtonsoft.Json.JsonConverter(typeof(RenneZa.Common.Converter.JavaDateTimeConvert))]
        public System.Nullable<System.DateTime> InvalidDate { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return (System.Nullable<System.DateTime>)this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29460)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29460)); } }
        /// <summary>
        /// This is a plain int read through GetInt, so it always yields an int. The setter accepts
        /// any value, including 0 and negatives.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public int PriceTang { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return base.GetInt(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29486)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29486)); } }
        /// <summary>
        /// This is a text entry read through GetString, with no converter attached.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public string DoctorZt { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29508)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29508)); } }
        /// <summary>
        /// This uses the same JavaDateTimeConvert attribute and nullable unboxing as InvalidDate,
        /// so null means no date is stored.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        [Newtonsoft.Json.JsonConverter(typeof(RenneZa.Common.Converter.JavaDateTimeConvert))]
        public System.Nullable<System.DateTime> PerformDate { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return (System.Nullable<System.DateTime>)this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(22508)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(22508)); } }
        /// <summary>
        /// This is a plain long read through GetLong. It is independent of PsOperator further down,
        /// which is a string entry.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public long OperatorId { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return base.GetLong(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(18932)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(18932)); } }
        /// <summary>
        /// This text pairs by name with OperatorId, but the class never keeps the two consistent.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public string OperatorName { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(27144)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(27144)); } }
        /// <summary>
        /// This is an int read with GetInt. The class attaches no meaning or allowed range to its
        /// values, so the setter stores any int, negatives included.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public int Status { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return base.GetInt(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(9112)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(9112)); } }
        /// <summary>
        /// No check ties PerformNum to TotalNum or FuShu. The setter accepts any int, including 0
        /// and negative values.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public int PerformNum { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return base.GetInt(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29528)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29528)); } }
        /// <summary>
        /// Like Status, this is an unchecked int. Setting it has no effect on Status or on any
        /// other property here.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public int PerformStatus { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return base.GetInt(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29552)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29552)); } }
        /// <summary>
        /// This non-nullable bool is read through GetBool and serialized by JavaBoolConvert rather
        /// than Json.NET's own true/false handling. IsDispart, IsMrks and IsLongPrescription use
        /// the same converter but are nullable and unbox directly.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        [Newtonsoft.Json.JsonConverter(typeof(RenneZa.Common.Converter.JavaBoolConvert))]
        public bool IsExpedited { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return base.GetBool(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29582)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29582)); } }
        /// <summary>
        /// This is a (bool?) cast. A stored true or false reads back as such and null reads back as
        /// null, but an entry holding an int 1 throws InvalidCastException.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        [Newtonsoft.Json.JsonConverter(typeof(RenneZa.Common.Converter.JavaBoolConvert))]
        public System.Nullable<bool> IsDispart { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return (System.Nullable<bool>)this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(7280)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(7280)); } }
        /// <summary>
        /// This is a (decimal) unboxing cast with no nullable. After MeterFactor = 2.5m the entry
        /// holds a boxed decimal that reads back as 2.5. If the entry is null, the getter throws
        /// NullReferenceException, and a boxed double or int throws InvalidCastException.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public decimal MeterFactor { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return (decimal)this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29608)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29608)); } }
        /// <summary>
        /// This uses the same unboxing as MeterFactor but a separate entry, so setting one leaves
        /// the other unchanged.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public decimal MzMeterFactor { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return (decimal)this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29634)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29634)); } }
        /// <summary>
        /// This is a text entry read through GetString.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public string SpecialUsage { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29664)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29664)); } }
        /// <summary>
        /// This is an (int) unboxing cast, so only a boxed Int32 reads back. A boxed long such as
        /// 7L throws InvalidCastException even though 7 fits in an int, and a null entry throws
        /// NullReferenceException.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public int LiaoCheng { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return (int)this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29692)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29692)); } }
        /// <summary>
        /// This decimal is unboxed like MeterFactor. The class derives no amount from it, so
        /// multiplying by a quantity happens wherever it is read.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public decimal UnitPrice { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return (decimal)this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29714)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29714)); } }
        /// <summary>
        /// This is a text entry read through GetString, with no format check on set.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public string HospitalCode { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(4414)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(4414)); } }
        [Newtonsoft.Json.JsonPropertyAttribute]
        public string Spec { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(6532)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(6532)); } }
        /// <summary>
        /// This is a plain int read through GetInt. Any value can be assigned, since the setter has
        /// no range check.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public int FareType { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return base.GetInt(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(8096)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(8096)); } }
        /// <summary>
        /// This is a nullable long cast from GetValue, so null means no value is stored rather than
        /// 0.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public System.Nullable<long> PharmacyId { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return (System.Nullable<long>)this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(210)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(210)); } }
        /// <summary>
        /// This nullable bool goes through JavaBoolConvert for JSON and unboxes with a (bool?)
        /// cast, as IsDispart does.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        [Newtonsoft.Json.JsonConverter(typeof(RenneZa.Common.Converter.JavaBoolConvert))]
        public System.Nullable<bool> IsMrks { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return (System.Nullable<bool>)this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29736)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29736)); } }
        /// <summary>
        /// This is a nullable long cast. It is read and written independently of YjType further
        /// down.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public System.Nullable<long> YjApplyId { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return (System.Nullable<long>)this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29752)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29752)); } }
        /// <summary>
        /// CheckBody and CheckEq below are plain text entries read through GetString.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public string CheckBody { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29774)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29774)); } }
        [Newtonsoft.Json.JsonPropertyAttribute]
        public string CheckEq { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29796)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29796)); } }
        /// <summary>
        /// This is a plain int read through GetInt, so it never reads as null, unlike the nullable
        /// YjApplyId above.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public int YjType { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return base.GetInt(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29814)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29814)); } }
        /// <summary>
        /// Despite the Is prefix, this is a string read with GetString and carries no bool
        /// converter. It is serialized as whatever text is stored.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public string IsPs { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(24422)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(24422)); } }
        /// <summary>
        /// This is an int? cast from GetValue. A boxed int reads back unchanged, and null reads as
        /// null rather than 0.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public System.Nullable<int> GroupOrder { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return (System.Nullable<int>)this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29830)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29830)); } }
        /// <summary>
        /// This is text independent of FrequenceName above.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public string FrequenceCode { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34676)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34676)); } }
        /// <summary>
        /// This is a nullable long cast, matching the other department ids, so callers must handle
        /// null.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public System.Nullable<long> AssistexecDeptId { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return (System.Nullable<long>)this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29884)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29884)); } }
        /// <summary>
        /// DrugCode and SpiritCode below are plain text entries.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public string DrugCode { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(3840)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(3840)); } }
        [Newtonsoft.Json.JsonPropertyAttribute]
        public string SpiritCode { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34706)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34706)); } }
        /// <summary>
        /// This text pairs by name with DrugWayCode but is stored separately.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public string DrugWayName { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(32188)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(32188)); } }
        /// <summary>
        /// This is an int? cast, so a missing group reads as null, not 0. It is independent of the
        /// keyless GroupYzCode (long) and GroupYzCodeType (int) near the end.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public System.Nullable<int> GroupNo { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return (System.Nullable<int>)this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(32370)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(32370)); } }
        /// <summary>
        /// This nullable int is unboxed directly. An entry holding a boxed long throws
        /// InvalidCastException.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public System.Nullable<int> YzIndex { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return (System.Nullable<int>)this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34730)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34730)); } }
        /// <summary>
        /// This is a decimal? cast: a stored 10m reads back as 10 and null as null. Unlike
        /// MeterFactor, a null entry here is a valid value, not an exception.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public System.Nullable<decimal> MinPackageNum { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return (System.Nullable<decimal>)this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29920)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29920)); } }
        /// <summary>
        /// MinPackageName and MinPackageUnit below are text entries unrelated in code to
        /// MinPackageNum.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public string MinPackageName { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29950)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29950)); } }
        [Newtonsoft.Json.JsonPropertyAttribute]
        public string MinPackageUnit { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29982)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29982)); } }
        /// <summary>
        /// This is an int? cast, so null and a boxed int are the only contents that read back.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public System.Nullable<int> SelfFunded { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return (System.Nullable<int>)this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(30014)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(30014)); } }
        /// <summary>
        /// This nullable bool uses JavaBoolConvert, like IsMrks and IsDispart.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        [Newtonsoft.Json.JsonConverter(typeof(RenneZa.Common.Converter.JavaBoolConvert))]
        public System.Nullable<bool> IsLongPrescription { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return (System.Nullable<bool>)this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(31994)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(31994)); } }
        /// <summary>
        /// This is text read with GetString, stored apart from the nullable int PsValue that
        /// follows.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public string PsResult { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(28604)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(28604)); } }
        /// <summary>
        /// This int? is unboxed directly, and null means no value is stored.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public System.Nullable<int> PsValue { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return (System.Nullable<int>)this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34748)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34748)); } }
        /// <summary>
        /// This string is independent of the OperatorId and OperatorName entries above.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public string PsOperator { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34766)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34766)); } }
        /// <summary>
        /// This is a nullable date serialized through JavaDateTimeConvert and unboxed with a
        /// DateTime? cast.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        [Newtonsoft.Json.JsonConverter(typeof(RenneZa.Common.Converter.JavaDateTimeConvert))]
        public System.Nullable<System.DateTime> PsRegDate { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return (System.Nullable<System.DateTime>)this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34790)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34790)); } }
        /// <summary>
        /// This uses the same converter and cast as PsRegDate but its own entry, so the two dates
        /// never overwrite each other.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        [Newtonsoft.Json.JsonConverter(typeof(RenneZa.Common.Converter.JavaDateTimeConvert))]
        public System.Nullable<System.DateTime> PsDate { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return (System.Nullable<System.DateTime>)this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34812)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34812)); } }
        /// <summary>
        /// This is a text entry read through GetString.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public string PsBatch { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34828)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34828)); } }
        /// <summary>
        /// This is an int? cast, so a boxed int reads back and null stays null.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public System.Nullable<int> PsNurseSign { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return (System.Nullable<int>)this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34846)); } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.SetValue((object)value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34846)); } }
        /// <summary>
        /// NoInlining keeps the JIT from inlining this constructor, as it does for every accessor
        /// above. The four keyless accessors below do not carry it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public MzYzRec() {
            // This call runs after DictionaryModel's constructor has finished. The constructor
            // takes no arguments and assigns no property.
            cJxwT5Abi5ieaPFhYb.VGBw0HDkD6ecRxNgrT.Q8VTS9Kzl3PlD();
        }

        /// <summary>
        /// This calls GetString and SetValue with no key argument, unlike every property above.
        /// Which entry it uses is settled by those base overloads.
        /// </summary>
        [JsonProperty]
        public string FlowCode { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// This is a long read through the keyless GetLong, and it is a separate member from the
        /// int? GroupNo above.
        /// </summary>
        [JsonProperty]
        public long GroupYzCode { get => GetLong(); set => SetValue(value); }

        /// <summary>
        /// This is an int read through the keyless GetInt, and it is set independently of
        /// GroupYzCode.
        /// </summary>
        [JsonProperty]
        public int GroupYzCodeType { get => GetInt(); set => SetValue(value); }

        /// <summary>
        /// JsonProperty with no name makes Json.NET write this member as "state", so the JSON key
        /// keeps the member's lower-case spelling.
        /// </summary>
        [JsonProperty]
        public string state { get => GetString(); set => SetValue(value); }
    }
}
