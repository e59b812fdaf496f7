/*
 * Picks between two cost-detail uploads of this partial class for a dynamic patient, awaiting and
 * returning whichever result.
 */
using System;
using System.Threading.Tasks;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Interface;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class RaldaVioYbCostUpload:IUploadYbCostDetailInterface
    {
        public async Task<YBUploadCostDetail> UploadCost(dynamic patient)
        {


            // Bound at runtime, since patient is dynamic; true selects the GD upload.
            if (patient.IsGdDifference)
            {
               return await this.UploadCostDetailGD(patient);
            }
            else
            {
               return await this.UploadNotExistCostDetail(patient);
            }

        }
    }
}
