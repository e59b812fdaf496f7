using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.WeldaNex.HealthPlatform.Domain
{
    /// <summary>
    /// 个人信息中心－访问健康档案（老年人）
    /// </summary>
    [Serializable]
    public class Person
    {
        /// <summary>
        /// 身份证
        /// </summary>
        private String sCardNo;

        /// <summary>
        /// 疾病类型（糖尿病、高血压）
        /// </summary>
        private String sDisease;

        /// <summary>
        /// 药物过敏反应
        /// </summary>
        private String sDrugAllergy;

        /// <summary>
        /// 随访记录列表
        /// </summary>
        private List<FollowUpRecord> followUpRecordList;

        /// <summary>
        /// 唯一标识
        /// </summary>
        private String id;
        /// <summary>
        /// 访问高血压连接
        /// </summary>
        private String sHypertensionURL;
        /// <summary>
        /// 是否签约高血压（无需要填“无”）
        /// </summary>
        private String isHypertensionState;
        /// <summary>
        /// 是否老年人（无需要填“无”）
        /// </summary>
        private String isOldPeopleInfoState;
        /// <summary>
        /// 是否签约贫困（无需要填“无”）
        /// </summary>
        private String isPoorState;
        /// <summary>
        /// 是否签约精神病（无需要填“无”）
        /// </summary>
        private String isPsychosisState;
        /// <summary>
        /// 是否有档案(无需要填“无”)
        /// </summary>
        private String isRecord;
        /// <summary>
        /// 是否签约（无需要填“无”）
        /// </summary>
        private String isSign;
        /// <summary>
        /// 是否签约结核（无需要填“无”）
        /// </summary>
        private String isTuberculosisState;
        /// <summary>
        /// 是否签约糖尿病（无需要填“无”）
        /// </summary>
        private String isType2DiabetesState;
        /// <summary>
        /// 居民健康档案编号
        /// </summary>
        private String sNo;
        /// <summary>
        /// 访问老年人连接
        /// </summary>
        private String sOldPeopleInfoURL;
        /// <summary>
        /// 签约慢病种类及进度
        /// </summary>
        private String sPerformanceProgress;
        /// <summary>
        /// 个人姓名
        /// </summary>
        private String sPersonName;
        /// <summary>
        /// 访问精神病连接
        /// </summary>
        private String sPsychosisURL;
        /// <summary>
        /// 访问健康档案连接
        /// </summary>
        private String sRecordViewURL;
        /// <summary>
        /// 签约编辑跳转连接
        /// </summary>
        private String sRecordAddURL;
        /// <summary>
        /// 服务包
        /// </summary>
        private String sServicepackage;
        /// <summary>
        /// 签约编辑跳转连接
        /// </summary>
        private String sSignAddURL;
        /// <summary>
        /// 访问签约连接
        /// </summary>
        private String sSignViewURL;
        /// <summary>
        /// 访问结核连接
        /// </summary>
        private String sTuberculosisURL;
        /// <summary>
        /// 访问糖尿病连接
        /// </summary>
        private String sType2DiabetesURL;

        /// <summary>
        /// 初始化
        /// </summary>
        public Person()
        {
            // XmlSerializer builds objects through this constructor and calls no setter for a
            // missing element, so a response without isSign leaves IsSign as "无".
            isSign = "无";
        }

        /// <summary>
        /// 身份证
        /// </summary>
        [XmlElement("sCardNo")]
        public String CardNo
        {
            get { return this.sCardNo; }
            set { sCardNo = value; }
        }

        /// <summary>
        /// 疾病类型（糖尿病、高血压）
        /// </summary>
        [XmlElement("sDisease")]
        public String Disease
        {
            get { return this.sDisease; }
            set { sDisease = value; }
        }

        /// <summary>
        /// 药物过敏反应
        /// </summary>
        [XmlElement("sDrugAllergy")]
        public String DrugAllergy
        {
            get { return this.sDrugAllergy; }
            set { sDrugAllergy = value; }
        }

        /// <summary>
        /// 随访记录列表
        /// </summary>
        [XmlArray("FollowUpRecords")]
        public List<FollowUpRecord> FollowUpRecordList
        {
            // Read from a FollowUpRecords wrapper whose items are FollowUpRecord elements, the
            // type name, since no item name is given. Without that wrapper in the XML the list
            // stays null, so check before iterating.
            get { return followUpRecordList; }
            set { followUpRecordList = value; }
        }
        /// <summary>
        /// 唯一标识
        /// </summary>
        [XmlElement("id")]
        public String Id
        {
            get { return this.id; }
            set { id = value; }
        }
        /// <summary>
        /// 访问高血压连接
        /// </summary>
        [XmlElement("sHypertensionURL")]
        public String HypertensionURL
        {
            get { return this.sHypertensionURL; }
            // Every assignment is base64-decoded, so set only encoded text here; the getter
            // returns the decoded link. The other URL properties of Person follow the same rule.
            set { sHypertensionURL = BelviVexUtils.Base64Decode(value); }
        }
        /// <summary>
        /// 是否签约高血压（无需要填“无”）
        /// </summary>
        [XmlElement("isHypertensionState")]
        public String IsHypertensionState
        {
            get { return this.isHypertensionState; }
            // Unlike IsSign, the other state fields get no default or mapping, so a missing
            // element leaves them null.
            set { isHypertensionState = value; }
        }
        /// <summary>
        /// 是否老年人（无需要填“无”）
        /// </summary>
        [XmlElement("isOldPeopleInfoState")]
        public String IsOldPeopleInfoState
        {
            get { return this.isOldPeopleInfoState; }
            set { isOldPeopleInfoState = value; }
        }
        /// <summary>
        /// 是否签约贫困（无需要填“无”）
        /// </summary>
        [XmlElement("isPoorState")]
        public String IsPoorState
        {
            get { return this.isPoorState; }
            set { isPoorState = value; }
        }
        /// <summary>
        /// 是否签约精神病（无需要填“无”）
        /// </summary>
        [XmlElement("isPsychosisState")]
        public String IsPsychosisState
        {
            get { return this.isPsychosisState; }
            set { isPsychosisState = value; }
        }
        /// <summary>
        /// 是否有档案(无需要填“无”)
        /// </summary>
        [XmlElement("isRecord")]
        public String IsRecord
        {
            get { return this.isRecord; }
            set { isRecord = value; }
        }
        /// <summary>
        /// 是否签约（无需要填“无”）
        /// </summary>
        [XmlElement("isSign")]
        public String IsSign
        {
            get { return this.isSign; }
            set
            {
                // Null, empty, whitespace or "none" in any letter case is stored as "无", the same
                // as the constructor default. Any other text, "无" included, is kept as sent.
                if ("none".Equals(value, StringComparison.OrdinalIgnoreCase) || string.IsNullOrWhiteSpace(value))
                {
                    isSign = "无";
                    return;
                }
                isSign = value;
            }
        }
        /// <summary>
        /// 是否签约结核（无需要填“无”）
        /// </summary>
        [XmlElement("isTuberculosisState")]
        public String IsTuberculosisState
        {
            get { return this.isTuberculosisState; }
            set { isTuberculosisState = value; }
        }
        /// <summary>
        /// 是否签约糖尿病（无需要填“无”）
        /// </summary>
        [XmlElement("isType2DiabetesState")]
        public String IsType2DiabetesState
        {
            get { return this.isType2DiabetesState; }
            set { isType2DiabetesState = value; }
        }
        /// <summary>
        /// 居民健康档案编号
        /// </summary>
        [XmlElement("sNo")]
        public String No
        {
            get { return this.sNo; }
            set { sNo = value; }
        }
        /// <summary>
        /// 访问老年人连接
        /// </summary>
        [XmlElement("sOldPeopleInfoURL")]
        public String OldPeopleInfoURL
        {
            get { return this.sOldPeopleInfoURL; }
            set { sOldPeopleInfoURL = BelviVexUtils.Base64Decode(value); }
        }
        /// <summary>
        /// 签约慢病种类及进度
        /// </summary>
        [XmlElement("PerformanceProgress")]
        public String PerformanceProgress
        {
            // The element name drops the s prefix that most elements here carry, and
            // Servicepackage does the same; each name has to match the tag the service sends.
            get { return this.sPerformanceProgress; }
            set { sPerformanceProgress = value; }
        }
        /// <summary>
        /// 个人姓名
        /// </summary>
        [XmlElement("sPersonName")]
        public String PersonName
        {
            get { return this.sPersonName; }
            set { sPersonName = value; }
        }
        /// <summary>
        /// 访问精神病连接
        /// </summary>
        [XmlElement("sPsychosisURL")]
        public String PsychosisURL
        {
            get { return this.sPsychosisURL; }
            set { sPsychosisURL = BelviVexUtils.Base64Decode(value); }
        }
        /// <summary>
        /// 访问健康档案连接
        /// </summary>
        [XmlElement("sRecordViewURL")]
        public String RecordViewURL
        {
            get { return this.sRecordViewURL; }
            set { sRecordViewURL = BelviVexUtils.Base64Decode(value); }
        }
        /// <summary>
        /// 签约编辑跳转连接
        /// </summary>
        [XmlElement("sRecordAddURL")]
        public String RecordAddURL
        {
            get { return this.sRecordAddURL; }
            set { sRecordAddURL = BelviVexUtils.Base64Decode(value); }
        }
        /// <summary>
        /// 服务包
        /// </summary>
        [XmlElement("Servicepackage")]
        public String Servicepackage
        {
            get { return this.sServicepackage; }
            set { sServicepackage = value; }
        }
        /// <summary>
        /// 签约编辑跳转连接
        /// </summary>
        [XmlElement("sSignAddURL")]
        public String SignAddURL
        {
            get { return this.sSignAddURL; }
            set { sSignAddURL = BelviVexUtils.Base64Decode(value); }
        }
        /// <summary>
        /// 访问签约连接
        /// </summary>
        [XmlElement("sSignViewURL")]
        public String SignViewURL
        {
            get { return this.sSignViewURL; }
            set { sSignViewURL = BelviVexUtils.Base64Decode(value); }
        }
        /// <summary>
        /// 访问结核连接
        /// </summary>
        [XmlElement("sTuberculosisURL")]
        public String TuberculosisURL
        {
            get { return this.sTuberculosisURL; }
            set { sTuberculosisURL = BelviVexUtils.Base64Decode(value); }
        }
        /// <summary>
        /// 访问糖尿病连接
        /// </summary>
        [XmlElement("sType2DiabetesURL")]
        public String Type2DiabetesURL
        {
            get { return this.sType2DiabetesURL; }
            set { sType2DiabetesURL = BelviVexUtils.Base64Decode(value); }
        }

        /// <summary>
        /// 随访记录实体
        /// </summary>
        [Serializable]
        public class FollowUpRecord
        {
            /// <summary>
            /// 舒张压
            /// </summary>
            private String iDiastolicPressure;

            /// <summary>
            /// 空腹血糖
            /// </summary>
            private String dFastingBloodGlucose;

            /// <summary>
            /// 随访时间
            /// </summary>
            private String dFollowTime;

            /// <summary>
            /// 唯一标识
            /// </summary>
            private String id;

            /// <summary>
            /// 收缩压
            /// </summary>
            private String iSystolicPressure;

            /// <summary>
            /// 记录表类型名称
            /// </summary>
            private String sType;
            /// <summary>
            /// 描述
            /// </summary>
            private String sUrl;

            /// <summary>
            /// 舒张压
            /// </summary>
            [XmlElement("iDiastolicPressure")]
            public String DiastolicPressure
            {
                // Pressures, glucose and follow-up time are all kept as text, so the serializer
                // never parses them. Blank or non-numeric values load without error, and any
                // conversion is left to the reader.
                get { return this.iDiastolicPressure; }
                set { iDiastolicPressure = value; }
            }

            /// <summary>
            /// 空腹血糖
            /// </summary>
            [XmlElement("dFastingBloodGlucose")]
            public String FastingBloodGlucose
            {
                get { return this.dFastingBloodGlucose; }
                set { dFastingBloodGlucose = value; }
            }

            /// <summary>
            /// 随访时间
            /// </summary>
            [XmlElement("dFollowTime")]
            public String FollowTime
            {
                get { return this.dFollowTime; }
                set { dFollowTime = value; }
            }

            /// <summary>
            /// 唯一标识
            /// </summary>
            [XmlElement("id")]
            public String Id
            {
                get { return this.id; }
                set { id = value; }
            }

            /// <summary>
            /// 收缩压
            /// </summary>
            [XmlElement("iSystolicPressure")]
            public String SystolicPressure
            {
                get { return this.iSystolicPressure; }
                set { iSystolicPressure = value; }
            }

            /// <summary>
            /// 记录表类型名称
            /// </summary>
            [XmlElement("sType")]
            public String Type
            {
                get { return this.sType; }
                set { sType = value; }
            }
            /// <summary>
            /// 描述
            /// </summary>
            [XmlElement("sUrl")]
            public String Url
            {
                get { return this.sUrl; }
                // Unlike the other record fields, this one is base64-decoded on assignment, so
                // only encoded text should be set.
                set { this.sUrl = BelviVexUtils.Base64Decode(value); }
            }
        }
    }
}
