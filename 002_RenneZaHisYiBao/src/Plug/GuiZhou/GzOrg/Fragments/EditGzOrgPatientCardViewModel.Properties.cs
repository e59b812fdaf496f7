/*
 * Holds the state of a modal editing form, made up of lookup tables for choice lists and a flat
 * set of text and date fields. The constructor fills each lookup once, and all but one come from
 * GzOrgDict.DICT by an upper-case key. The constructor also ties ReadCardCommand to
 * OnReadCardCommand. No property has its own backing field: each reads through the base
 * ModalViewModel's GetValue or GetString and writes through SetValue.
 */
namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments {
    using System;
    using System.Collections.Generic;
    using System.Windows;

    using RenneZa.Common.Command;
    using RenneZa.Common.Fragments;
    using RenneZa.His.YiBao.Util;

    public partial class EditGzOrgPatientCardViewModel : ModalViewModel {

        #region 构造
        public EditGzOrgPatientCardViewModel() {
            // Executing ReadCardCommand runs OnReadCardCommand.
            ReadCardCommand = new ActionCommand(OnReadCardCommand);
            // Each table is fetched by a fixed key that is the property name in capitals, for
            // example dcla_souc from "DCLA_SOUC". The tables are assigned here and not reloaded
            // later in this class.
            dcla_souc = GzOrgDict.DICT["DCLA_SOUC"];
            insutype = GzOrgDict.DICT["INSUTYPE"];
            psn_cert_type = GzOrgDict.DICT["PSN_CERT_TYPE"];
            gend = GzOrgDict.DICT["GEND"];
            naty = GzOrgDict.DICT["NATY"];
            // insu_admdvs is the one lookup not taken from GzOrgDict.DICT; it comes from
            // YBInsuplcMap.InsuplcMap instead.
            insu_admdvs = YBInsuplcMap.InsuplcMap;
            hosp_lv = GzOrgDict.DICT["HOSP_LV"];
            chk_pay_flag = GzOrgDict.DICT["CHK_PAY_FLAG"];
            agnter_rlts = GzOrgDict.DICT["AGNTER_RLTS"];
        }
        /// <summary>
        /// Values are held as objects by the base class, so each getter casts back to
        /// Dictionary&lt;string, string&gt;. If a value of another type were stored under one of
        /// these names, reading it would throw InvalidCastException.
        /// </summary>
        public Dictionary<string, string> dcla_souc { get { return (Dictionary<string, string>)GetValue(); } set { SetValue(value); } }
        public Dictionary<string, string> insutype { get { return (Dictionary<string, string>)GetValue(); } set { SetValue(value); } }
        public Dictionary<string, string> psn_cert_type { get { return (Dictionary<string, string>)GetValue(); } set { SetValue(value); } }
        public Dictionary<string, string> gend { get { return (Dictionary<string, string>)GetValue(); } set { SetValue(value); } }
        public Dictionary<string, string> naty { get { return (Dictionary<string, string>)GetValue(); } set { SetValue(value); } }
        public Dictionary<string, string> insu_admdvs { get { return (Dictionary<string, string>)GetValue(); } set { SetValue(value); } }
        public Dictionary<string, string> hosp_lv { get { return (Dictionary<string, string>)GetValue(); } set { SetValue(value); } }
        public Dictionary<string, string> chk_pay_flag { get { return (Dictionary<string, string>)GetValue(); } set { SetValue(value); } }
        public Dictionary<string, string> agnter_rlts { get { return (Dictionary<string, string>)GetValue(); } set { SetValue(value); } }
        #endregion

        #region 属性

        /// <summary>
        /// Editable values are read back as strings through GetString. Several share a name with a
        /// lookup table above (DCLA_SOUC, INSUTYPE, PSN_CERT_TYPE, GEND, NATY, INSU_ADMDVS,
        /// HOSP_LV, CHK_PAY_FLAG, AGNTER_RLTS), but nothing in this class links a value to its
        /// table.
        /// </summary>
        public string DCLA_SOUC { get { return GetString(); } set { SetValue(value); } }
        public string INSUTYPE { get { return GetString(); } set { SetValue(value); } }
        public string PSN_NO { get { return GetString(); } set { SetValue(value); } }
        public string PSN_INSU_RLTS_ID { get { return GetString(); } set { SetValue(value); } }
        public string PSN_CERT_TYPE { get { return GetString(); } set { SetValue(value); } }
        public string CERTNO { get { return GetString(); } set { SetValue(value); } }
        public string PSN_NAME { get { return GetString(); } set { SetValue(value); } }
        public string GEND { get { return GetString(); } set { SetValue(value); } }
        public string NATY { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// Dates use a nullable cast of GetValue, so a stored null reads back as null rather than
        /// as a default DateTime.
        /// </summary>
        public DateTime? BRDY { get { return (DateTime?)GetValue(); } set { SetValue(value); } }
        public string TEL { get { return GetString(); } set { SetValue(value); } }
        public string ADDR { get { return GetString(); } set { SetValue(value); } }
        public string INSU_ADMDVS { get { return GetString(); } set { SetValue(value); } }
        public string EMP_NO { get { return GetString(); } set { SetValue(value); } }
        public string EMP_NAME { get { return GetString(); } set { SetValue(value); } }

        public string MDTRTAREA_ADMDVS { get { return GetString(); } set { SetValue(value); } }
        public string FIXMEDINS_CODE { get { return GetString(); } set { SetValue(value); } }
        public string FIXMEDINS_NAME { get { return GetString(); } set { SetValue(value); } }
        public string HOSP_LV { get { return GetString(); } set { SetValue(value); } }
        public DateTime? ADM_TIME { get { return (DateTime?)GetValue(); } set { SetValue(value); } }

        public DateTime? TRUM_TIME { get { return (DateTime?)GetValue(); } set { SetValue(value); } }
        public string TRUM_SITE { get { return GetString(); } set { SetValue(value); } }
        public string TRUM_REA { get { return GetString(); } set { SetValue(value); } }

        public string CHK_PAY_FLAG { get { return GetString(); } set { SetValue(value); } }
        public string AGNTER_NAME { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// AGNTER_CERT_TYPE has no lookup of its own; psn_cert_type is the only certificate-type
        /// table loaded by the constructor.
        /// </summary>
        public string AGNTER_CERT_TYPE { get { return GetString(); } set { SetValue(value); } }
        public string AGNTER_CERTNO { get { return GetString(); } set { SetValue(value); } }
        public string AGNTER_TEL { get { return GetString(); } set { SetValue(value); } }
        public string AGNTER_ADDR { get { return GetString(); } set { SetValue(value); } }
        public string AGNTER_RLTS { get { return GetString(); } set { SetValue(value); } }

        /// <summary>
        /// BEGNDATE and ENDDATE are set independently, and this class never compares them.
        /// </summary>
        public DateTime? BEGNDATE { get { return (DateTime?)GetValue(); } set { SetValue(value); } }
        public DateTime? ENDDATE { get { return (DateTime?)GetValue(); } set { SetValue(value); } }
        public string MEMO { get { return GetString(); } set { SetValue(value); } }
        #endregion

    }
}
