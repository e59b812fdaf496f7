namespace RenneZa.His.Common.Base
{
    /// <summary>
    /// 基础字典分组编码 (LoadBaseDict)
    /// </summary>
    public class CachedBaseType
    {
        /// <summary>
        /// 联系人关系: the code 005's case front page (PatientBLHomeFragment) passes to LoadBaseDict for the same
        /// list (ParticipantCodeList)
        /// </summary>
        public static readonly string ContactsType = "结算类型";
    }
}
