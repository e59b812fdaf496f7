using System;
using System.Collections.Generic;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    public partial class UploadListViewModel : ListViewModel<Object>
    {
        /// <summary>
        /// Field-name sets, one per record section: admission here, then treatment course,
        /// operations, rescue, death and discharge. Lookups are exact and case-sensitive, so a name
        /// must match the field key character for character. Repeated names within one set are
        /// silently merged.
        /// </summary>
        private readonly HashSet<string> adminfo_fields = new HashSet<string>() { "GRID", "CHRGARTFRC", "CZGH", "CHCKNO", "CZSJ", "PATN_INFO_ID", "CRTF_NO", "COM_NO", "CARD_SN", "ORGNO", "GRDA_NO", "INTERNO", "SEX", "BRDY", "CHSV_ENT_TYPE", "WKIP_FLAG", "GOAR_PLCE", "RSDN_ADDR", "CRTF_ADDR", "PRSN_CTLB", "OCPA_FLAG", "FRBN_SPTA_FLAG", "TWBR_FLAG", "JOIN_GRP_TIME", "LEA_DAT", "LEA_REA", "UNIFRTMT_RESCS_CRTFCT_NO", "ACMLSCD_NO", "CONT_NAME", "CONT_NO", "VST_NO", "ZHNGBA_BSN_TYPE", "ZHNGBA_BSN_NO", "CHSV_INSD_SORT", "VST_DAT", "VST_TIME", "VST_DEPT", "CHSV_MDCA_CRTFCT_NO", "INFM_NAME", "REMK", "INTE_HOSP_FLAG", "OCDT_NO", "CHSVCRTF_TYPE", "CRTF_NAME", "CRTFCT_NO", "CHSV_CRTFCT_TYPE", "HGHT_LMT_FLAG", "OVR_LMT_FLAG", "TRFS_NAME", "TRFS_CLSS", "MAIN_DIAG_ICD_CODE", "MAIN_DIAG_NAME", "SCD_DIAG_ICD_CODE", "SCD_DIAG_NAME", "TCM_DIAG_DZZ_CODE", "TCM_DIAG_DZZ_NAME", "TCM_DIAG_ZZH_CODE", "TCM_DIAG_ZZH_NAME", "SCND_DIEA_INFO", "RESCS_CRTFCT_NO", "QRCD_NO", "QRCD_HCAP_LMT_SV_FLAG", "BOAD_RCRD", "TBED_NO", "BED_NO", "NWB_NO", "NWB_NAME", "NWB_FLAG", "FRST_ABO_BLBKD", "FRST_RHD_BLBKD", "SCD_ABO_BLBKD", "SCD_RHD_BLBKD", "BLDLCK_ONE_RHSPCA_BLDLCK_DAT", "BLDLCK_ONE_RHSPCA_BLDLCK_ORGNO", "BLDLCK_ONE_RHSPCA_BLDLCK_ORGNO_NAME", "HLJ_JHCB", "MICLMED_MATN_CLSS", "GRAVIDA_TMS", "GESTATL_WEEK_CNT", "PRNT_TMS", "LIV_BABY_CNT", "CHLDRN_CNT", "NBBY_NUM", "CHBBRTH_STS", "CHBBRTH_BABY_CNTCODE", "CHBBRTH_BABY_CNTNAME", "CHBBRTHCORTYPE", "BBSEX", "BBWGT", "BBLNGT", "HDCIRM", "CHNBBOCCR", "PRMDLVSTS", "FSTRSFPLCN", "RHBDTPCD", "RHBDTPNAME", "CHSV_IPT_MDTRT_PRCD", "BHTYP_CRTFCT_NO", "BHTYP", "BHTYP_PRVN", "MIDCGR_LMT_AMT_FLAG", "MCS", "ODISE_SDTZ_FLAG", "MAIN_COND_MDTRT_REAS_NUM", "INVSI_FLAG", "TCM_PRPLY_MTHD_REC_CNT", "HBSAGCHK", "HCVAB", "HIVAB", "TPANTBD", "MY_INFO_FLAG", "RET_INFO", "BLDLCK_STS_INFO", "RHSPCA_BLDLCK_STS_INFO", "BLDLCK_ONE_RHSPCA_BLDLCK_STS_INFO" };
        /// <summary>
        /// Membership is not exclusive across sections: names such as CHRGARTFRC, REMK and VST_NO
        /// appear in several sets. Code that tests these sets must not assume a field belongs to
        /// only one section.
        /// </summary>
        private readonly HashSet<string> coursrinfo_fields = new HashSet<string>() { "COMN_MEDSRV_NOADD_OMCH_DIEA_INFO", "CHRGARTFRC", "CZGH", "CHCKNO", "COM_NO", "CARD_SN", "GRDA_NO", "INTERNO", "NME", "SEX", "BRDY", "CHSV_ENT_TYPE", "WKIP_FLAG", "PATN_NAME", "CHSV_PATN_STS", "PRSN_CTLB", "OCPA_FLAG", "FRBN_SPTA_FLAG", "OUT_RCRD_STTE", "TRT_FLAG", "TWBR_FLAG", "HCARD_CVALID", "QRCD_CRTF_FLAG", "JOIN_GRP_TIME", "PEXINFO", "ACMLSCD_NO", "PROVINHO_NO", "INFM_NAME", "REMK", "CONT_NAME", "CONT_NO", "VST_NO", "CHSV_INSD_SORT", "VST_DAT", "VST_TIME", "VST_DEPT", "PATN_ID_NO_FLAG", "PEBNCCTNO", "RETN_CRTF_NO_FLAG", "MED_RELS_FETCH_FLAG", "PLTCLUS_CASE_CRTF_FLAG", "SERIDIS_CRTF_FLAG", "CNFMOPRTRFLAG", "CNFMANTHFLAG", "CHSVCRTF_TYPE", "CRTF_NAME", "CRTFCT_TYPE_OPTN", "IPT_NO", "CHSV_IPT_TIMES", "COPY_FLAG", "IPT_RGST_INSD_CLSS_CODE", "IPT_RGST_STAF_NO", "IPT_RGST_STAF_NAME", "IPT_RGST_BGBED_TIME", "HOSP_BED_ODPE_ZONE_DEPT_ID", "HOSP_BED_ODPE_ZONE_DEPT_NAME", "HOSP_BED_ODPE_ZONE", "HOSP_BED_ODPE_ZONE_NAME", "ADM_CTRL", "IPT_ATTD_DOCT", "IPT_ATTD_DOCT_NAME", "IPT_WD_DEPT", "IPT_WD_DEPT_NAME", "IPT_CDTN", "IPT_CDTN_NO", "ORDR_DR_CODE", "ORDR_DR_NAME", "ORDR_SCDL_NO", "ORDR_SCDL_NAME", "ORDR_DEPT", "ORDR_DEPT_NAME", "ORDR_WD", "ORDR_WD_NAME", "SCDL_CMU_FLAG", "OPRT_RM_NO", "OPRT_RM_NAME", "OPRT_CONT", "DSCGWD_CLNC_PAHS", "PRDEMP_TYPE", "ALGS", "RH", "TP_ABNMTY", "DRCT_REIMB_FLAG", "IPT_TIMES", "RHSPCA_BLEEOD_TYPE", "RHSPCA_NEGTIV_FLAG", "RHSPCA_BLDLCK_STS_INFO", "RHSPCA_BLDLCK_STS", "BABY_NO", "BABY_BRDAY", "ARTF_BABY_CARE_FLAG", "RSDT_FLAG", "BLDLCK1_STS_INFO", "BLDLCK2_STS_INFO", "EXMSDIGSTSINFO", "PRQ_EXMS_RPT_STA_TYPE", "DIAG_INFO", "OPTINS_INFO", "INSP_INFO", "SPCSITM_INFO", "ALGSINFO", "RHBLTPINFO", "RHCT_X", "RET_INFO" };
        private readonly HashSet<string> oprninfo_fields = new HashSet<string>() { "OPRT_SN", "DIAG_NAME", "OPRT_INFO", "OPRT_CODE", "OPRT_NAME", "ORDR_NO", "IPT_NO", "VST_NO", "REL_DIEA_CODE", "REL_DIEA_NAME", "OPRT_STTS", "OPRT_ODTM", "OPRT_SCO_CODE", "OPRT_SCO_NAME", "NTCPT", "CPT_CHN_MAIN", "OPRT_ASOPR_FLAG", "OPRT_RANK", "OPRT_RLVE_GRAD", "WND_GRAD", "OPTN_MTHD", "MDCTRT_OPRN_ITEM_ID", "HMEQP_NO", "OPRT_CHGE_LINE_REAS", "RJCT_RESN", "INVSBLLWUP_OPRT_FLAG", "OPRT_INCN_OPRN_CNTCODE", "OPRT_INCN_OPRN_CNTNAME",  "OPRT_INCN_OPRN_WD_NO", "OPRT_INCN_OPRN_WD_NAME", "OPRT_INCN_OPRN_RM_NO", "OPRT_INCN_OPRN_RM_NAME", "OPRT_BED_NO", "OPRT_ANST_TYPE", "OPRT_ANST_TYPNAME", "OPRT_ANST_CNSNT_SIGN_TIME", "OPRT_OPRT_DATE", "OPRT_EPTN_FLAG", "OPRT_OPRT_DRANACOMPC", "OPRT_OPRT_DRANACOMPNAME", "OPRT_ASSTDOCTA", "OPRT_ASSTDOCTANAME", "OPRT_ASSTDOCTB", "OPRT_ASSTDOCTBNAME", "OPRT_INTF_DOCT", "OPRT_INTF_DOCT_NAME", "OPRT_INTF_ASST1_DOCT", "OPRT_INTF_ASST1_DOCT_NAME", "OPRT_INTF_ASST2_DOCT", "OPRT_INTF_ASST2_DOCT_NAME", "OPRT_INTF_NUST", "OPRT_INTF_NUST_NAME", "INTF_CHNL", "TRN_SPCL", "DFF_WTHR_TRN", "INTF_CATH", "INTF_IOL", "ARTF_HRTL_NTRPN", "PRDEMP_TYPE", "REMK", "PRSN_NO", "OPRT_DR_CODE", "OPRT_DR_NAME", "ANST_CPHA_COMPC", "ANST_CPHA_COMPNAME", "ANST_CPHA_NAME", "ANST_AGT_TYPE", "ANST_WTHR_SCES_FLAG", "ANST_EVT_FLAG", "ASKFOR_ANST_TIMES", "SPNTN_ANST_FLAG", "HSPTSPLY_MTHD", "MCS_FLAG", "ALY_LESA_ITEM", "ALY_LESA_PATN_MOOD", "OPRT_LEV", "ANST_IJTNWAY", "OPRT_ANST_TIMR", "ANST_SCHD", "ANST_MTHD", "CH_ANST_WAY", "FST_RMDY_DR_CODE", "FST_RMDY_DR_NAME", "SCD_RMDY_DR_CODE", "SCD_RMDY_DR_NAME", "DCLO_DOCT", "DCLO_DOCT_NAME", "DCLO_ASST_DOCTA", "DCLO_ASST_DOCTANAME", "DCLO_ASST_DOCTB", "DCLO_ASST_DOCTBNAME", "OPERN_ANST_SIGN_FLAG", "ANST_SIGN_NAME", "ANST_SIGN_RELCN", "ANST_CHCK_FILL_TIME", "ANST_RCRD_TXT", "ANST_RCRD_IMG", "OPRT_IMG" };
        private readonly HashSet<string> rescinfo_fields = new HashSet<string>() { "RESCS_NO", "HEMOTHER_PLAS_MDST", "RESCS_DEJN_INFO", "RESCS_REM", "PATN_ID_NO", "PATN_NAME", "PRSN_CTLB", "SEX", "FRBN_SPTA_FLAG", "CRTF_NO", "NATL", "NATN_BDTH", "SKINTEST_RSLT", "CHSV_PATN_STS", "TWBR_FLAG", "TCM_CNSTT_NO", "DOCT_OPIN", "CHSV_CRTFCT", "OPIN_SOR_CHSV_CRTFCT_NO", "OPIN_SOR_CHSV_CRTFCT_NOOUP", "ALGSCTR_TYPE", "ALGSCTR_NAME", "ALGS_CHRTTICS", "RHD", "RHCT_EXMN_FLAG", "SRVDIG", "DIAG_INFO", "ALGS_CHRTTICS_INFO" };
        private readonly HashSet<string> dieinfo_fields = new HashSet<string>() { "PATN_ID_NO", "CHSV_PATN_STS", "CHSV_MDCA_CRTFCT_NO", "FRBN_SPTA_FLAG", "BLDLCK_ONE_RHSPCA_BLDLCK_ORGNO", "BLDLCK_ONE_RHSPCA_BLDLCK_ORGNO_NAME", "REMK", "PATN_AREA", "ADDRTYPE", "INFM_NAME", "RSDN_ADDR", "CONT_PERS_PHONE", "LEA_HOSP", "DTHCRTFINSD", "DTHCRTFINSD_NAME", "DETH_DATE", "DTH_RSPN_PRVN", "DTH_RSPN_CITY", "MAIN_CAUSE_CODE", "MAIN_DIAG_CODE_INP", "OTH_CONN_NO", "OTH_CONN_NAME", "MAJOR_RGRD_CLSS", "MAJOR_RGRD_CLSS_NAME", "OPRN_PRC_CODE", "ANST_MTHD", "AUTP_FLAG", "AUTPTIME", "REAL_LOCTN_CODE", "REAL_LOCTN_CODE_NAME", "MAIN_CAUSE_DTH_LOC", "MAIN_CAUSE_DTH_LOC_MEMO", "REAL_LOC_LAST_TIME", "INPT_CLID", "PRMDLVSTS", "RPRT_STAT", "DIAG_INFO", "TRT_INFO" };
        private readonly HashSet<string> dscginfo_fields = new HashSet<string>() { "REMK", "LEA_HOSP", "IPT_FETC_TYPE", "CHSV_IPT_MDTRT_PRCD", "VST_DEPT", "INFM_NAME", "IPT_NO", "VST_DAT", "VST_TIME", "MASTER_BABY_NO", "ZHNGBA_TCMMED_AMBU_TRT_FLAG", "DSCGDIAGCOND", "GENHOSPRHBDTPFLAG" };
        private RaldaVioMgrPanelVM panelVm;
        public RaldaVioMgrPanelVM MgrPanelVm { get { return panelVm; } set { panelVm = value; } }
        /// <summary>
        /// A null Begin or End is allowed by the type. Readers of the range must handle an open
        /// start or end.
        /// </summary>
        public DateTime? Begin { get { return (DateTime?)GetValue("Begin"); } set { SetValue(value, "Begin"); } }
        public DateTime? End { get { return (DateTime?)GetValue("End"); } set { SetValue(value, "End"); } }
        public string Key { get { return GetString("Key"); } set { SetValue(value, "Key"); } }

        public UploadListViewModel()
        {
            // Begin is midnight one month back, while End keeps the current time of day. At 10:30
            // on the 15th, the range runs from 00:00 on the 15th of the previous month to 10:30
            // today. From the 31st, AddMonths clamps to the last day of a shorter previous month.
            Begin = DateTime.Now.Date.AddMonths(-1);
            // End is taken after Begin from a separate DateTime.Now call. Near midnight the two
            // calls can see different days, but End never falls before Begin.
            End = DateTime.Now;
            // Maps upload status codes to the labels shown for the filter: all, pending upload,
            // and uploading. Keys must be unique, because the collection initializer calls Add,
            // which throws on a duplicate key when the view model is constructed.
            UploadStatusMap = new Dictionary<string, string>
            {
                { "", "(全部)" },
                { "0", "待上传" },
                { "1", "上传中" },
            };
            SearchCommand = new ActionCommand(OnSearchCommand, 500);
            UploadCommand = new ActionCommand(param => Upload(), 2000);
            CommandPage = new ActionCommand(OnCommandPage, 500);
#if false // the settings handler stands only in another version (UploadListViewModel.Commands: a work file among the resources, MessageWindow)
            SettingsCommand = new ActionCommand(OnSettingsCommand, 500);
#endif
        }
    }
}
