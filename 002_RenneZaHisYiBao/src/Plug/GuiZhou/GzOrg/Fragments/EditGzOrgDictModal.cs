/*
 * Holds the option tables for an editing modal: the constructor copies four tables out of
 * GzOrgDict.DICT and one from YBInsuplcMap into properties kept in the base ModalViewModel store.
 */
using System.Collections.Generic;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    public class EditGzOrgDictModal : ModalViewModel
    {
        /// <summary>
        /// Each assignment goes through a property setter, so the tables land in the base store
        /// rather than in fields.
        /// </summary>
        public EditGzOrgDictModal()
        {
            this.vali_flag = GzOrgDict.DICT["vali_flag"];
            this.psn_cert_type = GzOrgDict.DICT["psn_cert_type"];
            this.insutype = GzOrgDict.DICT["insutype"];
            this.fund_pay_type = GzOrgDict.DICT["fund_pay_type"];
            this.insu_admdvs = YBInsuplcMap.InsuplcMap;
        }

        /// <summary>
        /// Each property uses its own name as the store key, and the getter casts the stored value
        /// back to a string dictionary.
        /// </summary>
        public Dictionary<string, string> vali_flag
        {
            get { return (Dictionary<string, string>)this.GetValue("vali_flag"); }
            set { this.SetValue(value, "vali_flag"); }
        }

        public Dictionary<string, string> psn_cert_type
        {
            get { return (Dictionary<string, string>)this.GetValue("psn_cert_type"); }
            set { this.SetValue(value, "psn_cert_type"); }
        }

        public Dictionary<string, string> insutype
        {
            get { return (Dictionary<string, string>)this.GetValue("insutype"); }
            set { this.SetValue(value, "insutype"); }
        }

        public Dictionary<string, string> fund_pay_type
        {
            get { return (Dictionary<string, string>)this.GetValue("fund_pay_type"); }
            set { this.SetValue(value, "fund_pay_type"); }
        }

        /// <summary>
        /// Unlike the other four, this table comes from YBInsuplcMap.InsuplcMap, not GzOrgDict.
        /// </summary>
        public Dictionary<string, string> insu_admdvs
        {
            get { return (Dictionary<string, string>)this.GetValue("insu_admdvs"); }
            set { this.SetValue(value, "insu_admdvs"); }
        }
    }
}
