/*
 * Backs an edit dialog for one row of data. The constructor loads lookup dictionaries from
 * HuaXinDict.DICT and YBInsuplcMap. SetData copies the incoming row and pulls four fields into
 * bindable properties. GetData rebuilds an ExpandoObject from that copy and overwrites those four
 * keys with the current property values, so every other column passes through unchanged. If
 * GetData is called without a prior SetData, it returns only the four keys.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    /// <summary>
    /// 预览 的 字典
    /// </summary>
    public class EditHuaXinFZFFFgmVMDict : ModalViewModel
    {
        public EditHuaXinFZFFFgmVMDict()
        {
            this.vali_flag = HuaXinDict.DICT["vali_flag"];
            this.psn_cert_type = HuaXinDict.DICT["psn_cert_type"];
            this.insutype = HuaXinDict.DICT["insutype"];
            this.fund_pay_type = HuaXinDict.DICT["fund_pay_type"];
            // EXIT_TYPEMap and IsEdit are not assigned here; IsEdit reads false until set.
            this.insu_admdvs = YBInsuplcMap.InsuplcMap;
        }

        public Dictionary<string, string> vali_flag { get => (Dictionary<string, string>)this.GetValue(); set => this.SetValue(value); }
        public Dictionary<string, string> psn_cert_type { get => (Dictionary<string, string>)this.GetValue(); set => this.SetValue(value); }
        public Dictionary<string, string> insutype { get => (Dictionary<string, string>)this.GetValue(); set => this.SetValue(value); }
        public Dictionary<string, string> fund_pay_type { get => (Dictionary<string, string>)this.GetValue(); set => this.SetValue(value); }
        public Dictionary<string, string> insu_admdvs { get => (Dictionary<string, string>)this.GetValue(); set => this.SetValue(value); }

        // The dialog's edited record, written from its caller Mgr360ViewModel (as the Guizhou twin
        // EditGzOrgFZFFFgmVM): SetData takes the list row, GetData gives it back with the edited
        // APPY_CHK_SETL_LIST_ID, VALI_FLAG, FIXMEDINS_CODE and FIXMEDINS_NAME.
        private IDictionary<string, object> row = new Dictionary<string, object>();

        /// <summary>
        /// The pattern match yields false when the value is unset or is not a bool.
        /// </summary>
        public bool IsEdit { get => this.GetValue() is bool b && b; set => this.SetValue(value); }

        public Dictionary<object, object> EXIT_TYPEMap { get => (Dictionary<object, object>)this.GetValue(); set => this.SetValue(value); }

        public string APPY_CHK_SETL_LIST_ID { get => this.GetString(); set => this.SetValue(value); }

        public string VALI_FLAG { get => this.GetString(); set => this.SetValue(value); }

        public string FIXMEDINS_CODE { get => this.GetString(); set => this.SetValue(value); }

        public string FIXMEDINS_NAME { get => this.GetString(); set => this.SetValue(value); }

        public void SetData(dynamic data)
        {
            // A fresh dictionary per call keeps keys from an earlier row out of the new one. Input
            // that is not an IDictionary<string, object> leaves the row empty, so all four fields
            // become null.
            row = new Dictionary<string, object>();
            if (data is IDictionary<string, object> dict)
                foreach (var kv in dict) row[kv.Key] = kv.Value;
            APPY_CHK_SETL_LIST_ID = Field("APPY_CHK_SETL_LIST_ID");
            VALI_FLAG = Field("VALI_FLAG");
            FIXMEDINS_CODE = Field("FIXMEDINS_CODE");
            FIXMEDINS_NAME = Field("FIXMEDINS_NAME");
        }

        public dynamic GetData()
        {
            IDictionary<string, object> result = new System.Dynamic.ExpandoObject();
            // Copying comes first so that the edited property values below replace the row's
            // original ones.
            foreach (var kv in row) result[kv.Key] = kv.Value;
            result["APPY_CHK_SETL_LIST_ID"] = APPY_CHK_SETL_LIST_ID;
            result["VALI_FLAG"] = VALI_FLAG;
            result["FIXMEDINS_CODE"] = FIXMEDINS_CODE;
            result["FIXMEDINS_NAME"] = FIXMEDINS_NAME;
            return result;
        }

        /// <summary>
        /// A missing key gives null, while a stored null gives "" through Convert.ToString; a
        /// stored 12 gives "12".
        /// </summary>
        private string Field(string key) => row.TryGetValue(key, out var v) ? System.Convert.ToString(v) : null;
    }
}
