namespace RenneZa.Calling.Core.Model
{
    /// <summary>
    /// 排队选项
    /// </summary>
    public class CallingItem
    {
        /// <summary>
        /// ID
        /// </summary>
        public long Id { get; set; }
        /// <summary>
        /// 待叫人姓名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 待叫人号码
        /// </summary>
        public string No { get; set; }
        /// <summary>
        /// 性别
        /// </summary>
        public string Sex { get; set; }
        /// <summary>
        /// 年龄
        /// </summary>
        public int Age { get; set; }
        /// <summary>
        /// 身份证号
        /// </summary>
        public string IdNo { get; set; }

    }
}
