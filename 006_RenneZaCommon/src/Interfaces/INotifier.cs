using RenneZa.Common.Constant;

namespace RenneZa.Common.Interfaces
{
    /// <summary>
    /// 通知器接口
    /// </summary>
    public interface INotifier
    {
        /// <summary>
        /// 消息通知
        /// </summary>
        /// <param name="title">通知标题</param>
        /// <param name="message">通知内容</param>
        /// <param name="type">通知类型（0.无，1.信息，2.成功，3.警告，4.错误）</param>
        /// <param name="delay">自动关闭间隔(单位:毫秒)</param>
        void Notice(string message, string title = "通知", IconType type = IconType.None, int delay = 3000);

        /// <summary>
        /// 通知：普通提示
        /// </summary>
        /// <param name="message">通知内容</param>
        /// <param name="title">通知标题</param>
        void Info(string message, string title = "通知", int delay = 3000);

        /// <summary>
        /// 通知：胜利成功
        /// </summary>
        /// <param name="message">通知内容</param>
        /// <param name="title">通知标题</param>
        void Success(string message, string title = "通知", int delay = 3000);

        /// <summary>
        /// 通知：行为警告
        /// </summary>
        /// <param name="message">通知内容</param>
        /// <param name="title">通知标题</param>
        void Warning(string message, string title = "通知", int delay = 3000);

        /// <summary>
        /// 通知：失败错误
        /// </summary>
        /// <param name="message">通知内容</param>
        /// <param name="title">通知标题</param>
        void Error(string message, string title = "通知", int delay = 3000);

        /// <summary>
        /// 创建通知Builder
        /// </summary>
        /// <param name="message">消息内容可选</param>
        /// <param name="title">消息标题可选</param>
        /// <param name="type">消息类型可选</param>
        /// <param name="delay">自动关闭可选</param>
        INotifyBuilder Builder(string message = "", string title = "通知", IconType type = IconType.None, int delay = 3000);
    }
}
