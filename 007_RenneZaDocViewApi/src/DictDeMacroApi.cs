/*
 * Wraps the macro endpoints under ApiRoot: List fetches the macro definitions, and GetMacroData
 * posts a JSON request for macro values. That request combines the caller's patient, document,
 * hospital and macro ids with user and department fields read from His.Common.His.his, and the
 * reply comes back as a list of dictionaries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using RenneZa.DocView.Models;
using RenneZa.His.Common;
using Renneza.Service.Client;

namespace RenneZa.DocView.Api
{
    public class DictDeMacroApi : Auto.DictDeMacroAutoApi, IDictDeMacroApi
    {
        public DictDeMacroApi(string parentModule, string apiRoot) : base(parentModule, apiRoot)
        {
        }

        public async Task<List<DictDeMacro>> List()
        {
            var r = await ServiceRequestV2.Get($"{this.ApiRoot}/List")
                .RequestAsync("");

            return r.List<DictDeMacro>();
        }

        public async Task<List<Dictionary<string, object>>> GetMacroData(long patientId, int docId, string hospCode,
            IEnumerable<string> ids)
        {
            // Joins the ids into one comma-separated string: for ids "a" and "b" the loop builds
            // "a,b,".
            var sb = new StringBuilder();
            foreach (var id in ids)
            {
                sb.Append(id+",");
            }

            // Shortening the length by one drops the trailing comma, giving "a,b"; with no ids the
            // string stays empty and nothing is trimmed.
            if (sb.Length > 0)
                sb.Length--;

            // The user and department fields come from the shared His state, not from the
            // arguments, so they carry whatever that state holds when the call runs.
            var r =await ServiceRequestV2.Post($"{this.ApiRoot}/GetMacroData")
                .Json()
                .Add("PatientId", patientId)
                .Add("DocId", docId)
                .Add("UserId", His.Common.His.his.UserId)
                .Add("HospitalCode", hospCode)
                .Add("DepartmentId", His.Common.His.his.DepartmentIdInt)
                .Add("UserName", His.Common.His.his.UserName)
                .Add("UserAccount", His.Common.His.his.UserAccount)
                .Add("MacroIds", sb.ToString())
                .RequestAsync("");
            return r.List<Dictionary<string,object>>();
        }
    }
}
