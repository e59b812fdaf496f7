namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// What the cost-detail list hands its callback: the list's view model (its data and filter
    /// state), the command the user chose, and the list's print form (read from the view model).
    /// </summary>
    public class YiBaoCostDetailListFgmVMArgs
    {
        public YiBaoCostDetailListFgmVM ViewModel { get; set; }

        public YiBaoCostDetailListFgmVMCommand Command { get; set; }

        // The print form of the list, as the view model holds it when the callback runs.
        public bool IsConfirmed => ViewModel?.IsConfirmed ?? false;

        public bool? IsDirectPrint => ViewModel?.IsDirectPrint;

        public string PrintBusinessNo => ViewModel?.PrintBusinessNo;

        public string CertificationType => ViewModel?.CertificationType;

        public string CertificationNo => ViewModel?.CertificationNo;

        public string FixmedinsCode => ViewModel?.FixmedinsCode;

        public string PrintEmployee => ViewModel?.PrintEmployee;

        public string PrintCashier => ViewModel?.PrintCashier;

        public string PrintMedicalDoctor => ViewModel?.PrintMedicalDoctor;

        public string PrintTreatmentDoctor => ViewModel?.PrintTreatmentDoctor;
    }
}
