/*
 * Sends outpatient records from the HIS to an external insurance service as XML over HTTP POST.
 * Init reads one semicolon-separated system parameter into shared static state (IsUse, baseUrl,
 * webUrl, orgId, isDialogOpen). The send methods read that state afterwards, so Init should run
 * before any send call for the hospital's URLs and organisation code to apply. Each public Post
 * method maps HIS records into a payload object, builds a RequestHeader and passes both to
 * RequestMellaTixSoap. That method wraps them in a Request, serialises, posts to baseUrl plus a
 * path, logs the exchange and deserialises the reply into a Response. Exceptions raised while
 * mapping or sending are caught and returned as a Response whose Result.Code is "0", with the
 * reason in Desc.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.ThirdParty.Interface.Utils;
using RenneZa.His.Common.HisCache;

namespace RenneZa.ThirdParty.Interface.MellaTix
{
    /// <summary>
    /// 智源谷医保插件
    /// </summary>
    public class MellaTixPlug
    {
        #region 配置与属性

        /// <summary>
        /// This starts true, so calls go to the default URLs before Init runs. Init turns it off
        /// unless the parameter's first field is "1".
        /// </summary>
        public static bool IsUse = true;
        /// <summary>
        /// Every request URL is this value with the method's path appended by plain concatenation,
        /// so it must end with "/". For example, the default plus
        /// "eligible_restful/customize/bizOpEmrSync" gives the full diagnosis and case-record
        /// endpoint. Init replaces it with the second parameter field when the plugin is enabled.
        /// </summary>
        private static string baseUrl = "http://yun.his.mellatix.com/";
        /// <summary>
        /// webUrl
        /// </summary>
        public static string webUrl = "http://yun.his.mellatix.com/";

        /// <summary>
        /// Passed unchanged as the first argument of every BiiLogger.Log call in this class;
        /// nothing here assigns it.
        /// </summary>
        private static int ID = -1;
        /// <summary>
        /// Set only by Init, and only when the parameter has a fifth field; it becomes true only
        /// when that field is exactly "1". Otherwise it keeps its earlier value.
        /// </summary>
        public static bool isDialogOpen = false;
        /// <summary>
        /// Copied into the OrgCode of every payload. It stays "org-demo" until Init runs. Init then
        /// overwrites it with the hospital code whenever the parameter is non-blank, and with the
        /// fourth field when the plugin is enabled and that field exists.
        /// </summary>
        private static string orgId = "org-demo";

        /// <summary>
        /// Loads the plugin settings into the static fields that every send method reads. A blank
        /// parameter leaves the plugin disabled. Otherwise the first field decides whether the
        /// remaining fields are applied.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void Init()
        {
            // Reads system parameter SYS_PA_100370 for the current module, falling back to "0".
            // The value is a semicolon-separated list of fields.
            var home = HisModule.HisParam(ModuleUtil.MODULE_ID, HisSysParam.SYS_PA_100370, "0", false);
            // IsUse is cleared before anything else, so a blank parameter, or a first field other
            // than "1", leaves every send method returning at once.
            IsUse = false;
            if (string.IsNullOrWhiteSpace(home))
            {
                return;
            }
            // Split keeps empty fields, so "1;a;;" yields four entries and the empty third one
            // becomes webUrl.
            var strs = home.Split(';');
            orgId = RenneZa.His.Common.His.his.HospitalCode;
            // Only a first field of exactly "1" applies the URLs and flags. Any other value,
            // including the default "0", keeps IsUse off, leaves baseUrl and webUrl as they were
            // and only replaces orgId with the hospital code. Expected layout:
            // flag;baseUrl;webUrl;orgId;dialogFlag.
            if (string.Equals(strs[0], "1"))
            {
                // A first field of "1" must be followed by both URL fields, because indexes 1 and
                // 2 are read before any length check.
                IsUse = true;
                baseUrl = strs[1];
                webUrl = strs[2];
                // The length checks make the dialog flag and the organisation code optional. With
                // four fields, only orgId is replaced. With five fields, both are.
                if (strs.Length > 4)
                {
                    isDialogOpen = strs[4] == "1";
                }
                if (strs.Length > 3)
                {
                    orgId = strs[3];
                }
            }
        }

        #endregion

        #region 医保接口

        /// <summary>
        /// 4835.发送病人基本信息（communicationPlatform发送病人基本信息）
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static async Task<Response> PostPatientInfo(MzJzRec mzJzRec)
        {
            // The Result starts with no Code. A disabled plugin returns it unchanged, so callers
            // see an unset Code rather than the "0" used for failures.
            var response = new Response { Result = new Result() };
            if (!IsUse)
            {
                return response;
            }
            try
            {
                #region 变量赋值

                // A missing registration is reported as a failed Response instead of throwing
                // later, when its properties are read.
                if (mzJzRec == null)
                {
                    response.Result.Code = "0";
                    response.Result.Desc = "参数异常，病人为空。";
                    return response;
                }

                var sexString = string.Empty;
                if (!string.IsNullOrEmpty(mzJzRec.Sex))
                {
                    string sexName;
                    // Looks the sex code up in base dictionary "2001" to send its display name
                    // next to the code. An unknown code gives an empty name. Duplicate Ids in the
                    // dictionary would make ToDictionary throw, which ends in the catch below.
                    sexString = HisLocalCacheUtil.LoadBaseDict("2001").ToDictionary(t => t.Id, t => t.Name)
                        .TryGetValue(mzJzRec.Sex, out sexName) ? sexName : string.Empty;
                }

                var cardTypeString = string.Empty;
                if (!string.IsNullOrEmpty(mzJzRec.IdentifyType))
                {
                    string cardTypeName;
                    // Resolves the identity-card type code in the same way, against base
                    // dictionary "1044".
                    cardTypeString = HisLocalCacheUtil.LoadBaseDict("1044").ToDictionary(t => t.Id, t => t.Name)
                        .TryGetValue(mzJzRec.IdentifyType, out cardTypeName) ? cardTypeName : string.Empty;
                }

                // clinicTime holds the birth date as yyyyMMdd and birthday holds the visit time
                // with seconds. They go to Birthday and ClinicTime respectively. A null source
                // gives an empty string, not null.
                var clinicTime = mzJzRec.Birthday?.ToString("yyyyMMdd") ?? string.Empty;
                var birthday = mzJzRec.JzDate?.ToString("yyyy-MM-dd HH:mm:ss") ?? string.Empty;

                #endregion

                // FlowNo becomes the outpatient number as text. OrgCode comes from the shared
                // orgId, so it depends on whether Init has already run.
                var patient = new Patient
                {
                    Id = mzJzRec.RegisterId,
                    Name = mzJzRec.SickName,
                    GenderCode = mzJzRec.Sex,
                    Gender = sexString,
                    Birthday = clinicTime,
                    CardTypeCode = mzJzRec.IdentifyType,
                    CardType = cardTypeString,
                    CardNo = mzJzRec.IdentifyCode,
                    OutpatientNo = mzJzRec.FlowNo.ToString(),
                    OrgCode = orgId, // 机构编码
                    ClinicTime = birthday, //就诊时间
                };

                // MsgID is the send time down to milliseconds as 17 digits. It is read from the
                // clock separately from SendTime.
                var header = new RequestHeader
                {
                    Sender = "hisyyth", // 发送者标识
                    Receiver = "yhxt", // 接收者标识
                    MsgType = "communicationPlatform", // 消息类型
                    SendTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    MsgID = string.Format("{0:yyyyMMddHHmmssfff}", DateTime.Now)
                };

                // The header's MsgType names the message, while the third argument is the path
                // appended to baseUrl to form the endpoint.
                return await RequestMellaTixSoap(header, patient, "eligible_restful/customize/bizOpSingleSignOn", "挂号", false);
            }
            catch (Exception e)
            {
                // Anything thrown above, including lookup or formatting errors, is logged and
                // turned into a failed Response, so the caller's await never throws.
                var message = $"智源谷医保-挂号发生异常：{e.Message}";
                response.Result.Code = "0";
                response.Result.Desc = message;
                BiiLogger.Log(ID, "医保接口", string.Empty, message);
                return response;
            }
        }

        /// <summary>
        /// 4836.诊断接口（communicationPlatform发送诊断信息）:提交诊断信息
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static async Task<Response> PostDiagnosisInfo(MzJzRec patient, List<MzDiagRecord> mzDiagRecordList)
        {
            // Builds one batch holding every diagnosis of a visit and posts it to the EMR sync
            // endpoint.
            var response = new Response { Result = new Result() };
            if (!IsUse)
            {
                return response;
            }
            try
            {
                // A null mzDiagRecordList or patient makes the loop or the FlowNo read throw. That
                // is reported through the catch as a failed Response. An empty list sends a batch
                // with no diagnoses.
                var diagnosisList = new List<Diagnosis>();
                Diagnosis diagnosis = null;
                foreach (var mzDiagRecord in mzDiagRecordList)
                {
                    // Diagnosis types 3 and 4 map to CateGory "1" and all others to "0". Only type
                    // 3 maps to Level "0". So type 3 gives "1"/"0", type 4 gives "1"/"1" and type
                    // 1 gives "0"/"1".
                    diagnosis = new Diagnosis
                    {
                        CateGory = mzDiagRecord.DiagnosisType == 3 || mzDiagRecord.DiagnosisType == 4 ? "1" : "0",
                        Code = mzDiagRecord.Icd, // ICD10编码
                        Name = mzDiagRecord.IcdName, // 诊断名称
                        Type = "0", // 诊断类型
                        Level = mzDiagRecord.DiagnosisType == 3 ? "0" : "1", // 诊断级别
                        DId = mzDiagRecord.Ord?.ToString() // 诊断序号
                    };
                    diagnosisList.Add(diagnosis);
                }
                // Each call generates a new GUID in "N" format (32 hex digits, no dashes) as the
                // diagnosis ID, so resending the same diagnoses produces a different ID.
                var diagInfo = new DiagInfo
                {
                    SerialNo = patient.FlowNo.ToString(), // 就诊流水号
                    OrgCode = orgId, // 机构编码
                    Id = Guid.NewGuid().ToString("N"), // 诊断ID
                    PatiId = patient.RegisterId?.ToString(), // 患者ID
                    DoctorId = RenneZa.His.Common.His.his.DoctorIdString, // 医生ID
                    ClinicDate = patient.JzDate?.ToString(), // 就诊时间   
                    DiagnosisList = diagnosisList ?? new List<Diagnosis>() // 诊断对象集
                };

                RequestHeader header = new RequestHeader
                {
                    Sender = "hisyyth", // 发送者标识
                    Receiver = "yhxt", // 接收者标识
                    MsgType = "eligible_restful/customize/bizEMR_NewDiag_Service/emrInsertBatch", // 消息类型
                    SendTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    MsgID = $"{DateTime.Now:yyyyMMddHHmmssfff}"
                };
                // Uses the same endpoint path as PostEMR; the two calls differ only in header
                // MsgType and payload type.
                return await RequestMellaTixSoap(header, diagInfo, "eligible_restful/customize/bizOpEmrSync", "诊断", false);
            }
            catch (Exception e)
            {
                var message = $"智源谷医保-诊断发生异常：{e.Message}";
                response.Result.Code = "0";
                response.Result.Desc = message;
                BiiLogger.Log(ID, "医保接口", string.Empty, message);
                return response;
            }
        }

        /// <summary>
        /// 4837.门诊病历接口（communicationPlatform发送门诊病历）:发送门诊病历
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static async Task<Response> PostEMR(MzJzRec patient, MzCaseRec mzCaseRec)
        {
            // Sends the outpatient case record of one visit, combining registration data with the
            // case text.
            var response = new Response { Result = new Result() };
            if (!IsUse)
            {
                return response;
            }
            try
            {
                // Department data comes from the logged-in session rather than from the visit
                // record. A new GUID identifies each submission.
                var record = new Record
                {
                    SerialNo = patient.FlowNo.ToString(), // 就诊流水号
                    OrgCode = orgId, // 机构编码
                    DepartmentNo = RenneZa.His.Common.His.his.DepartmentId, // 科室代码
                    DeapartmentName = RenneZa.His.Common.His.his.DepartmentName, // 科室业务名称
                    EmrId = Guid.NewGuid().ToString("N"), // 病历ID
                    VisitCode = "1", //就诊类型编码
                    PatiId = patient.RegisterId?.ToString(), // 患者ID
                    Name = patient.SickName, // 姓名
                    Age = patient.Age?.ToString(), // 年龄 
                    GenderCode = patient.Sex, // 性别
                };

                // Resolves the sex code against base dictionary "2001", as PostPatientInfo does,
                // so both payloads carry the same display name.
                var sexString = string.Empty;
                if (!string.IsNullOrEmpty(patient.Sex))
                {
                    string sexName;
                    sexString = HisLocalCacheUtil.LoadBaseDict("2001").ToDictionary(t => t.Id, t => t.Name)
                        .TryGetValue(patient.Sex, out sexName) ? sexName : string.Empty;
                }
                record.Gender = sexString;

                // Dates use the default ToString of the current culture here, while
                // PostPatientInfo uses explicit formats.
                record.ClinicDate = patient.JzDate?.ToString(); // 就诊日期
                record.DoctorId = patient.JzDoctorId?.ToString(); // 医生ID        
                record.DoctorName = ""; // 医生姓名
                record.PriDepict = mzCaseRec.Narration; // 主诉
                record.LocalDisHis = mzCaseRec.MedicalHistory; // 病情描述
                // IsGm is sent as "1" when true and "0" when false. A null mzCaseRec fails on the
                // first of these reads and goes to the catch.
                record.AllergyMark =  mzCaseRec.IsGm ? "1" : "0"; // 过敏标志
                record.AllergicHis = mzCaseRec.AllergyHistory; // 药物过敏史
                record.Anamnesis = mzCaseRec.JiWangShi; // 既往史

                var header = new RequestHeader
                {
                    Sender = "hisyyth", // 发送者标识
                    Receiver = "yhxt", // 接收者标识
                    MsgType = "/eligible_restful/customize/bizEMR_New_Serivce/emrInsertBatch", // 消息类型
                    SendTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    MsgID = $"{DateTime.Now:yyyyMMddHHmmssfff}"
                };

                // The interpolated string has no placeholders, so it is the plain path string.
                return await RequestMellaTixSoap(header, record, $"eligible_restful/customize/bizOpEmrSync", "电子病历", false);
            }
            catch (Exception e)
            {
                var message = $"智源谷医保-电子病历发生异常：{e.Message}";
                response.Result.Code = "0";
                response.Result.Desc = message;
                BiiLogger.Log(ID, "医保接口", string.Empty, message);
                return response;
            }
        }

        /// <summary>
        /// 4838.药品接口（communicationPlatform发送药品主表基本信息）:发送药品基础信息
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static async Task<Response> PostYPInfo(List<MzPrescription> zyMzPrescriptionList)
        {
            // Sends base data for one drug, taken from the first prescription only.
            var response = new Response { Result = new Result() };
            if (!IsUse)
            {
                return response;
            }
            try
            {
                // A null or empty list is rejected up front because the next step indexes element
                // 0.
                if (zyMzPrescriptionList == null || zyMzPrescriptionList.Count == 0)
                {
                    response.Result.Code = "0";
                    response.Result.Desc = "参数异常，药品列表为空。";
                    return response;
                }
                var firstRec = zyMzPrescriptionList[0];
                // Both Id and Code take the first prescription's Code. The other entries in the
                // list never reach the payload.
                var medicine = new Medicine
                {
                    Id = firstRec.Code, // 药品ID
                    Code = firstRec.Code, // 药品代码
                    OtherName = string.Empty, // 药品别名
                    Specification = string.Empty, // 包装/规格
                    Manufacturer = string.Empty, // 生产厂家
                    BasicUnit = string.Empty, // 基本单位
                    Type = "1", // 药品类型
                    ActiveFlag = "小轮廓2",
                    OrgCode = orgId // 机构编码
                };
                // This header's MsgType lacks the "/eligible_restful/customize/" prefix that other
                // messages carry; the endpoint path below has its own prefix.
                var header = new RequestHeader
                {
                    Sender = "hisyyth", // 发送者标识 
                    Receiver = "yhxt", // 接收者标识
                    MsgType = "bizDrugGoodsProcess/drugGoodsBaseDataSync", // 消息类型
                    SendTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    MsgID = string.Format("{0:yyyyMMddHHmmssfff}", DateTime.Now)
                };

                return await RequestMellaTixSoap(header, medicine, $"eligible_restful/customize/YpOther/drugGoodsBaseDataSync", "药品主表基本信息", false);
            }
            catch (Exception e)
            {
                var message = $"智源谷医保-药品主表基本信息发生异常：{e.Message}";
                response.Result.Code = "0";
                response.Result.Desc = message;
                BiiLogger.Log(ID, "医保接口", string.Empty, message);
                return response;
            }
        }

        /// <summary>
        /// 4839.就诊信息接口（communicationPlatform发送收费信息）:发送收费信息至医保
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static async Task<Response> PostFeeInfo(dynamic patient, List<MzYzCostRec> costList)
        {
            // Sends one charge transaction for a visit, summing the charge lines and listing each
            // one as a detail.
            var response = new Response { Result = new Result() };
            if (!IsUse)
            {
                return response;
            }
            try
            {
                // patient is dynamic, so its Id and RegisterId are resolved at run time. A missing
                // member throws and is reported through the catch.
                if (patient == null)
                {
                    response.Result.Code = "0";
                    response.Result.Desc = "参数异常，病人为空。";
                    return response;
                }
                if (costList == null || costList.Count == 0)
                {
                    response.Result.Code = "0";
                    response.Result.Desc = "参数异常，收费医嘱明细为空。";
                    return response;
                }
                decimal amountTotal = 0;
                decimal amountPayment = 0;
                foreach (var cost in costList)
                {
                    var quantity = cost.Quantity;
                    var amount = cost.Price * quantity;
                    amountTotal += amount;
                    amountPayment += amount;
                }
                // The same patient Id serves as transaction, visit, registration and outpatient
                // serial number. FeeDate is today's date as yyyyMMdd.
                var account = new Account
                {
                    Id = patient.Id.ToString(), // 交易流水号
                    Seq = patient.Id.ToString(), // 病人就诊流水号
                    TypeCode = "2", // 业务类型编码
                    Type = "挂号收费", // 业务类型名称，0：挂号，1：退号，2：挂号收费，3：退费
                    RegiSerialNo = patient.Id.ToString(), // 挂号流水号        
                    SerialNo = patient.Id.ToString(), // 门诊流水号
                    PatiId = patient.RegisterId.ToString(), // 患者ID
                    AmountTotal = amountTotal, // 费用总金额
                    AmountPayment = amountPayment, // 应收款金额
                    AmountAccount = null, // 记账总金额
                    ReturnFlag = "0", // 退费标志
                    FeeUserId = null, // 收费收款员ID
                    FeeUserName = null, // 收费收款员姓名
                    FeeDate = DateTime.Now.ToString("yyyyMMdd"), // 收费时间 
                    CancelUserId = null, // 退费退款员ID 
                    CancelUserName = null, // 退费退款员姓名
                    CancelDate = null, // 退费时间
                    OrigAccountId = null, // 原交易流水号      
                    RekId = null, // 号表ID
                    OrgCode = orgId, // 机构编码
                    DiscountAmount = null,  // 优惠金额
                    MalingAmount = null // 抹零金额
                };

                // One detail per charge line, in list order. Each repeats the transaction number
                // and carries the line's own Id and its order code YzCode.
                account.AccountDetailList = new List<AccountDetail>();
                foreach (var cost in costList)
                {
                    AccountDetail accountDetail = new AccountDetail
                    {
                        AccountFeeId = null, // 交易明细流水号   
                        AccountId = patient.Id.ToString(), // 交易流水号
                        ItemId = cost.ItemCode, // 项目代码
                        ItemName = cost.ItemName, // 项目名称
                        Standard = null, // 规格名称
                        RetailPrice = cost.Price, // 零售价格
                        WholPrice = null, // 批发价格
                        ChargeCateId = null, // 账单计价分类ID
                        DispensUnit = null, // 发药单位 
                        DispensQuantity = null, // 发药数量
                        BasicUnit = null, // 基本单位
                        BasicQuantity = null, // 基本数量
                        Factor = null, // 换算系数
                        Id = cost.Id.ToString(), // 序号
                        OrdId = cost.YzCode.ToString(), // 医嘱ID
                        Seq = null, // 排序号
                        ExecQuantity = null, // 执行数量       
                        AmountPayment = null, // 应收款金额
                        Percent = null, // 医保现金比例
                        DiscountAmount = null,  //优惠金额
                    };
                                        
                    account.AccountDetailList.Add(accountDetail);
                }

                var header = new RequestHeader
                {
                    Sender = "hisyyth", // 发送者标识
                    Receiver = "yhxt", // 接收者标识
                    MsgType = "/eligible_restful/customize/bizGhsf_FeeSync", // 消息类型
                    SendTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    MsgID = $"{DateTime.Now:yyyyMMddHHmmssfff}"
                };
                // The endpoint path differs from the header's MsgType, as in the other send
                // methods.
                return await RequestMellaTixSoap(header, account, $"eligible_restful/customize/bizOpTypeCostSync", "收费信息", false);
            }
            catch (Exception e)
            {
                var message = $"智源谷医保-收费信息发生异常：{e.Message}";
                response.Result.Code = "0";
                response.Result.Desc = message;
                BiiLogger.Log(ID, "医保接口", string.Empty, message);
                return response;
            }
        }

        /// <summary>
        /// 4840.发送住院医嘱信息接口（communicationPlatform发送住院医嘱信息）：发送医嘱信息
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static async Task<Response> PostYZInfo(dynamic patient, List<MzYzRec> yzList)
        {
            // Sends the given orders as a single Order whose header fields come from the first
            // record. The list becomes its items.
            var response = new Response { Result = new Result() };
            if (!IsUse)
            {
                return response;
            }
            try
            {
                // An empty or null yzList throws here, before any request is built, and is
                // reported through the catch as a failed Response.
                var firstRec = yzList[0];
                var order = new Order
                {
                    Id = firstRec.YzCode?.ToString(), // 医嘱ID
                    SerialNo = patient.Id.ToString(), // 就诊流水号
                    PatiId = patient.RegisterId.ToString(), // 患者ID
                    RecipeTypeCode = null, // 处方类型编码:
                    RecipeType = null, // 处方类型名称
                    OrdDate = firstRec.SendDate.ToString(), // 医嘱日期
                    OrdName = "门诊医嘱", // 医嘱名称
                    TimesQuantity = null, // 执行次数
                    OrderTypeCode = firstRec.YzTypeCode, // 医嘱类型编码
                    OrdType = firstRec.FareType == 2 ? "药嘱" : "检查", // 医嘱类型名称
                    InputEmpId = null, // 开方医生ID
                    InputEmpName = null, // 开方医生姓名
                    DoctEmpId = firstRec.SendDoctorId.ToString(), // 开方医生ID
                    DoctEmpName = firstRec.SendDoctorName, // 开方医生姓名
                    CanceEmpId = null,  // 停方医生ID
                    CancelDate = null, // 停方医生
                    CancelTypeCode = null, // 停方方式
                    RekStatus = "0", // 审核状态
                    Executed = "0",  // 执行状态
                    ExecDeptCode = null, // 执行科室ID
                    ExecDeptname = null, // 执行科室名称
                    OrgCode = orgId, // 机构编码
                    OrdDeptCode = firstRec.SendDeptId.ToString(), // 开单科室ID
                    OrdDeptName = null, // 开单科室名称
                    Note = null, // 备注
                    IsApply = "0", // 是否申请书
                    ApplyId = null, // 申请单ID
                    CancelOrdId = null, // 停止医嘱ID
                    CreateWay = null, // 医嘱生成方式
                    Content = null, // 医嘱内容
                    AgentDecoction = null, // 是否代煎
                    TakingRequirement = null, // 服药要求
                    Contraindication = null, // 禁忌
                    ValidityDays = null, // 有效天数
                    OrderItemList = new List<OrderItem>()
                };
                // Items are numbered from "1" in list order. Every item gets GroupNo "1", so they
                // all form one group.
                var index = 1;
                foreach (var yz in yzList)
                {
                    // Quantity, PermedQuantity and PerQuantity all carry SingleNum. AmountTotal is
                    // UnitPrice times TotalNum with "0.0#": 12.5 × 2 gives "25.0", and 3.333 gives
                    // "3.33".
                    var item = new OrderItem
                    {
                        Id = yz.YzCode.ToString(), // 医嘱明细ID
                        OrderId = yz.YzCode?.ToString(), // 医嘱ID
                        Seq = (index++).ToString(), // 排序序号   
                        ItemId = yz.ItemCode, // 项目ID
                        ItemName = yz.YzThing, // 项目名称
                        Quantity = yz.SingleNum.ToString(), // 贴数/付数 
                        UnitQuantity = yz.MinPackageNum.ToString(), // 单位数量
                        UnitName = yz.MeasureUnit, // 单位名称   
                        PermedQuantity = yz.SingleNum.ToString(), // 总用量
                        PerQuantity = yz.SingleNum.ToString(), // 每次剂量    
                        Factor = yz.MeterFactor.ToString(), // 换算系数    
                        FreqCode = yz.FrequenceCode,
                        UsageCode = yz.DrugWayCode,
                        UsageName = null,
                        FreqUnit = null, // 频率单位  
                        FreqQuantity = null, // 频率数量   
                        Price = yz.UnitPrice.ToString(),
                        PurchasePrice = null, // 进货价
                        GroupNo = "1", // 医嘱组
                        MediUnit = null, // 药品单位    
                        Itemspec = null, // 规格
                        BasicUnit = null, // 基本单位   
                        MedFactor = null, // 药品规格系数   
                        InputUnitSign = null, // 录入时候的单位标志    
                        AmountTotal = (yz.UnitPrice * yz.TotalNum).ToString("0.0#"), // 应收金额
                        AmountPayment = null, // 自付金额
                        AmountAccount = null, // 记账金额
                        ChargeStatus = null, // 是否已结算
                        DosageStatus = null, // 是否可以下嘱
                        ChargeCateCode = null, // 结算分类代码 
                        Fried = null, // 煎药方式(Z整煎;X先煎;Jintiy镜体熬汁;T另煎取汁)
                    };
                    order.OrderItemList.Add(item);
                }

                // The single order is wrapped in an Orders list, because that is the payload type
                // this endpoint receives.
                Orders orders = new Orders
                {
                    OrderList = new List<Order> { order }
                };

                var header = new RequestHeader
                {
                    Sender = "hisyyth", // 发送者标识
                    Receiver = "yhxt", // 接收者标识
                    MsgType = "/eligible_restful/customize/bizYz_upLoadSerivce/uploadYzBatch", // 消息类型
                    SendTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    MsgID = $"{DateTime.Now:yyyyMMddHHmmssfff}"
                };
                // Relies on the optional parameter's default of false where the other methods pass
                // false explicitly.
                return await RequestMellaTixSoap(header, orders, $"eligible_restful/customize/bizOpOrderSync", "医嘱信息");
            }
            catch (Exception e)
            {
                var message = $"智源谷医保-医嘱信息发生异常：{e.Message}";
                response.Result.Code = "0";
                response.Result.Desc = message;
                BiiLogger.Log(ID, "医保接口", string.Empty, message);
                return response;
            }
        }
        #endregion

        /// <summary>
        /// 智源谷-His HTTP接口统一调用模板
        /// </summary>
        /// <typeparam name="T">Data业务数据类型</typeparam>
        /// <param name="header">统一请求头</param>
        /// <param name="bizData">业务数据</param>
        /// <param name="urlSuffix">接口地址后缀(如：eligible_restful/customize/bizOpHisMembersSync)</param>
        /// <param name="bussName">业务名称</param>
        /// <param name="useEncryption">是否加密（默认false）</param>
        /// <returns>统一Response</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static async Task<Response> RequestMellaTixSoap<T>(RequestHeader header, T bizData, string urlSuffix, string bussName = "", bool useEncryption = false)
            where T : class
        {
            // Generic sender shared by every Post method. It serialises the header and payload as
            // one XML Request, posts it, then logs and parses the reply.
            string url = baseUrl + urlSuffix;
            var response = new Response { Result = new Result() };
            // Checked again here, so even a direct call does nothing while the plugin is disabled.
            if (!IsUse)
            {
                return response;
            }
            var plainText = string.Empty;
            var encryptedText = string.Empty;
            var log = "";
            var blackreason = "";
            try
            {
                var request = new Request<T>
                {
                    Header = header,
                    Data = bizData
                };

                // Serialises the header and payload together, then removes the xsd and xsi
                // namespace declarations that XmlSerializer usually places on the root. Replace
                // changes nothing when they are absent.
                plainText = XmlHelper.Serialize(request, true);
                plainText = plainText.Replace(" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"", "");
                plainText = plainText.Replace(" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"", "");
                // Keeps the URL and request body for the log entries written after the reply
                // arrives.
                blackreason = "URL=" + url + "\r\n请求参数:" + plainText;

                // The body is sent as UTF-8 bytes with content type application/xml, so non-ASCII
                // names and descriptions reach the server encoded consistently.
                var content = new ByteArrayContent(Encoding.UTF8.GetBytes(plainText));
                content.Headers.ContentType = new MediaTypeHeaderValue("application/xml");

                // A new client is created and disposed for each request. The 120-second timeout
                // makes a stalled call end in the catch below.
                using (var client = new HttpClient())
                {
                    client.Timeout = TimeSpan.FromSeconds(120);
                    var responseMessage = await client.PostAsync(new Uri(url), content); // POST
                    var resultString = await responseMessage.Content.ReadAsStringAsync();
                    log = "返回结果:" + resultString;
                    // The reply body, whatever its HTTP status, is parsed as a Response. Code "1"
                    // counts as success; any other value, a missing Result or a null Response is
                    // logged as a failure. Either way the parsed object is returned to the caller.
                    response = XmlHelper.Deserialize<Response>(resultString);
                    if (response?.Result?.Code == "1")
                    {
                        BiiLogger.Log(ID, $"智源医保接口-{bussName}-onclick({url})方法成功执行了！", blackreason, log);
                    }
                    else
                    {
                        BiiLogger.Log(ID, $"智源医保接口-{bussName}-onclick({url})方法返回失败了！", blackreason, log);
                    }
                    return response;
                }
            }
            catch (Exception ex)
            {
                // Walks the exception's inner chain to its deepest exception. If that is a
                // SocketException, its message is reported as a communication error; otherwise the
                // outer message is used.
                var socketException = FindInnerException(ex.InnerException) as System.Net.Sockets.SocketException;
                var error = socketException != null
                    ? $"连接HIS-HTTP服务器发生通讯异常:{socketException.Message}"
                    : ex.Message;
                response.Result.Code = "0"; // 0是失败，1是成功                       
                response.Result.Desc = $"操作失败，原因：{error}";
                // The request body is logged in the request slot. encryptedText stays empty on
                // every path shown.
                BiiLogger.Log(ID, $"智源医保接口-onclick({url})发生了异常", plainText, encryptedText);
                return response;
            }
        }

        /// <summary>
        /// Returns the innermost exception by following InnerException recursively. For a chain
        /// A→B→C it returns C. A null argument returns null, which the caller treats as "no socket
        /// error".
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static Exception FindInnerException(Exception ex)
        {
            if (ex?.InnerException != null)
            {
                return FindInnerException(ex.InnerException);
            }
            return ex;
        }
    }
}
