using Newtonsoft.Json.Linq;
using RenneZa.Common.Model;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    /// <summary>
    /// 电子处方（处方审方信息）
    /// </summary>
    public class Call5102Args : DictionaryModel
    {
        /// <summary>
        /// 职业人员类别
        /// </summary>
        public string prac_psn_type { get { return GetString(); } set { SetValue(value); } }

        /// <summary>
        /// 医师身份证件类型
        /// </summary>
        public string psn_cert_type { get { return GetString(); } set { SetValue(value); } }

        /// <summary>
        /// 医师身份证件号码
        /// </summary>
        public string certno { get { return GetString(); } set { SetValue(value); } }

        /// <summary>
        /// 医师姓名
        /// </summary>
        public string prac_psn_name { get { return GetString(); } set { SetValue(value); } }

        /// <summary>
        /// 医师代码
        /// </summary>
        public string prac_psn_code { get { return GetString(); } set { SetValue(value); } }

        /// <summary>
        /// 处方明细信息
        /// </summary>
        public JArray feedetail { get { return (JArray)GetValue(); } set { SetValue(value); } }
    }
}
