/*
 * Code-behind for a modal fragment: once loaded, it gives its GzHealthCode member to the Model and
 * asks the Model to initialise its data, and it shows an image big while the mouse is over it.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Renneza.Common.Util;
using RenneZa.Common.Fragments;

namespace RenneZa.ThirdParty.Interface.GzHealth
{
    /// <summary>
    /// GzHealthCode.xaml 的交互逻辑
    /// </summary>
    public partial class GzHealthCodeFragment : FragmentModal
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public GzHealthCodeFragment()
        {
            // Builds the XAML-defined content, which must exist before named elements such as
            // GzHealthCode are used.
            InitializeComponent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            // The base handler runs first, so its setup is done before the Model is touched.
            base.OnFragmentLoaded(sender, e);
            // 开启加载
            Model.GzHealthCode = GzHealthCode;
            // Called after the assignment above, so the Model already holds GzHealthCode when it
            // loads its data.
            Model.InitDatas();
        }

        /// <summary>
        /// 鼠标离开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Image_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Passing false returns the image to normal size; a sender that is not an Image
            // reaches ImageUtil as null.
            ImageUtil.ImageShowNormalOrBig(sender as System.Windows.Controls.Image, false);
        }

        /// <summary>
        /// 鼠标进入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Image_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Passing true shows the hovered image big.
            ImageUtil.ImageShowNormalOrBig(sender as System.Windows.Controls.Image, true);
        }
    }
}
