/*
 * Exposes nine shared routed commands through static read-only properties, so every view refers to
 * the same instances. Each is built with the parameterless RoutedUICommand constructor, so it
 * carries no text, name or input gestures; a command does nothing until some element on its route
 * has a CommandBinding for it.
 */
using System.Windows.Input;

namespace RenneZa.Common.Command
{
    public class AppCommands
    {
        /// <summary>
        /// Created once when the type is first used; bindings match commands by instance, so
        /// handlers must use these properties rather than new RoutedUICommand objects.
        /// </summary>
        private static readonly RoutedUICommand edit = new RoutedUICommand();
        private static readonly RoutedUICommand view = new RoutedUICommand();
        private static readonly RoutedUICommand info = new RoutedUICommand();
        private static readonly RoutedUICommand start = new RoutedUICommand();
        private static readonly RoutedUICommand remove = new RoutedUICommand();
        private static readonly RoutedUICommand repeat = new RoutedUICommand();
        private static readonly RoutedUICommand fullScreen = new RoutedUICommand();
        private static readonly RoutedUICommand contextMenu = new RoutedUICommand();
        private static readonly RoutedUICommand logout = new RoutedUICommand();

        /// <summary>
        /// 编辑
        /// </summary>
        public static RoutedUICommand Edit { get { return edit; } }

        /// <summary>
        /// 查看
        /// </summary>
        public static RoutedUICommand View { get { return view; } }

        /// <summary>
        /// 信息
        /// </summary>
        public static RoutedUICommand Info { get { return info; } }

        /// <summary>
        /// 开始
        /// </summary>
        public static RoutedUICommand Start { get { return start; } }

        /// <summary>
        /// 移除
        /// </summary>
        public static RoutedUICommand Remove { get { return remove; } }

        /// <summary>
        /// 重复
        /// </summary>
        public static RoutedUICommand Repeat { get { return repeat; } }

        /// <summary>
        /// 全屏
        /// </summary>
        public static RoutedUICommand FullScreen { get { return fullScreen; } }

        /// <summary>
        /// 右键菜单
        /// </summary>
        public static RoutedUICommand ContextMenu { get { return contextMenu; } }

        /// <summary>
        /// 注销
        /// </summary>
        public static RoutedUICommand Logout { get { return logout; } }
    }
}
