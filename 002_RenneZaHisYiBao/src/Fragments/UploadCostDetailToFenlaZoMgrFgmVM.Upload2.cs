/*
 * Adds a view-model helper that passes a patient's two registration ids and the hospital code to
 * FenlaZoApi, returning its dictionary.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Model;
using static RenneZa.His.Common.His;

namespace RenneZa.His.YiBao.Fragments {
    public partial class UploadCostDetailToFenlaZoMgrFgmVM : ListViewModel<object>, IYbProcessMessage {
        private async Task<Dictionary<string, object>> Upload2(dynamic patient) {
            // patient is dynamic, so missing ids fail only at runtime.
            return await FenlaZoApi.regist_id_from_xt_regist_id(((RenneZa.His.Common.His) his).HospitalCode, patient.regist_id, patient.xt_regist_id);
        }
    }
}
