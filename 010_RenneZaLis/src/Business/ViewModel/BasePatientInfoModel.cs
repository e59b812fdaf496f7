namespace RenneZa.Lis.Business.ViewModel
{
    /// <summary>
    /// Base of the patient-entry view models: a page view model whose values live in the base
    /// value store (GetValue/SetValue).
    /// </summary>
    class BasePatientInfoModel : RenneZa.Common.Model.View.ViewModel
    {
    }
}
