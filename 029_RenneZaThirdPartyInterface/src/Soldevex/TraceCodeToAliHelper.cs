using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace RenneZa.ThirdParty.Interface.Soldevex
{
    /// <summary>
    /// The trace-code page's steps (TraceCodeToAliViewModel): a line's codes, and their upload to the
    /// drug-trace platform through AliSoldevexApiUtil.
    /// </summary>
    public static class TraceCodeToAliHelper
    {
        /// <summary>
        /// The codes scanned for a line, as its code text holds them (separated by commas, semicolons or
        /// blanks), each once; with a length, no more than that many (the quantity dispensed).
        /// </summary>
        public static Task<List<string>> GetTraceCode(string codes, double? length = null)
        {
            var list = (codes ?? "").Split(new[] { ',', ';', '，', '；', ' ', '\r', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries)
                .Distinct().ToList();
            if (length > 0 && list.Count > length)
            {
                list = list.Take((int)length).ToList();
            }
            return Task.FromResult(list);
        }

        /// <summary>
        /// Uploads the codes as retail sales to the patient (AliSoldevexApiUtil.UploadTracingCodeToSoldevex,
        /// one code per sale, each confirmed by the platform's bill query). The platform names the customer by
        /// ID card, so the medical code is not sent.
        /// </summary>
        public static Task<UploadTracingCodeResult> UploadTracingCodeToSoldevex(dynamic rec, string medicalCode, List<string> codes, dynamic patient)
        {
            return AliSoldevexApiUtil.UploadTracingCodeToSoldevex(patient, rec, codes, false);
        }
    }
}
