using System.Collections.Generic;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class UploadCostDetailToFenlaZoMgrFgmVM
    {
        /// <summary>
        /// The state a diagnosis-row builder shares between its calls (.7's BuildRow): the rows so far,
        /// the running row number and whether the main diagnosis has been given.
        /// </summary>
        private sealed partial class DiseaseInfoCollector
        {
            internal List<Dictionary<string, dynamic>> diseinfo = new List<Dictionary<string, dynamic>>();
            internal int i = 1;
            internal bool main;
        }

        /// <summary>
        /// The state the settlement-list payload builders share between their calls (.8's AddRecord,
        /// .9's BuildUploadRecord): the visit's serial numbers, the admission-condition names, the
        /// running row number, the diagnosis and surgery rows and whether the main diagnosis has been given.
        /// </summary>
        private sealed partial class CostDetailPayload
        {
            internal string id;
            internal string mdtrt_sn;
            internal Dictionary<string, string> RuYuanBingQingMap;
            internal int Index = 1;
            internal bool mainFound;
            internal List<Dictionary<string, object>> diseinfo = new List<Dictionary<string, object>>();
            internal List<Dictionary<string, object>> oprninfo = new List<Dictionary<string, object>>();
        }
    }
}
