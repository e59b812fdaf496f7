using System;
using System.Collections.Generic;
using RenneZa.Common.Fragments;
using RenneZa.His.Models;
using RenneZa.Common.Command;
using RenneZa.His.YiBao.Util;
using System.Windows;
using RenneZa.His.YiBao.Plug.LiaoNing;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public partial class EditHuaXinYWSHBeiAnFgmVM : ModalViewModel
    {
        public EditHuaXinYWSHBeiAnFgmVM()
        {
            ReadCardCommand = new ActionCommand(OnReadCardCommand, 500);

            // Each lowercase dictionary is the code list for the uppercase property of the same
            // name. For example, dcla_souc supplies the choices and DCLA_SOUC holds the picked
            // code. Renaming one side of a pair breaks that pairing.
            dcla_souc = HuaXinDict.DICT["dcla_souc"];
            insutype = HuaXinDict.DICT["insutype"];
            psn_cert_type = HuaXinDict.DICT["psn_cert_type"];
            GenderOptions = HuaXinDict.DICT["gend"];
            NationalityOptions = HuaXinDict.DICT["naty"];
            // Unlike the other lists, the insured-area list comes from YBInsuplcMap rather than
            // HuaXinDict. It fills the insu_admdvs list that INSU_ADMDVS is chosen from.
            insu_admdvs = YBInsuplcMap.InsuplcMap;
            hosp_lv = HuaXinDict.DICT["hosp_lv"];
            chk_pay_flag = HuaXinDict.DICT["chk_pay_flag"];
            agnter_rlts = HuaXinDict.DICT["agnter_rlts"];
        }

        public Dictionary<string, string> dcla_souc
        {
            // The cast lets a null pass through. Until the constructor assigns the list, this
            // returns null. A stored value that is not a Dictionary<string, string> throws
            // InvalidCastException here.
            get { return (Dictionary<string, string>)this.GetValue("dcla_souc"); }
            set { this.SetValue(value, "dcla_souc"); }
        }

        public Dictionary<string, string> insutype
        {
            get { return (Dictionary<string, string>)this.GetValue("insutype"); }
            set { this.SetValue(value, "insutype"); }
        }

        public Dictionary<string, string> psn_cert_type
        {
            get { return (Dictionary<string, string>)this.GetValue("psn_cert_type"); }
            set { this.SetValue(value, "psn_cert_type"); }
        }

        public Dictionary<string, string> GenderOptions
        {
            // The option list is stored under the lowercase key "gend", while the selected code
            // (GEND) uses "GEND". Anything that reads by key must use these strings rather than
            // the property names.
            get { return (Dictionary<string, string>)this.GetValue("gend"); }
            set { this.SetValue(value, "gend"); }
        }

        public Dictionary<string, string> NationalityOptions
        {
            // As with the gender list, this list is stored under "naty", and the chosen value is
            // stored under "NATY".
            get { return (Dictionary<string, string>)this.GetValue("naty"); }
            set { this.SetValue(value, "naty"); }
        }

        public Dictionary<string, string> insu_admdvs
        {
            get { return (Dictionary<string, string>)this.GetValue("insu_admdvs"); }
            set { this.SetValue(value, "insu_admdvs"); }
        }

        public Dictionary<string, string> hosp_lv
        {
            get { return (Dictionary<string, string>)this.GetValue("hosp_lv"); }
            set { this.SetValue(value, "hosp_lv"); }
        }

        public Dictionary<string, string> chk_pay_flag
        {
            get { return (Dictionary<string, string>)this.GetValue("chk_pay_flag"); }
            set { this.SetValue(value, "chk_pay_flag"); }
        }

        public Dictionary<string, string> agnter_rlts
        {
            get { return (Dictionary<string, string>)this.GetValue("agnter_rlts"); }
            set { this.SetValue(value, "agnter_rlts"); }
        }

        public string DCLA_SOUC
        {
            get { return GetString("DCLA_SOUC"); }
            set { this.SetValue(value, "DCLA_SOUC"); }
        }

        public string INSUTYPE
        {
            get { return GetString("INSUTYPE"); }
            set { this.SetValue(value, "INSUTYPE"); }
        }

        public string PersonNo
        {
            // Stored under the property name, so the form's binding hears the change.
            get { return GetString(nameof(PersonNo)); }
            set { this.SetValue(value, nameof(PersonNo)); }
        }

        public string PSN_INSU_RLTS_ID
        {
            get { return GetString("PSN_INSU_RLTS_ID"); }
            set { this.SetValue(value, "PSN_INSU_RLTS_ID"); }
        }

        public string PSN_CERT_TYPE
        {
            get { return GetString("PSN_CERT_TYPE"); }
            set { this.SetValue(value, "PSN_CERT_TYPE"); }
        }

        public string CERTNO
        {
            get { return GetString("CERTNO"); }
            set { this.SetValue(value, "CERTNO"); }
        }

        public string PSN_NAME
        {
            get { return GetString("PSN_NAME"); }
            set { this.SetValue(value, "PSN_NAME"); }
        }

        public string GEND
        {
            get { return GetString("GEND"); }
            set { this.SetValue(value, "GEND"); }
        }

        public string NATY
        {
            get { return GetString("NATY"); }
            set { this.SetValue(value, "NATY"); }
        }

        public DateTime? BRDY
        {
            // Casting to DateTime? accepts both null and a boxed DateTime, so an unset date reads
            // back as null. Storing any other type under "BRDY" makes this getter throw.
            get { return (DateTime?)this.GetValue("BRDY"); }
            set { this.SetValue(value, "BRDY"); }
        }

        public string Telephone
        {
            // Stored under the property name, so the form's binding hears the change.
            get { return GetString(nameof(Telephone)); }
            set { this.SetValue(value, nameof(Telephone)); }
        }

        public string ADDR
        {
            get { return GetString("ADDR"); }
            set { this.SetValue(value, "ADDR"); }
        }

        public string INSU_ADMDVS
        {
            get { return GetString("INSU_ADMDVS"); }
            set { this.SetValue(value, "INSU_ADMDVS"); }
        }

        public string EmployeeNumber
        {
            // Stored under the property name, so the form's binding hears the change.
            get { return GetString(nameof(EmployeeNumber)); }
            set { this.SetValue(value, nameof(EmployeeNumber)); }
        }

        public string EMP_NAME
        {
            get { return GetString("EMP_NAME"); }
            set { this.SetValue(value, "EMP_NAME"); }
        }

        public string MDTRTAREA_ADMDVS
        {
            get { return GetString("MDTRTAREA_ADMDVS"); }
            set { this.SetValue(value, "MDTRTAREA_ADMDVS"); }
        }

        public string FIXMEDINS_CODE
        {
            get { return GetString("FIXMEDINS_CODE"); }
            set { this.SetValue(value, "FIXMEDINS_CODE"); }
        }

        public string FIXMEDINS_NAME
        {
            get { return GetString("FIXMEDINS_NAME"); }
            set { this.SetValue(value, "FIXMEDINS_NAME"); }
        }

        public string HOSP_LV
        {
            get { return GetString("HOSP_LV"); }
            set { this.SetValue(value, "HOSP_LV"); }
        }

        public DateTime? ADM_TIME
        {
            // This is the admission time. It is nullable so the form can open before a date is
            // chosen.
            get { return (DateTime?)this.GetValue("ADM_TIME"); }
            set { this.SetValue(value, "ADM_TIME"); }
        }

        public DateTime? TRUM_TIME
        {
            // This is the time of the injury, kept separate from the admission time above.
            get { return (DateTime?)this.GetValue("TRUM_TIME"); }
            set { this.SetValue(value, "TRUM_TIME"); }
        }

        public string TRUM_SITE
        {
            get { return GetString("TRUM_SITE"); }
            set { this.SetValue(value, "TRUM_SITE"); }
        }

        public string TRUM_REA
        {
            get { return GetString("TRUM_REA"); }
            set { this.SetValue(value, "TRUM_REA"); }
        }

        public string CHK_PAY_FLAG
        {
            get { return GetString("CHK_PAY_FLAG"); }
            set { this.SetValue(value, "CHK_PAY_FLAG"); }
        }

        public string AGNTER_NAME
        {
            get { return GetString("AGNTER_NAME"); }
            set { this.SetValue(value, "AGNTER_NAME"); }
        }

        /// <summary>
        /// This is a certificate-type code for the agent, kept apart from the patient's
        /// PSN_CERT_TYPE.
        /// </summary>
        public string AGNTER_CERT_TYPE
        {
            get { return GetString("AGNTER_CERT_TYPE"); }
            set { this.SetValue(value, "AGNTER_CERT_TYPE"); }
        }

        public string AGNTER_CERTNO
        {
            get { return GetString("AGNTER_CERTNO"); }
            set { this.SetValue(value, "AGNTER_CERTNO"); }
        }

        public string AGNTER_TEL
        {
            get { return GetString("AGNTER_TEL"); }
            set { this.SetValue(value, "AGNTER_TEL"); }
        }

        public string AGNTER_ADDR
        {
            get { return GetString("AGNTER_ADDR"); }
            set { this.SetValue(value, "AGNTER_ADDR"); }
        }

        public string AGNTER_RLTS
        {
            get { return GetString("AGNTER_RLTS"); }
            set { this.SetValue(value, "AGNTER_RLTS"); }
        }

        public DateTime? BEGNDATE
        {
            // BEGNDATE and ENDDATE are independent nullable values. Nothing here requires ENDDATE
            // to come after BEGNDATE.
            get { return (DateTime?)this.GetValue("BEGNDATE"); }
            set { this.SetValue(value, "BEGNDATE"); }
        }

        public DateTime? ENDDATE
        {
            get { return (DateTime?)this.GetValue("ENDDATE"); }
            set { this.SetValue(value, "ENDDATE"); }
        }

        public string MEMO
        {
            get { return GetString("MEMO"); }
            set { this.SetValue(value, "MEMO"); }
        }
    }
}
