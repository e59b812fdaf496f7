/*
 * Demo handlers that show toast messages and notifications, stepping through each IconType value
 * on successive clicks. ShowMessage and ShowNotify share one counter, so alternating between them
 * continues a single rotation. The HomeFragment code-behind only loads its markup and passes
 * mouse-up events to the base class.
 */
using System;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;

namespace RenneZa.Admin.Fragments
{
    public class HomeViewModel : ViewModelModule
    {
        /// <summary>
        /// Shared rotation index: the icon used is count modulo the number of IconType members, so
        /// with five members a count of 7 picks index 2.
        /// </summary>
        int count;
        internal void ShowMessage(MouseButtonEventArgs e)
        {
            Array values = Enum.GetValues(typeof(Common.Constant.IconType));
            Messager.Send(string.Format("click...{0}", e.Device), (Common.Constant.IconType)values.GetValue(count++ % values.Length));
        }
        internal void ShowNotify(MouseButtonEventArgs e)
        {
            Array values = Enum.GetValues(typeof(Common.Constant.IconType));
            var builder = Notifier.Builder(string.Format("click...{0}", e.Device), "ABCD", (Common.Constant.IconType)values.GetValue(count++ % values.Length), 3000);
            // count was already incremented on the line above, so count - 1 recovers the index
            // just used; the two buttons are added only when that icon was Info.
            if((Common.Constant.IconType)values.GetValue((count - 1) % values.Length) == Common.Constant.IconType.Info)
            {
                builder.Button("确定", new Action(delegate ()
                {
                    Messager.Success("OK Click");
                }));
                builder.Button("取消", new Action(delegate ()
                {
                    // Resetting here makes the next click start again from the first IconType
                    // value.
                    count = 0;
                    Messager.Info("Cancel Click");
                }));
            }
            builder.Notice();
        }
    }

    /// <summary>
    /// HomeFragment.xaml 的交互逻辑
    /// </summary>
    public partial class HomeFragment : FragmentModal
    {
        public HomeFragment()
        {
            InitializeComponent();
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
        }

        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);
        }
    }
}
