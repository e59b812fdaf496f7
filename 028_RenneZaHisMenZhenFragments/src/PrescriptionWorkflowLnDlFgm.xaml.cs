/*
 * Code-behind for a prescription-workflow list fragment whose logic lives almost entirely in its
 * view model. The constructor hands the model a reference back to this fragment. InitialCommand
 * then binds every toolbar and grid command to a model method. On load, the model runs its own
 * initialization. SetData copies the current session user and department into the model, and the
 * grid double-click is passed straight to the model.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;

namespace RenneZa.His.MenZhen.Fragments
{
    using His = RenneZa.His.Common.His;

    /// <summary>
    /// SF_121_(MZ_SF_011_LN医保电子处方上传)_DlFgm.xaml 的交互逻辑
    /// </summary>
    public partial class PrescriptionWorkflowLnDlFgm : FragmentList
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PrescriptionWorkflowLnDlFgm()
        {
            InitializeComponent();
            // Set after InitializeComponent so the model gets a reference to a fully built
            // fragment.
            Model.CurrFgm = this;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void InitialCommand()
        {
            // The base commands are created first, then the model's command properties are
            // assigned on top of them.
            base.InitialCommand();
            // Lambda bindings such as this one ignore the command parameter, while method-group
            // bindings such as OnCommandAgain pass it through.
            Model.CommandSave = new ActionCommand(o => Model.YsSaveDrugInterface());
            Model.CommandAgain = new ActionCommand(Model.OnCommandAgain);
            Model.CommandAddDrug = new ActionCommand(Model.OnCommandAddDrug);
            Model.CommandDeleteDrug = new ActionCommand(Model.OnCommandDeleteDrug);
            Model.CommandExtract = new ActionCommand(Model.OnCommandExtract);
            Model.CommandQuery = new ActionCommand(Model.OnCommandQuery);
            Model.CommandPreVerification = new ActionCommand(Model.UploadChkSingle);
            Model.CommandElectronicSignature = new ActionCommand(o => Model.FixmedinsSing());
            Model.CommandUpload = new ActionCommand(o => Model.CaptureUpload());
            Model.CommandOneClickUpload = new ActionCommand(o => Model.RxCte());
            Model.CommandRevokeUpload = new ActionCommand(o => Model.RXUndoFee());
            Model.CommandAuditSearch = new ActionCommand(o => Model.PresConvResume());
            Model.CommandRetrieveMedicineSearch = new ActionCommand(o => Model.RXSettClear());
            Model.CommandPrint = new ActionCommand(Model.btnPreview_Click);
            // CommandSaveDrug uses the same handler as CommandAddDrug, so both commands behave the
            // same way.
            Model.CommandSaveDrug = new ActionCommand(Model.OnCommandAddDrug);
            Model.CommandDelPrescription = new ActionCommand(o => Model.NowAbandonPrescription());
            Model.CommandQueryPatient = new ActionCommand(Model.OnCommandQueryPatient);

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // Runs after the base load handling, so the model initializes only once the fragment
            // is loaded.
            Model.initialized();            
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetData()
        {       
            // The same session doctor and department fill both the KaiDan and JieDan fields, and
            // doctor choice is switched on.
            this.Model.IsAllowedChooseDoctor = true;
            this.Model.KaiDanDoctorValue = RenneZa.His.Common.His.his.DoctorIdString;
            this.Model.KaiDanDoctorText = RenneZa.His.Common.His.his.UserName;
            this.Model.KaiDanKeShiCode = RenneZa.His.Common.His.his.DepartmentId;
            this.Model.KaiDanKeShiName = RenneZa.His.Common.His.his.DepartmentName;
            this.Model.KaiDanDoctorYbCode = RenneZa.His.Common.His.his.UserYbCode;
            this.Model.JieDanDoctorValue = RenneZa.His.Common.His.his.DoctorIdString;
            this.Model.JieDanDoctorText = RenneZa.His.Common.His.his.UserName;
            this.Model.JieDanKeShiValue = RenneZa.His.Common.His.his.DepartmentId;
            this.Model.JieDanKeShiText = RenneZa.His.Common.His.his.DepartmentName;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DataGrid_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The sender and event args are forwarded unchanged, so the model decides which row
            // was hit.
            Model.DataGrid_OnMouseDoubleClick(sender, e);
        }
    }

    /// <summary>
    /// 页面ViewModel
    /// </summary>
    public partial class PrescriptionWorkflowLnDlVM : ListViewModel<object>
    {
    }
}
