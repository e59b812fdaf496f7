/*
 * Modal fragment that loads a patient's leave-out details when shown, checks three confirmation
 * items on submit, and hands the result to a caller-supplied callback before closing. Submit
 * passes the model's info onward, and cancel passes null. The caller sets ActionSubmited before
 * the fragment is closed.
 */
using System;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;

namespace RenneZa.His.ZhuYuan.Fragments.PatientInfo {
    /// <summary>
    /// Interaction logic for LeaveOutResultFragment.xaml
    /// </summary>
    public partial class LeaveOutResultFragment : FragmentModal {

        private Action<object> _actionSubmited;

        /// <summary>
        /// 返回结果操作
        /// </summary>
        public Action<object> ActionSubmited {
            get => _actionSubmited;
            set => _actionSubmited = value;
        }

        /// <summary>
        /// Kept from the constructor until the load event, because the model is filled in
        /// OnFragmentLoaded rather than in the constructor.
        /// </summary>
        private readonly string patientCode;

        public LeaveOutResultFragment(string patientCode) : base() {
            InitializeComponent();

            this.patientCode = patientCode;
        }

        protected override void OnFragmentLoaded(Object sender, RoutedEventArgs e) {
            base.OnFragmentLoaded(sender, e);

            Model.InitDatas(this.patientCode);
        }

        protected override void OnCommandSubmit(object obj) {
            // L1–L3 are bound at runtime through dynamic; a member the model lacks is read as
            // blank. When the info is null, no check runs and null is passed on.
            dynamic info = Model.LeaveOutInfo;
            // 检查确认项
            if (info != null) {
                // Items are checked in order L1, L2, L3, and whitespace-only counts as blank. The
                // first blank item raises an alert and returns, so the fragment stays open and the
                // callback is not run.
                if (string.IsNullOrWhiteSpace(ReadItem(() => info.L1))) {
                    WdWinUtils.Alert("【患者是否明确离院，医护人员知道病人出院的真实目的地】不可为空", HIS.ProductName);
                    return;
                }
                if (string.IsNullOrWhiteSpace(ReadItem(() => info.L2))) {
                    WdWinUtils.Alert("【患者是否知情同意出院】不可为空", HIS.ProductName);
                    return;
                }
                if (string.IsNullOrWhiteSpace(ReadItem(() => info.L3))) {
                    WdWinUtils.Alert("【患者或委托人确认了相关流程】不可为空", HIS.ProductName);
                    return;
                }
            }

            ActionSubmited?.Invoke(Model.LeaveOutInfo);

            ParentFragment?.FragmentClose(this);
        }
        /// <summary>
        /// A value that fails to bind, or fails to convert to string (for example an int), throws
        /// RuntimeBinderException and is turned into null. The caller then treats it as blank. Any
        /// other exception still propagates.
        /// </summary>
        private static string ReadItem(Func<string> read) {
            try {
                return read();
            } catch (Microsoft.CSharp.RuntimeBinder.RuntimeBinderException) {
                return null;
            }
        }

        protected override void OnCommandCancel(object obj) {
            // Null here matches what submit passes when LeaveOutInfo is null, so a null argument
            // alone does not show the user cancelled.
            ActionSubmited?.Invoke(null);
            ParentFragment?.FragmentClose(this);
        }

    }

}
