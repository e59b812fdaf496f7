using System;
using System.Threading.Tasks;
using BribeFen.TDataDriver;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;

namespace RenneZa.Emr.Main.Fragments.DIP
{
    public partial class PatientDIPMgrFgmVM : ListViewModel<object>
    {
        /// <summary>
        /// Loads the patient's data into the work's nodes (NodeRequestApi) before the upload builds
        /// its input. A failed load is shown and handed to onError; a successful one calls nothing.
        /// </summary>
        private async Task InitDipWorkAsync(WorkDriver work, long patientId, Action<object> onError)
        {
            // The load reports on a worker thread; the failure is shown here, back on the page's
            // thread.
            Exception failure = null;
            await NodeRequestApi(work, patientId, o =>
            {
                if (o is Exception err)
                {
                    failure = err;
                }
            });
            if (failure != null)
            {
                ShowErrorMsg(failure.Message, IconType.Error);
                onError(failure);
            }
        }
    }
}
