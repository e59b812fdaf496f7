/*
 * Code-behind for a dialog derived from DialogFragmentModal; its constructor adds no logic beyond
 * loading the XAML layout.
 */
using System.Windows;
using RenneZa.Common.Fragments;


namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    /// <summary>
    /// EditHuaXinYWSHBeiAnFgm.xaml 的交互逻辑
    /// </summary>
    public partial class EditHuaXinYWSHBeiAnFgm : DialogFragmentModal
    {
        public EditHuaXinYWSHBeiAnFgm()
        {
            // Builds the controls declared in the paired XAML; without this call the dialog shows
            // nothing.
            InitializeComponent();
        }
    }
}
