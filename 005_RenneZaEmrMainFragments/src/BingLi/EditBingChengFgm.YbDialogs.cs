using System;
using System.Windows;
using System.Windows.Controls;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
#if false // repeats EditBingChengFgm, built once from EditBingChengFgm.xaml.cs
    /// <summary>
    /// EditBingChengFgm.xaml 的交互逻辑
    /// </summary>
    public partial class EditBingChengFgm : RenneZa.Common.Fragments.DialogFragmentModal
    {
        public static int MODULE_ID = -1;

        public EditBingChengFgm()
        {
            InitializeComponent();
            // MODULE_ID is read only here, so it must be assigned before the dialog is created.
            // Otherwise the model keeps -1.
            Model.ModuleId = MODULE_ID;
        }
    }
#endif

    public class EditYbDiagFgmVM : RenneZa.Common.Fragments.ModalViewModel
    {
        public EditYbDiagFgmVM()
        {
            Title = "诊断";
            // Until DiagType is set, the parameters carry no diagnosis-kind prefix.
            ZhenDuanParamsStr = "recordTime=&key=" + RenneZa.His.Common.His.his.HospitalCode;
        }

        public RenneZa.His.Models.Db.YbPatientDiag DiagInfo { get => (RenneZa.His.Models.Db.YbPatientDiag)GetValue(); set
            {
                SetValue(value);
                // Routing the value through the DiagType setter rebuilds the lookup parameters for
                // the new record. A null record clears DiagType, which selects 入院诊断.
                DiagType = value?.DiagType;
            }
        }

        public PatientYbSeltInfoFgmVm SeltInfoFgmVm { get => (PatientYbSeltInfoFgmVm)GetValue(); set => SetValue(value); }

        public string DiagType
        {
            get => GetString(); set
            {
                SetValue(value);
                // Keeps the bound record in step with the chosen kind. When DiagInfo is being set,
                // this writes back the value the record already holds.
                if (DiagInfo != null) DiagInfo.DiagType = value;
                // "1" maps to 主要诊断 and "2" to 其他诊断. Any other value, including null, maps to 入院诊断.
                var zdName = ("1".Equals(value) ? "主要诊断" : "2".Equals(value) ? "其他诊断" : "入院诊断");
                // For example, DiagType "2" with hospital code H01 gives
                // "其他诊断&recordTime=&key=H01".
                ZhenDuanParamsStr = zdName + "&recordTime=&key=" + RenneZa.His.Common.His.his.HospitalCode;
            }
        }

        public string ZhenDuanParamsStr { get => GetString(); set => SetValue(value); }
    }

    /// <summary>
    /// EditYbDiagFgm.xaml 的交互逻辑
    /// </summary>
    public partial class EditYbDiagFgm : RenneZa.Common.Fragments.DialogFragmentModal
    {
        public static int MODULE_ID = -1;

        public EditYbDiagFgm()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
        }
    }

    public class EditYbBloodFgmVM : RenneZa.Common.Fragments.ModalViewModel
    {
        public EditYbBloodFgmVM()
        {
            Title = "录入输血";
        }

        public RenneZa.His.Models.Db.YbPatientBloodRec BloodInfo { get => (RenneZa.His.Models.Db.YbPatientBloodRec)GetValue(); set => SetValue(value); }

        public PatientYbSeltInfoFgmVm SeltInfoFgmVm { get => (PatientYbSeltInfoFgmVm)GetValue(); set => SetValue(value); }
    }

    /// <summary>
    /// EditYbBloodFgm.xaml 的交互逻辑
    /// </summary>
    public partial class EditYbBloodFgm : RenneZa.Common.Fragments.DialogFragmentModal
    {
        public static int MODULE_ID = -1;

        public EditYbBloodFgm()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
        }
    }

    /// <summary>
    /// EditYbSurgeryFgm.xaml 的交互逻辑
    /// </summary>
    public partial class EditYbSurgeryFgm : RenneZa.Common.Fragments.DialogFragmentModal
    {
        public static int MODULE_ID = -1;

        public EditYbSurgeryFgm()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
        }
    }

    public class EditYbSurgeryFgmVM : RenneZa.Common.Fragments.ModalViewModel
    {
        public EditYbSurgeryFgmVM()
        {
            Title = "诊断";
            ZhenDuanParamsStr = "recordTime=&key=" + RenneZa.His.Common.His.his.HospitalCode;
        }

        public RenneZa.His.Models.Db.YbPatientSurgery SurgeryInfo { get => (RenneZa.His.Models.Db.YbPatientSurgery)GetValue(); set => SetValue(value); }

        public PatientYbSeltInfoFgmVm SeltInfoFgmVm { get => (PatientYbSeltInfoFgmVm)GetValue(); set => SetValue(value); }

        public string ZhenDuanParamsStr { get => GetString(); set => SetValue(value); }
    }
}
