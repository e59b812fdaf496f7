/*
 * Holds the static lookup tables for the IDRS interface and the HTTP calls that use them. Each
 * IDRSServiceId maps to a relative URL path and to the set of field names the remote side accepts,
 * and hospital-specific scenario codes are loaded once into shared static maps. Init must complete
 * before any call: it reads the hospital's configuration record and fills UrlRoot, OrgCode,
 * OrgName, CaseStandardIdMap, CaseStandardIds and CaseStandardIdToCaseTypeMap. CallPostService
 * prunes the payload to the allowed fields, posts it as JSON with the hospital code header and
 * parses the reply. CallDeleteService sends a DELETE with a query string. Both throw IDRSException
 * when the reply's result flag is false, and both log the request and reply under ID whether the
 * call succeeds or fails.
 */
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using Newtonsoft.Json;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Util;
namespace RenneZa.ThirdParty.Interface.IDRS.Api
{
    /// <summary>
    /// 国卫医联信(IDRS)项目接口变量汇总类
    /// </summary>
    public class IDRSApi
    {
        /// <summary>
        /// Logger key: the constructor registers the "IDRS" log4net logger under this value, and
        /// both call methods log through the same value.
        /// </summary>
        public readonly int ID = 7181;

        /// <summary>
        /// 各服务接口对应的请求路径
        /// </summary>
        public static readonly Dictionary<IDRSServiceId, string> ServiceMap = new Dictionary<IDRSServiceId, string>(){
            
            { IDRSServiceId.emr_patient_info,"/emr/patient/info/"},//病人基本信息
            { IDRSServiceId.emr_activity_info,"/emr/activity/info/"},//就诊记录信息
            { IDRSServiceId.emr_inf_report,"/emr/inf/report/"},//检查结果
            { IDRSServiceId.emr_outpatient_record ,"/emr/outpatient/record/"},//门诊诊断信息
            { IDRSServiceId.emr_outpatient_obs,"/emr/outpatient/obs/"},//Obs检查
            { IDRSServiceId.emr_admission_info,"/emr/admission/info/"},//住院入院信息
            { IDRSServiceId.emr_first_course,"/emr/first/course/"},//首次病程
            { IDRSServiceId.emr_daily_course,"/emr/daily/course/"},//日常病程
            { IDRSServiceId.emr_admission_record,"/emr/admission/record/"},//入院记录
            { IDRSServiceId.emr_discharge_info,"/emr/discharge/info/"},//出院信息
            { IDRSServiceId.emr_ex_clinical,"/emr/ex/clinical/"},//检验申请信息头表
            { IDRSServiceId.emr_ex_clinical_item,"/emr/ex/clinical/item/"},//临检结果
            { IDRSServiceId.emr_ex_lab,"/emr/ex/lab/"},//生化检验
            { IDRSServiceId.emr_ex_lab_item,"/emr/ex/lab/item/"},//生化结果
            { IDRSServiceId.emr_order,"/emr/order/"},//医嘱
            { IDRSServiceId.emr_order_item,"/emr/order/item/"},//医嘱执行
            { IDRSServiceId.emr_death_info,"/emr/death/info/"},//死亡记录
            { IDRSServiceId.emr_vital_signs_record,"/emr/vital/signs/record/"},//病人体征
            { IDRSServiceId.base_user,"/base/user/"},//base_user医护人员表
            { IDRSServiceId.base_dept,"/base/dept/"},//科室表
        };


        /// <summary>
        /// IDRS项目各业务字典表 所需字段的结合
        /// </summary>
        public static readonly Dictionary<string, HashSet<string>> IdrsTableFields = new Dictionary<string, HashSet<string>>()
        {
            {
                #region 1.病人基本信息表
                "emr_patient_info",
                new HashSet<string>(){
                    "mapping_table",
                    "patientUid","name","gender","birthday","identity","nation","telecom","maritalStatus",
                    "phone","occupation","address","identityCard","identityType","workplace","patientState","sourceType",
                    "contactName","contactPhone","contactRelation","contactAddress","nativePlace","nationality","postCode","householdAddress",
                    "medicalCardNo","remark","email","education",
                    "orgCode","orgName","createTime","updateTime"
                }
                #endregion
            },
            {
                #region 2.就诊记录表
                "emr_activity_info",
                new HashSet<string>(){
                    "mapping_table",
                    "patientActivityNo","activityNo","activityType","visitType","visitGrade",
                    "patientUid","name","gender","birthday",
                    "visitDeptCode","visitDeptName","diagTime","doctorCode",
                    "admissionTime","checkInDeptCode","checkInDeptName","isOutHosp","admissionCount","hospitalCount",
                    "patientResidence","patientSource","leaveHospTime","visitStatus",
                    "deptcode","deptname","orgCode","orgName","createTime","updateTime"
                }
                #endregion
            },
            {
                #region 3.检查信息表
                "emr_inf_report",
                new HashSet<string>(){
                    "mapping_table",
                    "patientActivityNo","visitType","activityNo","activityType",
                    "patientUid","name","gender","birthday","identity","nation","telecom","maritalStatus",
                    "phone","occupation","address","identityCard","identityType","workplace","patientState","sourceType",
                    "contactName","contactPhone","contactRelation","contactAddress","nativePlace","nationality","postCode","householdAddress",
                    "medicalCardNo","remark","email","education",
                    "inforReportNo","admissionTime","checkInDeptCode","checkInDeptName","inforStandardNo",
                    "inforItemNo","inforItemStandardNo","inforItemName","inforTime","mainDiagName",
                    "inforDeptCode","inforDeptName","inforDoctor","inforDoctorName","checkPatSite","checkType","checkCate",
                    "inforObjective","inforConclusion","resultVerifyTime","resultDoctor","resultDoctorName",
                    "resultVerifyDoctor","resultVerifyDoctorName","inforStatus","inforReportTime","isAddDiag","addReportNo",
                    "inforImageParam","addDoctor","addDoctorName","addTime","checkInTime","applyDeptCode","applyDeptName",
                    "exDevice","inforMethod","inforPosition","inforResult","inforResultDesc","inforReportTitle",
                    "inforSummary","inforSuggest","inforRemark","inforUrgent","inforPositive","inforCritical",
                    "inforCriticalValue","inforCriticalTime","inforNoticeDoctor","inforNoticeTime","inforPrintTime",
                    "inforPrintUser","inforReceiveTime","inforReceiveUser","inforSampleNo","inforSampleType",
                    "inforSampleTime","inforSampleUser","inforAuditTime","inforAuditUser","inforCancelTime",
                    "inforCancelUser","visitStatus","outcome","inforExecDeptCode","inforExecDeptName","inforExecTime",
                    "inforExecUser","inforFeeCode","inforFeeName","inforFee","inforPayType","inforPayStatus","inforSource",
                    "deptcode","deptname","createTime","updateTime"
                }
                #endregion
            },
            {
                #region 4.门诊诊断信息
                "emr_outpatient_record",
                new HashSet<string>(){
                    "mapping_table",
                    "patientActivityNo","visitType",
                    "patientUid","name","gender","birthday",
                    "outpatientNo","registerTime","registerType","registerDoctor","visitDeptCode","visitDeptName",
                    "chiefComplaint","presentIllness","pastHistory","allergyHistory","personalHistory","familyHistory",
                    "physicalExam","auxiliaryExam","treatment","diagTime","doctorName","doctorCode",
                    "diagType","diagNo","diagCode","diagName","diagDesc","isMainDiag","isInfectious","recordDate",
                    "orgCode","orgName","deptcode","deptname","createTime","updateTime"
                }
                #endregion
            },
            {
                #region 5.Obs检查
                "emr_outpatient_obs",
                new HashSet<string>(){
                    "mapping_table",
                    "patientActivityNo","visitType",
                    "patientUid","name","gender","birthday",
                    "outpatientNo","registerTime","registerType","registerDoctor","visitDeptCode","visitDeptName",
                    "chiefComplaint","diagTime","doctorName","doctorCode",
                    "diagType","diagNo","diagCode","diagName","diagDesc","isMainDiag","isInfectious","recordDate",
                    "recordType","observeResult","outcome",
                    "orgCode","orgName","deptcode","deptname","createTime","updateTime"
                }
                #endregion
            },
            {
                #region 6.住院入院信息
                "emr_admission_info",
                new HashSet<string>(){
                    "mapping_table",
                    "patientActivityNo","visitType","wardCode","bedCode","wardName",
                    "patientUid","name","gender","birthday",
                    "inHospitalNo","visitDeptCode","visitDeptName","illnessState","chiefComplaint","admissionPath",
                    "presentIllness","pastHistory","allergyHistory","personalHistory","registerTime","familyHistory",
                    "physicalExam","auxiliaryExam","treatment","diagTime","admissionWay","doctorCode","doctorName","recordDate",
                    "caseCharacteristic","preliminaryDiag","diagCode","diagName","diagDesc","isMainDiag",
                    "admissionDeptCode","admissionDeptName","admissionBedCode","admissionBedName","admissionType","resultsInto",
                    "registrant","registrantName","unitInContact","contactRelationType","contactMobile","inContactName",
                    "inContactPhone","contactGender","inContactAddress","contactAddrNow","attendingDoctor","attendingDoctorName",
                    "admissionDiag","directorDoctor","content","diagDate",
                    "orgCode","orgName","deptcode","deptname","createTime","updateTime"
                }
                #endregion
            },
            {
                #region 7.首次病程
                "emr_first_course",
                new HashSet<string>(){
                    "mapping_table",
                    "patientActivityNo","visitType",
                    "patientUid","name","gender","birthday",
                    "wardCode","bedCode","wardName","dr","visitDeptCode","visitDeptName","doctorName","courseTitle",
                    "caseCharacteristic","preliminaryDiag","diagCode","diagName","diagDesc","isMainDiag",
                    "diagBasis","differentialDiag","treatmentPlan","recordDoctor","recordDoctorName","superiorDoctor",
                    "recordDate","recordNo","signDoctor","signTime","content",
                    "orgCode","orgName","deptcode","deptname","createTime","updateTime"
                }
                #endregion
            },
            {
                #region 8.日常病程
                "emr_daily_course",
                new HashSet<string>(){
                    "mapping_table",
                    "patientActivityNo","visitType",
                    "patientUid","name","gender","birthday",
                    "wardCode","bedCode","wardName","dr","recordType","recordName","doctorName","recordDate",
                    "signDoctor","signTime",
                    "orgCode","orgName","deptcode","deptname","createTime","updateTime"
                }
                #endregion
            },
            {
                #region 9.住院记录
                "emr_admission_record",
                new HashSet<string>(){
                    "mapping_table",
                    "patientActivityNo","visitType",
                    "patientUid","name","gender","birthday",
                    "recordUsercode","inpatientNo","admissionDate","recordUsername","isPersonalHistory","inHospitalNo",
                    "narrator","reliability","bedCode","mainSymptoms","historyOfPresentIllness","pastMedicalHistory",
                    "menstrualHistory","marriageHistory","bodyExamination","specialistExamination","treatmentProcess",
                    "auxiliaryInspection","dailyDisease","medicalOrder","diagnosticCondition","substantiationOfCondition",
                    "initialDiag","revisedDiag","confirmedDiag","supplementDiag","recordSign","revisedTime","confirmedTime",
                    "diagDate","content","correctDiag","correctTime",
                    "orgCode","orgName","deptcode","deptname","createTime","updateTime"
                }
                #endregion
            },
            {
                #region 10.出院信息
                "emr_discharge_info",
                new HashSet<string>(){
                    "mapping_table",
                    "patientActivityNo","visitType",
                    "patientUid","name","gender","birthday",
                    "wardCode","bedCode","wardName","inHospitalNo","dischargeTime","dischargeDeptCode","dischargeDeptName",
                    "doctorCode","doctorName","recordDate","mainDiagCode","operatorCode","operatorName","visitDays",
                    "mainSymptoms","treatmentProcess","auxiliaryInspection","dischargeType","dischargeCondition",
                    "patientHealthGuidance","operationInvolved","dischargeDiag","deliveryCondition",
                    "signDoctor","signTime","content","diagDate",
                    "orgCode","orgName","deptcode","deptname","createTime","updateTime"
                }
                #endregion
            },
            {
                #region 11.检验申请信息表(头表)
                "emr_ex_clinical",
                new HashSet<string>(){
                    "mapping_table",
                    "patientActivityNo","activityNo","activityType","visitType",
                    "patientUid","name","gender","birthday",
                    "wardCode","bedCode","wardName",
                    "patientSlip","slipCate","sampleType","conditionState","reportTime",
                    "applyDoctorCode","applyDoctorName","applyTime","mainDiagCode","clinicalDiag","labDeptCode","labDeptName",
                    "sampleSignTime","docTime","executeDeptCode","executeDeptName","verifyDoctor","verifyDoctorName",
                    "orgCode","orgName","deptcode","deptname","createTime","updateTime"
                }
                #endregion
            },
            {
                #region 12.临检结果
                "emr_ex_clinical_item",
                new HashSet<string>(){
                    "mapping_table",
                    "uid","checkItem","checkItemStandard","checkValue","checkItemName","resultUnit","resultIndicator",
                    "createTime","updateTime"
                }
                #endregion
            },
            {
                #region 13.生化信息表(头表)
                "emr_ex_lab",
                new HashSet<string>(){
                    "mapping_table",
                    "patientActivityNo","activityNo","activityType","visitType",
                    "patientUid","name","gender","birthday",
                    "bedCode","wardCode","wardName",
                    "labSlip","conditionState","reportTime","slipCate","sampleType","labCate",
                    "specimenCode","specimenName","labNo","labApplyDoctor","labApplyDoctorName","labApplyTime",
                    "labReportTime","labStatus",
                    "sampleSignTime","docTime","executeDeptCode","verifyDoctor","verifyDoctorName",
                    "orgCode","orgName","deptcode","deptname","createTime","updateTime"
                }
                #endregion
            },
            {
                #region 14.生化结果
                "emr_ex_lab_item",
                new HashSet<string>(){
                    "mapping_table",
                    "labUid","checkItem","checkItemStandard","minValue","maxValue","checkValue","referenceRange",
                    "resultUnit","resultIndicator","eqName","verifyTime","labResultDoctor",
                    "updateTime","createTime"
                }
                #endregion
            },
            {
                #region 15.医嘱表(医嘱单头)
                "emr_order",
                new HashSet<string>(){
                    "mapping_table",
                    "patientActivityNo","activityNo","activityType","visitType",
                    "patientUid","name","gender","birthday",
                    "orderNo","orderDate","doctor","orderDoctorName","older","orderState","startTime","endTime",
                    "orgCode","orgName","deptcode","deptname","createTime","updateTime"
                }
                #endregion
            },
            {
                #region 16.医嘱表(医嘱具体内容)
                "emr_order_item",
                new HashSet<string>(){
                    "mapping_table",
                    "OrderNo","itemnumber","itemno","itemstandardno","itemname","dose","doseUnit",
                    "frequency","route","executionDate","operatorCode","operatorName",
                    "createTime","updateTime"
                }
                #endregion
            },
            {
                #region 17.死亡记录
                "emr_death_info",
                new HashSet<string>(){
                    "mapping_table",
                    "patientActivityNo","activityNo","activityType","visitType",
                    "patientUid","name","gender","birthday",
                    "mainDiagCode","mainDiagName","deathTime","deathReason","isAutopsy","deathDiag","diagDate",
                    "orgCode","orgName","deptcode","deptname","createTime","updateTime"
                }
                #endregion
            },
            {
                #region 18.病人体征
                "emr_vital_signs_record",
                new HashSet<string>(){
                    "mapping_table",
                    "patientActivityNo","activityNo","activityType","visitType",
                    "patientUid","name","gender","birthday",
                    "pickTime","tempValue","pulseValue","breath","bpValue",
                    "orgCode","orgName","deptcode","deptname","createTime","updateTime"
                }
                #endregion
            }
        };
        /// <summary>
        /// Static initializers run in textual order, so IdrsTableFields is already built when these
        /// lookups run; moving this field above it would hit a null dictionary. The eighteen emr_
        /// entries share the same HashSet instances as IdrsTableFields, so changing one set changes
        /// both views. base_user and base_dept have their own sets, and the base_dept set has no
        /// "mapping_table", so that key is stripped from base_dept posts. Every service used with
        /// CallPostService needs an entry both here and in ServiceMap, or the lookup throws
        /// KeyNotFoundException.
        /// </summary>
        public static readonly Dictionary<IDRSServiceId, HashSet<string>> FieldsMap = new Dictionary<IDRSServiceId, HashSet<string>>(){
            
            { IDRSServiceId.emr_patient_info, IdrsTableFields["emr_patient_info"] },//病人基本信息
            { IDRSServiceId.emr_activity_info, IdrsTableFields["emr_activity_info"] },//就诊记录信息
            { IDRSServiceId.emr_inf_report, IdrsTableFields["emr_inf_report"] },//检查结果
            { IDRSServiceId.emr_outpatient_record , IdrsTableFields["emr_outpatient_record"] },//门诊诊断信息
            { IDRSServiceId.emr_outpatient_obs, IdrsTableFields["emr_outpatient_obs"] },//Obs检查
            { IDRSServiceId.emr_admission_info, IdrsTableFields["emr_admission_info"] },//住院入院信息
            { IDRSServiceId.emr_first_course, IdrsTableFields["emr_first_course"] },//首次病程
            { IDRSServiceId.emr_daily_course, IdrsTableFields["emr_daily_course"] },//日常病程
            { IDRSServiceId.emr_admission_record, IdrsTableFields["emr_admission_record"] },//入院记录
            { IDRSServiceId.emr_discharge_info, IdrsTableFields["emr_discharge_info"] },//出院信息
            { IDRSServiceId.emr_ex_clinical, IdrsTableFields["emr_ex_clinical"] },//检验申请信息
            { IDRSServiceId.emr_ex_clinical_item, IdrsTableFields["emr_ex_clinical_item"] },//临检结果
            { IDRSServiceId.emr_ex_lab, IdrsTableFields["emr_ex_lab"] },//生化检验
            { IDRSServiceId.emr_ex_lab_item, IdrsTableFields["emr_ex_lab_item"] },//生化结果
            { IDRSServiceId.emr_order, IdrsTableFields["emr_order"] },//医嘱
            { IDRSServiceId.emr_order_item, IdrsTableFields["emr_order_item"] },//医嘱执行
            { IDRSServiceId.emr_death_info, IdrsTableFields["emr_death_info"] },//死亡记录
            { IDRSServiceId.emr_vital_signs_record, IdrsTableFields["emr_vital_signs_record"] },//病人体征
            { IDRSServiceId.base_user, new HashSet<string>(){
                "mapping_table","orgCode","deptcode","usercode","name","birthday","remark","username","classcode","rank","dr"
            } },//base_user医护人员表
            { IDRSServiceId.base_dept, new HashSet<string>(){
                "deptcode","deptname","deptcode2","deptname_en","dr"
            } }//科室表
        };

       #region  静态变量
        /// <summary>  
        /// 医院场景+变量   
        /// 所有业务接口对应的 基准 IDRS编码
        /// </summary>
        public static Dictionary<string, string> CaseStandardIdMap { get; set; } = new Dictionary<string, string>();


        /// <summary>  
        /// 患者场景
        /// 所有业务接口对应的场景类型
        /// </summary>
        public static Dictionary<string, string> CaseTypeMap { get; set; } = new Dictionary<string, string>(){
            {"emr_patient_info","patient"},//病人基本信息
            {"emr_activity_info","activity"},//就诊记录信息
            {"emr_inf_report","inf_report"},//检查结果
            {"emr_outpatient_record","outpatient_record"},//门诊诊断信息
            {"emr_outpatient_obs","outpatient_obs"},//Obs检查
            {"emr_admission_info","admission_info"},//住院入院信息
            {"emr_first_course","first_course"},//首次病程
            {"emr_daily_course","daily_course"},//日常病程
            {"emr_admission_record","admission_record"},//入院记录
            {"emr_discharge_info","discharge_info"},//出院信息
            {"emr_ex_clinical","ex_clinical"},//检验申请信息
            {"emr_ex_clinical_item","ex_clinical_item"},//临检结果
            {"emr_ex_lab","ex_lab"},//生化检验
            {"emr_ex_lab_item","ex_lab_item"},//生化结果
            {"emr_order","order"},//医嘱
            {"emr_order_item","order_item"},//医嘱执行
            {"emr_death_info","death_info"},//死亡记录
            {"emr_vital_signs_record","vital_signs_record"},//病人体征
            {"base_user","user"},//医护人员表
            {"base_dept","dept"}//科室表
        };

        /// <summary>
        /// 各业务表对应的院内就诊类型编码
        /// </summary>
        public static Dictionary<string, string> CaseActivityTypeMap { get; set; } = new Dictionary<string, string>(){
            {"emr_outpatient_record","001"},//门诊诊断信息
            {"emr_outpatient_obs","0"},//Obs检查
            {"emr_admission_info","2"},//住院入院信息
            {"emr_first_course","4"},//首次病程
            {"emr_daily_course","5"},//日常病程
            {"emr_discharge_info","9"},//出院信息
            {"emr_death_info","9"},//死亡记录
            {"emr_admission_record","3"}//入院记录
        };
        /// <summary>
        /// 院内用与转化为院外用的
        /// </summary>
        public static Dictionary<string, string> ActivityTypeCodeMap { get; set; } = new Dictionary<string, string>() { 
            { "001","300" },
            { "0584", "200" },
            { "0", "100" },
            { "1", "400" },
            { "2", "500" },
            { "3", "600" },
            { "4", "700" },
            { "5", "800" },
            { "9", "900" }
        };

       /// <summary>
       /// ic编码转CaseType
       /// </summary>
       public static Dictionary<string, string> CaseStandardIdToCaseTypeMap { get; set; } = new Dictionary<string, string>();

       /// <summary>
       /// 从配置库中取出的场景编码
       /// </summary>
       public static string CaseStandardIds { get; private set; } = "";
        /// <summary>  
        /// 接口化上地址
        /// </summary>
        private static string UrlRoot { get; set; }
        /// <summary>
        /// Static, so it is shared by all instances. It is set only at the end of Init, so a
        /// configuration error leaves it false and the next Init call loads again.
        /// </summary>
        private static bool Inited = false;

        /// <summary>
        /// Set from the configuration record's Hospital_code by Init and sent as the Hospital_code
        /// content header on every POST.
        /// </summary>
        public static string OrgCode = "";
        /// <summary>
        /// Set from Hospital_name by Init; unlike the hospital code, Init does not check that it is
        /// present.
        /// </summary>
        public static string OrgName = "";
        #endregion

        /// <summary>
        /// Every construction registers the logger under ID, so an instance can log even before
        /// Init has run.
        /// </summary>
        public IDRSApi()
        {
            // Binds ID to the log4net logger named "IDRS", which is the destination of
            // YBLogger.Log calls made with this.ID.
            YBLogger.RegisterLog(ID, log4net.LogManager.GetLogger("IDRS"));
        }

        #region 业务基础方法

        /// <summary>
        /// 初始化病人唯一性病人场景等内容
        /// </summary>
        public async Task Init()
        {
            // ReSharper disable UseStringInterpolation

            if (!Inited)
            {
                #region 取得医院的病历场景  医院唯一性标识   医院调用请求域名
                // Loads the configuration record for the current hospital code. The columns read
                // below (URL header, hospital code and name, and scenario ids) all come from this
                // one record.
                IDictionary<string, object> apiRstTable = await ThirdIdrsSystemConfigApi.FindByHospitalCode(RenneZa.His.Common.His.his.HospitalCode);

                // Only the record itself, the URL root and the hospital code are required. Empty
                // scenario ids pass this check and are dropped later when CaseStandardIds and the
                // reverse map are built.
                if (apiRstTable == null||string.IsNullOrEmpty(apiRstTable["Postprocess_url_custom_header"]?.ToString())|| string.IsNullOrEmpty(apiRstTable["Hospital_code"]?.ToString()))
                {
                    // Throwing here skips the assignment of Inited, so the static state stays
                    // unset and Init can be retried.
                    throw new Exception("配置文件缺少医院场景，医院医院唯一标识，医院访问域名，请检查配置");
                }

                // Seven scenario tables get their standard id from their own configuration column.
                // A null column value is stored as null, and that entry is skipped when the joined
                // string and the reverse map are built.
                IDRSApi.CaseStandardIdMap["emr_outpatient_record"] = apiRstTable["Outp_standardid"]?.ToString();
                IDRSApi.CaseStandardIdMap["emr_outpatient_obs"] = apiRstTable["Outpobs_standardid"]?.ToString();
                IDRSApi.CaseStandardIdMap["emr_admission_info"] = apiRstTable["Adm_standardid"]?.ToString();
                IDRSApi.CaseStandardIdMap["emr_first_course"] = apiRstTable["Firco_standardid"]?.ToString();
                IDRSApi.CaseStandardIdMap["emr_daily_course"] = apiRstTable["Daico_standardid"]?.ToString();
                IDRSApi.CaseStandardIdMap["emr_discharge_info"] = apiRstTable["Dis_standardid"]?.ToString();
                IDRSApi.CaseStandardIdMap["emr_death_info"] = apiRstTable["Death_standardid"]?.ToString();
                // Joins only the non-empty ids, in dictionary order. For example, if only
                // Outp_standardid is "A" and Adm_standardid is "B", the result is "A,B". It runs
                // before the admission-record entry is added, so "outpatient" never appears in
                // this string.
                IDRSApi.CaseStandardIds =string.Join(",",IDRSApi.CaseStandardIdMap.Values.ToList().Where(s => !string.IsNullOrEmpty(s)));

                // Every request URI is this value followed by a ServiceMap path. If Init never
                // ran, it stays null and the calls have no absolute URI.
                IDRSApi.UrlRoot = apiRstTable["Postprocess_url_custom_header"]?.ToString();
                // Sent as the Hospital_code header in CallPostService.
                IDRSApi.OrgCode = apiRstTable["Hospital_code"]?.ToString();
                IDRSApi.OrgName = apiRstTable["Hospital_name"]?.ToString();

                #endregion

                // emr_admission_record has no configuration column and always gets the fixed id
                // "outpatient". It is set after CaseStandardIds is built, so it is present only in
                // the two maps.
                IDRSApi.CaseStandardIdMap["emr_admission_record"] = "outpatient";

                // Builds the reverse lookup from standard id to table name, such as "A" to
                // "emr_outpatient_record" in the example above.
                foreach (var dic in IDRSApi.CaseStandardIdMap)
                {
                    // Skips tables whose id was not configured, so that a null or empty key never
                    // enters the reverse map.
                    if (!string.IsNullOrEmpty(dic.Value))
                    {
                        // If two tables share the same id, the one enumerated later overwrites the
                        // earlier, and the reverse map keeps only one table per id.
                        IDRSApi.CaseStandardIdToCaseTypeMap[dic.Value] = dic.Key;
                    }
                }

                // Marks the static state as loaded only after every map and field has been filled.
                Inited = true;
            }
            // ReSharper restore UseStringInterpolation
        }

        /// <summary>
        /// 为IDRS项目封装的统一服务接口请求连接服务器的类
        /// </summary>
        /// <param name="serviceId">服务接口</param>
        /// <param name="postData">请求信息(此处的postData中没有OrgCode)</param>
        /// <returns>由IDRSServiceResult封装的json返回结果</returns>
        public IDRSSeviceResult CallPostService(IDRSServiceId serviceId, IDictionary<string, object> postData)
        {
            // ReSharper disable UseStringInterpolation

            IDRSSeviceResult result = null;
            // ReSharper disable once JoinDeclarationAndInitializer
            string postInfo = "";
            // ReSharper disable once JoinDeclarationAndInitializer
            string resultInfo = "";

            // Anything thrown inside, including lookup, serialization, network and parse errors,
            // reaches one of the catches below, and the finally block logs it.
            try
            {
                // Iterates over a copied key array because keys are removed from postData inside
                // the loop, and enumerating the live key collection while removing would throw.
                foreach (var s in postData.Keys.ToArray())
                {
                    // Keeps only the field names allowed for this service. For emr_patient_info, a
                    // payload with "name" and "foo" keeps "name" and drops "foo". The matching is
                    // case-sensitive, because the sets use the default string comparer.
                    if (!FieldsMap[serviceId].Contains(s))
                    {
                        // Removes the key from the caller's own dictionary, so the caller sees the
                        // pruned dictionary after the call returns.
                        postData.Remove(s);
                    }
                }

                var uri = IDRSApi.UrlRoot + IDRSApi.ServiceMap[serviceId];
                // Serializes the already-pruned dictionary, so only allowed fields reach the wire
                // and the log.
                var jsonString = JsonConvert.SerializeObject(postData);

                // Captured before the network call so the finally block can log the request even
                // when sending fails.
                postInfo = "path:" + uri + ";requestInfo:" + jsonString;

                //构建请求数据
                var content = new ByteArrayContent(Encoding.UTF8.GetBytes(jsonString));
                // Declares the body as JSON. The bytes above are UTF-8, so the remote side must
                // decode them as UTF-8.
                content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");
                // The hospital code travels as a custom content header, not as a body field.
                // OrgCode must have been loaded by Init for this header to carry a value.
                content.Headers.Add("Hospital_code",IDRSApi.OrgCode);

                // A new HttpClient is created and disposed for each call, so no connection
                // settings carry over between calls.
                using (var client = new HttpClient())
                {
                    // Allows up to 120 seconds per request. When the time runs out, the pending
                    // task is cancelled and the failure reaches the general catch below.
                    client.Timeout = TimeSpan.FromSeconds(120);
                    // Blocks on the task with .Result, so a failure arrives wrapped in an
                    // AggregateException. This is why the catch block digs into the inner
                    // exceptions.
                    var response = client.PostAsync(new Uri(uri), content).Result;
                    // Reads the body whatever the HTTP status is. Success is decided only by the
                    // result flag parsed next.
                    var res = response.Content.ReadAsStringAsync().Result;

                    // Stored before parsing so the raw reply is logged even if deserialization or
                    // the result check fails.
                    resultInfo = "resultInfo:" + res;
                    // The reply must be JSON matching IDRSSeviceResult. A malformed body throws
                    // from JsonConvert and is handled by the general catch.
                    result = JsonConvert.DeserializeObject<IDRSSeviceResult>(res);

                    // A well-formed reply whose result flag is false is turned into an
                    // IDRSException that carries the remote desc and the full response text.
                    if (!result.result)
                    {
                        // The response text is already in resultInfo, so the log records it as
                        // well.
                        throw new IDRSException("IDRS 接口调用失败 ：" + result.desc + ",(Resonse:" + res + ")");
                    }
                }

                // Returned only when the result flag is true. The finally block still logs the
                // exchange before control leaves.
                return result;
            }
            catch (IDRSException)
            {
                // Rethrows unchanged so callers can tell a remote business rejection from a
                // transport or parse error. resultInfo already holds the reply here.
                throw;
            }
            catch (Exception ex)
            {
                // Passes the inner exception, not ex, so a plain exception with no inner one
                // yields null and its own message is logged below.
                var innerException = FindInnerException(ex.InnerException);

                // Stays null unless the innermost cause is a socket error.
                string myInnerMsg = null;
                // Null when ex had no inner exception at all.
                if (null != innerException)
                {
                    // Only socket-level failures, such as a refused or reset connection, get their
                    // own message in the log. Other inner causes fall back to the outer message.
                    if (innerException is System.Net.Sockets.SocketException)
                    {
                        // The as-cast cannot yield null here, because the is-check above has
                        // already passed.
                        myInnerMsg = "inner exception:" + (innerException as System.Net.Sockets.SocketException).Message;
                    }
                }

                // Adds the failure text to whatever reply text was already captured, so the log
                // can show both the response and the error.
                resultInfo += " 接口调用异常：" + (myInnerMsg ?? ex.Message);

                // Rethrows the original exception with its stack, so callers get the raw exception
                // while the log gets the simplified message.
                throw;
            }
            finally
            {
                // Runs on success and on every failure. postInfo is empty if the failure happened
                // before the URI was built, for example on an unknown serviceId.
                YBLogger.Log(this.ID, string.Format("IDRS->{0} 接口调用", serviceId), postInfo, resultInfo);
                // ReSharper restore UseStringInterpolation
            }
        }

        /// <summary>
        /// 为IDRS项目封装的统一服务接口请求连接服务器的类
        /// </summary>
        /// <param name="serviceId">服务接口</param>
        /// <param name="urlDeleteParams">Delete操作中url中的参数</param>
        /// <returns>由IDRSServiceResult封装的json返回结果</returns>
        public IDRSSeviceResult CallDeleteService(IDRSServiceId serviceId, string urlDeleteParams)
        {
            // Stays null unless a reply is parsed, and is returned only after its result flag has
            // been checked.
            IDRSSeviceResult result = null;


            // Holds only the URI, because a DELETE sends no body.
            string postInfo = "";


            // Filled with the raw reply and, on failure, the error text, for the finally log.
            string resultInfo = "";

            // Follows the same error and logging pattern as CallPostService, but the payload goes
            // in the query string and no field filtering or Hospital_code header is applied.
            try
            {
                // urlDeleteParams is appended verbatim after "?". For example, "id=5" on emr_order
                // gives UrlRoot + "/emr/order/?id=5", so the caller must supply any encoding. An
                // empty argument leaves a trailing "?".
                var uri = IDRSApi.UrlRoot + IDRSApi.ServiceMap[serviceId]+"?"+ urlDeleteParams;

                // Recorded before the request so the log shows the target even if the call fails.
                postInfo = "path:" + uri;
 
                // A client is created per call, so each DELETE starts without shared state.
                using (var client = new HttpClient())
                {
                    // Same 120-second limit as the POST path.
                    client.Timeout = TimeSpan.FromSeconds(120);
                    // Blocking .Result wraps failures in an AggregateException, which the general
                    // catch unwraps for the log.
                    var response =  client.DeleteAsync(new Uri(uri)).Result;
                    // The body is read regardless of HTTP status. Only the parsed result flag
                    // decides success.
                    var res = response.Content.ReadAsStringAsync().Result;

                    // Captured before parsing so the log keeps the raw reply even if parsing
                    // throws.
                    resultInfo = "resultInfo:" + res;
                    // The delete reply is expected in the same IDRSSeviceResult shape as the POST
                    // reply.
                    result = JsonConvert.DeserializeObject<IDRSSeviceResult>(res);

                    // A false flag is a remote rejection and becomes an IDRSException.
                    if (!result.result)
                    {
                        // The message carries the remote desc and the full response for diagnosis.
                        throw new IDRSException("IDRS 接口调用失败 ：" + result.desc + ",(Resonse:" + res + ")");
                    }
                }

                // Reached only after a true result flag; logging still happens in the finally
                // block.
                return result;
            }
            catch (IDRSException)
            {
                // Remote rejections pass through unchanged, distinct from transport failures.
                throw;
            }
            catch (Exception ex)
            {
                // Looks for the innermost cause beneath the exception's direct inner one. It gives
                // null when ex has no inner exception.
                var innerException = FindInnerException(ex.InnerException);

                // Remains null unless a socket error is found.
                string myInnerMsg = null;
                // Guards against the case where ex had no inner exception.
                if (null != innerException)
                {
                    // Only socket failures replace the outer message in the log.
                    if (innerException is System.Net.Sockets.SocketException)
                    {
                        // The cast is known to succeed after the is-check.
                        myInnerMsg = "inner exception:" + (innerException as System.Net.Sockets.SocketException).Message;
                    }
                }

                // Adds the failure text after any captured reply for the log entry.
                resultInfo += " 接口调用异常：" + (myInnerMsg ?? ex.Message);

                // Preserves the original exception and stack for the caller.
                throw;
            }
            finally
            {
                // Logs every DELETE attempt under ID, whether it succeeds or fails.
                YBLogger.Log(this.ID, string.Format("IDRS->{0} 接口调用", serviceId), postInfo, resultInfo);

            }
        }

        /// <summary>
        /// 递归函数,查找最里层次的InnerException异常信息.
        /// </summary>
        /// <param name="ex">异常</param>
        /// <returns>最里层次的InnerException异常信息</returns>
        private static Exception FindInnerException(Exception ex)
        {
            // The null-conditional operator makes a null argument return null instead of throwing.
            // Recursion continues while a deeper InnerException exists.
            if (null != ex?.InnerException)
            {
                // Each step goes one level deeper. For A wrapping B wrapping C, a call with B
                // recurses to C and returns C.
                return FindInnerException(ex.InnerException);
            }

            // Returns the deepest exception reached, or null when called with null.
            return ex;
        }

        #endregion
    }
}
