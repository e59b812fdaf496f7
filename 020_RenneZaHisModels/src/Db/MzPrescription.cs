/*
 * Holds a prescription record as a flat set of named values kept in the key-value storage
 * inherited from DictionaryModel, with no backing fields of its own. Each getter reads its value
 * back through a base-class helper and each setter writes it through SetValue, so the property
 * layer adds no checks, defaults or derived values. Every member carries JsonProperty, so
 * Newtonsoft.Json maps it by its property name in both directions. Date and flag members are also
 * routed through JavaDateTimeConvert or JavaBoolConvert. The properties up to OtherDiagnosisCode
 * pass an explicit string key; those from Amt onward pass none.
 */
namespace RenneZa.His.Models.Db
{
    using Newtonsoft.Json;
    using System;
    using RenneZa.Common.Converter;
    using RenneZa.Common.Model;

    /// <summary>
    /// Declares no fields, constructor or methods, so all state lives in the inherited dictionary,
    /// and a value written through one property is read back only by a getter that uses the same
    /// entry.
    /// </summary>
    public class MzPrescription : DictionaryModel
    {
        /// <summary>
        /// 处方编码
        /// </summary>
        [JsonProperty]
        public string Code 
        { 
            // The key string in the getter must match the one in the setter exactly; if the two
            // differed, the setter would write one entry and the getter would read another, and
            // nothing here would fail at compile time.
            get => this.GetString("Code"); 
            set => SetValue(value, "Code");
        }

        /// <summary>
        /// 姓名
        /// </summary>
        [JsonProperty]
        public string Name 
        { 
            get => this.GetString("Name"); 
            set => SetValue(value, "Name");
        }

        /// <summary>
        /// 姓名首拼
        /// </summary>
        [JsonProperty]
        public string PyCode 
        { 
            get => this.GetString("PyCode"); 
            set => SetValue(value, "PyCode");
        }

        /// <summary>
        /// 性别
        /// </summary>
        [JsonProperty]
        public string Sex 
        { 
            get => this.GetString("Sex"); 
            set => SetValue(value, "Sex");
        }

        /// <summary>
        /// 出生日期
        /// </summary>
        [JsonProperty, JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? Birthday 
        { 
            // This is an unboxing cast, so the stored object must be null or a boxed DateTime; a
            // null entry gives a null Birthday, while an entry of another type, such as a date
            // string, throws InvalidCastException here instead of being parsed.
            get => (DateTime?)GetValue("Birthday"); 
            set => SetValue(value, "Birthday");
        }

        /// <summary>
        /// 就诊地址
        /// </summary>
        [JsonProperty]
        public string Address 
        { 
            get => this.GetString("Address"); 
            set => SetValue(value, "Address");
        }

        /// <summary>
        /// 医保卡号
        /// </summary>
        [JsonProperty]
        public string YbCard 
        { 
            get => this.GetString("YbCard"); 
            set => SetValue(value, "YbCard");
        }

        /// <summary>
        /// 患者编号
        /// </summary>
        [JsonProperty]
        public string PersonCode 
        { 
            get => this.GetString("PersonCode"); 
            set => SetValue(value, "PersonCode");
        }

        /// <summary>
        /// 身份证号
        /// </summary>
        [JsonProperty]
        public string CardId 
        { 
            get => this.GetString("CardId"); 
            set => SetValue(value, "CardId");
        }

        /// <summary>
        /// 医疗类型编码（对应与医保数据字典X_BI_ME_TYPE)
        /// </summary>
        [JsonProperty]
        public int MedicalTypeCode 
        { 
            // Unlike the nullable members, this int cannot report that no value was set; callers
            // see whatever GetInt returns for the key, so a code of 0 cannot be told apart from
            // absence at this level.
            get => this.GetInt("MedicalTypeCode"); 
            set => SetValue(value, "MedicalTypeCode");
        }

        /// <summary>
        /// 开方医生编码
        /// </summary>
        [JsonProperty]
        public string SendDoctorId 
        { 
            get => this.GetString("SendDoctorId"); 
            set => SetValue(value, "SendDoctorId");
        }

        /// <summary>
        /// 开方医生名称
        /// </summary>
        [JsonProperty]
        public string SendDoctorName 
        { 
            get => this.GetString("SendDoctorName"); 
            set => SetValue(value, "SendDoctorName");
        }

        /// <summary>
        /// 开方科室名称
        /// <para>门诊挂号单上或HIS系统上的科室</para><para>
        /// 《处方规范》要求：不得使用小科室名</para>
        /// </summary>
        [JsonProperty]
        public string SendDeptName 
        { 
            get => this.GetString("SendDeptName"); 
            set => SetValue(value, "SendDeptName");
        }

        /// <summary>
        /// 接受医生编码
        /// </summary>
        [JsonProperty]
        public string ReceiveDoctorId 
        { 
            get => this.GetString("ReceiveDoctorId"); 
            set => SetValue(value, "ReceiveDoctorId");
        }

        /// <summary>
        /// 接受医生名称
        /// </summary>
        [JsonProperty]
        public string ReceiveDoctorName 
        { 
            get => this.GetString("ReceiveDoctorName"); 
            set => SetValue(value, "ReceiveDoctorName");
        }

        /// <summary>
        /// 接受科室编码
        /// </summary>
        [JsonProperty]
        public string ReceiveDeptId 
        { 
            get => this.GetString("ReceiveDeptId"); 
            set => SetValue(value, "ReceiveDeptId");
        }

        /// <summary>
        /// 西医诊断编码
        /// </summary>
        [JsonProperty]
        public string DiseaseCode 
        { 
            get => this.GetString("DiseaseCode"); 
            set => SetValue(value, "DiseaseCode");
        }

        /// <summary>
        /// 西医诊断名称
        /// </summary>
        [JsonProperty]
        public string DiseaseName 
        { 
            get => this.GetString("DiseaseName"); 
            set => SetValue(value, "DiseaseName");
        }

        /// <summary>
        /// 取药药房编码
        /// </summary>
        [JsonProperty]
        public long? PharmacyId 
        { 
            // The (long?) cast only unboxes an exact boxed long or null; a boxed int 5 would throw
            // rather than widen to 5L, so any value stored under this key must already be a long.
            get => (long?)GetValue("PharmacyId"); 
            set => SetValue(value, "PharmacyId");
        }

        /// <summary>
        /// 处方总价
        /// </summary>
        [JsonProperty]
        public decimal? TotalFee 
        { 
            // The same unboxing rule applies: a boxed 12.5m reads back as 12.5m, but a boxed
            // double 12.5 under this key would throw instead of converting.
            get => (decimal?)GetValue("TotalFee"); 
            set => SetValue(value, "TotalFee");
        }

        /// <summary>
        /// 门诊处方类型（参照His字典）
        /// </summary>
        [JsonProperty]
        public string MzType 
        { 
            get => this.GetString("MzType"); 
            set => SetValue(value, "MzType");
        }

        /// <summary>
        /// 病历录入状态（1暂存、2确定，对应于EMR->JBXX_SZ.REGSTATUS)
        /// </summary>
        [JsonProperty]
        public int? RegStatus 
        { 
            // Null means no status is stored; the documented values 1 and 2 are not checked, so
            // the setter forwards any int, including 0 or negatives, without a range test.
            get => (int?)GetValue("RegStatus"); 
            set => SetValue(value, "RegStatus");
        }

        /// <summary>
        /// 处方状态（对应医保数据字典X_BI_PS_STATUS，参考HIS系统中使用，保留：0作废（未发上报）、1处方上传、2处方划价）
        /// </summary>
        [JsonProperty]
        public int? Status 
        { 
            // The documented codes 0, 1 and 2 are not enforced here either; any int, or null, is
            // accepted and serialized as given.
            get => (int?)GetValue("Status"); 
            set => SetValue(value, "Status");
        }

        /// <summary>
        /// 处方日期
        /// <para>时间格式：YYYY-MM-DD HH24:MI:ss</para>
        /// </summary>
        [JsonProperty, JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? RecDate 
        { 
            // The format in the summary is not applied in this class; the getter returns a
            // DateTime? and turning it into or out of JSON text is left to JavaDateTimeConvert.
            get => (DateTime?)GetValue("RecDate"); 
            set => SetValue(value, "RecDate");
        }

        /// <summary>
        /// 发药时间
        /// </summary>
        [JsonProperty, JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? ChargeTime 
        { 
            get => (DateTime?)GetValue("ChargeTime"); 
            set => SetValue(value, "ChargeTime");
        }

        /// <summary>
        /// 划价员编码
        /// </summary>
        [JsonProperty]
        public string OperatorId 
        { 
            get => this.GetString("OperatorId"); 
            set => SetValue(value, "OperatorId");
        }

        /// <summary>
        /// 医院编码
        /// </summary>
        [JsonProperty]
        public string HospitalCode 
        { 
            get => this.GetString("HospitalCode"); 
            set => SetValue(value, "HospitalCode");
        }

        /// <summary>
        /// 患者联系人
        /// </summary>
        [JsonProperty]
        public string ContactPerson 
        { 
            get => this.GetString("ContactPerson"); 
            set => SetValue(value, "ContactPerson");
        }

        /// <summary>
        /// 职业
        /// </summary>
        [JsonProperty]
        public string Profession 
        { 
            get => this.GetString("Profession"); 
            set => SetValue(value, "Profession");
        }

        /// <summary>
        /// 是否为初次就诊
        /// <para>在EMR->JBXX_SZ.ISFIRST中获取(0初次、1复诊)</para>
        /// </summary>
        [JsonProperty, JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsFirstVisit 
        { 
            // This is a three-state flag that is null when unset, otherwise true or false. The
            // getter's cast needs a boxed bool or null. Mapping to and from the JSON form
            // mentioned in the summary is done by JavaBoolConvert, not here.
            get => (bool?)GetValue("IsFirstVisit"); 
            set => SetValue(value, "IsFirstVisit");
        }

        /// <summary>
        /// 发病日期YYYY-MM-DD
        /// </summary>
        [JsonProperty]
        public string FaBingDate 
        { 
            // This date is kept as plain text with no converter, so the YYYY-MM-DD shape in the
            // summary is not validated; any string, including an empty one, is stored and written
            // to JSON as set.
            get => this.GetString("FaBingDate"); 
            set => SetValue(value, "FaBingDate");
        }

        /// <summary>
        /// 处理截取（对应EMR->BL_TJBHJL.CHULI)
        /// </summary>
        [JsonProperty]
        public string ChuLi 
        { 
            get => this.GetString("ChuLi"); 
            set => SetValue(value, "ChuLi");
        }

        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty]
        public string Remark 
        { 
            get => this.GetString("Remark"); 
            set => SetValue(value, "Remark");
        }

        /// <summary>
        /// 患者联系人电话
        /// </summary>
        [JsonProperty]
        public string Telephone 
        { 
            get => this.GetString("Telephone"); 
            set => SetValue(value, "Telephone");
        }

        /// <summary>
        /// 证型编码（对应EMR->BL_BLXB.ZHENGZHUANG）
        /// </summary>
        [JsonProperty]
        public string ZhengZhuang 
        { 
            get => this.GetString("ZhengZhuang"); 
            set => SetValue(value, "ZhengZhuang");
        }

        /// <summary>
        /// 收费单号
        /// </summary>
        [JsonProperty]
        public string ChargePrescriptNo 
        { 
            get => this.GetString("ChargePrescriptNo"); 
            set => SetValue(value, "ChargePrescriptNo");
        }

        /// <summary>
        /// 门诊编号
        /// </summary>
        [JsonProperty]
        public string MzNo 
        { 
            get => this.GetString("MzNo"); 
            set => SetValue(value, "MzNo");
        }

        /// <summary>
        /// 付数（对应EMR->BL_TJBHJL.CHANGDAO）
        /// </summary>
        [JsonProperty]
        public int? FuShu 
        { 
            get => (int?)GetValue("FuShu"); 
            set => SetValue(value, "FuShu");
        }

        /// <summary>
        /// 处方标识（1西药、2中药、3中成药）
        /// </summary>
        [JsonProperty]
        public int? Kind 
        { 
            // Kind and PrescriptType document the same codes but use separate keys, so setting one
            // leaves the other as it was; code that fills one must fill the other itself if both
            // are read.
            get => (int?)GetValue("Kind"); 
            set => SetValue(value, "Kind");
        }

        /// <summary>
        /// 处方类型（1西药、2中药、3中成药）
        /// </summary>
        [JsonProperty]
        public int? PrescriptType 
        { 
            get => (int?)GetValue("PrescriptType"); 
            set => SetValue(value, "PrescriptType");
        }

        /// <summary>
        /// 其他诊断名称
        /// </summary>
        [JsonProperty]
        public string OtherDiagnosis 
        { 
            get => this.GetString("OtherDiagnosis"); 
            set => SetValue(value, "OtherDiagnosis");
        }

        /// <summary>
        /// 中医诊断(对应EMR->BL_BLXB.ZHENDUAN)
        /// </summary>
        [JsonProperty]
        public string ZhongYiDiagnosis 
        { 
            get => this.GetString("ZhongYiDiagnosis"); 
            set => SetValue(value, "ZhongYiDiagnosis");
        }

        /// <summary>
        /// 住院号
        /// <para>此处与HIS系统交互注意</para>
        /// </summary>
        [JsonProperty]
        public string CardNo 
        { 
            get => this.GetString("CardNo"); 
            set => SetValue(value, "CardNo");
        }

        /// <summary>
        /// 挂号ID
        /// </summary>
        [JsonProperty]
        public string RegisterId 
        { 
            get => this.GetString("RegisterId"); 
            set => SetValue(value, "RegisterId");
        }

        /// <summary>
        /// 开方科室编码
        /// </summary>
        [JsonProperty]
        public string SendDeptId 
        { 
            get => this.GetString("SendDeptId"); 
            set => SetValue(value, "SendDeptId");
        }

        /// <summary>
        /// 是否转诊
        /// <para>0不需要转诊、1需要转诊</para>
        /// </summary>
        [JsonProperty, JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsTransfer 
        { 
            get => (bool?)GetValue("IsTransfer"); 
            set => SetValue(value, "IsTransfer");
        }

        /// <summary>
        /// 代办人姓名
        /// </summary>
        [JsonProperty]
        public string AgentName 
        { 
            get => this.GetString("AgentName"); 
            set => SetValue(value, "AgentName");
        }

        /// <summary>
        /// 代办人电话
        /// </summary>
        [JsonProperty]
        public string AgentPhone 
        { 
            get => this.GetString("AgentPhone"); 
            set => SetValue(value, "AgentPhone");
        }

        /// <summary>
        /// 代办人身份证号
        /// </summary>
        [JsonProperty]
        public string AgentIdNo 
        { 
            get => this.GetString("AgentIdNo"); 
            set => SetValue(value, "AgentIdNo");
        }

        /// <summary>
        /// 疗程
        /// </summary>
        [JsonProperty]
        public int? LiaoCheng 
        { 
            get => (int?)GetValue("LiaoCheng"); 
            set => SetValue(value, "LiaoCheng");
        }

        /// <summary>
        /// 是否为长期处方
        /// </summary>
        [JsonProperty, JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsLongPrescription 
        { 
            get => (bool?)GetValue("IsLongPrescription"); 
            set => SetValue(value, "IsLongPrescription");
        }

        /// <summary>
        /// 其他诊断编码
        /// </summary>
        [JsonProperty]
        public string OtherDiagnosisCode 
        { 
            get => this.GetString("OtherDiagnosisCode"); 
            set => SetValue(value, "OtherDiagnosisCode");
        }

        /// <summary>
        /// From here on the getters and setters pass no key, unlike the properties above, so the
        /// entry each uses is chosen inside the DictionaryModel helpers and is not visible in this
        /// class. These types are non-nullable, so absence cannot be represented, and a missing
        /// entry reads as whatever GetDecimal, GetLong, GetString, GetInt or GetDateTime return.
        /// </summary>
        [JsonProperty]
        public decimal Amt { get => GetDecimal(); set => SetValue(value); }

        /// <summary>
        /// DeptId is a long held apart from the string SendDeptId and ReceiveDeptId entries;
        /// nothing in this class keeps them in step or converts between them.
        /// </summary>
        [JsonProperty]
        public long DeptId { get => GetLong(); set => SetValue(value); }

        [JsonProperty]
        public string DeptName { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string DiseaseParsing { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// DoctorId is likewise a long and separate from the string SendDoctorId and
        /// ReceiveDoctorId; assigning one does not fill the others.
        /// </summary>
        [JsonProperty]
        public long DoctorId { get => GetLong(); set => SetValue(value); }

        [JsonProperty]
        public string DoctorName { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// IcdCode and IcdName use their own entries, independent of DiseaseCode and DiseaseName
        /// above, so a caller that reads one pair gets nothing from the other.
        /// </summary>
        [JsonProperty]
        public string IcdCode { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string IcdName { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// Unlike the nullable converted dates above, OprDate is a plain DateTime, so reading it
        /// always yields a DateTime value or an exception from GetDateTime, never null;
        /// JavaDateTimeConvert handles its JSON form as it does for RecDate.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime OprDate { get => GetDateTime(); set => SetValue(value); }

        [JsonProperty]
        public long OprId { get => GetLong(); set => SetValue(value); }

        [JsonProperty]
        public string OprName { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// OprType is a non-nullable int with no documented code list and no range check here, so 0
        /// is both a possible code and what an unset value may read as.
        /// </summary>
        [JsonProperty]
        public int OprType { get => GetInt(); set => SetValue(value); }

        [JsonProperty]
        public string ReceiveDeptName { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public long RecipeNo { get => GetLong(); set => SetValue(value); }

        [JsonProperty]
        public string RegCode { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string RegNo { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string Tag { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// TotAmt is a non-nullable decimal stored apart from the nullable TotalFee and from Amt;
        /// none of the three is computed from the others in this class.
        /// </summary>
        [JsonProperty]
        public decimal TotAmt { get => GetDecimal(); set => SetValue(value); }

        [JsonProperty]
        public string Type { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// VisitDate is a string with no converter, unlike OprDate, so no date format is enforced
        /// and it reaches JSON exactly as set.
        /// </summary>
        [JsonProperty]
        public string VisitDate { get => GetString(); set => SetValue(value); }
    }
}
