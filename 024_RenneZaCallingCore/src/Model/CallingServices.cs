namespace RenneZa.Calling.Core.Model
{
    public enum CallingServices
    {
        /// <summary>
        /// Explicit values start at 1, so the default value 0 names no service.
        /// </summary>
        TEST=1,
        /// <summary>
        /// 推送排队
        /// </summary>
        PUSH_QUEUE = 2,
        /// <summary>
        /// 推送信息
        /// </summary>
        PUSH_INFO = 3,
    }
}
