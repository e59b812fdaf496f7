/*
 * Drug-dispensing prescription model that extends PrescriptionBase with department, doctor, bed,
 * dispensing and detail properties. Most values are kept in the inherited keyed store: older
 * properties pass explicit keys, while the [JsonProperty] members call the helpers with no key
 * argument. GzHealthPatientCode and PrescriptionDetails are plain members outside that store.
 * Setting ExeIndex also rewrites ComeFrom, so the order in which callers set these two matters.
 */
using System;
using System.Collections.Generic;
using RenneZa.His.Models.Db;
using Newtonsoft.Json;

namespace RenneZa.His.Models.View
{
    /// <summary>  
    ///药方 
    /// </summary>  
    public class YaoFangPrescription : PrescriptionBase
    {
        #region 药方属性
        /// <summary>
        /// 科室
        /// </summary>
        public long DeptCode
        {
            get { return GetLong("DeptCode"); }
            set { SetValue(value, "DeptCode"); }
        }

        /// <summary>
        /// 医师
        /// </summary>
        public long DoctorCode
        {
            get { return GetLong("DoctorCode"); }
            set { SetValue(value, "DoctorCode"); }
        }

        /// <summary>
        /// 床号
        /// </summary>
        public string BedNo
        {
            get { return GetString("BedNo"); }
            set { SetValue(value, "BedNo"); }
        }

        /// <summary>
        /// 处方单号
        /// </summary>
        public long YaoFangCode
        {
            // The key is "Yfcode", not the property name.
            get { return GetLong("Yfcode"); }
            set { SetValue(value, "Yfcode"); }
        }

        /// <summary>
        /// 发药人
        /// </summary>
        public string SendPerson
        {
            get { return GetString("SendPerson"); }
            set { SetValue(value, "SendPerson"); }
        }

        /// <summary>
        /// 发药时间
        /// </summary>
        public DateTime? SendTime
        {
            // A missing value casts to null, but a stored value of another type makes this cast
            // throw.
            get { return (DateTime?)GetValue("SendTime"); }
            set { SetValue(value, "SendTime"); }
        }

        /// <summary>
        /// 来自 自动生成zydoc YZ  其他默认
        /// </summary>
        public string ComeFrom
        {
            // Overwritten whenever ExeIndex is set, so assign ComeFrom after ExeIndex if it must
            // keep a different value.
            get { return GetString("ComeFrom"); }
            set { SetValue(value, "ComeFrom"); }
        }

        /// <summary>
        /// 医嘱执行分摊序号
        /// </summary>
        public long? ExeIndex
        {
            get { return (long?)GetValue("ExeIndex"); }
            // Setting ExeIndex also sets ComeFrom. For example, 3 gives "YZ", while 0, a negative
            // number or null gives "", because a lifted comparison with null is false.
            set { SetValue(value, "ExeIndex"); if (value > 0) ComeFrom = "YZ"; else ComeFrom = ""; }
        }

        /// <summary>
        /// 是否中药
        /// </summary>
        public int ChnFlag
        {
            // Hides the base ChnFlag but uses the same "ChnFlag" key on the same instance, so both
            // declarations read and write one value.
            get { return GetInt("ChnFlag"); }
            set { SetValue(value, "ChnFlag"); }
        }

        public string PatientType
        {
            get { return GetString("PatientType"); }
            set { SetValue(value, "PatientType"); }
        }

        /// <summary>
        /// An auto-property, so unlike its neighbours it is not held in the keyed store.
        /// </summary>
        public string GzHealthPatientCode { get; set; }

        public string ZyCode
        {
            // Like ChnFlag, this hides the base ZyCode and shares the "ZyCode" key with it.
            get { return GetString("ZyCode"); }
            set { SetValue(value, "ZyCode"); }
        }

        /// <summary>
        /// 病人年龄
        /// </summary>
        public string Age
        {
            get { return GetString("Age"); }
            set { SetValue(value, "Age"); }
        }

        public string AgeMonthDay
        {
            get { return GetString("AgeMonthDay"); }
            set { SetValue(value, "AgeMonthDay"); }
        }
        #endregion

        /// <summary>
        /// A plain backing field outside the keyed store and separate from Details; it holds
        /// ZyPrescriptionDetailExt items, not ZyYaoFangPrescriptionDetail.
        /// </summary>
        private List<ZyPrescriptionDetailExt> _PrescriptionDetails;

        public List<ZyPrescriptionDetailExt> PrescriptionDetails
        {
            get { return _PrescriptionDetails; }
            set { _PrescriptionDetails = value; }
        }

        /// <summary>
        /// The keyed accessors below pass no key string, unlike the ones above.
        /// </summary>
        [JsonProperty]
        public List<ZyYaoFangPrescriptionDetail> Details { get => GetValue<List<ZyYaoFangPrescriptionDetail>>(); set => SetValue(value); }

        [JsonProperty]
        public int DetailsCount { get => GetInt(); set => SetValue(value); }

        [JsonProperty]
        public int FyStatus { get => GetInt(); set => SetValue(value); }

        [JsonProperty]
        public string Id { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string MemoryIds { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string MemoryNames { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string TraceNo { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public int VerifyYzy { get => GetInt(); set => SetValue(value); }
    }
}
