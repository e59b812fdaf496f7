using RenneZa.His.YiBao;
using RenneZa.His.Common;
using System;
using System.Threading.Tasks;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Util;
using System.Windows;
using log4net;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// 医保医疗费用上传
    /// </summary>
    public partial class GzOrgYbCostUpload : IUploadYbCostDetailInterface
    {
#if false // another version's direct upload: its converter ConvertngCostUploadData and caller YbComm stand nowhere, and nothing calls it (the page uploads through the plug-in)
        public async Task<YBUploadCostDetail> UploadYbCosts(YBContext context, dynamic patient)
        {
            // The conversion runs synchronously on the calling thread; Task.FromResult only wraps
            // the finished result, so nothing here runs in the background.
            var costUploadData = await Task.FromResult(ConvertngCostUploadData(patient));
            return await YbComm.ServiceCallAsync(context, costUploadData);
        }
#endif

        /// <summary>
        /// The out-of-area variant builds exactly what BuildMzInfo builds.
        /// </summary>
        private async Task<YBUploadCostDetail> BuildMzInfoYd(dynamic patient)
        {
            return await BuildMzInfo(patient);
        }
    }
}
