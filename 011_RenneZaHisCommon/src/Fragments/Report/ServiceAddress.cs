/*
 * Describes one remote service by name, address, API and update URLs and the groups it belongs to,
 * each kept as a string in the DictionaryModel store.
 */
using RenneZa.Common.Model;

namespace RenneZa.His.Common.Fragments.Report
{
    /// <summary>
    /// 远程服务
    /// </summary>
    public class ServiceAddress : DictionaryModel
    {
        /// <summary>
        /// 分组Ids（逗号分隔）
        /// </summary>
        public string GroupIds { get { return GetString(); } set { SetValue(value); } }
        public string Name { get { return GetString(); } set { SetValue(value); } }
        public string Address { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// Setters store the text as given, with no check that it forms a URL.
        /// </summary>
        public string ApiUrl { get { return GetString(); } set { SetValue(value); } }
        public string UpdateUrl { get { return GetString(); } set { SetValue(value); } }


        public ServiceAddress() : base()
        {
        }
    }
}
