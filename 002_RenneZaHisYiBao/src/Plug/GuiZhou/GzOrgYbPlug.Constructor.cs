/*
 * Sets up the static state that every GzOrgYbPlug instance shares, once, before the class is first
 * used. It fills the formats, flags and a shared lock object, and leaves the endpoint, key and
 * area settings blank. It builds the lookup tables: display keys to response field names, response
 * fields to be decrypted, and a reconciliation map from response fields to codes. Last, it loads a
 * JSON table of service input parameter fields from a resource embedded in this assembly, and
 * falls back to an empty table if that fails.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Newtonsoft.Json;
using RenneZa.Common;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug : YBBase
    {
        /// <summary>
        /// The runtime runs this constructor once, before the first instance is made or any static
        /// member is read. An exception that escapes it makes the whole type unusable, so only the
        /// resource loading at the end is guarded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static GzOrgYbPlug()
        {
            // 交易流水号
            lastSerialNo = "";

            fileIndex = 0;

            lmtpric_hosp_lv = "";

            // 日期格式
            DateFormat = "yyyyMMdd";

            // 日期格式（含时分秒）
            DateTimeFormat = "yyyyMMdd";

            // Unlike DateFormat and DateTimeFormat, which give only the eight date digits, this
            // format adds a space and a 24-hour time with colons, for example 14:05:09.
            DateTimeFormat2 = "yyyyMMdd HH:mm:ss";

            // Marks a second-fund (公积) call's code; CallService strips it from the code, so it
            // must not occur in a transaction code (this build's choice).
            GONG_JI_FLAG = "GONGJI_";

            hosp_lv = "";

            dedc_hosp_lv = "";

            CurrAreaType = 0;
            // Because the field is static, a lock taken on this object excludes every GzOrgYbPlug
            // instance, not just the one that takes it.
            lockObject = new object();

            ID = 5206;

            // 对返回结果进行特殊处理 转换为需要展示的数据
            ShowFieldMap = new Dictionary<string, string>();
            // Keys are display field keys and values are the response field names read for them.
            // Dictionary.Add throws on a duplicate key, and nothing here catches that, so every
            // key, including the FieldKey constants, must differ from all the others. Values may
            // repeat: psn_cert_no feeds both AAE516 and ACE852, and psn_type feeds both S_YLLB and
            // AAC016.
            ShowFieldMap.Add(FieldKey.ChuFangHao, "OUT_MEDI_NO");
            ShowFieldMap.Add(FieldKey.SHENG_YU, "fund_pay_sumamt");
            ShowFieldMap.Add(FieldKey.MedicineNo, "moRecName");
            ShowFieldMap.Add(FieldKey.PERSON_NAME, "psn_name");
            ShowFieldMap.Add(FieldKey.AAC006, "sex");
            ShowFieldMap.Add(FieldKey.a60, "age");
            ShowFieldMap.Add(FieldKey.AAE005, "tel");
            ShowFieldMap.Add(FieldKey.AAZ500, "COMMONADD");
            ShowFieldMap.Add(FieldKey.AAE516, "psn_cert_no");
            ShowFieldMap.Add(FieldKey.DAC005, "mdtrt_id");

            ShowFieldMap.Add(FieldKey.GrpBaseCode, "plc_balc_amt");
            ShowFieldMap.Add(FieldKey.GrpAddCode, "psn_setlmax_amt");
            ShowFieldMap.Add(FieldKey.ACE852, "psn_cert_no");
            ShowFieldMap.Add(FieldKey.S_YLLB, "psn_type");
            ShowFieldMap.Add(FieldKey.AAC016, "psn_type");
            ShowFieldMap.Add(FieldKey.SYZTKZT, "balc");
            ShowFieldMap.Add(FieldKey.ACTUAL_HOSP_LEV, "hosp_lv");
            ShowFieldMap.Add(FieldKey.DAC067, "cvlserv_flag");
            ShowFieldMap.Add(FieldKey.MedCarryOverCode, "mdtrt_cert_type");

            ShowFieldMap.Add(FieldKey.HospitalRegisteredCode, "fixmedins_code");
            ShowFieldMap.Add(FieldKey.HospitalCode, "fixmedins_name");
            ShowFieldMap.Add(FieldKey.DEDC_HOSP_LV, "dedc_hosp_lv");
            // is_subm_nhsec also feeds the "_OVERSEA" key further down, so both keys show the same
            // response value.
            ShowFieldMap.Add(FieldKey.CURR_AREA_TYPE, "is_subm_nhsec"); // 是否省外就诊
            ShowFieldMap.Add(FieldKey.HosAreaCode, "fixmedins_admvs"); // 定点医药机构行政区划编码 
            ShowFieldMap.Add(FieldKey.AREA_CODE, "insuplc_admdvs"); // 参保地所属统筹区编码 

            // From here the keys are plain string literals with a leading underscore, not FieldKey
            // constants. They share the dictionary with the keys above, so a FieldKey constant
            // equal to one of these strings would throw here.
            ShowFieldMap.Add("_YLJGBM", "medins_code");
            ShowFieldMap.Add("_YLJC", "medins_name");
            ShowFieldMap.Add("_CFH", "dcla_no");
            ShowFieldMap.Add("_TYZH", "cvls_psn_acct_bal");
            ShowFieldMap.Add("_EVECODE", "evecode");
            ShowFieldMap.Add("_CBDGJD", "ADD2");
            ShowFieldMap.Add("_DJH", "mrp_no");
            ShowFieldMap.Add("_CBDGJQY", "administrative_area");
            ShowFieldMap.Add("_CFRCCSBS", "rx_nbr");
            ShowFieldMap.Add("_CFJE", "cumulated_amt");
            ShowFieldMap.Add("_MZGRBJ", "see_doctor_personal_payment");
            ShowFieldMap.Add("_MBGRBJ", "outpatient_surgeryPersonal_Benefit_Part");
            ShowFieldMap.Add("_STPERIOD", "hospt_times");
            ShowFieldMap.Add("_ZZGHCFS", "rst_prsmt_the_year");
            ShowFieldMap.Add("_ZYZF", "inpatient");
            ShowFieldMap.Add("_YYMZ", "outpatient_emergency");
            ShowFieldMap.Add("_FHML", "normal_set_sum");
            ShowFieldMap.Add("_QTZF", "other");
            ShowFieldMap.Add("_MZBJ", "outpatient_detail_sum");
            ShowFieldMap.Add("_MSZC", "outpatient_remar_sum");
            ShowFieldMap.Add("_MSQX", "poor_sum");
            ShowFieldMap.Add("_MZQY", "outpatient_agnss");
            ShowFieldMap.Add("_EXDATE", "cvlserv_pers_expy_end");
            ShowFieldMap.Add("_ZT", "status");
            ShowFieldMap.Add("_ZFED", "payment_amount");

            ShowFieldMap.Add("_JBYLBJZJ", "basic_medical_benefit_part");
            ShowFieldMap.Add("_BCJG", "thco");
            ShowFieldMap.Add("_BMESBF", "item_group_num");
            ShowFieldMap.Add("_GWYCW", "government_picture");
            ShowFieldMap.Add("_GWYCYFJ", "government_chinese_medicine");
            ShowFieldMap.Add("_GJCZ", "government_top");
            ShowFieldMap.Add("_ELYGBYLZJ", "tb_ores_subp_pay");
            ShowFieldMap.Add("_GWYJBZZJ", "government_benefit");
            ShowFieldMap.Add("_SSSQYLBZJ", "retired_benefit");
            ShowFieldMap.Add("_DABCBZJ", "file_padec_medi_pay");
            ShowFieldMap.Add("_DAEZQSZJ", "file_seres_tdig_pay");
            ShowFieldMap.Add("_HBQMBZZJ", "yszk_payout");
            ShowFieldMap.Add("_QDTE", "hifobu_used");
            ShowFieldMap.Add("_DBYBGRPS", "dyjt_personal_assupaym");
            ShowFieldMap.Add("_DBZCGSPS", "dyjt_civil_assupaym");
            ShowFieldMap.Add("_DBTC", "dyjt_agnss");
            ShowFieldMap.Add("_DBSB", "dyjt_flat_city");
            ShowFieldMap.Add("_DBVIP", "dyjt_leaders");
            ShowFieldMap.Add("_YBBJ", "basic");
            ShowFieldMap.Add("_JBYLBJZJBL", "fund_pay_ratio");
            ShowFieldMap.Add("_TCJJBL", "pool_paym_ratio");
            ShowFieldMap.Add("_ZHBL", "mdtrt_psn_ratio");
            ShowFieldMap.Add("_BCBL", "thco_ratio");
            ShowFieldMap.Add("_MEITUANBL", "mfpf_ratio");
            ShowFieldMap.Add("_QMGRBL", "yszk_psn_ratio");
            ShowFieldMap.Add("_QMTCBL", "yszk_pool_ratio");
            ShowFieldMap.Add("_QMZHBL", "yszk_acct_ratio");
            ShowFieldMap.Add("_NCPBXBL", "famd_insur_ratio");
            ShowFieldMap.Add("_NCPBXJEXZ", "fmsm_dedc_lmtamt");
            ShowFieldMap.Add("_MZBXBL", "special_personal_part_ratio");
            ShowFieldMap.Add("_FWMZBL", "devote_personal_part_ratio");
            ShowFieldMap.Add("_KSSQBL", "retired_ratio");
            ShowFieldMap.Add("_MBBL", "outpatient_rps_ratio");
            ShowFieldMap.Add("_SYYJJZJBL", "pf_used_ratio");
            ShowFieldMap.Add("_MEITUANQSBS", "cn_yszk_fix_mfpf_prsmt");
            ShowFieldMap.Add("_MTYXQ", "expy_end");
            ShowFieldMap.Add("_YZBM", "pay_auth_no");
            ShowFieldMap.Add("_YWYBGRFZ", "ores_subp_pers_pay_used");
            ShowFieldMap.Add("_YWYBGZFZ", "ores_subp_used_sum");
            ShowFieldMap.Add("_ECBXYHJBX", "kindg_two_yho_fix_fedpol");
            ShowFieldMap.Add("_ECBXSYGRZH", "kindg_two_pers_cap_acmltdbal");
            ShowFieldMap.Add("_JCZF", "opsp_appy_amt");
            ShowFieldMap.Add("_ZCZF", "see_doctor_appy_amount");
            ShowFieldMap.Add("_DJCFF", "rst_prsmt_personal_payment");
            ShowFieldMap.Add("_ZPZL", "west");
            ShowFieldMap.Add("_YPZF", "clin");
            ShowFieldMap.Add("_JBKFY", "admini_expenses");
            ShowFieldMap.Add("_JBDX_ZC", "special_drug_use_region");
            ShowFieldMap.Add("_JBDX_XM", "special_project_sum");
            ShowFieldMap.Add("_TBDX_ZC", "coal_industry_use_region");
            ShowFieldMap.Add("_TBDX_XM", "coal_industry_project_sum");
            ShowFieldMap.Add("_YWYBGJZZF", "ores_subp_age_subsidy");
            ShowFieldMap.Add("_GDS_BFSY", "gds_payaout");
            ShowFieldMap.Add("_BCYLZHZJ", "supplem_medical_insurance_account");
            ShowFieldMap.Add("_BCYLMZZJ", "supplem_medical_insurance_account_used_for_outpatient");
            ShowFieldMap.Add("_BCYLZYZJ", "supplem_medical_insurance_account_in_hospital");
            ShowFieldMap.Add("_BCYLPSZJ", "supplem_medical_insurance_account_dp");
            ShowFieldMap.Add("_PTZHBL", "general_account_rate");
            ShowFieldMap.Add("_JZXZF", "adl_srv_pay");
            ShowFieldMap.Add("_BCYLGRMZZF", "bme_opsp_pers_used");
            ShowFieldMap.Add("_BCYLGRMZZHZF", "bme_except_bme_opsp_pers_used");
            ShowFieldMap.Add("_DJCQF", "ackm_clsm_bal");
            ShowFieldMap.Add("_GDS_FZ", "mgdf_payaout");
            ShowFieldMap.Add("_MYQF", "mgdf_optr_pres_22001");
            ShowFieldMap.Add("_MYFWZF", "mgdf_optr_opdi_lmcl_adl_srv_cost");
            ShowFieldMap.Add("_GDS_MZZF", "mgdf_optr_spec_srv_cost");
            ShowFieldMap.Add("_YWYBGZJEHJLY", "ores_hsp_srt");
            ShowFieldMap.Add("_YWYBGZFZ_TGZF", "ores_hsp_pool_paym");
            ShowFieldMap.Add("_YWYBGZFZ_RYZFBZ", "ores_hsp_insur_std_paym");
            ShowFieldMap.Add("_DAEZQSZH", "file_seres_tdig_acct_bal");
            ShowFieldMap.Add("_JBYL_MZSSZJ", "bas_med_insur_fin_opter_retamt");

            ShowFieldMap.Add("_BFZY", "anony_flg");
            // "_SAAC006" reads the same sex field as FieldKey.AAC006 above.
            ShowFieldMap.Add("_SAAC006", "sex");
            ShowFieldMap.Add("_FHDDC", "dyjt_overstd_assupaym");
            ShowFieldMap.Add("_QTZF_BC", "cn_oth_pay");
            ShowFieldMap.Add("_FHDEZF", "stan_seres_tdig_pay");
            ShowFieldMap.Add("_FHDZF", "stan_pri_acct_pay");
            ShowFieldMap.Add("_MZTCZF", "dyjt_passayment");
            ShowFieldMap.Add("_PSGRZF", "dj_psn_pay");
            ShowFieldMap.Add("_PSTCZHZYYH", "dj_pool_paym_hif_optt");
            ShowFieldMap.Add("_PSTCZHTCZF", "dj_pool_paym");
            ShowFieldMap.Add("_SZSM", "dj_mdtrtcert_type_manu");
            ShowFieldMap.Add("_OVERSEA", "is_subm_nhsec");
            ShowFieldMap.Add("_MYQX", "mgdf_optr_pres_exmpt");
            ShowFieldMap.Add("_MYCHZF", "mgdf_optr_mdcn_oweamt");

            ShowFieldMap.Add("_SQGH", "govrtal_app_rgt_num");
            ShowFieldMap.Add("_ZJHM", "govrtal_app_ctf_id");
            ShowFieldMap.Add("_MB", "opsp_mdtrt_seq_ratio");
            ShowFieldMap.Add("_GRDCZHBJ", "asrb_acmlt_pay");
            ShowFieldMap.Add("_YSQRQ", "setl_cfmdate");
            ShowFieldMap.Add("_FZBM", "trgtdise_appr_num");
            ShowFieldMap.Add("_ZYHLFY", "nurse_fee");
            ShowFieldMap.Add("_TYFZB", "trgtdise_bal");
            ShowFieldMap.Add("_GDFZBM", "trgtdise_appr_num_gd_times");

            ShowFieldMap.Add("_BCYLGRZZF", "bme_pers_cash_acct_Except_opt_used");
            ShowFieldMap.Add("_BCYLGRTCZF", "bme_insu_fund_pers_cash_Except_opt_used");
            ShowFieldMap.Add("_BCYLGRMZTCZF", "bme_insu_fund_pers_cash_opt_used");
            ShowFieldMap.Add("_BCYBJQZZF", "sic_short_bme_claim_fin_used");
            ShowFieldMap.Add("_JZXBCYLZJZF", "bme_mdtrt_fund_use_for_bed_cms");
            ShowFieldMap.Add("_SFYCLZF", "bme_mdtrt_cash_acct_amt_cms");

            ShowFieldMap.Add("_ZLMZZF", "out_and_emer_bas_mdl_fund_agg_paym");
            ShowFieldMap.Add("_YLJG", "med_care_orgnam");
            ShowFieldMap.Add("_FYSY", "bll_used_ratio");

            // Value translation comes from the table GzOrgDict.DICT rather than from a table built
            // in this constructor.
            FieldValueMap = GzOrgDict.DICT;
            // ENCRYPTION_CODES starts empty, and nothing in this constructor adds to it.
            ENCRYPTION_CODES = new HashSet<string>();
            // Only these three response field names are listed for decryption, each with its
            // meaning in the trailing comment.
            DECRYPT_FIELDS = new HashSet<string>();
            DECRYPT_FIELDS.Add("psn_cert_no"); // 人员证件号码
            DECRYPT_FIELDS.Add("card_sn"); // 卡识别码
            DECRYPT_FIELDS.Add("psn_no"); // 人员编号

            // Endpoint, key, user and area settings start blank and the area list starts empty.
            // Nothing in this constructor assigns them again.
            URL = "";
            PRIVATE_KEY_SM4 = "";
            PRIVATE_KEY = "";
            USER = "";
            KEY = "";
            AREA_CODE = "";
            AREA_YD_CODE = "";
            AREA_CODE_Map = new List<string>();
            READ_CAR_NET_CODE = "";

            // These two fields hold key names, "callIdfr" and "version", not values.
            CONTEXT_CALL_INDEX = "callIdfr";
            CONTEXT_VERSION = "version";

            API_KEY = "";

            // Sign-in and sign-out both start as not done, with a blank sign number.
            IS_SIGN_IN = false;
            IS_SIGN_OUT = false;
            SIGN_NO = "";

            CHECK_FEE_DETAIL_FIELDS = "detail";
            // The qualified name resolves, from this namespace, to this same class, so this sets
            // this class's own static DEBUG_TAG field.
            Plug.GuiZhou.GzOrgYbPlug.DEBUG_TAG = true;
            // It is null only until the try block below, which leaves either the parsed table or
            // an empty one.
            ServiceInputParamFields = null;

            DUI_ZHANG_MODE = "";
            // A collection initializer calls Add for each pair, so a repeated key here would also
            // throw during type initialization. Keys are response field names and values are
            // codes, for example card_sn maps to KA0001.
            DUI_ZHANG_RESULT_MAP = new Dictionary<string, string>() {
                { "psn_cert_no", "AAE516" },
                { "card_sn", "KA0001" },
                { "brdy", "AAC006" },
                { "name", "AAC003" },
                { "mdtrtseq", "KC2101" },
                { "iptSetlnum", "KA3902" },
                { "iptSetldiagIllcd", "KC3801" },
                { "payPersonalAmount", "AAE120" },
            };

            // 解析默认的字段配置
            try
            {
                // The resource has to be embedded in the assembly that holds this class, under
                // exactly the name below. GetManifestResourceStream returns null when no resource
                // has that name.
                var assembly = Assembly.GetAssembly(typeof(GzOrgYbPlug));
                using (var stream = assembly.GetManifestResourceStream("RenneZa.His.YiBao.Plug.GuiZhou.ServiceInputParamFields.json"))
                {
                    // A null stream makes the StreamReader constructor throw
                    // ArgumentNullException, so a missing resource ends in the catch below.
                    using (var reader = new System.IO.StreamReader(stream, Encoding.UTF8))
                    {
                        // The JSON must be an object whose values are themselves objects of string
                        // to string, for example {"A":{"b":"c"}}. Text that is malformed or has
                        // another shape throws from Json.NET and is caught below.
                        ServiceInputParamFields = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(reader.ReadToEnd());
                    }
                }
            }
            catch (Exception)
            {
                // Every exception is caught, so a missing or bad resource never stops the type
                // from loading. It only leaves the table empty, with no error shown.
                ServiceInputParamFields = new Dictionary<string, Dictionary<string, string>>();
            }
        }
    }
}
