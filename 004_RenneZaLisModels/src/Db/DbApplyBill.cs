/*
 * Holds one lab test application record. Each property keeps its value in storage inherited from
 * the base model rather than in a field of its own: the getter calls a typed read (GetString,
 * GetInt or GetDateTime) and the setter calls SetValue, both keyed by the property's own name.
 * Every property carries JsonProperty for Newtonsoft.Json. EmergencyLevel and AgeUnit are the two
 * properties tagged IntTypeValue. They are strings that DbAttributeBaseModel.Validate changes from
 * blank to "0", so a caller that wants that default must call Validate before using them.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.Lis.Models.Db
{
    /// <summary>  
    /// 申请单
    /// </summary>  
    public class DbApplyBill : DbAttributeBaseModel
    {
        /// <summary>
        /// 标识
        /// </summary>
        [JsonProperty]
        public string Id
        {
            get
            {
                // The key literal in the getter must match the one in the setter character for
                // character. If only one is changed, a value written through Id can no longer be
                // read back through Id.
                return this.GetString("Id");
            }
            set
            {
                // Setters here pass the value straight to SetValue without trimming or checking
                // it, so an empty string or null is stored as given.
                this.SetValue(value, "Id");
            }
        }

        /// <summary>
        /// 医院编码
        /// </summary>
        [JsonProperty]
        public string HospitalCode
        {
            get
            {
                return this.GetString("HospitalCode");
            }
            set
            {
                this.SetValue(value, "HospitalCode");
            }
        }

        /// <summary>
        /// 检验号
        /// </summary>
        [JsonProperty]
        public string PatientHospitalCode
        {
            get
            {
                // The key is the property name. The summary's meaning of the value plays no part
                // in how it is stored or read.
                return this.GetString("PatientHospitalCode");
            }
            set
            {
                this.SetValue(value, "PatientHospitalCode");
            }
        }

        /// <summary>
        /// 送检单位编码
        /// </summary>
        [JsonProperty]
        public string TestSource
        {
            get
            {
                return this.GetString("TestSource");
            }
            set
            {
                this.SetValue(value, "TestSource");
            }
        }

        /// <summary>
        /// 病人类型码(0-门诊,1-住院, 2-体检)
        /// </summary>
        [JsonProperty]
        public string PatientSource
        {
            get
            {
                // This value is a string, so the patient type codes are kept as text. It has no
                // IntTypeValue tag, so Validate leaves a blank value blank instead of turning it
                // into "0".
                return this.GetString("PatientSource");
            }
            set
            {
                this.SetValue(value, "PatientSource");
            }
        }

        /// <summary>
        /// 病人唯一号
        /// </summary>
        [JsonProperty]
        public string SourceCode
        {
            get
            {
                return this.GetString("SourceCode");
            }
            set
            {
                this.SetValue(value, "SourceCode");
            }
        }

        /// <summary>
        /// 临床诊断
        /// </summary>
        [JsonProperty]
        public string Diagnosis
        {
            get
            {
                return this.GetString("Diagnosis");
            }
            set
            {
                this.SetValue(value, "Diagnosis");
            }
        }

        /// <summary>
        /// 床号
        /// </summary>
        [JsonProperty]
        public string BedNumber
        {
            get
            {
                // Like the other string properties without IntTypeValue, this value has no
                // default. Whatever GetString yields for an unset key is what callers see.
                return this.GetString("BedNumber");
            }
            set
            {
                this.SetValue(value, "BedNumber");
            }
        }

        /// <summary>
        /// 申请科室
        /// </summary>
        [JsonProperty]
        public string ApplyDept
        {
            get
            {
                return this.GetString("ApplyDept");
            }
            set
            {
                this.SetValue(value, "ApplyDept");
            }
        }

        /// <summary>
        /// 申请科室名称
        /// </summary>
        [JsonProperty]
        public string ApplyDeptName
        {
            get
            {
                return this.GetString("ApplyDeptName");
            }
            set
            {
                this.SetValue(value, "ApplyDeptName");
            }
        }

        /// <summary>
        /// 申请医生
        /// </summary>
        [JsonProperty]
        public string ApplyDoctor
        {
            get
            {
                return this.GetString("ApplyDoctor");
            }
            set
            {
                this.SetValue(value, "ApplyDoctor");
            }
        }

        /// <summary>
        /// 申请医生名称
        /// </summary>
        [JsonProperty]
        public string ApplyDoctorName
        {
            get
            {
                return this.GetString("ApplyDoctorName");
            }
            set
            {
                this.SetValue(value, "ApplyDoctorName");
            }
        }

        /// <summary>
        /// 仪器号
        /// </summary>
        [JsonProperty]
        public string MachineNumber
        {
            get
            {
                return this.GetString("MachineNumber");
            }
            set
            {
                this.SetValue(value, "MachineNumber");
            }
        }

        /// <summary>
        /// 紧急程度(0 常规,1 急诊)
        /// </summary>
        [JsonProperty]
        [IntTypeValue]
        public string EmergencyLevel
        {
            get
            {
                // IntTypeValue puts this property in Validate's scan. A null, empty or whitespace
                // value becomes "0" there, and "1" is left as it is.
                return this.GetString("EmergencyLevel");
            }
            set
            {
                // The setter does not call Validate, so a blank value is replaced only when
                // Validate runs later and its base check passes.
                this.SetValue(value, "EmergencyLevel");
            }
        }

        /// <summary>
        /// his系统ID
        /// </summary>
        [JsonProperty]
        public string HospitalEquipId
        {
            get
            {
                return this.GetString("HospitalEquipId");
            }
            set
            {
                this.SetValue(value, "HospitalEquipId");
            }
        }

        /// <summary>
        /// 状态（0检验中，1危机，2带审核，3已审核，4Hold单，5作废 ，6采集中，7检验完成，8拒签）
        /// </summary>
        [JsonProperty]
        public int State
        {
            get
            {
                // Read through the integer accessor. The numbered states in the summary are not
                // enforced here, so any int can be stored, including values outside 0 to 8.
                return this.GetInt("State");
            }
            set
            {
                this.SetValue(value, "State");
            }
        }

        /// <summary>
        /// 采集日期
        /// </summary>
        [JsonProperty]
        public string SamplingDate
        {
            get
            {
                // Stored under its own key, apart from SamplingTime. Setting either one leaves the
                // other untouched, so callers that keep both must write both.
                return this.GetString("SamplingDate");
            }
            set
            {
                this.SetValue(value, "SamplingDate");
            }
        }

        /// <summary>
        /// 采集时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime SamplingTime
        {
            get
            {
                // SamplingTime is the only DateTime in this class with JavaDateTimeConvert on it.
                // Its JSON form therefore goes through that converter, while ApplyTime,
                // ExamineDate and AuditDate carry no converter attribute.
                return this.GetDateTime("SamplingTime");
            }
            set
            {
                this.SetValue(value, "SamplingTime");
            }
        }

        /// <summary>
        /// 送检医生
        /// </summary>
        [JsonProperty]
        public string ReceiveDoc
        {
            get
            {
                return this.GetString("ReceiveDoc");
            }
            set
            {
                this.SetValue(value, "ReceiveDoc");
            }
        }

        /// <summary>
        /// 送检医生ID
        /// </summary>
        [JsonProperty]
        public string ReceiveDocId
        {
            get
            {
                return this.GetString("ReceiveDocId");
            }
            set
            {
                this.SetValue(value, "ReceiveDocId");
            }
        }

        /// <summary>
        /// 申请日期
        /// </summary>
        [JsonProperty]
        public string ApplyDate
        {
            get
            {
                // A text date kept apart from ApplyTime. The two values can disagree, because no
                // code here derives one from the other.
                return this.GetString("ApplyDate");
            }
            set
            {
                this.SetValue(value, "ApplyDate");
            }
        }

        /// <summary>
        /// 申请时间
        /// </summary>
        [JsonProperty]
        public DateTime ApplyTime
        {
            get
            {
                // Read with the DateTime accessor under the key "ApplyTime", which is separate
                // from the "ApplyDate" string key.
                return this.GetDateTime("ApplyTime");
            }
            set
            {
                this.SetValue(value, "ApplyTime");
            }
        }

        /// <summary>
        /// 登记人姓名
        /// </summary>
        [JsonProperty]
        public string RegisterDocName
        {
            get
            {
                return this.GetString("RegisterDocName");
            }
            set
            {
                this.SetValue(value, "RegisterDocName");
            }
        }

        /// <summary>
        /// 登记人ID
        /// </summary>
        [JsonProperty]
        public string RegisterDocId
        {
            get
            {
                return this.GetString("RegisterDocId");
            }
            set
            {
                this.SetValue(value, "RegisterDocId");
            }
        }

        /// <summary>
        /// 是否使用中
        /// </summary>
        [JsonProperty]
        public int IsUse
        {
            get
            {
                // An int flag read through GetInt. It has no IntTypeValue tag, and adding one
                // would change nothing, because Validate only rewrites string-typed properties.
                return this.GetInt("IsUse");
            }
            set
            {
                this.SetValue(value, "IsUse");
            }
        }

        /// <summary>
        /// 报告批注
        /// </summary>
        [JsonProperty]
        public string ReportRemark
        {
            get
            {
                return this.GetString("ReportRemark");
            }
            set
            {
                this.SetValue(value, "ReportRemark");
            }
        }

        /// <summary>
        /// 检验单条码(申请单号)
        /// </summary>
        [JsonProperty]
        public string ApplyCode
        {
            get
            {
                // The summary calls this value the barcode, or application number. It is still a
                // plain string read with no check on its format.
                return this.GetString("ApplyCode");
            }
            set
            {
                this.SetValue(value, "ApplyCode");
            }
        }

        /// <summary>
        /// 检验科室
        /// </summary>
        [JsonProperty]
        public string ExamineDept
        {
            get
            {
                return this.GetString("ExamineDept");
            }
            set
            {
                this.SetValue(value, "ExamineDept");
            }
        }

        /// <summary>
        /// 检验时间
        /// </summary>
        [JsonProperty]
        public DateTime ExamineDate
        {
            get
            {
                // Like ApplyTime and AuditDate, this value is read through GetDateTime and is
                // serialized with no converter attribute, unlike SamplingTime.
                return this.GetDateTime("ExamineDate");
            }
            set
            {
                this.SetValue(value, "ExamineDate");
            }
        }

        /// <summary>
        /// 检验医生
        /// </summary>
        [JsonProperty]
        public string ExamineDocName
        {
            get
            {
                return this.GetString("ExamineDocName");
            }
            set
            {
                this.SetValue(value, "ExamineDocName");
            }
        }

        /// <summary>
        /// 检验医生ID
        /// </summary>
        [JsonProperty]
        public string ExamineDocId
        {
            get
            {
                return this.GetString("ExamineDocId");
            }
            set
            {
                this.SetValue(value, "ExamineDocId");
            }
        }

        /// <summary>
        /// 审核时间
        /// </summary>
        [JsonProperty]
        public DateTime AuditDate
        {
            get
            {
                // An audit date is held independently of State. Setting State to an audited value
                // does not fill this value in.
                return this.GetDateTime("AuditDate");
            }
            set
            {
                this.SetValue(value, "AuditDate");
            }
        }

        /// <summary>
        /// 审核医生ID
        /// </summary>
        [JsonProperty]
        public string AuditDocId
        {
            get
            {
                return this.GetString("AuditDocId");
            }
            set
            {
                this.SetValue(value, "AuditDocId");
            }
        }

        /// <summary>
        /// 审核医生
        /// </summary>
        [JsonProperty]
        public string AuditDocName
        {
            get
            {
                return this.GetString("AuditDocName");
            }
            set
            {
                this.SetValue(value, "AuditDocName");
            }
        }

        /// <summary>
        /// 年龄
        /// </summary>
        [JsonProperty]
        public int Age
        {
            get
            {
                // The number read here means something only together with AgeUnit, which is stored
                // under a separate key. Code that changes one should keep the other consistent.
                return this.GetInt("Age");
            }
            set
            {
                this.SetValue(value, "Age");
            }
        }

        /// <summary>
        /// 年龄单位
        /// </summary>
        [IntTypeValue]
        [JsonProperty]
        public string AgeUnit
        {
            get
            {
                // AgeUnit has IntTypeValue listed before JsonProperty. The order of attributes
                // does not matter, and Validate turns a blank unit into "0".
                return this.GetString("AgeUnit");
            }
            set
            {
                // The value is stored exactly as passed in. The "0" default appears only after
                // Validate runs.
                this.SetValue(value, "AgeUnit");
            }
        }
    }
}
