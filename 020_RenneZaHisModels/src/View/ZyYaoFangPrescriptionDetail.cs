/*
 * Extends an inpatient prescription detail with extra fields: a selection flag, the patient name,
 * production unit and batch, origin, insurance codes and names, counts and further text values.
 * Most of these values live in the inherited keyed store. The upper group names its keys as string
 * literals. The group marked [JsonProperty] calls the GetString, GetValue and SetValue overloads
 * without a key. MaxBackCoun is the only property held in a private field outside that store.
 */
using RenneZa.His.Models.Db;
using Newtonsoft.Json;

namespace RenneZa.His.Models.View
{
    public class ZyYaoFangPrescriptionDetail : ZyPrescriptionDetail
    {
        public bool IsSelected { get { return GetBool("IsSelected"); } set { SetValue(value, "IsSelected"); } }
        public string PatientName { get { return GetString("PatientName"); } set { SetValue(value, "PatientName"); } }
        public string ProduceUnit
        {
            get { return GetString("ProduceUnit"); }
            set { SetValue(value, "ProduceUnit"); }
        }
        public string ProduceBatchNo
        {
            get { return GetString("ProduceBatchNo"); }
            set { SetValue(value, "ProduceBatchNo"); }
        }

        public string OriginPlace { get { return GetString("OriginPlace"); } set { SetValue(value, "OriginPlace"); } }
        public string CountryYbCode { get { return GetString("CountryYbCode"); } set { SetValue(value, "CountryYbCode"); } }
        public string CountryYbName { get { return GetString("CountryYbName"); } set { SetValue(value, "CountryYbName"); } }
        public string PayType { get { return GetString("PayType"); } set { SetValue(value, "PayType"); } }
        public string YbCode { get { return GetString("YbCode"); } set { SetValue(value, "YbCode"); } }
        public string YbName { get { return GetString("YbName"); } set { SetValue(value, "YbName"); } }

        public int BackCount { get { return GetInt("BackCount"); } set { SetValue(value, "BackCount"); } }

        /// <summary>
        /// Backs MaxBackCoun. As a plain field it starts at 0 on every new instance and is not part
        /// of the keyed store that the other properties share.
        /// </summary>
        private int maxBackCount = 0;

        /// <summary>
        /// The getter and setter touch only maxBackCount and do no checking. Nothing in this class
        /// ties this value to BackCount.
        /// </summary>
        public int MaxBackCoun { get { return maxBackCount; } set { maxBackCount = value; } }

        /// <summary>
        /// [JsonProperty] makes Newtonsoft.Json serialize each of these members under its own
        /// property name. Each one passes no key to the store accessor, unlike the literal-key
        /// properties above.
        /// </summary>
        [JsonProperty]
        public long? Amount { get => GetValue<long?>(); set => SetValue(value); }

        /// <summary>
        /// CreatedTime is held as a string, not a date, so any parsing or formatting has to happen
        /// outside this class.
        /// </summary>
        [JsonProperty]
        public string CreatedTime { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string DosageUnit { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string DrugBatchNo { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string Executor { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string MedicationGroupNo { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string Mo { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string PatientCode { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string Sample { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string SampleUnit { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string Supplier { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string SupplierInvoiceCost { get => GetString(); set => SetValue(value); }
    }
}
