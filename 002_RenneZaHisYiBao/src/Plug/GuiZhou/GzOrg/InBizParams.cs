namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg
{
    /// <summary>
    /// 请求参数模型
    /// </summary>
    public class InBizParams
    {
        /// <summary>
        /// 科室编码
        /// </summary>
        public string ClinicCode { get; set; }

        /// <summary>
        /// 科室名称
        /// </summary>
        public string ClinicName { get; set; }

        /// <summary>
        /// 经办人编号
        /// </summary>
        public string OperatorId { get; set; }

        /// <summary>
        /// 经办人姓名
        /// </summary>
        public string OperatorName { get; set; }

        /// <summary>
        /// 区域编码
        /// </summary>
        public string AreaCode { get; set; }
    }

    /// <summary>
    /// 修改密码接口，请求参数模型
    /// </summary>
    public class ResqModifyPassParams
    {
        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNumber { get; set; }

        /// <summary>
        /// 证件号码
        /// </summary>
        public string IdNumber { get; set; }

        /// <summary>
        /// 人员姓名
        /// </summary>
        public string PersonName { get; set; }

        /// <summary>
        /// 手机号
        /// </summary>
        public string MobilePhone { get; set; }

        /// <summary>
        /// 人员ID
        /// </summary>
        public string UserId { get; set; }

        /// <summary>
        /// 旧密码
        /// </summary>
        public string oldPassword { get; set; }

        /// <summary>
        /// 新密码
        /// </summary>
        public string newPassword { get; set; }
    }

    /// <summary>
    /// 修改密码接口，响应参数模型
    /// </summary>
    public class RespModifyPassParams
    {
        /// <summary>
        /// 是否重置成功
        /// </summary>
        public string isok { get; set; }

        /// <summary>
        /// 证件号码
        /// </summary>
        public string IdNumber { get; set; }
    }
}
