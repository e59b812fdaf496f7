/*
 * Code-behind for the inpatient list grid. A timer tick handler makes patient message states blink
 * by alternating each MsgState between blank and MessageStateTwinkle. Closing the fragment stops
 * that timer if one exists. Sorting on the bed-number column is handled by the model instead of
 * the grid. Changing the selection marks the chosen patients through SelectedValue.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Windows.Threading;


using RenneZa.His.Models.View;
using RenneZa.Common.Fragments;
using System.Windows.Controls.Primitives;
using RenneZa.His.Common;
using RenneZa.Common.Config;

#pragma warning disable

namespace RenneZa.His.ZhuYuan.Fragments.PatientInfo
{
    /// <summary>
    /// PatientParameterListFragment.xaml 的交互逻辑
    /// </summary>
    public partial class PatientListFragment : RenneZa.Common.Fragments.FragmentList
    {
        private System.Windows.Threading.DispatcherTimer twinkleTimer;
        private int twinkleCount = 0;

        private bool isSortDesc;//true:倒序 false:正序

        public PatientListFragment()
        {   
            InitializeComponent();
        }
       
        private void PatientIwinkle(object sender, EventArgs e)
        {
            // Uses the parity of the tick count: on tick 0 the state is blanked, on tick 1
            // MessageStateTwinkle is shown, and so on. Patients with no MessageStateTwinkle are
            // left alone. A null list is treated as empty.
            bool IsChangeState = twinkleCount % 2 == 0;
            foreach (ZhuYuanRegisterInfo registerInfo in this.Model.PatientInfoDatas ?? new List<ZhuYuanRegisterInfo>())
            {
                if (!string.IsNullOrEmpty(registerInfo.MessageStateTwinkle))
                {
                    if (IsChangeState)
                        registerInfo.MsgState = "";
                    else
                        registerInfo.MsgState = registerInfo.MessageStateTwinkle;
                }
            }
            twinkleCount++;
        }
        public override void OnClosed(EventArgs e)
        {
            if (this.twinkleTimer != null)
            {
                this.twinkleTimer.Stop();
            }
        }
        private void DataGrid_Sorting(object sender, DataGridSortingEventArgs e)
        {
            if (e.Column.Header.Equals("床号"))
            {
                // Marking the event handled stops the grid's own sort. Because isSortDesc starts
                // false, the first click sorts descending and later clicks alternate.
                e.Handled = true;
                this.isSortDesc = !this.isSortDesc;

                this.Model.BedNoSort(this.isSortDesc);
                
            }
        }
       
        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.PatientRows?.SelectedItems?.Count > 0)
            {
                // Every patient's mark is cleared first so rows that were deselected lose it. Only
                // then are the currently selected rows marked. This runs only when at least one
                // row is selected.
                foreach (ZhuYuanRegisterInfo patient in this.Model.PatientInfoDatas)
                {
                    patient.SelectedValue = "";
                }
                foreach (var patient in this.PatientRows.SelectedItems)
                {
                    (patient as ZhuYuanRegisterInfo).SelectedValue = SysConstant.SelectedValue;
                }
            }
        }
       
    }
}
