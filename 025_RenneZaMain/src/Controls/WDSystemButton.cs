using System.Windows.Controls;
using System.Windows.Media;

namespace RenneZa.Controls.Systems
{
    /// <summary>
    /// 系统按钮（标签页上的关闭按钮）：无边框、透明背景，显示关闭符号
    /// </summary>
    public class WDSystemButton : Button
    {
        public WDSystemButton()
        {
            Content = "✕";
            Background = Brushes.Transparent;
            BorderThickness = new System.Windows.Thickness(0);
            Padding = new System.Windows.Thickness(4, 0, 4, 0);
        }
    }
}
