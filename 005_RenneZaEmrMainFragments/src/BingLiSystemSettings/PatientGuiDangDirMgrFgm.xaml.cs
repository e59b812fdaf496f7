/*
 * Two pieces sit together here: the code-behind for a modal tree fragment, and the view model for
 * six temperature-sheet measurement times. The fragment sets its model's module id and
 * back-reference, then loads data, and sends both tree selection changes and right-clicks to
 * Model.OnSelectedItem. The view model keeps six fixed DictTemperatureTestTime slots in TestTimes.
 * LoadData fills those slots from the hospital's list, or from a fallback list when the hospital
 * has none. OnSave checks every slot's hour before saving the whole list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Controls.Component;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Common;

namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    /// <summary>
    /// PatientGuiDangDirMgrFgm.xaml 的交互逻辑
    /// </summary>
    public partial class PatientGuiDangDirMgrFgm : FragmentModal
    {
        /// <summary>
        /// Public and static, so other code can read this id before any instance exists; the
        /// constructor copies it into the model.
        /// </summary>
        public static int MODULE_ID = 903008;

        public PatientGuiDangDirMgrFgm()
        {
            InitializeComponent();
            // Module id and Fragment are set before LoadData, so the load can already see both.
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
            this.Model.LoadData();
        }

        /// <summary>
        /// Right-clicking a row does not select it by default, so this focuses that row and reports
        /// its item itself; marking the event handled keeps it from routing further.
        /// </summary>
        private void TreeViewItem_PreviewMouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var treeViewItem = VisualUpwardSearch<TreeViewItem>(e.OriginalSource as System.Windows.DependencyObject) as TreeViewItem;
            if (treeViewItem != null)
            {
                treeViewItem.Focus();
                e.Handled = true;
                Model.OnSelectedItem((WDTreeItem)treeViewItem.DataContext);
            }
        }

        /// <summary>
        /// Walks up the visual tree from the clicked element and returns the first ancestor whose
        /// type is exactly T (not a subclass), or null when the root is passed.
        /// </summary>
        static System.Windows.DependencyObject VisualUpwardSearch<T>(System.Windows.DependencyObject source)
        {
            while (source != null && source.GetType() != typeof(T))
                source = System.Windows.Media.VisualTreeHelper.GetParent(source);

            return source;
        }

        private void DETree_SelectedItemChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
        {
            // The cast needs every bound tree item to be a WDTreeItem; a null selection passes
            // null on.
            WDTreeItem item  = (WDTreeItem)(DETree.SelectedItem);
            Model.OnSelectedItem(item);
        }

        private void DETree_Selected(object sender, System.Windows.RoutedEventArgs e)
        {
            // Only events raised by a TreeViewItem are scrolled into view; other sources are
            // ignored.
            var t = e.OriginalSource as TreeViewItem;
            if (t != null)
            {
                t.BringIntoView();
            }
        }
    }

    public class SanCeSheetTestTimeFgmVM : ModalViewModel
    {
        /// <summary>
        /// Holds the same six objects as TestTime1 to TestTime6, so edits through either path
        /// change the same instances.
        /// </summary>
        private List<DictTemperatureTestTime> _TestTimes;
        public SanCeSheetTestTimeFgmVM()
        {
            Title = " 体温单三测时间配置";

            TestTime1 = new DictTemperatureTestTime();
            TestTime2 = new DictTemperatureTestTime();
            TestTime3 = new DictTemperatureTestTime();
            TestTime4 = new DictTemperatureTestTime();
            TestTime5 = new DictTemperatureTestTime();
            TestTime6 = new DictTemperatureTestTime();

            // Position in this list is the slot index: item Idx 1 maps to TestTime1, and so on up
            // to Idx 6.
            TestTimes = new List<DictTemperatureTestTime>() {
                TestTime1, TestTime2, TestTime3,TestTime4,TestTime5,TestTime6
            };

            // The command is disabled if loading fails, so a partial or empty set is never saved.
            SaveCommand = new ActionCommand(OnSave, 2000);
        }

        public async void LoadData()
        {
            try
            {
                var data = await DictTemperatureTestTimeApi.List(RenneZa.His.Common.His.his.HospitalCode);
                bool isFist = false;
                // With no rows for this hospital, the fallback list is used instead and isFist
                // marks the first-time case.
                if (data == null || data.Count == 0)
                {
                    isFist = true;
                    data = await DictTemperatureTestTimeApi.List("Data7764");
                }
                // Exactly six rows are required; 5 or 7 rows go straight to the catch block.
                if (data == null || data.Count != 6)
                {
                    throw new Exception("获取字段配置失败，请联系管理员！");
                }
                for (int i = 0; i < data.Count; i++)
                {
                    // Each row's Idx must be 1 to 6. For example, a row with Idx 3 gives idx 2 and
                    // fills TestTime3, whatever order the rows arrive in.
                    var idx = data[i].Idx - 1;
                    var item = this.TestTimes[idx];
                    item.Idx = idx + 1;
                    if (!isFist)
                    {
                        // Hospital rows keep their Id; fallback rows get Id 0 instead of the
                        // fallback's own Id.
                        item.Id = data[i].Id;
                    }
                    else
                    {
                        item.Id = 0;
                    }
                    item.Time = data[i].Time;
                    item.Remark = data[i].Remark;
                }
                // The alert appears only after fallback values were loaded, asking the user to
                // adjust and save them.
                if (isFist)
                {
                    WdWinUtils.Alert("请调整到合适的时间，下次有相关操作，便采用新时间！", WinTools.MSG_CAPTION);
                }
            }
            catch (Exception ex)
            {
                SaveCommand.Executable = false;
                ShowErrorMsg("体温单三测时间加载失败：" + ex.Message, RenneZa.Common.Constant.IconType.Error);
            }
        }


        /// <summary>
        /// WaitMessage is set first and cleared in the outer finally, so the early return on a bad
        /// hour also clears it.
        /// </summary>
        public async void OnSave(object param)
        {
            try
            {
                try
                {
                    WaitMessage = "数据保存中...";
                    foreach (var item in TestTimes)
                    {
                        int time = 0;
                        // The hour must parse as an integer from 0 to 24 inclusive. "0" and "24"
                        // pass; "", "abc", "-1" and "25" stop the save for that slot.
                        if (string.IsNullOrEmpty(item.Time) || !int.TryParse(item.Time,out time) ||(time<0 || time > 24))
                        {
                            WdWinUtils.Alert($"第{item.Idx}测, 测量时间必填，且必须为0-24，请填写正确再点击保存按钮！", WinTools.MSG_CAPTION);
                            return;
                        }
                    }

                    // All six slots are sent in one call; the success message uses ShowErrorMsg
                    // with a Success icon.
                    await DictTemperatureTestTimeApi.Save(this.TestTimes);
                    this.ShowErrorMsg("保存成功！", RenneZa.Common.Constant.IconType.Success);
                    return;
                }
                catch (Exception ex)
                {
                    ShowErrorMsg("病历配置：保存体温单三测配置失败：" + ex.Message, RenneZa.Common.Constant.IconType.Error);
                }
            }
            finally
            {
                WaitMessage = null;
            }
        }

        public List<DictTemperatureTestTime> TestTimes
        {
            get { return _TestTimes; }
            set
            {
                _TestTimes = value;
            }
        }

        public ActionCommand SaveCommand
        {
            get { return (ActionCommand)GetValue(nameof(SaveCommand)); }
            set { SetValue(value, nameof(SaveCommand)); }
        }

        public DictTemperatureTestTime TestTime1
        {
            get { return (DictTemperatureTestTime)GetValue(nameof(TestTime1)); }
            set { SetValue(value, nameof(TestTime1)); }
        }
        public DictTemperatureTestTime TestTime2
        {
            get { return (DictTemperatureTestTime)GetValue(nameof(TestTime2)); }
            set { SetValue(value, nameof(TestTime2)); }
        }
        public DictTemperatureTestTime TestTime3
        {
            get { return (DictTemperatureTestTime)GetValue(nameof(TestTime3)); }
            set { SetValue(value, nameof(TestTime3)); }
        }
        public DictTemperatureTestTime TestTime4
        {
            get { return (DictTemperatureTestTime)GetValue(nameof(TestTime4)); }
            set { SetValue(value, nameof(TestTime4)); }
        }
        public DictTemperatureTestTime TestTime5
        {
            get { return (DictTemperatureTestTime)GetValue(nameof(TestTime5)); }
            set { SetValue(value, nameof(TestTime5)); }
        }
        public DictTemperatureTestTime TestTime6
        {
            get { return (DictTemperatureTestTime)GetValue(nameof(TestTime6)); }
            set { SetValue(value, nameof(TestTime6)); }
        }
    }
}
