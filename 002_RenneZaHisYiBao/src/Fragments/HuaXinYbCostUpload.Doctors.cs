using System.Collections.Generic;
using System.Linq;
using RenneZa.His.Common.HisCache;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// The outpatient page's department doctors as the LiaoNing cost builder reads them
    /// (MzhyFragmentVm.EmrMainPage.DoctorInDeptByDuty13, written from its callers in HuaXinYbCostUpload):
    /// the doctors of the logged-in department from the program's doctor cache.
    /// </summary>
    internal static class MzhyFragmentVm
    {
        public static MzhyEmrMainPage EmrMainPage
        {
            get { return new MzhyEmrMainPage(); }
        }
    }

    internal class MzhyEmrMainPage
    {
        /// <summary>
        /// The department's doctors: Code is the doctor's id (the visit's doctor id is compared with it),
        /// DutyCode the doctor's title (职称).
        /// </summary>
        public List<MzhyDeptDoctor> DoctorInDeptByDuty13
        {
            get
            {
                var his = RenneZa.His.Common.His.his;
                List<CachedDoctor> doctors = HisLocalCacheUtil.LoadDoctorList(his.HospitalCode) ?? new List<CachedDoctor>();
                return doctors
                    .Where(d => d.IsDoctor == 1 && d.DeptCode == his.DepartmentIdInt)
                    .Select(d => new MzhyDeptDoctor { Code = d.Id.ToString(), Name = d.Name, DutyCode = d.WorkType })
                    .ToList();
            }
        }
    }

    internal class MzhyDeptDoctor
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string DutyCode { get; set; }
    }
}
