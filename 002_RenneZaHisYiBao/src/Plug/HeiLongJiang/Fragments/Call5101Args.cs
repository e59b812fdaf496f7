using Newtonsoft.Json.Linq;
using RenneZa.Common.Model;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    /// <summary>
    /// 电子处方（处方明细信息）
    /// </summary>
    public class Call5101Args : DictionaryModel
    {
        /// <summary>
        /// 处方明细信息
        /// </summary>
        public JArray feedetail { get { return (JArray)GetValue(); } set { SetValue(value); } }
    }
}
