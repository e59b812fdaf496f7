/*
 * Sets up a fragment whose Model is tagged with module id 805300 and with the fragment itself in
 * the parameterless constructor. The patient context arrives in one of two ways. InitPatientInfo
 * initializes the model at once. Either argument constructor stores a patient or a patient list
 * and defers initialization to OnFragmentLoaded. A double-click on the grid asks the model to load
 * a saved record, and the Return key moves focus forward.
 */
using System.Collections.Generic;
using RenneZa.Common.Fragments;
using System.Windows.Input;
using System.Windows;
using RenneZa.Common;
using System.Windows.Controls;
using RenneZa.His.ZhuYuan.Common;
using RenneZa.His.ZhuYuan.Model;
using RenneZa.Common.Util;
using RenneZa.His.Common.Util;
using RenneZa.His.Models;
using RenneZa.Controls;
using RenneZa.His.YiBao;
using RenneZa.His.Models.View;
using Newtonsoft.Json;
using System.Windows.Controls.Primitives;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    /// <summary>
    /// YiZhuAddFareFragment.xaml 的交互逻辑
    /// </summary>
    public partial class YiZhuAddFareFragment : RenneZa.Common.Fragments.FragmentList
    {

        public static int MODULE_ID = 805300;

        public YiZhuAddFareFragment()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
        }


        public void InitPatientInfo(His.Models.View.ZhuYuanRegisterInfo patientInfo, int stationType)
        {
            Model.Init(patientInfo, stationType);
        }
        readonly ZhuYuanRegisterInfo patientInfo;
        readonly List<ZhuYuanRegisterInfo> patients;
        /// <summary>
        /// Only the two argument constructors set this to true. When it stays false,
        /// OnFragmentLoaded initializes nothing, so the caller must use InitPatientInfo.
        /// </summary>
        bool isFragmentCall = false;
        int stationType = 0;
        public YiZhuAddFareFragment(His.Models.View.ZhuYuanRegisterInfo patientInfo, int stationType)
            : this()
        {
            this.patientInfo = patientInfo;
            isFragmentCall = true;
            this.stationType = stationType;
        }
        public YiZhuAddFareFragment(List<ZhuYuanRegisterInfo> patients, int stationType)
            : this()
        {
            this.patients = patients;
            isFragmentCall = true;
            this.stationType = stationType;
        }
        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            if (isFragmentCall)
            {                
                // A non-empty list takes precedence. A null or empty list falls back to Model.Init
                // with patientInfo, which is null when the list constructor was used.
                if (patients?.Count > 0)
                {
                    Model.InitDatas(patients, stationType);
                }
                else
                {
                    Model.Init(patientInfo, stationType);
                }
                
            }
        }
        private void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Model.LoadSaveRecord();
        }

        protected override void OnCommandMoveFocus(object obj)
        {
            var e = obj as KeyEventArgs;
            if (e != null && e.Key == System.Windows.Input.Key.Return)
            {
                if (!e.Handled)
                {
                    // Return on a ListBoxItem is left unhandled, so other handlers can still act
                    // on it.
                    if (e.OriginalSource is ListBoxItem)
                    {
                        return;
                    }
                    // Marking the key handled before moving focus stops other handlers from also
                    // acting on the same Return.
                    e.Handled = true;
                    FocusUtil.MoveFocusToNext(this, () =>
                    {
                        return OnFocusMoveOutside();
                    });
                }
            }
        }
    }
}
