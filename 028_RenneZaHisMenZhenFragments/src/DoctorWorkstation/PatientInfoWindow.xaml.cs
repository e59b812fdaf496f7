/*
 * Shows a patient's details for adding, receiving (JIE_ZHEN), editing or viewing, with most of the
 * work delegated to its Model. The four-argument constructor stores the patient, department, room
 * code and operation type. These values reach Model.LoadViewData only once the fragment has
 * loaded, and the operation type also picks the title. InitialCommand binds the Model's handlers
 * to commands, and a local key handler opens search panels on Enter and moves focus. On close, a
 * reception window reports the patient id through the cancel callback before the general closed
 * callback runs.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.Controls.Component;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    /// <summary>
    /// PatientInfoWindow.xaml 的交互逻辑
    /// </summary>
    public partial class PatientInfoWindow : FragmentList
    {
        /// <summary>
        /// Operation-type codes compared against optType; the parameterless constructor leaves
        /// optType at 0, which equals ADD.
        /// </summary>
        public static int ADD = 0;
        public static int JIE_ZHEN = 1;
        public static int Edit = 2;
        public static int Detail = 3;

        public static int MODULE_ID = 101100;
        public Action<dynamic> ActionFragmentSuccClosed { get; set; }
        public Action<dynamic> ActionFragmentCancelClosed { get; set; }
        public Action FragmentClosed { get; set; }
        public PatientInfoWindow Install;

        private dynamic patientInfo = null;
        private string deptCode;
        private string zhenShiCode;
        private int optType;
        /// <summary>
        /// Search boxes that already have a PanelClosed handler, so pressing Enter again on the
        /// same box does not attach a second handler that moves focus twice.
        /// </summary>
        private readonly System.Collections.Generic.HashSet<SearchBox> panelClosedBoxes = new System.Collections.Generic.HashSet<SearchBox>();
        public PatientInfoWindow()
        {
            this.InitializeComponent();
            this.Model.ModuleId = MODULE_ID;
            this.Install = this;
            this.Model.Window = this;
            this.Model.Title = "病人信息";
			// The non-local insurance option is shown only when system parameter SYS_PA_100166 for
			// this module equals "非本地".
			this.Model.IsShowNonlocalYb = RenneZa.His.Common.HisModule.HisParam(MODULE_ID, RenneZa.His.Common.HisSysParam.SYS_PA_100166, "", false) == "非本地";
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so its title is replaced only for
        /// JIE_ZHEN and Detail; Edit sets the same title again, and ADD or any other value keeps
        /// it.
        /// </summary>
        public PatientInfoWindow(dynamic patientInfo, string deptCode, string zhenShiCode, int optType) : this()
        {
            this.patientInfo = patientInfo;
            this.deptCode = deptCode;
            this.zhenShiCode = zhenShiCode;
            this.optType = optType;
            if (this.optType == JIE_ZHEN)
            {
                this.Model.Title = "病人接诊";
            }
            else if (this.optType == Edit)
            {
                this.Model.Title = "病人信息";
            }
            else if (this.optType == Detail)
            {
                this.Model.Title = "病人滤重";
            }
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // Uses the values stored by the four-argument constructor; with the parameterless one
            // they are null, null, null and 0.
            this.Model.LoadViewData(patientInfo, deptCode, zhenShiCode, optType);
            // Gives the diagnosis control a reference back to this fragment.
            MzDiagnosisControl.ParentFragment = this;
        }


        protected override void InitialCommand()
        {
            base.InitialCommand();
            this.Model.CommandAddZhenDuan = new ActionCommand(this.Model.OnCommandAddZhenDuan, 500);
            this.Model.CommandDelZhenDuan = new ActionCommand(this.Model.OnCommandDelZhenDuan, 500);
            // Wrapped in a lambda because OnSave takes no argument.
            this.Model.CommandSave = new ActionCommand(o => this.Model.OnSave(), 1000);
            this.Model.CommandClose = new ActionCommand(this.Model.OnCommandClose, 500);
            this.Model.CommandPreviewKeyDown = new ActionCommand(OnCommandPreviewKeyDown, 0);
            this.Model.CommandGzHealthCodeRegister = new ActionCommand(this.Model.GzHealthCodeRegister, 500);

            // 一直往上面提
            this.Model.CommandMoveUp = new ActionCommand(this.Model.OnCommandMoveUp, 500);
            // 一直往下面提
            this.Model.CommandMoveDown = new ActionCommand(this.Model.OnCommandMoveDown, 500);
        }

        public override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Only a reception window raises the cancel callback, passing an object whose
            // patientId is the id as a string, or null when patientInfo or its id is null;
            // FragmentClosed then runs for every operation type.
            if (optType == JIE_ZHEN)
            {
                if(ActionFragmentCancelClosed != null)
                {
                    ActionFragmentCancelClosed(new { patientId = patientInfo?.id?.ToString() });
                }
            }

            if (this.FragmentClosed != null)
            {
                this.FragmentClosed();
            }
        }

        private void OnCommandPreviewKeyDown(object obj)
        {
            try
            {
                KeyEventArgs key = obj as KeyEventArgs;
                // Only an unhandled Enter key is acted on here; every other key goes straight to
                // the focus move below.
                if (key != null && key.Key == Key.Return && !key.Handled)
                {
                    SearchBox searchBox = key.OriginalSource as SearchBox;
                    if (searchBox != null)
                    {
                        searchBox.OpenSearchPanel();
                        if (panelClosedBoxes.Add(searchBox))
                        {
                            // Once the panel closes, focus moves to the next control in this
                            // window.
                            searchBox.PanelClosed += (sender, t) => { FocusUtil.MoveFocusToNext(this.Install); };
                        }
                    }
                    else
                    {
                        TextBox textBox = key.OriginalSource as TextBox;
                        // Only a text box tagged "ReadPatientInfo" triggers reading patient info;
                        // other text boxes just get the focus move.
                        if (textBox != null && Equals(textBox.Tag, "ReadPatientInfo"))
                        {
                            //读取病人信息功能
                            this.Model.ReadPatientInfo();
                        }
                    }
                }
                // Runs for every key, including after the Enter handling above.
                base.OnCommandMoveFocus(obj);
            }
            catch (Exception ex)
            {
                // Any exception is shown as an error message instead of propagating out of the
                // command.
                this.Messager.Error(ex.Message);
            }
        }

        public ObservableCollection<RenneZa.His.Models.Db.MzDiagRecord> GetIDCList()
        {
            // Reads the diagnosis records from the control; SetIDCList pushes Model.ICDList the
            // other way.
            return this.MzDiagnosisControl.GetIcdList();
        }


        public void SetIDCList()
        {
            this.MzDiagnosisControl.SetIcdList(this.Model.ICDList);
        }
    }
}
