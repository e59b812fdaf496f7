/*
 * Carries a nullable start date and a JArray of upload content in DictionaryModel storage.
 */
using Newtonsoft.Json.Linq;
using RenneZa.Common.Model;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    /// <summary>
    /// Each getter casts the stored value, so a value of another type fails when read.
    /// </summary>
    public class Call13203Args : DictionaryModel
    {
        /// <summary>
        /// 开始日期
        /// </summary>
        public System.DateTime? begndate { get { return (System.DateTime?)GetValue(); } set { SetValue(value); } }
        /// <summary>
        /// 上传内容
        /// </summary>
        public JArray data { get { return (JArray)GetValue(); } set { SetValue(value); } }
    }
}
