using RenneZa.Common.Model;

namespace RenneZa.His.Models.View
{
    /// <summary>
    /// 医嘱的住院信息（PatientYiZhuRec.ZyInfo）
    /// </summary>
    public class ZyYzInfo : DictionaryModel
    {
        /// <summary>
        /// 医嘱项目计算类型（YiZhuType 的名称，如“长期医嘱”）
        /// </summary>
        public string YzXmJsCode { get => GetString(); set => SetValue(value); }
    }
}
