/*
 * Holds the criteria for an inpatient query: a TimeType selector with a Begin/End range, a
 * Key/Value pair naming what to match, the MzOrZy type and the AreaClassify institution. Each
 * property only reads or writes a backing field, and Value is auto-implemented. Nothing checks the
 * values, so Begin may fall after End and unset strings stay null.
 */
namespace RenneZa.His.YiBao.Model
{
    /// <summary>
    /// 住院病人查询参数类
    /// </summary>
    public class YBZhuYuanPatientQueryParams : YBObject
    {
        /// <summary>
        /// Backing fields wtb through wtg hold TimeType, Begin, End, Key, MzOrZy and AreaClassify,
        /// in that order. Value has no field here because the compiler generates its storage.
        /// </summary>
        private string wtb;
        /// <summary>
        /// wtc and wtd are DateTime structs, so an unassigned Begin or End reads as
        /// DateTime.MinValue rather than as absent. A caller that needs an open range must handle
        /// that value itself.
        /// </summary>
        private System.DateTime wtc;
        private System.DateTime wtd;
        private string wte;
        private string wtf;
        private string wtg;
        /// <summary>
        /// 查询方式
        /// </summary>
        public string TimeType { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return wtb; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { wtb = value; } }
        /// <summary>
        /// 发生开始时间
        /// </summary>
        public System.DateTime Begin { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return wtc; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { wtc = value; } }
        /// <summary>
        /// 发生结束时间
        /// </summary>
        public System.DateTime End { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return wtd; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { wtd = value; } }
        /// <summary>
        /// 查询类型
        /// </summary>
        public string Key { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return wte; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { wte = value; } }
        /// <summary>
        /// 查询值: the value searched for under Key (e.g. the patient's number when Key is "patientId").
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        /// 门诊类型
        /// </summary>
        public string MzOrZy { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return wtf; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { wtf = value; } }
        /// <summary>
        /// 医保机构
        /// </summary>
        public string AreaClassify { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return wtg; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { wtg = value; } }

        /// <summary>
        /// The constructor assigns nothing, so every string property starts as null and both dates
        /// start at DateTime.MinValue until a caller sets them.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public YBZhuYuanPatientQueryParams()
        {
        }
    }
}
