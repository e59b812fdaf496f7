using System.Collections.ObjectModel;
using System.Dynamic;

namespace RenneZa.His.MenZhen.ViewModel
{
    /// <summary>
    /// A snapshot of the walk-in pricing form (划价): the patient, the ordering and receiving
    /// doctors, the diagnosis, the pharmacy and the prescription rows. The pricing screen keeps
    /// the last ten in its history list and writes them to its history file one JSON line each.
    /// </summary>
    public class BelvoVanModel
    {
        public string PatientType { get; set; }
        /// <summary>自费 / 医保: the label the screen restores the patient type by.</summary>
        public string PatientTypeText { get; set; }
        public string YiLiaoCode { get; set; }
        public string ShenFenZhengCode { get; set; }
        public string BingRenName { get; set; }
        public string BingRenSex { get; set; }
        public string BingRenAge { get; set; }
        public string KaiDanDoctorText { get; set; }
        public string KaiDanDoctorValue { get; set; }
        public string KaiDanDoctorYbCode { get; set; }
        public string KaiDanKeShiCode { get; set; }
        public string KaiDanKeShiName { get; set; }
        public string JieDanDoctorText { get; set; }
        public string JieDanDoctorValue { get; set; }
        public string JieDanKeShiValue { get; set; }
        public string JieDanKeShiText { get; set; }
        public string TextZhenDuan { get; set; }
        public string ZhenDuanCode { get; set; }
        public string YaoFangName { get; set; }
        public string YaoFangValue { get; set; }
        public string MenZhenValue { get; set; }
        public string MenZhenName { get; set; }
        public decimal ChuFangJinE { get; set; }
        /// <summary>A parked prescription: taken off the list once restored.</summary>
        public bool CacheFlag { get; set; }
        public ObservableCollection<ExpandoObject> ChuFangDatas { get; set; }
    }
}
