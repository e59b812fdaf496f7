using System;
using RenneZa.Common.Constant;
using RenneZa.Common.Model;

namespace RenneZa.Common.Interfaces
{
    /// <summary>
    /// 通知的Builder
    /// </summary>
    public interface INotifyBuilder
    {
        /// <summary>
        /// 设置标题
        /// </summary>
        /// <param name="title">标题</param>
        INotifyBuilder Title(string title);

        /// <summary>
        /// 设置消息
        /// </summary>
        /// <param name="message">内容</param>
        INotifyBuilder Message(string message);

        /// <summary>
        /// 设置类型
        /// </summary>
        /// <param name="type">类型</param>
        INotifyBuilder Type(IconType type);

        /// <summary>
        /// 设置延时
        /// </summary>
        /// <param name="delay">延时</param>
        INotifyBuilder Delay(int delay);

        /// <summary>
        /// 设置是否自动关闭
        /// </summary>
        /// <param name="autoClose">是否自动关闭</param>
        INotifyBuilder AutoClose(bool autoClose);

        /// <summary>
        /// 设置按钮和动作
        /// </summary>
        /// <param name="button">按钮文本</param>
        /// <param name="action">按钮动作</param>
        /// <returns></returns>
        INotifyBuilder Button(String button, Action action);

        /// <summary>
        /// 设置多个按钮和动作
        /// </summary>
        /// <param name="multyButtons">多个按钮</param>
        /// <returns></returns>
        INotifyBuilder MulteButton(MultyButton multyButtons);

        /// <summary>
        /// 通知
        /// </summary>
        void Notice();

        /// <summary>
        /// 执行关闭
        /// </summary>
        void Close();
    }
}
