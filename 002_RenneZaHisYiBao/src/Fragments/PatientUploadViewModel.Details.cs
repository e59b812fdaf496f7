using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class PatientUploadViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Loads a sale record's tracing codes into rec.details, the lines whose barcodes the
        /// upload sends as DPH entries. The record is named by the keys its status update sends
        /// (hospital, register, prescription, serial numbers and type). A record without codes
        /// gets an empty list, so it is not queried again.
        /// </summary>
        private async Task LoadXiaoShouDetailsAsync(string mzOrZy, string registerId, dynamic rec)
        {
            var args = new Dictionary<string, object>();
            args.Add("hospitalId", RenneZa.His.Common.His.his.HospitalCode);
            args.Add("registerid", registerId);
            args.Add("presno", rec.cfh);
            args.Add("serialno", rec.lsh);
            args.Add("presserialno", rec.commno);
            args.Add("viodetailid", mzOrZy);
            args.Add("prescriptionno", rec.prescriptionid);
            List<dynamic> details = await FenlaZoApi.ListYbUploadXiaoShouTracingCode(args);
            rec.details = details ?? new List<dynamic>();
        }
    }
}
