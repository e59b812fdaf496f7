using System.Collections.Generic;
using RenneZa.His.YiJi.ViewModel;

namespace RenneZa.Emr.Main.Dao
{
    /// <summary>Query keys of the medical-technology (lispacsris) requests.</summary>
    public static class ConstMember
    {
        public static readonly string param_patientCode = "patientCode";
        public static readonly string param_hospitalCode = "hospitalCode";
    }

    /// <summary>One lab/exam request's result information with its result rows.</summary>
    public class LisPacsRisInfo
    {
        public List<YjApplyJyResultDetailModel> lisPacsRisResultDetailList { get; set; }
    }
}
