/*
 * Extends the base record view model with the TEmrCaseDocWorker that menu and command handlers use
 * for list-editor tables; Worker can be read from outside but set only within this class.
 */
using HC.View;
using RenneZa.Common.Fragments;
using RenneZa.Emr.View;
using RenneZa.His.Common;
using RenneZa.His.Models;

namespace RenneZa.BribeFen.Fragments.Emr
{
    /// <summary>
    /// 病历文档单机编辑器
    /// </summary>
    public partial class TEmrEditorVM : WDEmrViewVM
    {
        private WDEmrView WDEmrView;
        private TEmrCaseDocWorker FWorker;

        /// <summary>
        /// 病历文档交互处理
        /// </summary>
        public TEmrCaseDocWorker Worker
        {
            get { return this.FWorker; }
            private set { this.FWorker = value; }
        }
    }
}
