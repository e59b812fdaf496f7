namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    public partial class ZyOtherFarePatientModel
    {
        // Keys under which the model keeps its bindable values; each is the property's own name.
        private const string PatientInfoProperty = nameof(PatientInfo);
        private const string CommandSavePatientProperty = nameof(CommandSavePatient);
    }
}
