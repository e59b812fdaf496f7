using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using RenneZa.Common.Fragments;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Model;
using System.Net.Sockets;
using RenneZa.His.Common;
using RenneZa.Controls;
using ICSharpCode.SharpZipLib.Zip;
using RenneZa.Common.Interfaces;
using RenneZa.Api.V2;
using Microsoft.Win32;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class UploadCostDetailToFenlaZoMgrFgmVM : ListViewModel<object>, IYbProcessMessage
    {
        #region 变量
        /// <summary>
        /// Only the final "digits〇digits室" group is required. Every earlier part is optional and
        /// there are no anchors, so text such as "3〇1室" still matches, even inside a longer string,
        /// and an address without that room part never matches.
        /// </summary>
        public static readonly string AddressRegex = @"(.+市)?(.+区)?(.+街道)?(\d+号)?(.+小区)?(\d+期)?(\d+栋)?(\d+楼)?(\d+单元)?(\d+〇\d+)室";

        /// <summary>
        /// The collection initializer calls HashSet.Add, which returns false on a repeated name
        /// instead of throwing, so a repeated entry leaves one copy and changes neither membership
        /// nor count.
        /// </summary>
        private readonly HashSet<string> adminfo_fields = new HashSet<string>
        {
            "patn_no",
            "patn_status",
            "admiss_way",
            "discharge_disease_status",
            "patn_category",
            "in_hosp_flag",
            "adm_ward_code",
            "phone_numb",
            "addr",
            "file_trans_flag",
            "errproc_flag",
            "peth_iputno_trvlwd_type",
            "iptwd_id_no",
            "emp_inner_rank",
            "hosp_code",
            "sex_chg_date",
            "medopn_ipt_type",
            "iptdiag_srlno",
            "hospadm_dept_code",
            "iptdiag_doctordirccode",
            "hosp_tech_pstn",
            "admdignos_bit",
            "hsotadm_bed_numb",
            "adm_ward_name",
            "phone_numb2",
            "geug_mark",
            "iptdiag_dept_ipt_dc_type",
            "iptdiag_doctordirccode",
            "ward_name",
            "bed_numb",
            "epds_ipt_flag",
            "igrs_ind",
            "elfp_sel_sour",
            "trtmmth_trnm",
            "atdr_name",
            "iptdiag_doctordirccode",
            "is_trtmmth_trnm",
            "hsotadm_bed_numb",
        };

        /// <summary>
        /// Matching is ordinal and case-sensitive, so a field name must be spelled exactly as it is
        /// sent.
        /// </summary>
        private readonly HashSet<string> adminfo_default_fields = new HashSet<string>
        {
            "iptwd_id_no",
            "berth_dist_code",
            "sex_chg_date",
            "medopn_ipt_type",
            "iptdiag_srlno",
            "hosp_tech_pstn",
            "errproc_info",
            "med_mabo_cfn",
            "parapsy_code",
            "geug_mark",
            "epds_igrs_ind",
            "igrs_date",
            "igrs_time",
            "igrs_no",
            "igrs_time_unit",
            "ipt_chro_dis_iner_date",
        };

#if false // repeat: coursrinfo_fields is built from UploadCostDetailToFenlaZoMgrFgmVM.FieldMaps.cs
        private readonly HashSet<string> coursrinfo_fields = new HashSet<string>
        {
            "cure_proc_name",
            "cure_proc_content",
        };
#endif

#if false // repeat: fstcoursrinfo_fields is built from UploadCostDetailToFenlaZoMgrFgmVM.FieldMaps.cs
        private readonly HashSet<string> fstcoursrinfo_fields = new HashSet<string>
        {
            "cure_proc_name",
            "cure_proc_content",
        };
#endif

#if false // repeat: oprninfo_fields is built from UploadCostDetailToFenlaZoMgrFgmVM.FieldMaps.cs
        private readonly HashSet<string> oprninfo_fields = new HashSet<string>
        {
            "oprn_oprt_name",
            "oprn_oprt_date",
            "oprn_dr_name",
            "anst_dr_name",
            "anst_type",
            "incs_type",
            "antb_type",
            "shan_lvl",
            "end_time",
        };
#endif

        private readonly HashSet<string> rescinfo_fields = new HashSet<string>
        {
            "chfctom_info",
            "main_cure_proc",
            "main_diag_basi",
            "pertinence_exam",
            "dise_condition",
            "trt_prcpls",
            "othr_cond",
            "medef_symp_dscr",
            "scl_actv_info",
            "diet_info",
            "isol_info",
            "ethn_plc_csld_info",
        };

#if false // repeat: dieinfo_fields is built from UploadCostDetailToFenlaZoMgrFgmVM.FieldMaps.cs
        private readonly HashSet<string> dieinfo_fields = new HashSet<string>
        {
            "deth_date",
            "moricd",
            "risomot_undt",
        };
#endif

        private readonly HashSet<string> dscginfo_fields = new HashSet<string>
        {
            "main_info",
            "hosp_exmn_main_find",
            "main_cure_proc",
            "out_diag_dise_name",
            "dscg_disediag_name",
            "ipt_dstd_flag",
            "dscg_disediag_name_wm_code",
            "dscg_disediag_name_zm_code",
            "bld_bagtub_home_cnt",
            "medcy_home_cnt",
            "medinst_tran_appy_info",
        };

#if false // repeat: preopsummary_fields is built from UploadCostDetailToFenlaZoMgrFgmVM.FieldMaps.cs
        private readonly HashSet<string> preopsummary_fields = new HashSet<string>
        {
            "sgt_name",
            "sgt_date",
        };
#endif

#if false // repeat: preopdiscuss_fields is built from UploadCostDetailToFenlaZoMgrFgmVM.FieldMaps.cs
        private readonly HashSet<string> preopdiscuss_fields = new HashSet<string>
        {
            "disc_time",
            "optype_name",
            "dise_name",
            "apy_incs_name",
            "apy_incs_name"
        };
#endif

#if false // repeat: opfirstnote_fields is built from UploadCostDetailToFenlaZoMgrFgmVM.FieldMaps.cs
        private readonly HashSet<string> opfirstnote_fields = new HashSet<string>
        {
            "dise_name",
            "oprn_oprt_name",
            "oprn_oprt_code"
        };
#endif

#if false // repeat: notessupdoctor_fields is built from UploadCostDetailToFenlaZoMgrFgmVM.FieldMaps.cs
        private readonly HashSet<string> notessupdoctor_fields = new HashSet<string>
        {
            "asstr_cont",
            "back_emp_name",
            "back_time",
        };
#endif

#if false // repeat: cont_fields is built from UploadCostDetailToFenlaZoMgrFgmVM.FieldMaps.cs
        private readonly HashSet<string> cont_fields = new HashSet<string>
        {
            "rec_seq",
            "surg_dr_code",
            "surg_dr_name",
        };
#endif

#if false // repeat: admrecord_fields is built from UploadCostDetailToFenlaZoMgrFgmVM.FieldMaps.cs
        private readonly HashSet<string> admrecord_fields = new HashSet<string>
        {
            "iptdiag_chfctom_icd_code",
        };
#endif

#if false // repeat: drord_item_type_map is built from UploadCostDetailToFenlaZoMgrFgmVM.FieldMaps.cs
        /// <summary>
        /// Keys are the numeric type codes as strings, "1" to "10". An integer code has to be
        /// turned into its string form before the lookup, or it will not be found.
        /// </summary>
        private readonly Dictionary<string, string> drord_item_type_map = new Dictionary<string, string>
        {
            { "1", "医药费" },
            { "2", "检查费" },
            { "3", "治疗费" },
            { "4", "手术费" },
            { "5", "床位费" },
            { "6", "输氧费" },
            { "7", "输血费" },
            { "8", "化验费(西药费)" },
            { "9", "化验费(中药费)" },
            { "10", "手术床位费" }
        };
#endif

        /// <summary>
        /// A Dictionary initializer would throw on a repeated key, but this List keeps repeats, so
        /// a second copy of an id would stay in the list as its own entry.
        /// </summary>
        private readonly List<string> ZyServiceIds = new List<string>
        {
            "241_SaveCiInfo",
            "241_SaveCiOutInfo",
            "241_SavePvcyInfo",
            "241_SavePvinInfo",
            "241_GetPtInfo",
            "3722_UploadCostDetailToYb",
        };

        /// <summary>
        /// This holds the same six ids, in the same order, as ZyServiceIds, followed by
        /// "1406_SavePvpmInfo". An id added to one list is not added to the other.
        /// </summary>
        private readonly List<string> MzServiceIds = new List<string>
        {
            "241_SaveCiInfo",
            "241_SaveCiOutInfo",
            "241_SavePvcyInfo",
            "241_SavePvinInfo",
            "241_GetPtInfo",
            "3722_UploadCostDetailToYb",
            "1406_SavePvpmInfo",
        };

#if false // repeat: YjServiceIds is built from UploadCostDetailToFenlaZoMgrFgmVM.FieldMaps.cs
        /// <summary>
        /// This starts empty, so anything that walks it does nothing unless ids are added at run
        /// time.
        /// </summary>
        private readonly List<string> YjServiceIds = new List<string>();
#endif

#if false // repeat: gei_yao is built from UploadCostDetailToFenlaZoMgrFgmVM.FieldMaps.cs
        /// <summary>
        /// A repeated key makes the Dictionary initializer throw ArgumentException, and that fails
        /// construction of the whole view model, so each route name must appear once.
        /// </summary>
        private readonly Dictionary<string, string> gei_yao = new Dictionary<string, string>
        {
            {"口服","0510"},
            {"口含","0511"},
            {"吸","0512"},
            {"嚼服","0513"},
            {"外用","0514"},
            {"腹腔注射","0522"},
            {"阴道内注入","0536"},
            {"腹腔内注入","0537"},
            {"胃管注入","0538"},
            {"传染病解毒室","0568"},
            {"喷雾","0580"},
            {"注射室注射","0622"},
        };
#endif

#if false // repeat: gei_yao_dict is built from UploadCostDetailToFenlaZoMgrFgmVM.FieldMaps.cs
        /// <summary>
        /// This has fewer keys than gei_yao. "吸" and "嚼服" resolve there but are absent here, so a
        /// lookup on them here gets no value.
        /// </summary>
        private readonly Dictionary<string, string> gei_yao_dict = new Dictionary<string, string>
        {
            {"口服","口服"},
            {"口含","口服"},
            {"外用","外用"},
            {"腹腔注射","腹腔注射"},
            {"阴道内注入","阴道内注入"},
            {"腹腔内注入","腹腔内注入"},
            {"胃管注入","胃管注入"},
            {"传染病解毒室","传染病解毒室"},
            {"喷雾","喷雾"},
            {"注射室注射","注射室注射"},
        };
#endif

#if false // repeat: jx_map is built from UploadCostDetailToFenlaZoMgrFgmVM.FieldMaps.cs
        /// <summary>
        /// Several forms share one code, for example "胶丸剂", "散剂" and "片剂" all give "011". Some keys
        /// are whole drug names rather than form names, and a lookup needs the exact full string.
        /// </summary>
        private readonly Dictionary<string, string> jx_map = new Dictionary<string, string>
        {
            {"片剂","011"},
            {"胶囊剂","012"},
            {"缓释片","013"},
            {"颗粒剂","014"},
            {"口服液","015"},
            {"肠溶片","016"},
            {"分散片","017"},
            {"咀嚼片","020"},
            {"膜片剂","021"},
            {"糖浆","022"},
            {"咀嚼胶囊","023"},
            {"泡腾颗粒剂","024"},
            {"胶丸剂","011"},
            {"混悬剂","011"},
            {"滴剂","011"},
            {"滴丸剂","011"},
            {"涂膜剂","011"},
            {"散剂","011"},
            {"涂剂","011"},
            {"溶液剂","011"},
            {"颗粒","017"},
            {"地塞米松磷酸钠注射液","017"},
            {"灭菌注射用水","017"},
            {"羟乙基淀粉130/0.4氯化钠注射液","017"},
            {"氯化钠注射液","017"},
            {"注射液","017"},
            {"葡萄糖氯化钠注射液","017"},
            {"陈氏复方角力散","017"},
            {"枇杷止咳颗粒","017"},
            {"白消安胶丸","012"},
            {"人工牛黄甲硝唑胶囊","012"},
            {"一清胶囊","012"},
            {"盐酸左旋咪唑片","011"},
            {"甲状腺激素片","011"},
            {"健儿消食口服液","017"},
            {"燕窝蜂蜜冲剂","017"},

        };
#endif
#if false // repeat: frqu_map is built from UploadCostDetailToFenlaZoMgrFgmVM.FieldMaps.cs
        /// <summary>
        /// Keys are lower-case and the default comparer is case-sensitive, so "QD" or "Bid" will
        /// not be found.
        /// </summary>
        private readonly Dictionary<string, string> frqu_map = new Dictionary<string, string>
        {
            {"qd","每天一次"},
            {"qid","每天4次"},
            {"tid","每天3次"},
            {"bid","每天2次"},
            {"st","立即"},
            {"prn","需要时"},
        };
#endif

        private List<string> ValidZyServiceIds;
        private List<string> ValidMzServiceIds;
        private UploadCostDetailToFenlaZoMgrFgm fragment;
        private string hospitalCity;
        private Dictionary<object, object> uploadParameters;
        private YBContextVM ybContext;
        private RaldaVioYbCostUpload raldaVioCostUpload;
        private GzOrgYbCostUpload gzOrgCostUpload;
        private ILoading loadingEx;
        private static readonly string DateFormat;
        private static readonly string DateTimeFormat;
        #endregion
    }
}
