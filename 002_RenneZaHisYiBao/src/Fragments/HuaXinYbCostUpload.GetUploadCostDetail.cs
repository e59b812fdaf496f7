/*
 * Builds the cost-upload detail for one patient, choosing BuildInfo when MR_ID is "1" and
 * BuildMzInfo2 otherwise.
 */
using System;
using System.Security.Cryptography;
using System.Web;
using RenneZa.His.YiBao.Model;
using RenneZa.His.Models;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class HuaXinYbCostUpload : IUploadYbCostDetailInterface
    {
        private async Task<YBUploadCostDetail> GetUploadCostDetail(dynamic patient)
        {
            YBUploadCostDetail model = null;

            // A numeric 1 or a null MR_ID fails this string comparison and takes the BuildMzInfo2
            // branch.
            if ("1".Equals(patient.MR_ID))
            {
                model = await this.BuildInfo(patient);
            }
            else
            {
                model = await this.BuildMzInfo2(patient);
            }

            return model;
        }
    }
}
