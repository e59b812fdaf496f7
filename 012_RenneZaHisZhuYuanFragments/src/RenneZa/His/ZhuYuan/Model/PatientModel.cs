/*
 * Holds an in-patient's summary, but unlike BedPatientModel most of its data sits in private
 * fields rather than in the DictionaryModel store it inherits. The eleven string properties are
 * plain get/set wrappers over those fields and do no checking. They start as null, and this class
 * never places their values in the inherited key store. Only BeginTime and EndTime go through that
 * store, under the keys "beginTime" and "endTime".
 */
using System;
using RenneZa.Common.Model;

namespace RenneZa.His.ZhuYuan.Model
{
    public class PatientModel : DictionaryModel 
    {
        /// <summary>
        /// These are the backing fields for the string properties below. Each is written only by
        /// its own setter, so it holds exactly the value last assigned, or null if none was.
        /// </summary>
        private string _ZhuYuanCode;
        private string _PatientName;
        private string _BedCode;
        /// <summary>
        /// _SexID and _PatientSex are assigned separately, and nothing here keeps the ID and the
        /// text in step.
        /// </summary>
        private string _SexID;
        private string _PatientSex;
        private string _HLLevel;
        /// <summary>
        /// _BingQing and _BingQingCode, like the sex pair, are independent, and setting the code
        /// does not fill in the text.
        /// </summary>
        private string _BingQing;
        private string _BingQingCode;
        private string _PatientDiag;
        /// <summary>
        /// _ZYDoctor and _ZYDoctorId are likewise set on their own, so the name may not match the
        /// ID.
        /// </summary>
        private string _ZYDoctor;
        private string _ZYDoctorId;

        /// <summary>
        /// 住院编码
        /// </summary>
        public string ZhuYuanCode
        {
            get
            {
                return _ZhuYuanCode;
            }
            set
            {
                _ZhuYuanCode = value;
            }
        }
        /// <summary>
        /// 病人姓名
        /// </summary>
        public string PatientName
        {
            get
            {
                return _PatientName;
            }
            set
            {
                _PatientName = value;
            }
        }
        /// <summary>
        /// 床位号
        /// </summary>
        public string BedCode
        {
            get
            {
                return _BedCode;
            }
            set
            {
                _BedCode = value;
            }
        }
        /// <summary>
        /// 性别ID
        /// </summary>
        public string SexID
        {
            get
            {
                return _SexID;
            }
            set
            {
                _SexID = value;
            }
        }
        /// <summary>
        /// 性别
        /// </summary>
        public string PatientSex
        {
            get
            {
                return _PatientSex;
            }
            set
            {
                _PatientSex = value;
            }
        }
        /// <summary>
        /// 护理级别
        /// </summary>
        public string HLLevel
        {
            get
            {
                return _HLLevel;
            }
            set
            {
                _HLLevel = value;
            }
        }
        /// <summary>
        /// 病情
        /// </summary>
        public string BingQing
        {
            get
            {
                return _BingQing;
            }
            set
            {
                _BingQing = value;
            }
        }
        /// <summary>
        /// 病情ID
        /// </summary>
        public string BingQingCode
        {
            get
            {
                return _BingQingCode;
            }
            set
            {
                _BingQingCode = value;
            }
        }
        /// <summary>
        /// 病人诊断
        /// </summary>
        public string PatientDiag
        {
            get
            {
                return _PatientDiag;
            }
            set
            {
                _PatientDiag = value;
            }
        }
        /// <summary>
        /// 经治医师
        /// </summary>
        public string ZYDoctor
        {
            get
            {
                return _ZYDoctor;
            }
            set
            {
                _ZYDoctor = value;
            }
        }
        /// <summary>
        /// 经治医师ID
        /// </summary>
        public string ZYDoctorId
        {
            get
            {
                return _ZYDoctorId;
            }
            set
            {
                _ZYDoctorId = value;
            }
        }

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime BeginTime
        {
            // BeginTime returns a non-nullable DateTime from GetDateTime for "beginTime". Its
            // value when the key was never set depends on that base method.
            get { return GetDateTime("beginTime"); }
            set { SetValue(value, "beginTime"); }
        }
        /// <summary>
        /// 截至时间
        /// </summary>
        public DateTime EndTime
        {
            // EndTime uses the key "endTime", and nothing in this class requires it to fall after
            // BeginTime.
            get { return GetDateTime("endTime"); }
            set { SetValue(value, "endTime"); }
        }
    }
}
