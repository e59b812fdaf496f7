using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.ThirdParty.Api;
using RenneZa.Common.Fragments;
using RenneZa.His.Models;
using RenneZa.BribeFen;
using RenneZa.Api.V2.His.Api;

namespace RenneZa.ThirdParty.Interface.Soldevex.Fragments
{
    public partial class TraceCodeToAliViewModel : ListViewModel<dynamic>
    {
        /// <summary>
        /// patient is dynamic, so a missing BrryId, Sfzh or writable ret member throws
        /// RuntimeBinderException at run time rather than failing to compile.
        /// </summary>
        private async Task UploadTracingCodeToPatient(dynamic patient)
        {
            var data = new Dictionary<string, object>();
            data.Add("patient_id", patient.BrryId);
            data.Add("id_card", patient.Sfzh);
            // If the awaited call throws, ret is not assigned and keeps its earlier value.
            patient.ret = await AliHealthTraceCodeApi.UpdatePatientStatus(data);
        }

#if false // an empty repeat of Soldevex.UploadTracingCodeResult, which the upload returns; inside the class it hid that one
        public class UploadTracingCodeResult
        { }
#endif
    }
}
