using RenneZa.Common.Model;

namespace RenneZa.Lis.Valid
{
    /// <summary>
    /// A request project as HIS gives it: the charge project it stands for and the agency that
    /// performs it.
    /// </summary>
    public class PartApply : ApplyProject
    {
        public string ProjictName { get => GetString("ProjictName"); set => SetValue(value, "ProjictName"); }

        public HisProjectInfo ProjictInfo { get => (HisProjectInfo)GetValue("ProjictInfo"); set => SetValue(value, "ProjictInfo"); }

        public string AgencyName { get => GetString("AgencyName"); set => SetValue(value, "AgencyName"); }

        public string AgencyId { get => GetString("AgencyId"); set => SetValue(value, "AgencyId"); }
    }

    /// <summary>A HIS charge project: billing code, name and cost flag (2 = cost item).</summary>
    public class HisProjectInfo : DictionaryModel
    {
        public int CostFlag { get => GetInt("CostFlag"); set => SetValue(value, "CostFlag"); }

        public string BillingCode { get => GetString("BillingCode"); set => SetValue(value, "BillingCode"); }

        public string ProjectName { get => GetString("ProjectName"); set => SetValue(value, "ProjectName"); }
    }

    /// <summary>An operation record of a request (state change, operator, time).</summary>
    public class AppplyOptRecord : DictionaryModel
    {
        public string ApplyId { get => GetString("ApplyId"); set => SetValue(value, "ApplyId"); }

        public int OptType { get => GetInt("OptType"); set => SetValue(value, "OptType"); }

        public System.DateTime OptTime { get => GetDateTime("OptTime"); set => SetValue(value, "OptTime"); }

        public string OptOperator { get => GetString("OptOperator"); set => SetValue(value, "OptOperator"); }
    }
}
