using System;
using System.Linq;
using log4net;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;

namespace RenneZa.His.YaoFang.Fragments
{
    /// <summary>
    /// The dialog's working state, log, operator and closing, as the trace-code jobs use them.
    /// </summary>
    public partial class YfSendDrugBindTracingModal : ModalViewModel
    {
        private static readonly ILog TracingLog = LogManager.GetLogger(typeof(YfSendDrugBindTracingModal));

        /// <summary>
        /// The code a drug kept without a trace code carries ("无码"), as the drug store's binding
        /// dialog (YkBindTracingModal) sets it; the checks compare every scanned code with it.
        /// </summary>
        static YfSendDrugBindTracingModal()
        {
            TraceWMCode = "WM";
        }

        /// <summary>
        /// The fee records and upload log of the dispensing being bound.
        /// </summary>
        private FinanceService financeService = new FinanceService();

        /// <summary>
        /// How this workstation hands out drugs (local configuration "SendMaterialMode"): 0 plain
        /// counter, 1 by drug code, 2 by barcode, 3 through the dispensing machine.
        /// </summary>
        internal int SendMaterialMode => HisConfiguration.GetIntConfig("SendMaterialMode", 0);

        /// <summary>
        /// Set by an editing page that shows one dispensing's codes; a rollback then notifies it.
        /// </summary>
        public bool IsEditPage { get; set; }

        /// <summary>
        /// This workstation's address, sent with warehouse notices.
        /// </summary>
        public string ClientIP => NetworkUtil.LocalIPAddress().FirstOrDefault();

        /// <summary>
        /// True while a job runs; the dialog's loading cover shows for as long.
        /// </summary>
        public bool IsBusy
        {
            get { return GetBool("IsBusy"); }
            set
            {
                SetValue(value, "IsBusy");
                if (value) Loading?.Show(); else Loading?.Hide();
            }
        }

        /// <summary>
        /// The signed-in operator.
        /// </summary>
        public long UserId => RenneZa.His.Common.His.his.UserId;

        /// <summary>
        /// Writes a step of the trace-code jobs to the program's log.
        /// </summary>
        internal void Log(string message) => TracingLog.Info(message);

        /// <summary>
        /// Closes the dialog with its result through the owner's close action.
        /// </summary>
        internal void Close(bool result) => OnDialogCloseAction?.Invoke(result);

        /// <summary>
        /// Runs one business step of a job and hands back its result.
        /// </summary>
        internal T QueryBusiness<T>(Func<T> business) => business();
    }
}
