/*
 * Hosts an editor for a patient's order records: the constructor hands the order list, title and
 * module id to the shared Model, and the load handler then calls Model.init with the patient, add
 * flag and station type kept in fields. Pressing Enter walks focus through the inputs, and leaving
 * the last one asks the model for a new order row. Selecting several rows also flags every member
 * of the cursor row's group. Closing first calls the model's CloseNotifier, and once closed the
 * owner learns through ActionFragmentClosed whether anything was saved.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Linq;
using System.ComponentModel;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Common.Controls;
using RenneZa.His.Common;
using RenneZa.Lis.Udp;
using RenneZa.His.Common.Util;
using RenneZa.His.Models;
using RenneZa.His.Models.View;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class YiZhuEditFragment : FragmentList
    {
        /// <summary>
        /// Copied into Model.ModuleId by the constructor.
        /// </summary>
        public static int MODULE_ID = 804500;

        /// <summary>
        /// Receives Model.HaveSavedData when the fragment closes, so the caller can tell whether to
        /// refresh.
        /// </summary>
        public Action<bool> ActionFragmentClosed { get; set; }
        private readonly RenneZa.His.Models.View.ZhuYuanRegisterInfo patientInfo;
        private readonly bool isAdd;
        private int stationType = 0;     
        public YiZhuEditFragment(RenneZa.His.Models.View.ZhuYuanRegisterInfo patientInfo, bool isAdd, 
            List<PatientYiZhuRec> yzDatas, int stationType)
        {
            InitializeComponent();

            // Any assembly version below 3.6.0, such as 3.5.9, shows the outdated-client alert and
            // closes the screen. The screen has no parent yet here, so the constructor just ends.
            if (Assembly.GetExecutingAssembly().GetName().Version < new Version(3, 6, 0))
            {
                WdWinUtils.Alert("软件版本过低，请更新操作端", "提示");
                ParentFragment?.Close();
                return;
            }

            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
            Model.Fragment.ParentFragment = this;
            Model.Title = "患者医嘱明细";
            // These fields only feed Model.init, which runs after the visual tree has loaded
            // rather than in the constructor.
            this.patientInfo = patientInfo;
            this.isAdd = isAdd;            
            Model.YiZhuDatas = yzDatas;
            this.stationType = stationType;
        }


        protected override async void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // The handler is async void, so the base load logic finishes before init runs, and the
            // screen may show before data arrives.
            await Model.init(patientInfo, isAdd, stationType);
        }

        public override void OnClosed(EventArgs e)
        {
            ActionFragmentClosed?.Invoke(Model.HaveSavedData);
        }

        protected override void OnCommandMoveFocus(object obj)
        {
            if (obj is KeyEventArgs e)
            {
                if (e.Key == Key.Return && !e.Handled)
                {
                    if (e.OriginalSource is ListBoxItem)
                    {//下拉框中的回车
                        return;
                    }

                    // Marking the key handled keeps other handlers from acting on the same Enter.
                    e.Handled = true;
                    // The callback runs only when no next focusable control exists.
                    FocusUtil.MoveFocusToNext(this, () => OnFocusMoveOutside());
                }
            }
        }

        protected override bool OnFocusMoveOutside()
        {
            // Called with null, unlike other callers that may pass a source row.
            Model.NewYiZhuRow(null);
            return true;
        }


        private void DataGrid_LoadingRow1(object sender, DataGridRowEventArgs e)
        {
            DataGrid_LoadingRow(sender, e);
        }

        /// <summary>
        /// 光标进入成组的医嘱
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The null-conditional chain yields null when there is no grid or selection, and null
            // > 1 is false, so single or empty selections are skipped.
            if (DGYiZhuEdit?.SelectedItems?.Count > 1)
            {
                //所有选中项
                foreach (PatientYiZhuRec ySel in DGYiZhuEdit.SelectedItems)
                {
                    ySel.IsSelected = true;
                }

                //光标所在
                PatientYiZhuRec yzSelect = (PatientYiZhuRec)DGYiZhuEdit.SelectedItems[DGYiZhuEdit.SelectedItems.Count - 1];
                // Ungrouped orders have an empty YzGroup and get no extra rows selected.
                if (!string.IsNullOrEmpty(yzSelect.YzGroup))
                {
                    //成组的医嘱
                    List<PatientYiZhuRec> tmpGroup = ZhuYuanUtils.FindZyYzGroupDatas(Model.YiZhuEditDatas.ToList(), yzSelect);
                    
                    foreach (dynamic yg in tmpGroup)
                    {
                        yg.IsSelected = true;
                    }
                }
            }
        }

        public override void OnClosing(CancelEventArgs e)
        {
            // The notifier is shut down before the base closing logic, which may still cancel the
            // close.
            Model.CloseNotifier();
            base.OnClosing(e);
        }
    }
}
