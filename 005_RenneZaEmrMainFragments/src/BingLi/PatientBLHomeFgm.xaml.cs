/*
 * Wires the view models of the inner panels into this fragment's view model and binds its report
 * object. It collects every TextBlock under InfoPanel once, at construction. It then implements a
 * text search that steps through the matching blocks one call at a time, scrolling the
 * ScrollViewer to each match and briefly flashing its background. FindVisualChild does the
 * recursive walk of the visual tree. A separate trigger action scrolls any given ScrollViewer so
 * that a target control sits at the top of its viewport.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Interfaces;
using System;
using System.Linq;
using Newtonsoft.Json;
using Xceed.Wpf.AvalonDock.Layout;
using RenneZa.Common.Model.View;
using RenneZa.Api.V2;
using Microsoft.Win32;
using System.Dynamic;
using System.Windows.Data;
using static System.Net.Mime.MediaTypeNames;
using RenneZa.Controls;
using RenneZa.Emr.Main.Model;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// PatientBLHomeFgm.xaml 的交互逻辑
    /// </summary>
    public partial class PatientBLHomeFgm : FragmentModal, IUISearchInterface
    {
        public static int MODULE_ID = 901006;
        private readonly List<TextBlock> _labels; //可搜索控件的集合
        private string _lastSearchKey; //上次搜索的字符串
        private int _lastSearchIndex; //上次搜索的index
        private List<TextBlock> _lastSearchList = new List<TextBlock>(); //上次搜索的结果
        public PatientBLHomeFgmVM ViewModel => Model;

        public PatientBLHomeFgm()
        {
            InitializeComponent();

            Model.ModuleId = MODULE_ID;
            Loading = loading;
            Model.Loading = loading;
            Model.Fragment = this; //使VM中可以拿到对应的Fragment
            Model.ZhenDuanVM = zdPanel.ViewModel;// 需要访问病例里的一个控件，所以需要传递内部控件到此vm
            Model.SurgeryVM = surgeryPanel.ViewModel;
            Model.SeltInfoFgmVm = seltInfoFgm.Model;
            Model.PatientDipGroupVM = xcdip.ViewModel;
            Model.Report.Binding(Report, true, ""); //将界面中的PC病历对象绑定到VM
            Model.UISearcher = this;
            var lstText = new List<TextBlock>();
            // The list is captured only here, so the search sees only TextBlocks reachable in the
            // visual tree at the moment the constructor runs.
            FindVisualChild(this.InfoPanel, ref lstText);//遍历界面所有的对象，获取所有TextBlock类型的对象
            _labels = lstText;
        }

        public List<TextBlock> Labels => _labels;


        /// <summary>
        /// 实现IUISeachInterface接口
        /// 此方法提高效率，否则每次都需要move到所有匹配key的text控件位置。
        /// </summary>
        /// <param name="key"></param>
        public void OnSearch(string key)
        {
            // Repeating the same key moves to the next match and wraps around. With 3 matches,
            // successive calls show index 0, 1, 2, then 0 again.
            if (key == _lastSearchKey) // 和上次搜索的条件相同
            {
                _lastSearchIndex++;
                if (_lastSearchList.Count == _lastSearchIndex) // 搜索满一轮后，重置，重新搜索
                {
                    _lastSearchIndex = 0;
                }
            }
            else//第一次搜索新的条件时，处理数据
            {
                _lastSearchIndex = 0;
                _lastSearchList.Clear();
                // Matching against Text is case-insensitive through ToLower, but matching against
                // Tag is case-sensitive. A null Tag is skipped because the ?. yields null, which
                // is not equal to true.
                _lastSearchList.AddRange(Labels.FindAll(t => t.Text.ToLower().Contains(key.ToLower()) || t.Tag?.ToString().Contains(key) == true)); //找到匹配搜索条件的控件
                _lastSearchKey = key;
            }

            // This check runs before any indexing, so repeating a key that has no matches still
            // ends in the warning instead of an out-of-range access.
            if (_lastSearchList.Count == 0)
            {
                Model.ShowErrorMsg("没有找到相关内容", IconType.Warning);
                return;
            }
            var tb = _lastSearchList[_lastSearchIndex];
            var y = sv.VerticalOffset;
            //获取目标元素的位置
            var point = new Point(0, y);
            // The point (0, current offset) is transformed from the TextBlock's coordinates into
            // the ScrollViewer's coordinates. The resulting Y is the block's position within the
            // viewport plus the current offset, which is an absolute scroll position. For example,
            // an offset of 200 with the block 50px below the viewport top gives 250.
            var blockLocation = tb.TransformToVisual(sv).Transform(point);

            // The 10px margin is subtracted only if the result stays positive. For example, 250
            // becomes 240, but 6 stays 6.
            var newY = blockLocation.Y - 10 > 0 ? blockLocation.Y - 10 : blockLocation.Y;//往上偏移10px，为了在视觉上能更好的看到搜索到的结果
            //滚动到目标位置
            sv.ScrollToVerticalOffset(newY);
            //设置搜索到的结果的背景为绿色
            SolidColorBrush scb = new SolidColorBrush();
            ColorAnimation ca = new ColorAnimation();
            ca.From = Colors.White;
            ca.To = Colors.LightGreen;
            ca.Duration = new Duration(TimeSpan.FromSeconds(1));
            ca.AutoReverse = true;
            ca.RepeatBehavior = new RepeatBehavior(1);
            // The colour runs from white to light green over 1 second, then reverses once, so the
            // flash lasts about 2 seconds. A fresh brush is made on each call, so earlier
            // highlighted blocks keep their own brushes.
            scb.BeginAnimation(SolidColorBrush.ColorProperty, ca, HandoffBehavior.Compose);
            tb.Background = scb;
        }

        /// <summary>
        /// // 用递归遍历界面的多层嵌套控件
        /// 传入TextBlock，获取所有的
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="parent">在此对象中查找</param>
        /// <param name="lstT">子控件List</param>
        public static void FindVisualChild<T>(DependencyObject parent, ref List<T> lstT) where T : DependencyObject
        {
            // The walk is depth-first and checks each child before descending into it. A matching
            // element's own descendants are still searched and added. A null parent adds nothing.
            if (parent != null)
            {
                T tChild = null;
                int count = VisualTreeHelper.GetChildrenCount(parent);

                for (int i = 0; i < count; i++)
                {
                    var v = VisualTreeHelper.GetChild(parent, i);
                    tChild = v as T;
                    if (tChild != null)
                    {
                        lstT.Add(tChild);
                    }

                    FindVisualChild(v, ref lstT);
                }
            }
        }
    }

    /// <summary>
    /// Holds a code string together with an integer count.
    /// </summary>
    public class CaseCodeInfo
    {
        public string Code { get; set; }

        public int Times { get; set; }
    }

        /// <summary>
        /// A trigger action that, when fired, scrolls the bound ScrollViewer so that TargetControl
        /// is aligned with the top of its viewport.
        /// </summary>
        public class ScrollToControlAction : System.Windows.Interactivity.TriggerAction<FrameworkElement>
        {
        //要滚动的ScrollViewer
        public static readonly DependencyProperty
            ScrollViewerProperty =
                DependencyProperty.Register("ScrollViewer", typeof(ScrollViewer),
                    typeof(ScrollToControlAction), new PropertyMetadata(null));

            public ScrollViewer ScrollViewer
            {
                get { return (ScrollViewer)GetValue(ScrollViewerProperty); }
                set { SetValue(ScrollViewerProperty, value); }
            }

            // 目标控件
            public static readonly DependencyProperty
                TargetControlProperty =
                    DependencyProperty.Register("TargetControl", typeof
                            (FrameworkElement), typeof(ScrollToControlAction),
                        new PropertyMetadata(null));

            public FrameworkElement TargetControl
            {
                get { return (FrameworkElement)GetValue(TargetControlProperty); }
                set { SetValue(TargetControlProperty, value); }
            }

            /// <summary>
            /// 此处是滚动功能
            /// </summary>
            /// <param name="parameter"></param>
            protected override void Invoke(object parameter)
            {
                //如果没有滚动框或目标控件，就抛出异常
                if (TargetControl == null || ScrollViewer == null)
                {
                    // Both dependency properties must be set before the trigger fires; otherwise
                    // an ArgumentNullException is thrown.
                    throw new ArgumentNullException($"{ScrollViewer}或{TargetControl}为null");
                }

                var y = ScrollViewer.VerticalOffset;
                //获取目标元素的位置
                var point = new Point(0, y);
                //这个点是原始坐标系的坐标点，使用transformvisual方法将这个点转换到另一个坐标系
                var blockLocation = TargetControl.TransformToVisual(ScrollViewer).Transform(point);

                //滚动到目标位置
                ScrollViewer.ScrollToVerticalOffset(blockLocation.Y);
            }
        }
    }
