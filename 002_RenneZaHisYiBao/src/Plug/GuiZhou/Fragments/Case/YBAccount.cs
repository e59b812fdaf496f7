using Renneza.Service.Client;

namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case
{
    /// <summary>
    /// The hospital's own insurance account: its organisation as registered with the insurance
    /// centre, read once from the HIS API server for the logged-in hospital.
    /// </summary>
    internal static class YBAccount
    {
        private static YBOrganization organization;

        public static YBOrganization MyOrganization
        {
            get
            {
                if (organization == null)
                {
                    organization = ServiceRequestV2.Get("/his/plug/gzyb/organization")
                        .Arg("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                        .Request().ResponseEntity?.One<YBOrganization>() ?? new YBOrganization();
                }
                return organization;
            }
        }
    }

    /// <summary>
    /// The insurance organisation of the hospital: its area type as the centre files it
    /// (YLJGZS_NO, CaseResidence; "4" and "8" mean out of area) and its area code.
    /// </summary>
    internal class YBOrganization
    {
        public string YLJGZS_NO { get; set; }
        public string CaseResidence { get; set; }
        public string OrgAreaCode { get; set; }
    }
}
