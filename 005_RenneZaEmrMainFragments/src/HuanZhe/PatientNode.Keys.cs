namespace RenneZa.Emr.Main.Fragments.HuanZhe
{
    public partial class PatientNode
    {
        // Keys under which the node keeps the values of its notifying properties.
        private const string IsExpandedProperty = "IsExpanded";
        private const string IsShowFengCunProperty = "IsShowFengCun";
        private const string IsShowAgreeGuiDangProperty = "IsShowAgreeGuiDang";
        private const string IsShowRejectGuiDangProperty = "IsShowRejectGuiDang";
        private const string IsShowCancelGuiDangProperty = "IsShowCancelGuiDang";
        private const string IsShowCunDangProperty = "IsShowCunDang";
        private const string IsShowChangeCunDangLocationProperty = "IsShowChangeCunDangLocation";
        private const string IsShowCancelCunDangProperty = "IsShowCancelCunDang";
    }
}
