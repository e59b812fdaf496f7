using RenneZa.Common.Model;

namespace RenneZa.His.ZhuYuan.Model
{
    public partial class BedPatientModel : DictionaryModel
    {
        /// <summary>
        /// 病床可用选项 (code), matched against the ward page's bed filter
        /// </summary>
        public string RecordType { get { return GetString("RecordType"); } set { SetValue(value, "RecordType"); } }
    }
}
