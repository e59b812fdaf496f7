/*
 * Bundles one request's patient, apply bill, test groups, projects, flow records, result
 * comparisons and equipment results into a single DictionaryModel. Each of these is serialized by
 * Newtonsoft.Json under a short camel-case name. Most values are stored in the inherited key-value
 * store. The storage keys do not always match the property names: Patient uses "PatientInfo" and
 * ApplyInfo uses "ApplyBill". Code that reads the store by key must therefore use those keys. The
 * list getters cast directly, so a list is null until it is assigned.
 */
using System.Collections.Generic;
using RenneZa.Lis.Models.Db;
using Newtonsoft.Json;
using RenneZa.Common.Model;

namespace RenneZa.Lis.Valid
{
    public class ApplyPatientInfo : DictionaryModel
    {
        /// <summary>
        /// Kept in a private field rather than the key-value store used by every other property
        /// here.
        /// </summary>
        private bool isResultRegist;
        public bool IsResultRegist
        {
            get { return isResultRegist; }
            set { isResultRegist = value; }
        }



        /// <summary>
        /// Patient is stored under the "PatientInfo" key but serialized as "patientInfo"; when it
        /// is null, the property is left out of the JSON.
        /// </summary>
        [JsonProperty(PropertyName = "patientInfo", NullValueHandling = NullValueHandling.Ignore)]
        public PatientInfo Patient
        {
            get
            {
                return (PatientInfo)GetValue("PatientInfo");
            }
            set
            {
                SetValue(value, "PatientInfo");
            }
        }

        /// <summary>
        /// Unlike the other members, this one has no NullValueHandling.Ignore, so a null bill is
        /// still written as "applyBill": null under the serializer's default settings.
        /// </summary>
        [JsonProperty(PropertyName = "applyBill")]
        public ApplyBill ApplyInfo
        {
            get
            {
                return (ApplyBill)GetValue("ApplyBill");
            }
            set
            {
                SetValue(value, "ApplyBill");
            }
        }

        /// <summary>
        /// The AppplyGroup type name is used here as declared.
        /// </summary>
        [JsonProperty(PropertyName = "groups", NullValueHandling = NullValueHandling.Ignore)]
        public List<AppplyGroup> ApplyGroupDatas
        {
            get { return (List<AppplyGroup>)GetValue("ApplyGroupDatas"); }
            set { SetValue(value, "ApplyGroupDatas"); }
        }

        /// <summary>
        /// The property name ApplyTordaVioatas matches its storage key exactly. It serializes as
        /// "projects".
        /// </summary>
        [JsonProperty(PropertyName = "projects", NullValueHandling = NullValueHandling.Ignore)]
        public List<ApplyProject> ApplyTordaVioatas
        {
            get { return (List<ApplyProject>)GetValue("ApplyTordaVioatas"); }
            set { SetValue(value, "ApplyTordaVioatas"); }
        }

        [JsonProperty(PropertyName = "records", NullValueHandling = NullValueHandling.Ignore)]
        public List<FlowRecord> Records
        {
            get { return (List<FlowRecord>)GetValue("Records"); }
            set { SetValue(value, "Records"); }
        }

        /// <summary>
        /// Serialized as "resultCompare" (singular), while the property and its storage key are
        /// plural.
        /// </summary>
        [JsonProperty(PropertyName = "resultCompare", NullValueHandling = NullValueHandling.Ignore)]
        public List<DbResultCompare> ResultCompares
        {
            get { return (List<DbResultCompare>)GetValue("ResultCompares"); }
            set { SetValue(value, "ResultCompares"); }
        }

        [JsonProperty(PropertyName = "equipDatas", NullValueHandling = NullValueHandling.Ignore)]
        public List<HospitalEquipResult> EquipDatas
        {
            get
            {
                // The direct cast throws if a value of another type sits under "EquipDatas",
                // rather than returning null.
                return (List<HospitalEquipResult>)GetValue("EquipDatas");
            }
            set
            {
                SetValue(value, "EquipDatas");
            }
        }

        /// <summary>
        /// 是否已打印导管标签
        /// </summary>
        public int IsDg { get => GetInt("IsDg"); set => SetValue(value, "IsDg"); }

        /// <summary>
        /// 是否已打印条码
        /// </summary>
        public int IsBarcode { get => GetInt("IsBarcode"); set => SetValue(value, "IsBarcode"); }

        /// <summary>
        /// 是否勾选
        /// </summary>
        public int IsCheck { get => GetInt("IsCheck"); set => SetValue(value, "IsCheck"); }

        /// <summary>
        /// 报告查看次数
        /// </summary>
        public int IsViewReport { get => GetInt("IsViewReport"); set => SetValue(value, "IsViewReport"); }

        /// <summary>
        /// 是否需要重新加载病人
        /// </summary>
        public bool IsWsReload { get => GetBool("IsWsReload"); set => SetValue(value, "IsWsReload"); }

        /// <summary>
        /// 病人 Id
        /// </summary>
        public System.Guid PatientId { get => GetValue("PatientId") is System.Guid vPatientId ? vPatientId : System.Guid.Empty; set => SetValue(value, "PatientId"); }

        /// <summary>
        /// 报告 Id
        /// </summary>
        public string ReportId { get => GetString("ReportId"); set => SetValue(value, "ReportId"); }
    }
}
