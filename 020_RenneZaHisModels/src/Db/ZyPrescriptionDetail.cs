/*
 * Defines a record whose properties keep no storage of their own: each getter reads, and each
 * setter writes, an entry in the keyed store inherited from DictionaryModel. Most properties name
 * a fixed snake_case key, so a property and its key must always be edited together. The rest pass
 * no key and leave the choice to the base-class overloads. Json.NET serializes every property
 * marked with JsonProperty, and three of them also pass through the custom converters named in
 * their attributes. Nullable properties unbox the stored object directly, so each such entry must
 * hold exactly that property's type or null.
 */
using System;
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// Values set through these properties live in the base class's store, so any other code that
    /// reads the same keys sees them too. Apart from the constant at the end, the class adds no
    /// fields.
    /// </summary>
    public class ZyPrescriptionDetail : DictionaryModel
    {
        /// <summary>
        /// Id is read through the typed GetLong accessor, while the nullable long properties below
        /// use a cast. What Id returns for a missing or null entry is therefore decided by GetLong,
        /// not by code here.
        /// </summary>
        [JsonProperty]
        public long Id
        {
            get
            {
                return GetLong("id");
            }
            set
            {
                SetValue(value, "id");
            }
        }

        /// <summary>
        /// String properties go through GetString, so any conversion of a non-string entry is up to
        /// the base class. The key passed to SetValue must match the one passed to GetString, or a
        /// value written here cannot be read back.
        /// </summary>
        [JsonProperty]
        public string RegisterId
        {
            get
            {
                return GetString("register_id");
            }
            set
            {
                SetValue(value, "register_id");
            }
        }

        [JsonProperty]
        public string PrescriptNo
        {
            get
            {
                return GetString("prescript_no");
            }
            set
            {
                SetValue(value, "prescript_no");
            }
        }

        /// <summary>
        /// JavaDateTimeConvert is used only when Json.NET reads or writes this property. The
        /// getter's (DateTime?) cast is a plain unboxing, so an entry stored as a date string under
        /// "prescript_time" throws InvalidCastException on read, while a null entry returns null.
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? PrescriptTime
        {
            get
            {
                return (DateTime?)GetValue("prescript_time");
            }
            set
            {
                SetValue(value, "prescript_time");
            }
        }

        [JsonProperty]
        public string PrescribeDoctor
        {
            get
            {
                return GetString("prescribe_doctor");
            }
            set
            {
                SetValue(value, "prescribe_doctor");
            }
        }

        /// <summary>
        /// Unboxing to long? accepts only a boxed long or null. For example, a boxed int 1 stored
        /// under "sign" throws InvalidCastException when read. The same rule holds for every long?
        /// property in this class.
        /// </summary>
        [JsonProperty]
        public long? Sign
        {
            get
            {
                return (long?)GetValue("sign");
            }
            set
            {
                SetValue(value, "sign");
            }
        }

        [JsonProperty]
        public string ItemCode
        {
            get
            {
                return GetString("item_code");
            }
            set
            {
                SetValue(value, "item_code");
            }
        }

        [JsonProperty]
        public string ItemName
        {
            get
            {
                return GetString("item_name");
            }
            set
            {
                SetValue(value, "item_name");
            }
        }

        [JsonProperty]
        public string Specs
        {
            get
            {
                return GetString("specs");
            }
            set
            {
                SetValue(value, "specs");
            }
        }

        [JsonProperty]
        public string Unit
        {
            get
            {
                return GetString("unit");
            }
            set
            {
                SetValue(value, "unit");
            }
        }

        /// <summary>
        /// Quantity is non-nullable and read with GetDecimal, unlike the decimal? properties that
        /// follow. Its result for an absent entry comes from that base method.
        /// </summary>
        [JsonProperty]
        public decimal Quantity
        {
            get
            {
                return GetDecimal("quantity");
            }
            set
            {
                SetValue(value, "quantity");
            }
        }

        /// <summary>
        /// Each decimal? getter unboxes, so a value stored as a boxed double, such as 12.5 under
        /// "price", throws instead of converting. Price, Money and Quantity are separate entries,
        /// and nothing here derives one from another, so setting Quantity leaves Money unchanged.
        /// </summary>
        [JsonProperty]
        public decimal? Price
        {
            get
            {
                return (decimal?)GetValue("price");
            }
            set
            {
                SetValue(value, "price");
            }
        }

        [JsonProperty]
        public decimal? Money
        {
            get
            {
                return (decimal?)GetValue("money");
            }
            set
            {
                SetValue(value, "money");
            }
        }

        [JsonProperty]
        public string CostCategoryId
        {
            get
            {
                return GetString("cost_category_id");
            }
            set
            {
                SetValue(value, "cost_category_id");
            }
        }

        [JsonProperty]
        public long? FaDrugStatus
        {
            get
            {
                return (long?)GetValue("fa_drug_status");
            }
            set
            {
                SetValue(value, "fa_drug_status");
            }
        }

        /// <summary>
        /// RefundQuantity and AlreadyRefundQuantity use separate keys. This class neither compares
        /// them nor checks either one against Quantity.
        /// </summary>
        [JsonProperty]
        public decimal? RefundQuantity
        {
            get
            {
                return (decimal?)GetValue("refund_quantity");
            }
            set
            {
                SetValue(value, "refund_quantity");
            }
        }

        [JsonProperty]
        public string OperatorId
        {
            get
            {
                return GetString("operator_id");
            }
            set
            {
                SetValue(value, "operator_id");
            }
        }

        [JsonProperty]
        public string UploadSign
        {
            get
            {
                return GetString("upload_sign");
            }
            set
            {
                SetValue(value, "upload_sign");
            }
        }

        [JsonProperty]
        public string DosageForm
        {
            get
            {
                return GetString("dosage_form");
            }
            set
            {
                SetValue(value, "dosage_form");
            }
        }

        [JsonProperty]
        public decimal? AlreadyRefundQuantity
        {
            get
            {
                return (decimal?)GetValue("already_refund_quantity");
            }
            set
            {
                SetValue(value, "already_refund_quantity");
            }
        }

        /// <summary>
        /// The department ids are long? while CostCategoryId and OperatorId are strings. A value
        /// loaded into the store under these keys must already carry the matching type, or the
        /// casts will fail.
        /// </summary>
        [JsonProperty]
        public long? AuditDeptId
        {
            get
            {
                return (long?)GetValue("audit_dept_id");
            }
            set
            {
                SetValue(value, "audit_dept_id");
            }
        }

        [JsonProperty]
        public long? PrescriptDept
        {
            get
            {
                return (long?)GetValue("prescript_dept");
            }
            set
            {
                SetValue(value, "prescript_dept");
            }
        }

        [JsonProperty]
        public decimal? ExecUnitPrice
        {
            get
            {
                return (decimal?)GetValue("exec_unit_price");
            }
            set
            {
                SetValue(value, "exec_unit_price");
            }
        }

        [JsonProperty]
        public string HospitalCode
        {
            get
            {
                return GetString("hospital_code");
            }
            set
            {
                SetValue(value, "hospital_code");
            }
        }

        [JsonProperty]
        public long? YzIndex
        {
            get
            {
                return (long?)GetValue("yz_index");
            }
            set
            {
                SetValue(value, "yz_index");
            }
        }

        [JsonProperty]
        public string PackName
        {
            get
            {
                return GetString("pack_name");
            }
            set
            {
                SetValue(value, "pack_name");
            }
        }

        [JsonProperty]
        public string Usage
        {
            get
            {
                return GetString("usage");
            }
            set
            {
                SetValue(value, "usage");
            }
        }

        [JsonProperty]
        public string Dosage
        {
            get
            {
                return GetString("dosage");
            }
            set
            {
                SetValue(value, "dosage");
            }
        }

        [JsonProperty]
        public string FrequencyName
        {
            get
            {
                return GetString("frequency_name");
            }
            set
            {
                SetValue(value, "frequency_name");
            }
        }

        /// <summary>
        /// DbId is an entry of its own under "db_id". Writing it does not change Id, which reads
        /// "id".
        /// </summary>
        [JsonProperty]
        public long? DbId
        {
            get
            {
                return (long?)GetValue("db_id");
            }
            set
            {
                SetValue(value, "db_id");
            }
        }

        /// <summary>
        /// IsBaby and FuShu are kept as strings exactly as stored. Unlike IsGetMedicine, this class
        /// never turns them into a bool.
        /// </summary>
        [JsonProperty]
        public string IsBaby
        {
            get
            {
                return GetString("is_baby");
            }
            set
            {
                SetValue(value, "is_baby");
            }
        }

        [JsonProperty]
        public string FuShu
        {
            get
            {
                return GetString("fu_shu");
            }
            set
            {
                SetValue(value, "fu_shu");
            }
        }

        [JsonProperty]
        public long? RefundCode
        {
            get
            {
                return (long?)GetValue("refund_code");
            }
            set
            {
                SetValue(value, "refund_code");
            }
        }

        [JsonProperty]
        public string DrugStockId
        {
            get
            {
                return GetString("drug_stock_id");
            }
            set
            {
                SetValue(value, "drug_stock_id");
            }
        }

        /// <summary>
        /// JavaBoolConvert applies only to this property's JSON form. In memory the entry must be a
        /// boxed bool or null, since the getter unboxes it with a (bool?) cast.
        /// </summary>
        [JsonConverter(typeof(JavaBoolConvert))]
        [JsonProperty]
        public bool? IsGetMedicine
        {
            get
            {
                return (bool?)GetValue("is_get_medicine");
            }
            set
            {
                SetValue(value, "is_get_medicine");
            }
        }

        /// <summary>
        /// CreateDate follows the same converter and unboxing rules as PrescriptTime. It reads the
        /// separate "create_date" entry, so setting one date never fills in the other.
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? CreateDate
        {
            get
            {
                return (DateTime?)GetValue("create_date");
            }
            set
            {
                SetValue(value, "create_date");
            }
        }

        [JsonProperty]
        public string ChrgitmLv
        {
            get
            {
                return GetString("chrgitm_lv");
            }
            set
            {
                SetValue(value, "chrgitm_lv");
            }
        }

        [JsonProperty]
        public string SpecialUsage
        {
            get
            {
                return GetString("special_usage");
            }
            set
            {
                SetValue(value, "special_usage");
            }
        }

        /// <summary>
        /// Frequency passes no key to GetString or SetValue, so its entry is chosen by those
        /// base-class overloads rather than written here. FrequencyName above is a separate
        /// property with its own explicit "frequency_name" key.
        /// </summary>
        [JsonProperty]
        public string Frequency { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// Columns of the list-cost rows (/zy-prescription-detail/list-cost), keyed by their own names.
        /// </summary>
        [JsonProperty]
        public string decDate { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// Like decDate, each column here uses the keyless overloads. Renaming one of these
        /// properties may therefore change how it is stored and serialized together.
        /// </summary>
        [JsonProperty]
        public string vchDate { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string vchName { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string vchChargeTypeName { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string vchPrescriptionNo { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string vchReceiveName { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string vchOpenName { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string vchDeptName { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string vchUserName { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string vchStatName { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// title uses the same keyless access as the list-cost columns above it. No other property
        /// in this class reads or sets it.
        /// </summary>
        [JsonProperty]
        public string title { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// Response node holding the detail rows of the patient cost-detail and audit queries.
        /// </summary>
        public const string GET_PRESCRIPTION_DETAIL = "zy_prescription_detail";
    }
}
