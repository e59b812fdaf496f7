/*
 * Asks the service how many case archives belong to one record directory of a hospital.
 */
using System;
using System.Threading.Tasks;
using RenneZa.Api.V2.Emr.Api.Auto;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.Emr.Api
{
    /// <summary>
    /// 目录病历对应的病例个数
    /// </summary>
    public class CaseArchiveApi : CaseArchiveAutoApi
    {
        /// <summary>
        /// 目录病历对应的病例个数
        /// </summary>
        /// <param name="hospCode">医院Id</param>
        /// <param name="dirId">病历目录Id</param>
        /// <returns>对应的病历病例个数</returns>
        public static async Task<int> CountByDirId(String hospCode, Int64 dirId)
        {
            // The directory id is sent as a string GET argument next to the hospital code.
            var response = await ServiceRequestV2.Get(NetRequestUrl.case_get_dir_archive_count)
                .Arg(ColumnName.HOSP_CODE, hospCode)
                .Arg(ColumnName.DIR_ID, dirId.ToString())
                .RequestAsync();

            // The count arrives under the "list" key and is read as one int.
            return response.One<int>("list");
        }
    }
}
