/*
 * Looks up DIP_MZFS_MAP codes, loads a page when a page command arrives, and sends a
 * charge-against request for one settlement list to the DIP service. That request uses
 * HospitalDipInfo for the app id, org code and service address, and an unsuccessful reply becomes
 * an exception.
 */
namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeExportFgmVM : RenneZa.Common.Fragments.ListViewModel<object>
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string FindDipMzfsCode(string code)
        {
            // Only a non-empty code found in the map is translated; anything else, including null
            // or empty, is returned unchanged.
            if (!string.IsNullOrEmpty(code) && DIP_MZFS_MAP.ContainsKey(code))
            {
                return DIP_MZFS_MAP[code];
            }
            return code;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnCommandPage(object parameter)
        {
            // Any parameter that is not a boxed int is ignored, so no page loads.
            if (parameter is int)
            {
                int page = (int)parameter;
                LoadData(page);
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DipBack(string qdlsh)
        {
            RenneZa.ThirdParty.Api.Busi.DIP.Request.BelviVexDIPMedicalSettleInfoChargeAgainstRequest request = new RenneZa.ThirdParty.Api.Busi.DIP.Request.BelviVexDIPMedicalSettleInfoChargeAgainstRequest();
            request.AppId = HospitalDipInfo.AppId;
            request.OrgCode = HospitalDipInfo.Code;
            request.QDLSH = qdlsh;
            // A null YBHospitalCode leaves YLJGDM null instead of throwing.
            request.YLJGDM = His.Common.His.his.YBHospitalCode?.ToString();
            RenneZa.ThirdParty.Api.Busi.DIP.Response.BelviVexDIPMedicalSettleInfoChargeAgainstResponse response = new RenneZa.ThirdParty.Api.Busi.DIP.DefaultWdDIPClient(HospitalDipInfo.ReqAddr).Execute<RenneZa.ThirdParty.Api.Busi.DIP.Response.BelviVexDIPMedicalSettleInfoChargeAgainstResponse>(request);
            // The service's message becomes the exception text, so callers must catch it.
            if (!response.Success)
            {
                throw new System.Exception(response.Message);
            }
        }
    }
}
