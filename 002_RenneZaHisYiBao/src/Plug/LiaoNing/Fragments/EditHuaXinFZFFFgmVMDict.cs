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
            // Each list is taken once when the model is built. The property names match the
            // dictionary keys they come from.
            this.vali_flag = HuaXinDict.DICT["vali_flag"];
            this.psn_cert_type = HuaXinDict.DICT["psn_cert_type"];
            this.insutype = HuaXinDict.DICT["insutype"];
            this.fund_pay_type = HuaXinDict.DICT["fund_pay_type"];
            // The insurance area list comes from YBInsuplcMap, not HuaXinDict, but it uses the
            // same string-to-string shape.
            this.insu_admdvs = YBInsuplcMap.InsuplcMap;
        }

        public Dictionary<string, string> vali_flag { get => (Dictionary<string, string>)this.GetValue(); set => this.SetValue(value); }
        public Dictionary<string, string> psn_cert_type { get => (Dictionary<string, string>)this.GetValue(); set => this.SetValue(value); }
        public Dictionary<string, string> insutype { get => (Dictionary<string, string>)this.GetValue(); set => this.SetValue(value); }
        public Dictionary<string, string> fund_pay_type { get => (Dictionary<string, string>)this.GetValue(); set => this.SetValue(value); }
        public Dictionary<string, string> insu_admdvs { get => (Dictionary<string, string>)this.GetValue(); set => this.SetValue(value); }
    }
}
