/*
 * Holds the state of a modal editing form: string-to-string option tables for its choice lists,
 * plus one value for each field about the insured person, the treating doctor and institution, an
 * injury event, an agent acting for the person, a period and a memo. No property has a backing
 * field; each one reads and writes through the ModalViewModel base class under a string key. The
 * constructor fills the option tables before any field is used and wires up the read-card command.
 */
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Util;
using System;
using System.Collections.Generic;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    public partial class EditRaldaVioYWSHBeiAnFgmVM : ModalViewModel
    {
        /// <summary>
        /// Fills all nine option tables in one pass. The assignments do not depend on each other,
        /// because each one reads a different source key.
        /// </summary>
        public EditRaldaVioYWSHBeiAnFgmVM()
        {
            // Wraps OnReadCardCommand in an ActionCommand so the view can trigger the read-card
            // action as a command.
            ReadCardCommand = new ActionCommand(OnReadCardCommand);
            // Each table is looked up in RaldaVioDict.DICT under the same name as the property it
            // fills. A new choice list therefore needs both a dictionary key and a matching
            // property below.
            dcla_souc = RaldaVioDict.DICT["dcla_souc"];
            insutype = RaldaVioDict.DICT["insutype"];
            psn_cert_type = RaldaVioDict.DICT["psn_cert_type"];
            gend = RaldaVioDict.DICT["gend"];
            naty = RaldaVioDict.DICT["naty"];
            // Unlike the other eight tables, this one comes from YBInsuplcMap.InsuplcMap instead
            // of RaldaVioDict, so changes to its contents belong there.
            insu_admdvs = YBInsuplcMap.InsuplcMap;
            hosp_lv = RaldaVioDict.DICT["hosp_lv"];
            chk_pay_flag = RaldaVioDict.DICT["chk_pay_flag"];
            agnter_rlts = RaldaVioDict.DICT["agnter_rlts"];
        }

        #region options
        /// <summary>
        /// Each lower-case table sits beside the upper-case field of the same name, e.g. dcla_souc
        /// beside DCLA_SOUC and gend beside GEND.
        /// </summary>
        public Dictionary<string, string> dcla_souc
        {
            // The cast is a plain reference cast. A stored null comes back as null, while a value
            // of any other type stored under this key throws InvalidCastException.
            get { return (Dictionary<string, string>)GetValue("dcla_souc"); }
            set { SetValue(value, "dcla_souc"); }
        }


        public Dictionary<string, string> insutype
        {
            get { return (Dictionary<string, string>)GetValue("insutype"); }
            set { SetValue(value, "insutype"); }
        }


        public Dictionary<string, string> psn_cert_type
        {
            get { return (Dictionary<string, string>)GetValue("psn_cert_type"); }
            set { SetValue(value, "psn_cert_type"); }
        }


        public Dictionary<string, string> gend
        {
            get { return (Dictionary<string, string>)GetValue("gend"); }
            set { SetValue(value, "gend"); }
        }


        public Dictionary<string, string> naty
        {
            get { return (Dictionary<string, string>)GetValue("naty"); }
            set { SetValue(value, "naty"); }
        }


        /// <summary>
        /// Each getter and setter use the same key literal. If only one of them were changed, a
        /// value written through the property could no longer be read back through it.
        /// </summary>
        public Dictionary<string, string> insu_admdvs
        {
            get { return (Dictionary<string,string>)GetValue("insu_admdvs"); }
            set { SetValue(value, "insu_admdvs"); }
        }

        public Dictionary<string, string> hosp_lv
        {
            get { return (Dictionary<string,string>)GetValue("hosp_lv"); }
            set { SetValue(value, "hosp_lv"); }
        }

        public Dictionary<string, string> chk_pay_flag
        {
            get { return (Dictionary<string,string>)GetValue("chk_pay_flag"); }
            set { SetValue(value, "chk_pay_flag"); }
        }

        public Dictionary<string, string> agnter_rlts
        {
            get { return (Dictionary<string,string>)GetValue("agnter_rlts"); }
            set { SetValue(value, "agnter_rlts"); }
        }
        #endregion options


        /// <summary>
        ///项目来源
        /// </summary>
        public string DCLA_SOUC
        {
            // Text fields are read through GetString, whereas option tables and dates go through
            // GetValue with a cast.
            get { return GetString("DCLA_SOUC"); }
            set { SetValue(value, "DCLA_SOUC"); }
        }

        /// <summary>
        ///险种类型
        /// </summary>
        public string INSUTYPE
        {
            get { return GetString("INSUTYPE"); }
            set { SetValue(value, "INSUTYPE"); }
        }

        /// <summary>
        ///人员编号
        /// </summary>
        public string PSN_NO
        {
            // PSN_NO and PSN_INSU_RLTS_ID have no option table beside them.
            get { return GetString("PSN_NO"); }
            set { SetValue(value, "PSN_NO"); }
        }
        /// <summary>
        ///人员险种记录流水号
        /// </summary>
        public string PSN_INSU_RLTS_ID
        {
            get { return GetString("PSN_INSU_RLTS_ID"); }
            set { SetValue(value, "PSN_INSU_RLTS_ID"); }
        }


        /// <summary>
        ///证件类型
        /// </summary>
        public string PSN_CERT_TYPE
        {
            // PSN_CERT_TYPE sits beside the psn_cert_type table.
            get { return GetString("PSN_CERT_TYPE"); }
            set { SetValue(value, "PSN_CERT_TYPE"); }
        }
        /// <summary>
        ///证件号码
        /// </summary>
        public string CERTNO
        {
            get { return GetString("CERTNO"); }
            set { SetValue(value, "CERTNO"); }
        }
        /// <summary>
        ///姓名
        /// </summary>
        public string PSN_NAME
        {
            get { return GetString("PSN_NAME"); }
            set { SetValue(value, "PSN_NAME"); }
        }
        /// <summary>
        ///性别
        /// </summary>
        public string GEND
        {
            get { return GetString("GEND"); }
            set { SetValue(value, "GEND"); }
        }
        /// <summary>
        ///民族
        /// </summary>
        public string NATY
        {
            get { return GetString("NATY"); }
            set { SetValue(value, "NATY"); }
        }
        /// <summary>
        ///出生日期
        /// </summary>
        public DateTime? BRDY
        {
            // Dates are nullable. Unboxing null to DateTime? gives null, so an unset birth date
            // reads back as null, while a stored value that is not a DateTime throws on unboxing.
            get { return (DateTime?)GetValue("BRDY"); }
            set { SetValue(value, "BRDY"); }
        }

        /// <summary>
        ///联系电话
        /// </summary>
        public string TEL
        {
            get { return GetString("TEL"); }
            set { SetValue(value, "TEL"); }
        }
        /// <summary>
        ///家庭住址
        /// </summary>
        public string ADDR
        {
            get { return GetString("ADDR"); }
            set { SetValue(value, "ADDR"); }
        }

        /// <summary>
        ///参保地编码
        /// </summary>
        public string INSU_ADMDVS
        {
            // INSU_ADMDVS sits beside insu_admdvs, the one table drawn from YBInsuplcMap.
            get { return GetString("INSU_ADMDVS"); }
            set { SetValue(value, "INSU_ADMDVS"); }
        }

        /// <summary>
        ///医师编码
        /// </summary>
        public string EMP_NO
        {
            get { return GetString("EMP_NO"); }
            set { SetValue(value, "EMP_NO"); }
        }

        /// <summary>
        ///医师姓名
        /// </summary>
        public string EMP_NAME
        {
            get { return GetString("EMP_NAME"); }
            set { SetValue(value, "EMP_NAME"); }
        }
		 /// <summary>
        ///就医地编码
        /// </summary>
        public string MDTRTAREA_ADMDVS
        {
            // MDTRTAREA_ADMDVS has no option table of its own, even though INSU_ADMDVS above does.
            get { return GetString("MDTRTAREA_ADMDVS"); }
            set { SetValue(value, "MDTRTAREA_ADMDVS"); }
        }
		
        /// <summary>
        ///定点医药机构编码
        /// </summary>
        public string FIXMEDINS_CODE
        {
            get { return GetString("FIXMEDINS_CODE"); }
            set { SetValue(value, "FIXMEDINS_CODE"); }
        }

        /// <summary>
        ///定点医药机构名称
        /// </summary>
        public string FIXMEDINS_NAME
        {
            get { return GetString("FIXMEDINS_NAME"); }
            set { SetValue(value, "FIXMEDINS_NAME"); }
        }

        /// <summary>
        ///医院等级
        /// </summary>
        public string HOSP_LV
        {
            // HOSP_LV sits beside the hosp_lv table.
            get { return GetString("HOSP_LV"); }
            set { SetValue(value, "HOSP_LV"); }
        }

        /// <summary>
        ///入院时间
        /// </summary>
        public DateTime? ADM_TIME
        {
            // ADM_TIME and TRUM_TIME use the same nullable pattern as BRDY. Nothing in these
            // accessors relates the two times to each other.
            get { return (DateTime?)GetValue("ADM_TIME"); }
            set { SetValue(value, "ADM_TIME"); }
        }
        /// <summary>
        ///受伤时间
        /// </summary>
        public DateTime? TRUM_TIME
        {
            get { return (DateTime?)GetValue("TRUM_TIME"); }
            set { SetValue(value, "TRUM_TIME"); }
        }
        /// <summary>
        ///受伤地点
        /// </summary>
        public string TRUM_SITE
        {
            get { return GetString("TRUM_SITE"); }
            set { SetValue(value, "TRUM_SITE"); }
        }
        /// <summary>
        ///受伤原因
        /// </summary>
        public string TRUM_REA
        {
            get { return GetString("TRUM_REA"); }
            set { SetValue(value, "TRUM_REA"); }
        }

        /// <summary>
        ///事故是否结案
        /// </summary>
        public string CHK_PAY_FLAG
        {
            // CHK_PAY_FLAG sits beside the chk_pay_flag table.
            get { return GetString("CHK_PAY_FLAG"); }
            set { SetValue(value, "CHK_PAY_FLAG"); }
        }

        /// <summary>
        ///经办人姓名
        /// </summary>
        public string AGNTER_NAME
        {
            get { return GetString("AGNTER_NAME"); }
            set { SetValue(value, "AGNTER_NAME"); }
        }

        /// <summary>
        ///经办人证件类型
        /// </summary>
        public string AGNTER_CERT_TYPE
        {
            // No table is loaded for the agent's certificate type; psn_cert_type is the only
            // certificate-type table this class holds.
            get { return GetString("AGNTER_CERT_TYPE"); }
            set { SetValue(value, "AGNTER_CERT_TYPE"); }
        }

        /// <summary>
        ///经办人证件号码
        /// </summary>
        public string AGNTER_CERTNO
        {
            get { return GetString("AGNTER_CERTNO"); }
            set { SetValue(value, "AGNTER_CERTNO"); }
        }

        /// <summary>
        ///经办人电话
        /// </summary>
        public string AGNTER_TEL
        {
            get { return GetString("AGNTER_TEL"); }
            set { SetValue(value, "AGNTER_TEL"); }
        }

        /// <summary>
        ///经办人住址
        /// </summary>
        public string AGNTER_ADDR
        {
            get { return GetString("AGNTER_ADDR"); }
            set { SetValue(value, "AGNTER_ADDR"); }
        }

        /// <summary>
        ///经办人与本人关系
        /// </summary>
        public string AGNTER_RLTS
        {
            // AGNTER_RLTS sits beside agnter_rlts, the last of the nine tables loaded in the
            // constructor.
            get { return GetString("AGNTER_RLTS"); }
            set { SetValue(value, "AGNTER_RLTS"); }
        }

        /// <summary>
        ///开始时间
        /// </summary>
        public DateTime? BEGNDATE
        {
            // BEGNDATE and ENDDATE are stored independently. Nothing here checks that the start
            // comes before the end, or that either one is set.
            get { return (DateTime?)GetValue("BEGNDATE"); }
            set { SetValue(value, "BEGNDATE"); }
        }

        /// <summary>
        ///结束时间
        /// </summary>
        public DateTime? ENDDATE
        {
            get { return (DateTime?)GetValue("ENDDATE"); }
            set { SetValue(value, "ENDDATE"); }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string MEMO
        {
            // MEMO follows the same pattern as the other text fields: it is read through GetString
            // and written through SetValue, keyed by its own name.
            get { return GetString("MEMO"); }
            set { SetValue(value, "MEMO"); }
        }

    }
}
