using Newtonsoft.Json.Linq;
using RenneZa.Common.Model;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    /// <summary>
    /// 高发地区疾病门诊检查申请
    /// </summary>
    public class Call1901Args : DictionaryModel
    {
        /// <summary>
        /// 挂号
        /// </summary>
        public string type { get { return GetString(); } set { SetValue(value); } }

        /// <summary>
        /// 挂号单据号
        /// </summary>
        public string parentValue { get { return GetString(); } set { SetValue(value); } }

        /// <summary>
        /// 医疗机构编码
        /// </summary>
        public string admdvs { get { return GetString(); } set { SetValue(value); } }

        /// <summary>
        /// 挂号时间
        /// </summary>
        public System.DateTime? date { get { return (System.DateTime?)GetValue(); } set { SetValue(value); } }

        /// <summary>
        /// 是否为30天内重复就诊
        /// </summary>
        public bool valiFlag { get { return GetBool(); } set { SetValue(value); } }

        /// <summary>
        /// NC高发疾病门诊检查申请项目
        /// </summary>
        public JArray list { get { return (JArray)GetValue(); } set { SetValue(value); } }
    }
}
