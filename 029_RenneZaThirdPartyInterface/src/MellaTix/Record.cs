/*
 * Carries one record as a flat set of string values that XmlSerializer can read from and write to
 * a Record element. Every property wraps a private field of the same name and is tagged with its
 * XML element name, so each property and its wire element stay paired one to one. The constructor
 * fills every property with an empty string. As a result, a freshly built Record serializes with
 * all elements present, and a deserialized one falls back to empty strings for any element the
 * input lacks. No value is parsed, converted or validated: dates, ages, codes and free text all
 * pass through as raw text.
 */
using System.Xml;
using System.Xml.Serialization;

namespace RenneZa.ThirdParty.Interface.MellaTix
{
    /// <summary>
    /// Fixes the root element name to Record with no XML namespace, so input whose root has another
    /// name or sits in a namespace will not map onto this class. The type needs to stay public with
    /// a public parameterless constructor for XmlSerializer to use it.
    /// </summary>
    [XmlRoot("Record")]
    public class Record
    {
        /// <summary>
        /// Backing fields start out null and only hold empty strings once the constructor below has
        /// run; the XML attributes live on the properties, not here.
        /// </summary>
        private string serialNo;

        private string orgCode;

        private string departmentNo;

        private string deapartmentName;

        private string emrId;

        private string visitCode;

        private string patiId;

        private string name;

        private string age;

        private string genderCode;

        private string gender;

        private string clinicDate;

        private string doctorId;

        private string doctorName;

        private string priDepict;

        private string localDisHis;

        private string allergyMark;

        private string allergicHis;

        private string anamnesis;

        private string individualHis;

        private string mObstetrical;

        private string fhx;

        private string inspection;

        private string smelling;

        private string palpation;

        private string syndrome;

        private string psyCheck;

        private string weight;

        private string marriageStatusCode;

        private string marriageStatus;

        private string occupationCode;

        private string occupation;

        private string nationalityCode;

        private string nationality;

        private string ethnicCode;

        private string ethnic;

        private string medicalHistory;

        private string treatmentProcess;

        private string physicalExam;

        private string auxiliaryExam;

        private string tcmDiagnosis;

        private string westernDiagnosis;

        private string treatmentPrinciple;

        private string suggestion;

        /// <summary>
        /// XmlSerializer calls this parameterless constructor before applying any XML, so an
        /// element absent from the input leaves its property as an empty string rather than null.
        /// On output, XmlSerializer skips null string members but writes an empty element for an
        /// empty string, so these defaults keep every element in the written XML until a caller
        /// assigns null.
        /// </summary>
        public Record()
        {
            // Assignments go through the setters, which store straight into the fields, so the
            // result is the same as setting the fields directly.
            this.SerialNo = string.Empty;
            this.OrgCode = string.Empty;
            this.DepartmentNo = string.Empty;
            this.DeapartmentName = string.Empty;
            this.EmrId = string.Empty;
            this.VisitCode = string.Empty;
            this.PatiId = string.Empty;
            this.Name = string.Empty;
            this.Age = string.Empty;
            this.GenderCode = string.Empty;
            this.Gender = string.Empty;
            this.ClinicDate = string.Empty;
            this.DoctorId = string.Empty;
            this.DoctorName = string.Empty;
            this.PriDepict = string.Empty;
            this.LocalDisHis = string.Empty;
            this.AllergyMark = string.Empty;
            this.AllergicHis = string.Empty;
            this.Anamnesis = string.Empty;
            this.IndividualHis = string.Empty;
            this.MObstetrical = string.Empty;
            this.Fhx = string.Empty;
            this.Inspection = string.Empty;
            this.Smelling = string.Empty;
            this.Palpation = string.Empty;
            this.Syndrome = string.Empty;
            this.PsyCheck = string.Empty;
            this.Weight = string.Empty;
            this.MarriageStatusCode = string.Empty;
            this.MarriageStatus = string.Empty;
            this.OccupationCode = string.Empty;
            this.Occupation = string.Empty;
            this.NationalityCode = string.Empty;
            this.Nationality = string.Empty;
            this.EthnicCode = string.Empty;
            this.Ethnic = string.Empty;
            this.MedicalHistory = string.Empty;
            this.TreatmentProcess = string.Empty;
            this.PhysicalExam = string.Empty;
            this.AuxiliaryExam = string.Empty;
            this.TcmDiagnosis = string.Empty;
            this.WesternDiagnosis = string.Empty;
            this.TreatmentPrinciple = string.Empty;
            this.Suggestion = string.Empty;
        }

        /// <summary>
        /// XmlSerializer matches the quoted element name, not the property name, and the match is
        /// case-sensitive: serialNo in the XML fills SerialNo, while an element spelled SerialNo
        /// would be ignored as unknown.
        /// </summary>
        [XmlElement("serialNo")]
        public string SerialNo
        {
            get
            {
                // Returns whatever was last stored, including null if a caller assigned it;
                // nothing is trimmed or defaulted on read.
                return this.serialNo;
            }
            set
            {
                // Accepts any string, null included, with no length or format check.
                this.serialNo = value;
            }
        }

        [XmlElement("orgCode")]
        public string OrgCode
        {
            get
            {
                return this.orgCode;
            }
            set
            {
                this.orgCode = value;
            }
        }

        [XmlElement("departmentNo")]
        public string DepartmentNo
        {
            get
            {
                return this.departmentNo;
            }
            set
            {
                this.departmentNo = value;
            }
        }

        /// <summary>
        /// Changing the quoted string changes which element is read and written, independent of the
        /// property name, so the exact text here is part of the XML exchanged with the other side.
        /// </summary>
        [XmlElement("deapartmentName")]
        public string DeapartmentName
        {
            get
            {
                return this.deapartmentName;
            }
            set
            {
                this.deapartmentName = value;
            }
        }

        [XmlElement("emrId")]
        public string EmrId
        {
            get
            {
                return this.emrId;
            }
            set
            {
                this.emrId = value;
            }
        }

        [XmlElement("visitCode")]
        public string VisitCode
        {
            get
            {
                return this.visitCode;
            }
            set
            {
                this.visitCode = value;
            }
        }

        [XmlElement("patiId")]
        public string PatiId
        {
            get
            {
                return this.patiId;
            }
            set
            {
                this.patiId = value;
            }
        }

        [XmlElement("name")]
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        /// <summary>
        /// Age is kept as text, so a value such as 45 is read and written as the characters 4 and
        /// 5, with no numeric check or unit handling.
        /// </summary>
        [XmlElement("age")]
        public string Age
        {
            get
            {
                return this.age;
            }
            set
            {
                this.age = value;
            }
        }

        /// <summary>
        /// GenderCode and Gender are stored independently; nothing in this class keeps one
        /// consistent with the other, so callers that set one must set the other themselves.
        /// </summary>
        [XmlElement("genderCode")]
        public string GenderCode
        {
            get
            {
                return this.genderCode;
            }
            set
            {
                this.genderCode = value;
            }
        }

        [XmlElement("gender")]
        public string Gender
        {
            get
            {
                return this.gender;
            }
            set
            {
                this.gender = value;
            }
        }

        /// <summary>
        /// ClinicDate is a plain string, so whatever date format the sender uses is kept verbatim,
        /// and any parsing is left to the code that reads it.
        /// </summary>
        [XmlElement("clinicDate")]
        public string ClinicDate
        {
            get
            {
                return this.clinicDate;
            }
            set
            {
                this.clinicDate = value;
            }
        }

        /// <summary>
        /// DoctorId and DoctorName are independent strings; no link between them is enforced here.
        /// </summary>
        [XmlElement("doctorId")]
        public string DoctorId
        {
            get
            {
                return this.doctorId;
            }
            set
            {
                this.doctorId = value;
            }
        }

        [XmlElement("doctorName")]
        public string DoctorName
        {
            get
            {
                return this.doctorName;
            }
            set
            {
                this.doctorName = value;
            }
        }

        /// <summary>
        /// The element names from here through psyCheck are used exactly as written; the class
        /// gives them no further meaning or validation.
        /// </summary>
        [XmlElement("priDepict")]
        public string PriDepict
        {
            get
            {
                return this.priDepict;
            }
            set
            {
                this.priDepict = value;
            }
        }

        [XmlElement("localDisHis")]
        public string LocalDisHis
        {
            get
            {
                return this.localDisHis;
            }
            set
            {
                this.localDisHis = value;
            }
        }

        /// <summary>
        /// AllergyMark and AllergicHis are separate strings; the class neither clears nor requires
        /// one based on the other.
        /// </summary>
        [XmlElement("allergyMark")]
        public string AllergyMark
        {
            get
            {
                return this.allergyMark;
            }
            set
            {
                this.allergyMark = value;
            }
        }

        [XmlElement("allergicHis")]
        public string AllergicHis
        {
            get
            {
                return this.allergicHis;
            }
            set
            {
                this.allergicHis = value;
            }
        }

        [XmlElement("anamnesis")]
        public string Anamnesis
        {
            get
            {
                return this.anamnesis;
            }
            set
            {
                this.anamnesis = value;
            }
        }

        [XmlElement("individualHis")]
        public string IndividualHis
        {
            get
            {
                return this.individualHis;
            }
            set
            {
                this.individualHis = value;
            }
        }

        /// <summary>
        /// The element name starts lowercase while the property starts uppercase. XmlSerializer
        /// relies only on the quoted name, so that name must stay as it is to keep reading existing
        /// XML.
        /// </summary>
        [XmlElement("mObstetrical")]
        public string MObstetrical
        {
            get
            {
                return this.mObstetrical;
            }
            set
            {
                this.mObstetrical = value;
            }
        }

        [XmlElement("fhx")]
        public string Fhx
        {
            get
            {
                return this.fhx;
            }
            set
            {
                this.fhx = value;
            }
        }

        /// <summary>
        /// Inspection, Smelling and Palpation are three independent text fields, serialized as
        /// sibling elements in the record.
        /// </summary>
        [XmlElement("inspection")]
        public string Inspection
        {
            get
            {
                return this.inspection;
            }
            set
            {
                this.inspection = value;
            }
        }

        [XmlElement("smelling")]
        public string Smelling
        {
            get
            {
                return this.smelling;
            }
            set
            {
                this.smelling = value;
            }
        }

        [XmlElement("palpation")]
        public string Palpation
        {
            get
            {
                return this.palpation;
            }
            set
            {
                this.palpation = value;
            }
        }

        [XmlElement("syndrome")]
        public string Syndrome
        {
            get
            {
                return this.syndrome;
            }
            set
            {
                this.syndrome = value;
            }
        }

        [XmlElement("psyCheck")]
        public string PsyCheck
        {
            get
            {
                return this.psyCheck;
            }
            set
            {
                this.psyCheck = value;
            }
        }

        /// <summary>
        /// 体重
        /// </summary>
        [XmlElement("weight")]
        public string Weight
        {
            // Weight arrives as text, so a value like 60.5 or 60kg is kept unchanged, with no
            // numeric conversion or unit imposed here.
            get
            {
                return this.weight;
            }
            set
            {
                this.weight = value;
            }
        }

        /// <summary>
        /// The status code and its text counterpart below are set independently, like the other
        /// code-and-text pairs in this class.
        /// </summary>
        [XmlElement("marriageStatusCode")]
        public string MarriageStatusCode
        {
            get
            {
                return this.marriageStatusCode;
            }
            set
            {
                this.marriageStatusCode = value;
            }
        }

        [XmlElement("marriageStatus")]
        public string MarriageStatus
        {
            get
            {
                return this.marriageStatus;
            }
            set
            {
                this.marriageStatus = value;
            }
        }

        [XmlElement("occupationCode")]
        public string OccupationCode
        {
            get
            {
                return this.occupationCode;
            }
            set
            {
                this.occupationCode = value;
            }
        }

        [XmlElement("occupation")]
        public string Occupation
        {
            get
            {
                return this.occupation;
            }
            set
            {
                this.occupation = value;
            }
        }

        /// <summary>
        /// NationalityCode, Nationality, EthnicCode and Ethnic follow the same pattern: four
        /// separate strings with no link enforced between code and text.
        /// </summary>
        [XmlElement("nationalityCode")]
        public string NationalityCode
        {
            get
            {
                return this.nationalityCode;
            }
            set
            {
                this.nationalityCode = value;
            }
        }

        [XmlElement("nationality")]
        public string Nationality
        {
            get
            {
                return this.nationality;
            }
            set
            {
                this.nationality = value;
            }
        }

        [XmlElement("ethnicCode")]
        public string EthnicCode
        {
            get
            {
                return this.ethnicCode;
            }
            set
            {
                this.ethnicCode = value;
            }
        }

        [XmlElement("ethnic")]
        public string Ethnic
        {
            get
            {
                return this.ethnic;
            }
            set
            {
                this.ethnic = value;
            }
        }

        /// <summary>
        /// Free-text fields such as this one may hold markup characters. XmlSerializer escapes
        /// characters like &lt; and &amp; when writing and unescapes them when reading, so callers
        /// store plain text.
        /// </summary>
        [XmlElement("medicalHistory")]
        public string MedicalHistory
        {
            get
            {
                return this.medicalHistory;
            }
            set
            {
                this.medicalHistory = value;
            }
        }

        [XmlElement("treatmentProcess")]
        public string TreatmentProcess
        {
            get
            {
                return this.treatmentProcess;
            }
            set
            {
                this.treatmentProcess = value;
            }
        }

        /// <summary>
        /// 体格检查
        /// </summary>
        [XmlElement("physicalExam")]
        public string PhysicalExam
        {
            // PhysicalExam and AuxiliaryExam hold free text of any length; no limit is applied
            // before serialization.
            get
            {
                return this.physicalExam;
            }
            set
            {
                this.physicalExam = value;
            }
        }

        /// <summary>
        /// 辅助检查
        /// </summary>
        [XmlElement("auxiliaryExam")]
        public string AuxiliaryExam
        {
            get
            {
                return this.auxiliaryExam;
            }
            set
            {
                this.auxiliaryExam = value;
            }
        }

        /// <summary>
        /// 中医诊断
        /// </summary>
        [XmlElement("tcmDiagnosis")]
        public string TcmDiagnosis
        {
            // The two diagnosis properties are separate elements, and a record may carry either,
            // both or neither, since both default to empty strings.
            get
            {
                return this.tcmDiagnosis;
            }
            set
            {
                this.tcmDiagnosis = value;
            }
        }

        /// <summary>
        /// 西医诊断
        /// </summary>
        [XmlElement("westernDiagnosis")]
        public string WesternDiagnosis
        {
            get
            {
                return this.westernDiagnosis;
            }
            set
            {
                this.westernDiagnosis = value;
            }
        }

        /// <summary>
        /// 辨证论治
        /// </summary>
        [XmlElement("treatmentPrinciple")]
        public string TreatmentPrinciple
        {
            get
            {
                return this.treatmentPrinciple;
            }
            set
            {
                this.treatmentPrinciple = value;
            }
        }

        /// <summary>
        /// Suggestion is the last property declared; like the others, it is written even when empty
        /// because the constructor never leaves it null.
        /// </summary>
        [XmlElement("suggestion")]
        public string Suggestion
        {
            get
            {
                return this.suggestion;
            }
            set
            {
                this.suggestion = value;
            }
        }
    }
}
