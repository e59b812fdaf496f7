using System;
using System.Threading.Tasks;
using RenneZa.Dictionary;
using RenneZa.His.Common.Model;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Abstracts;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.DBAccess;
using RenneZa.His.YiBao.Inf;
using RenneZa.His.YiBao.Invoke;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Dict;
using RenneZa.Interface;
using RenneZa.Model;
using RenneZa.Service.Client;
using RenneZa.WebApi;
using RenneZaFrame.DB;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class RaldaVioYbCostUpload:IUploadYbCostDetailInterface
    {
        /// <summary>
        /// Exactly one upload route runs per call, and its result is returned unchanged.
        /// </summary>
        public async Task<YBUploadCostDetail> UploadCost(dynamic patient)
        {


            // Because patient is dynamic, IsGdDifference is bound at runtime; a missing member or
            // non-boolean value throws here instead of failing at compile time.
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
