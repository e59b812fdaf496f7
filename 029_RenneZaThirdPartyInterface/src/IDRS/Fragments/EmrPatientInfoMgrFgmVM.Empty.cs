using RenneZa.Common.Fragments;


namespace RenneZa.ThirdParty.Interface.IDRS.Fragments
{
    public partial class EmrPatientInfoMgrFgmVM : ListViewModel<dynamic>
    {
    }
}
