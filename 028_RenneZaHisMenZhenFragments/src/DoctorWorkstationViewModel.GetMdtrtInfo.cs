/*
 * Prepares the prescription-entry side of the doctor workstation and turns prescription data into
 * plain key/value payloads. ClearPwDrugView blanks the fields for one drug entry, and InitPw sets
 * up the type dictionaries, cached usage-way and frequency lists, default dates, the department
 * list and a split system parameter. GetDrugDetail, GetMdtrtInfo and GetDiseInfo each read model
 * objects and return `Dictionary<string, Object>` values whose keys are the field names of the
 * upload message. Each builder reads only its argument and returns a new structure. The three
 * builders differ only in how they handle null, numeric and date fields.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.MenZhen.Util;
using System.Runtime.CompilerServices;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel : ListViewModel<Object>
    {
        /*******************开方界面***********************/

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ClearPwDrugView()
        {
            // Resets every input tied to a single drug line: the order text, search row, usage
            // way, frequency, dose and quantity. Both the code/name strings and the selected row
            // objects are cleared, so no stale selection survives into the next entry.
            PwYzThing = "";
            PwYiZhuNameSeachRow = null;
            RxUsedWayCodg = "";
            RxUsedWayName = "";
            RxUsedWayRowItem = null;
            RxFrquCodg = "";
            RxFrquName = "";
            RxFrquRowItem = null;
            PwSinDoscnt = "";
            PwSinDosunt = "";
            PwDrugCnt = "";
            PwDrugDosunt = "";
            PwDrugSpec = "";
        }

        /***************************数据初始化********************************/

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitPw()
        {
            // Maps prescription type codes to their display names. The keys are strings, which
            // means any lookup must use the string form, for example "1920", and not a number.
            RxTypeDict = new Dictionary<object, object>
                {
                    {"1920","门(急)诊处方(西药)"},
                    {"1926","门(急)诊处方(中药)"},
                    {"1948","门(急)诊处方(成药)"},
                    {"2058","门(急)诊处方(草药)"},
                    {"11958","院内协定处方"},
                    {"11976","个人协定处方"},
                    {"11998","药酒处方"},
                    {"12016","儿科处方"},
                    {"12030","血液制品申请单"},
                    {"1820","自备药物处方"},
                    {"12048","他院处方"}
                };
            // Item type choices for a prescription line, with the same string-key convention as
            // RxTypeDict.
            RxItemTypeDatas = new Dictionary<object, object> { { "12064", "处方药品" }, { "12072", "自备药物" }, { "12080", "他院处方" } };
            PharProfttlStyle = "PharProfttlStyle";
            // Usage-way and frequency choices are taken from CommDataCache and not loaded here, so
            // the lists reflect whatever the cache holds when InitPw runs.
            RxUsedWayList = CommDataCache.DrugWayList;
            RxFrquList = CommDataCache.FrequenceList;
            PwNameItemStyle = "PwNameItemStyle";
            PwDrugDetailList = new ObservableCollection<PwDrugDetail>();
            // Validity defaults to the text "30", held as a string like the other input fields.
            ValiDays = "30";
            // Both bounds are derived from one reading of DateTime.Now. DateTimeToStart and
            // DateTimeToEnd set the start and end of the current day.
            StartTime = DateTimeUtil.DateTimeToStart(DateTime.Now);
            EndTime = DateTimeUtil.DateTimeToEnd(DateTime.Now);
            ReqYiBaoYaoPinParam = "PA_100020";
            // The selected prescription type and item type default to the key that First() returns
            // from each dictionary. Each dictionary is built only by additions, so this is in
            // practice its first listed entry.
            RxTypeValue = RxTypeDict.First().Key.ToString();
            RxItemTypeCode = RxItemTypeDatas.First().Key.ToString();
            // Reads the cached departments, filtered to the current hospital code.
            _allDeptList = LocalCachedQuery<CachedDepartment>.New()
                                                .Where("hosp_code", Common.His.his.HospitalCode)
                                                .Query();
            // Splits the system parameter on commas and drops empty pieces. For example, "a,,b"
            // gives ["a","b"], and an empty parameter gives an empty array.
            sysParam100272Arr = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100272).Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
        }

        /********************************开法上传相关方法*****************************/

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<Dictionary<string, Object>> GetDrugDetail(List<PwDrugDetail> preDetail)
        {
            // Returns one dictionary per drug, in the same order as preDetail. An empty input list
            // gives an empty result.
            List<Dictionary<string, Object>> list = new List<Dictionary<string, Object>>();

            foreach (var subModel in preDetail)
            {
                var drugPartInfo = new Dictionary<string, Object>();
                // String fields fall back to "" when null, so every key is present with a string
                // value.
                drugPartInfo["medListCodg"] = subModel.MedListCodg ?? ""; //医嘱项目编码
                drugPartInfo["fixmedins_hilist_id"] = subModel.FixmedinsHilistId ?? ""; //医疗机构目录编号
                drugPartInfo["hosp_prep_flag"] = subModel.HospPrepFlag ?? ""; //医院制剂标志
                drugPartInfo["rxitem_type_code"] = subModel.RxItemTypeCode ?? ""; //医疗收费项目的类别
                drugPartInfo["rxitem_type_name"] = subModel.RxItemTypeName ?? ""; //医疗收费项目的类别名称
                drugPartInfo["tcmdrug_type_name"] = subModel.TcmdrugTypeName ?? ""; //中药药品类别名称
                drugPartInfo["tcmdrug_type_code"] = subModel.TcmdrugTypeCode ?? ""; //中药药品类别编码
                drugPartInfo["tcmherb_foote"] = subModel.TcmherbFoote ?? ""; //中药饮片产地
                drugPartInfo["medn_type_code"] = subModel.MednTypeCode ?? ""; //中药贴数类型码
                drugPartInfo["medn_type_name"] = subModel.MednTypeName ?? ""; //中药贴数类型名称
                drugPartInfo["main_medc_flag"] = subModel.MainMedcFlag ?? ""; //主要药品标志
                drugPartInfo["urgt_flag"] = subModel.UrgtFlag ?? ""; //急救药品标志
                drugPartInfo["bas_medn_flag"] = subModel.BasMednFlag ?? ""; //基本药物标志
                drugPartInfo["imp_drug_flag"] = subModel.ImpDrugFlag ?? ""; //重点药物标志
                drugPartInfo["drug_prod_name"] = subModel.DrugProdName ?? ""; //药品产品名称
                drugPartInfo["drug_genname"] = subModel.DrugGenname ?? ""; //药品通用名
                drugPartInfo["drug_dosform"] = subModel.DrugDosForm ?? ""; //药品剂型
                drugPartInfo["drug_spec"] = subModel.DrugSpec ?? ""; //药品规格
                drugPartInfo["prdr_name"] = subModel.PrdrName ?? ""; //生产厂家
                drugPartInfo["medc_way_codg"] = subModel.MedcWayCodg ?? "";//用药途径编码
                drugPartInfo["medc_way_dscr"] = subModel.MedcWayDscr ?? "";//用药途径描述
                // Start and end times are always formatted with DateTimeUtil.DateFormatLong and
                // have no empty fallback.
                drugPartInfo["medc_begntime"] = subModel.MedcBegntime.ToString(DateTimeUtil.DateFormatLong);//用药开始时间
                drugPartInfo["medc_endtime"] = subModel.MedcEndtime.ToString(DateTimeUtil.DateFormatLong);//用药结束时间
                // Numeric fields are sent as the text from their ToString() call, and not as
                // numbers.
                drugPartInfo["medc_days"] = subModel.MedcDays.ToString() ?? ""; //用药天数（原来药嘱数量）
                drugPartInfo["drug_pric"] = subModel.DrugPric.ToString() ?? ""; //药品单价
                drugPartInfo["drug_sumamt"] = subModel.DrugSumamt.ToString() ?? ""; //药品总金额
                drugPartInfo["drug_cnt"] = subModel.DrugCnt.ToString() ?? ""; //药品数量
                drugPartInfo["drug_dosunt"] = subModel.DrugDosunt ?? ""; //药品计量单位
                drugPartInfo["drug_totlcnt"] = subModel.DrugTotlcnt ?? "";//药品总量数
                drugPartInfo["drug_totlcnt_emp"] = subModel.DrugTotlcntEmp ?? ""; //药品总量数子目-剂量不全时用
                drugPartInfo["sin_doscnt"] = subModel.SinDoscnt.ToString() ?? ""; //单次剂量
                drugPartInfo["sin_dosunt"] = subModel.SinDosunt ?? ""; //单次剂量单位
                drugPartInfo["used_frqu_codg"] = subModel.UsedFrquCodg ?? ""; //使用频次编码
                drugPartInfo["used_frqu_name"] = subModel.UsedFrquName ?? ""; //使用频次名称
                // The hospital approval flag is copied with the same null-to-"" fallback but has
                // no code comment.
                drugPartInfo["hosp_appr_flag"] = subModel.HospApprFlag ?? "";
                // memo is always sent as an empty string.
                drugPartInfo["memo"] = "";
                list.Add(drugPartInfo);
            }
            return list;
        }

        /// <summary>
        /// Flattens one visit record into a single dictionary of visit, patient, doctor, diagnosis
        /// and fee fields for the upload.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Dictionary<string, Object> GetMdtrtInfo(PwMdtrtInfo mdtrtInfo)
        {
            // Optional numeric values such as height, weight, gestation weeks, nursing flag,
            // registration fee and total fee become "" when they have no value, and their ToString
            // text otherwise. The two department codes go through the instance FindDeptYBCodeById,
            // while caty uses HisUtils.FindDeptYBCodeById. Each of these receives "" when the
            // source is null. The family-planning date is "" when null, while the visit time is
            // always converted and formatted.
            var castingForPart = new Dictionary<string, Object>
                {
                    {"fixmedins_name", mdtrtInfo.FixmedinsName ?? ""}, //定点医药机构名称
                    {"fixmedins_code", mdtrtInfo.FixmedinsCode ?? ""}, //定点医药机构编码
                    {"mdtrt_id", mdtrtInfo.MdtrtId ?? ""}, //就诊ID, 就诊ID,录一次就诊ID后续就诊过程中各个业务环节都用同一个，
                    {"med_type", mdtrtInfo.MedType ?? ""}, //医疗类别, 医疗类
                    {"ipt_otp_no", mdtrtInfo.IptOtpNo ?? ""}, //住院/门诊号
                    {"otp_ipt_flag", mdtrtInfo.OtpIptFlag ?? ""}, //门规住院标志, 如果是门诊，有“特殊疾病、
                    {"psn_no", mdtrtInfo.PsnNo ?? ""}, //人员编号
                    {"patn_name", mdtrtInfo.PatnName ?? ""}, //患者姓名
                    {"psn_cert_type", mdtrtInfo.PsnCertType ?? ""}, //人员证件类型
                    {"certno", mdtrtInfo.Certno ?? ""}, //证件号码
                    {"patn_age", mdtrtInfo.PatnAge.ToString() ?? ""}, //患者年龄
                    {"patn_hgt", mdtrtInfo.PatnHgt.HasValue?mdtrtInfo.PatnHgt.ToString() ?? "":""}, //患者身高, 1、单位为米，两位小数；
                    {"patn_wt", mdtrtInfo.PatnWt.HasValue?mdtrtInfo.PatnWt.ToString() ?? "":""}, //患者体重, 1、单位为公斤，保留一
                    {"gend", mdtrtInfo.Gend ?? ""}, //性别
                    {"birctrl_type", mdtrtInfo.BirctrlType ?? ""}, //计划生育服务类型
                    {"birctrl_matn_date", mdtrtInfo.BirctrlMatnDate==null?"":DateTimeUtil.GetDateTime(mdtrtInfo.BirctrlMatnDate).ToString(DateTimeUtil.DateFormatLong)}, //计划生育手术或生育日期, 说明：男性的日期为陪护假日期
                    {"matn_type", mdtrtInfo.MatnType ?? ""}, //生育类别
                    {"geso_val", mdtrtInfo.GesoVal.HasValue ? mdtrtInfo.GesoVal.ToString() ?? "" : ""}, //孕周数, 记录就诊期间怀孕周数，妊娠
                    {"nwb_flag", mdtrtInfo.NwbFlag ?? ""}, //新生儿标志
                    {"nwb_age", mdtrtInfo.NwbAge ?? ""}, //新生儿年龄, 新生儿就诊时的出生天数
                    {"suck_prd_flag", mdtrtInfo.SuckPrdFlag.HasValue?mdtrtInfo.SuckPrdFlag.ToString() ?? "":""}, //婴幼儿哺乳期标志, 生育行为为分娩，本
                    {"algs_his", mdtrtInfo.AlgsHis ?? ""}, //过敏史, 记录就诊期间患者药物、食物、
                    {"prsc_dept_name", mdtrtInfo.PrscDeptName ?? ""}, //开单科室名称
                    {"prsc_dept_code", FindDeptYBCodeById(mdtrtInfo.PrscDeptCode ?? "")}, //开单科室编码
                    {"dr_code", mdtrtInfo.DrCode ?? ""}, //医师编号, 开单医师编码
                    {"prsc_dr_name", mdtrtInfo.PrscDrName ?? ""}, //开单医师姓名
                    {"prsc_dr_cert_type", mdtrtInfo.PrscDrCertType ?? ""}, //处方医师证件类型
                    {"prsc_dr_cert_no", mdtrtInfo.PrscDrCertNo ?? ""}, //处方医师证件号码
                    {"dr_profttl_codg", mdtrtInfo.DrProfttlCodg ?? ""}, //医师职称
                    {"dr_profttl_name", mdtrtInfo.DrProfttlName ?? ""}, //医师职称
                    {"dr_dept_code", FindDeptYBCodeById(mdtrtInfo.DrDeptCode ?? "")}, //医师科室编码
                    {"dr_dept_name", mdtrtInfo.DrDeptName ?? ""}, //医师科室名称
                    {"caty", HisUtils.FindDeptYBCodeById(mdtrtInfo.Caty ?? "")},
                    {"mdtrt_time", DateTimeUtil.GetDateTime(mdtrtInfo.MdtrtTime).ToString(DateTimeUtil.DateFormatLong)}, //就诊时间
                    {"diseCodg", mdtrtInfo.DiseCodg ?? ""}, //疾病编码, 市平台统一编码字典库
                    {"diseName", mdtrtInfo.DiseName ?? ""}, //门（急）诊/住院诊疗日志×疾病名称
                    {"spDiseFlag", mdtrtInfo.SpDiseFlag ?? ""}, //特病标志, 记录门诊特殊病种
                    {"maindiagCode", mdtrtInfo.MaindiagCode ?? ""}, //出院主诊断编码, 住院必填；出院主诊
                    {"maindiagName", mdtrtInfo.MaindiagName ?? ""}, //出院主诊断名称
                    {"diseCondDscr", mdtrtInfo.DiseCondDscr ?? ""}, //病情说明
                    {"hi_feesetl_type", mdtrtInfo.HiFeesetlType ?? ""}, //医保结算类型
                    {"hi_feesetl_name", mdtrtInfo.HiFeesetlName ?? ""}, //医保结算名称
                    {"rgst_fee", mdtrtInfo.RgstFee.HasValue?mdtrtInfo.RgstFee.ToString() ?? "":""}, //挂号费
                    {"medfee_sumamt", mdtrtInfo.MedfeeSumamt.HasValue?mdtrtInfo.MedfeeSumamt.ToString() ?? "":""}, //医疗费总额
                    {"fstdiag_flag", mdtrtInfo.FstdiagFlag ?? ""}, //是否初复诊, 门诊需要系统区分是初诊还是复诊。，
                    {"memo", ""}
                };
            // The dictionary is freshly built on each call, so callers can change it without
            // affecting mdtrtInfo.
            return castingForPart;
        }

        /// <summary>
        /// Builds one dictionary per diagnosis, in the order of diagList.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<Dictionary<string, Object>> GetDiseInfo(List<PwDiseInfo> diagList)
        {
            //疾病信息
            var diseInfoDetailArr = new List<Dictionary<string, Object>>();
            // An empty diagList gives an empty list.
            foreach (var diagModel in diagList)
            {
                var detailPart = new Dictionary<string, Object>();
                // Unlike the TCM fields further down, type, flag, order number, code, name and
                // doctor fields are copied without a fallback. A null property therefore stays
                // null in the dictionary.
                detailPart["diag_type"] = diagModel.DiagType; //诊断类别, 1西医诊断门急诊取框中的诊断(可
                detailPart["maindiag_flag"] = diagModel.MaindiagFlag; //主诊断标志, 0：否1：是
                detailPart["diag_srt_no"] = diagModel.DiagSrtNo; //诊断排序号
                detailPart["diag_code"] = diagModel.DiagCode; //诊断代码, 西医诊断门急诊门急住诊断代
                detailPart["diag_name"] = diagModel.DiagName; //诊断名称
                // The diagnosis department is passed through FindDeptYBCodeById as is, with no ""
                // substitution beforehand.
                detailPart["diag_dept"] = FindDeptYBCodeById(diagModel.DiagDept); //诊断科室
                detailPart["dise_dor_no"] = diagModel.DiagDrNo; //诊断医生编码代码
                detailPart["dise_dor_name"] = diagModel.DiagDrName; //诊断医生姓名
                // The diagnosis time is converted with DateTimeUtil.GetDateTime and then formatted
                // with DateFormatLong, the same pattern used for the visit time.
                detailPart["diag_time"] = DateTimeUtil.GetDateTime(diagModel.DiagTime).ToString(DateTimeUtil.DateFormatLong); //诊断时间
                // The TCM disease and syndrome fields use the null-to-"" fallback, so these four
                // keys always carry strings.
                detailPart["tcm_dise_code"] = diagModel.TcmDiseCode ?? ""; //中医疾病代码
                detailPart["tcm_dise_name"] = diagModel.TcmDiseName ?? ""; //中医疾病名称
                detailPart["tcmsymp_code"] = diagModel.TcmsympCode ?? ""; //中医症候代码
                detailPart["tcmsymp"] = diagModel.Tcmsymp ?? ""; //中医症候名称
                diseInfoDetailArr.Add(detailPart);
            }
            // The caller receives the list itself and can append to it or serialize it directly.
            return diseInfoDetailArr;
        }
    }
}
