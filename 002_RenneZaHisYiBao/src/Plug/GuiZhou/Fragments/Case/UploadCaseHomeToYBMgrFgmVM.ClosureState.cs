using System.Collections.Generic;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.HisCache;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case
{
    public partial class UploadCaseHomeToYBMgrFgmVM : ListViewModel<object>
    {
        /// <summary>
        /// State of the diagnosis builder (.4): the list its entries go to and the collected
        /// missing-code messages, as CaseUploadState (.7) holds them.
        /// </summary>
        private sealed partial class CaseUploadContext
        {
            public List<YBDiagnosis> diagnoses;

            public string zdError;
        }

        /// <summary>
        /// State of the diagnosis and surgery row builders (.6, .7), as CaseUploadState (.7) holds it.
        /// </summary>
        private sealed partial class DiagnosisRowFiller
        {
            public List<YBDiagnosis> diagnoses;

            public string zdError;

            public bool isMainSurgery;

            public List<CachedDoctor> hospDoctorList;

            public List<YBSurgery> surgeries;
        }
    }
}
