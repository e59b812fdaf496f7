namespace RenneZa.Admin.Fragments
{
    /// <summary>
    /// 授权收费类型：GyHospAuthorizationApi.HospitalCharged 的 lastYear 参数值
    /// </summary>
    public static class AUTH_CHARGE_TYPE
    {
        /// <summary>
        /// 已收费（也用于重设有效期限）
        /// </summary>
        public const string Type_1 = "1";

        /// <summary>
        /// 已结费重置
        /// </summary>
        public const string Type_3 = "3";
    }
}
