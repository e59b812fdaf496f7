/*
 * Holds one patient's surgery record as a flat set of get/set properties with no logic of its own.
 * Every setter stores the value unchanged, and every getter returns it. Identity comes from Id,
 * HospCode and PatientId; the rest covers timing, staff, grading, anesthesia, medication, history
 * and upload flags. The StringLength attributes only describe maximum lengths, and nothing in the
 * class checks them, so an over-long value is stored until some caller runs DataAnnotations
 * validation. Nullable types mark fields that may be absent, while Id, PatientId, Inplant and both
 * upload flags always hold a value.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace RenneZa.His.Common.Fragments.Surgery
{
    /// <summary>
    /// No member reads or depends on another, so properties can be set in any order, and a caller
    /// that needs a complete record must fill every part itself. The four audit members at the end
    /// use auto-properties instead of explicit backing fields; callers see no difference, and the
    /// class never fills them.
    /// </summary>
    public class  PatientSurgeryRec
   {
        /// <summary>
        /// Leaves strings and nullable members null, Id, PatientId and Inplant at 0, and both
        /// upload flags false.
        /// </summary>
        public PatientSurgeryRec() {}
        /// <summary>
        /// Id starts at 0 and nothing in this class assigns it, so a 0 here only means no caller
        /// has set it yet.
        /// </summary>
        private long _id;
        /// <summary>
        /// Id
        ///</summary>
        public long Id
        {
            get{return _id;}
            set{_id=value;}
        }

        /// <summary>
        /// StringLengthAttribute compares string.Length with 20, so it counts UTF-16 characters,
        /// not bytes. A 20-character Chinese code passes even though it takes more than 20 bytes in
        /// UTF-8, and null or empty also pass because only a maximum is given.
        /// </summary>
        private string _hospCode;
        /// <summary>
        /// 院内代码
        ///</summary>
        [StringLength(20)]
        public string HospCode
        {
            get{return _hospCode;}
            set{_hospCode=value;}
        }

        /// <summary>
        /// PatientId is a non-nullable long, so the record has no way to say that no patient is
        /// linked; an unset record simply reads 0.
        /// </summary>
        private long _patientId;
        /// <summary>
        /// 病人Id
        ///</summary>
        public long PatientId
        {
            get{return _patientId;}
            set{_patientId=value;}
        }

        private string _code;
        /// <summary>
        /// 编号
        ///</summary>
        [StringLength(50)]
        public string Code
        {
            get{return _code;}
            set{_code=value;}
        }

        private string _name;
        /// <summary>
        /// 名称
        ///</summary>
        [StringLength(200)]
        public string Name
        {
            get{return _name;}
            set{_name=value;}
        }

        /// <summary>
        /// SurgeryDate is kept apart from SurgeryBegin, and nothing derives one from the other, so
        /// the two can disagree when only one is set.
        /// </summary>
        private DateTime? _surgeryDate;
        /// <summary>
        /// 手术日期
        ///</summary>
        public DateTime? SurgeryDate
        {
            get{return _surgeryDate;}
            set{_surgeryDate=value;}
        }

        /// <summary>
        /// The grading fields are free strings of at most 20 characters with no fixed set of
        /// values. Any text is accepted, so callers that compare them depend on exact spelling and
        /// case.
        /// </summary>
        private string _surgerylevel;
        /// <summary>
        /// 手术级别
        ///</summary>
        [StringLength(20)]
        public string SurgeryLevel
        {
            get{return _surgerylevel;}
            set{_surgerylevel=value;}
        }

        private string _surgerytype;
        /// <summary>
        /// 手术类型
        ///</summary>
        [StringLength(20)]
        public string SurgeryType
        {
            get{return _surgerytype;}
            set{_surgerytype=value;}
        }

        private string _dangerlevel;
        /// <summary>
        /// 风险等级
        ///</summary>
        [StringLength(20)]
        public string DangerLevel
        {
            get{return _dangerlevel;}
            set{_dangerlevel=value;}
        }

        private string _incisionlevel;
        /// <summary>
        /// 切口等级
        ///</summary>
        [StringLength(20)]
        public string IncisionLevel
        {
            get{return _incisionlevel;}
            set{_incisionlevel=value;}
        }

        private string _healinglevel;
        /// <summary>
        /// 愈合等级
        ///</summary>
        [StringLength(20)]
        public string HealingLevel
        {
            get{return _healinglevel;}
            set{_healinglevel=value;}
        }

        private string _anesthesiatype;
        /// <summary>
        /// 麻醉方式
        ///</summary>
        [StringLength(50)]
        public string AnesthesiaType
        {
            get{return _anesthesiatype;}
            set{_anesthesiatype=value;}
        }

        /// <summary>
        /// Begin and end are independent nullable values, and their order is not checked, so an end
        /// earlier than its begin is stored as given. A duration needs both: 08:30 and 10:15 give 1
        /// h 45 min by subtraction, while a null on either side makes the lifted subtraction on
        /// DateTime? yield null.
        /// </summary>
        private DateTime? _anesthesiabegin;
        /// <summary>
        /// 麻醉开始时间
        ///</summary>
        public DateTime? AnesthesiaBegin
        {
            get{return _anesthesiabegin;}
            set{_anesthesiabegin=value;}
        }

        private DateTime? _anesthesiaend;
        /// <summary>
        /// 麻醉结束时间
        ///</summary>
        public DateTime? AnesthesiaEnd
        {
            get{return _anesthesiaend;}
            set{_anesthesiaend=value;}
        }

        /// <summary>
        /// The surgery window follows the same rules as the anesthesia window, and no rule ties the
        /// two together, so surgery times may fall outside the anesthesia times.
        /// </summary>
        private DateTime? _surgerybegin;
        /// <summary>
        /// 手术开始时间
        ///</summary>
        public DateTime? SurgeryBegin
        {
            get{return _surgerybegin;}
            set{_surgerybegin=value;}
        }

        private DateTime? _surgeryend;
        /// <summary>
        /// 手术结束时间
        ///</summary>
        public DateTime? SurgeryEnd
        {
            get{return _surgeryend;}
            set{_surgeryend=value;}
        }

        /// <summary>
        /// Each staff role is stored twice, as an optional numeric id and a display name of up to
        /// 50 characters. Setting one never updates the other, so a caller changing the surgeon
        /// must set both to keep them consistent.
        /// </summary>
        private long? _doctorId;
        /// <summary>
        /// 术者Id
        ///</summary>
        public long? DoctorId
        {
            get{return _doctorId;}
            set{_doctorId=value;}
        }

        private string _doctor;
        /// <summary>
        /// 手术医师
        ///</summary>
        [StringLength(50)]
        public string Doctor
        {
            get{return _doctor;}
            set{_doctor=value;}
        }

        /// <summary>
        /// Assistant slots 1 to 3 repeat the same id and name pairing and are independent of each
        /// other. Slot 2 may be filled while slot 1 stays empty, because nothing compacts them.
        /// </summary>
        private long? _doctor1_id;
        /// <summary>
        /// 助手Id
        ///</summary>
        public long? Doctor1Id
        {
            get{return _doctor1_id;}
            set{_doctor1_id=value;}
        }

        private string _doctor1;
        /// <summary>
        /// 助手
        ///</summary>
        [StringLength(50)]
        public string Doctor1
        {
            get{return _doctor1;}
            set{_doctor1=value;}
        }

        private long? _doctor2_id;
        /// <summary>
        /// 助手2Id
        ///</summary>
        public long? Doctor2Id
        {
            get{return _doctor2_id;}
            set{_doctor2_id=value;}
        }

        private string _doctor2;
        /// <summary>
        /// 助手2
        ///</summary>
        [StringLength(50)]
        public string Doctor2
        {
            get{return _doctor2;}
            set{_doctor2=value;}
        }

        private long? _doctor3_id;
        /// <summary>
        /// 助手3Id
        ///</summary>
        public long? Doctor3Id
        {
            get{return _doctor3_id;}
            set{_doctor3_id=value;}
        }

        private string _doctor3;
        /// <summary>
        /// 助手3
        ///</summary>
        [StringLength(50)]
        public string Doctor3
        {
            get{return _doctor3;}
            set{_doctor3=value;}
        }

        private long? _anesthesiadoctor_id;
        /// <summary>
        /// 麻醉医师Id
        ///</summary>
        public long? AnesthesiaDoctorId
        {
            get{return _anesthesiadoctor_id;}
            set{_anesthesiadoctor_id=value;}
        }

        private string _anesthesiadoctor;
        /// <summary>
        /// 麻醉医师
        ///</summary>
        [StringLength(50)]
        public string AnesthesiaDoctor
        {
            get{return _anesthesiadoctor;}
            set{_anesthesiadoctor=value;}
        }

        /// <summary>
        /// The 500-character text fields hold free text. Under StringLength validation, an entry of
        /// 500 characters passes and one of 501 fails.
        /// </summary>
        private string _prezhenduan;
        /// <summary>
        /// 术前诊断
        ///</summary>
        [StringLength(500)]
        public string PreZhenDuan
        {
            get{return _prezhenduan;}
            set{_prezhenduan=value;}
        }

        private string _asa;
        /// <summary>
        /// ASA分级
        ///</summary>
        [StringLength(20)]
        public string ASA
        {
            get{return _asa;}
            set{_asa=value;}
        }

        private string _tiwei;
        /// <summary>
        /// 体位
        ///</summary>
        [StringLength(50)]
        public string TiWei
        {
            get{return _tiwei;}
            set{_tiwei=value;}
        }

        private string _anyday;
        /// <summary>
        /// 择期
        ///</summary>
        [StringLength(20)]
        public string Anyday
        {
            get{return _anyday;}
            set{_anyday=value;}
        }

        /// <summary>
        /// Inplant is a non-nullable int with no range, so an unset record reads 0 and cannot be
        /// told apart from an explicit 0.
        /// </summary>
        private int _inplant;
        /// <summary>
        /// 植入
        ///</summary>
        public int Inplant
        {
            get{return _inplant;}
            set{_inplant=value;}
        }

        private string _transfusiontype;
        /// <summary>
        /// 输血类型
        ///</summary>
        [StringLength(20)]
        public string TransfusionType
        {
            get{return _transfusiontype;}
            set{_transfusiontype=value;}
        }

        /// <summary>
        /// Being nullable, null here means not entered and stays distinct from 0. The code states
        /// no unit and accepts negative values.
        /// </summary>
        private int? _expectedbloodloss;
        /// <summary>
        /// 预计失血量
        ///</summary>
        public int? ExpectedBloodLoss
        {
            get{return _expectedbloodloss;}
            set{_expectedbloodloss=value;}
        }

        private string _antibioticuse;
        /// <summary>
        /// 抗生素使用
        ///</summary>
        [StringLength(20)]
        public string AntibioticUse
        {
            get{return _antibioticuse;}
            set{_antibioticuse=value;}
        }

        /// <summary>
        /// DrugDay is a nullable int like ExpectedBloodLoss, with no lower or upper bound applied
        /// here.
        /// </summary>
        private int? _drugday;
        /// <summary>
        /// 预防使用疗程
        ///</summary>
        public int? DrugDay
        {
            get{return _drugday;}
            set{_drugday=value;}
        }

        private string _anesthesiadrug;
        /// <summary>
        /// 麻醉药品
        ///</summary>
        [StringLength(200)]
        public string AnesthesiaDrug
        {
            get{return _anesthesiadrug;}
            set{_anesthesiadrug=value;}
        }

        private string _premedication;
        /// <summary>
        /// 术前用药
        ///</summary>
        [StringLength(500)]
        public string PreMedication
        {
            get{return _premedication;}
            set{_premedication=value;}
        }

        private string _drugallergy;
        /// <summary>
        /// 药物过敏史
        ///</summary>
        [StringLength(500)]
        public string DrugAllergy
        {
            get{return _drugallergy;}
            set{_drugallergy=value;}
        }

        private string _foodallergy;
        /// <summary>
        /// 食物过敏史
        ///</summary>
        [StringLength(500)]
        public string FoodAllergy
        {
            get{return _foodallergy;}
            set{_foodallergy=value;}
        }

        private string _comorbidities;
        /// <summary>
        /// 合并症
        ///</summary>
        [StringLength(500)]
        public string Comorbidities
        {
            get{return _comorbidities;}
            set{_comorbidities=value;}
        }

        private string _infectiousdisease;
        /// <summary>
        /// 传染病史
        ///</summary>
        [StringLength(20)]
        public string InfectiousDisease
        {
            get{return _infectiousdisease;}
            set{_infectiousdisease=value;}
        }

        private string _smokinghistory;
        /// <summary>
        /// 吸烟史
        ///</summary>
        [StringLength(20)]
        public string SmokingHistory
        {
            get{return _smokinghistory;}
            set{_smokinghistory=value;}
        }

        private string _alcoholhistory;
        /// <summary>
        /// 饮酒史
        ///</summary>
        [StringLength(20)]
        public string AlcoholHistory
        {
            get{return _alcoholhistory;}
            set{_alcoholhistory=value;}
        }

        private string _previoussurgeryhistory;
        /// <summary>
        /// 既往手术史
        ///</summary>
        [StringLength(500)]
        public string PreviousSurgeryHistory
        {
            get{return _previoussurgeryhistory;}
            set{_previoussurgeryhistory=value;}
        }

        /// <summary>
        /// Remark has the largest limit in the class, 1000 characters.
        /// </summary>
        private string _remark;
        /// <summary>
        /// 备注
        ///</summary>
        [StringLength(1000)]
        public string Remark
        {
            get{return _remark;}
            set{_remark=value;}
        }

        /// <summary>
        /// YbCode and YbName are stored separately from Code and Name, with the same 50 and 200
        /// limits, and nothing copies one pair into the other.
        /// </summary>
        private string _yb_code;
        /// <summary>
        /// 医保编号
        ///</summary>
        [StringLength(50)]
        public string YbCode
        {
            get{return _yb_code;}
            set{_yb_code=value;}
        }

        private string _yb_name;
        /// <summary>
        /// 医保名称
        ///</summary>
        [StringLength(200)]
        public string YbName
        {
            get{return _yb_name;}
            set{_yb_name=value;}
        }

        /// <summary>
        /// Both upload flags default to false on a new record. Setting them performs no upload;
        /// they only record a state that other code reads or writes.
        /// </summary>
        private bool _isuploadyb;
        /// <summary>
        /// 是否上传医保
        ///</summary>
        public bool IsUploadYb
        {
            get{return _isuploadyb;}
            set{_isuploadyb=value;}
        }

        private bool _isuploadcase;
        /// <summary>
        /// 是否上传病案
        ///</summary>
        public bool IsUploadCase
        {
            get{return _isuploadcase;}
            set{_isuploadcase=value;}
        }

        /// <summary>
        /// 创建时间
        ///</summary>
        public DateTime? CreateTime { get; set; }

        /// <summary>
        /// 创建人
        ///</summary>
        public long? CreateBy { get; set; }

        /// <summary>
        /// 修改时间
        ///</summary>
        public DateTime? UpdateTime { get; set; }

        /// <summary>
        /// 修改人
        ///</summary>
        public long? UpdateBy { get; set; }
   }
}
