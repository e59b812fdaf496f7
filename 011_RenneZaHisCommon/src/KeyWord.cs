namespace RenneZa.His.Common
{
    /// <summary>
    /// 本地缓存表常用列名
    /// </summary>
    public static class KeyWord
    {
        public static readonly string HOSPITALCODE = "HospitalCode";
    }
}
