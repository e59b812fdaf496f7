using System.Windows;
using System.Windows.Controls;

namespace RenneZa.Common.Controls.SettingPanel
{
    /// <summary>
    /// 设置页内容：各行自上而下排列；行内各列在整页中对齐（共享列宽）
    /// </summary>
    public class SettingContentPanel : StackPanel
    {
        public SettingContentPanel()
        {
            Margin = new Thickness(20, 10, 20, 10);
            Grid.SetIsSharedSizeScope(this, true);
        }
    }
}
