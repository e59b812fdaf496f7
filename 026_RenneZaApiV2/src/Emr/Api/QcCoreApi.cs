/*
 * Sends one GET request to the WdQcSvc service, passing hospital code, patient id, standard id and
 * op as string arguments.
 */
using System;
using System.Threading.Tasks;

namespace RenneZa.Api.V2.Emr.Api
{
    public class QcCoreApi
    {
        public static async Task PreCaseEdit(string hospCode,long patientId,long standardId,int op)
        {
            // The response is awaited only for completion; its content is not read.
            await Renneza.Service.Client.ServiceRequestV2.Get(SvcName.WdQcSvc)
                .Arg("hospCode", hospCode)
                .Arg("patientId", patientId.ToString())
                .Arg("standardId", standardId.ToString())
                .Arg("op", op.ToString())
                .RequestAsync();
        }
    }
}
