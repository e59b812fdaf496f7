/*
 * Static wrappers that each build a GET request with ServiceRequestV2, pass the hospital code and
 * numeric ids as string arguments, await the call and turn the response into a list of dynamic
 * rows.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.His.Api
{
    public class GyUserManageDeptApi: Auto.GyUserManageDeptAutoApi
    {
        public static async Task<List<dynamic>> ListUserOpDept(string hospCode, long userId)
        {
            return (await ServiceRequestV2.Get(ApiConstValue.SelectUserManageDept)
                .Arg(ApiConstValue.HospCode, hospCode)
                .Arg(ApiConstValue.UserId, userId.ToString())
                .RequestAsync())
                .Dynamics();
        }

        /// <summary>
        /// The type integer is forwarded as its decimal string, and no range check happens here.
        /// </summary>
        public static async Task<List<dynamic>> ListDeptDoctorByOp(string hospCode, long deptId, int type)
        {
            return (await ServiceRequestV2.Get(ApiConstValue.SelectDeptDoctorByOp)
                .Arg(ApiConstValue.HospCode, hospCode)
                .Arg(ApiConstValue.DeptId, deptId.ToString())
                .Arg(ApiConstValue.Type, type.ToString())
                .RequestAsync())
                .Dynamics();
        }
    }
}
