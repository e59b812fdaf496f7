#region Using Directives

using DevExpress.Mvvm;
using DevExpress.Mvvm.ModuleInjection;
using DevExpress.Mvvm.UI;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using gregn6Lib;
using Newtonsoft.Json;
using System;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Dynamic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.Lis.Business.ClosePatientInfoAction;
using RenneZa.Lis.Business.ConfirmAction;
using RenneZa.Lis.Business.DeleteApplyAction;
using RenneZa.Lis.Business.GrouperAction;
using RenneZa.Lis.Business.HisApplyAction;
using RenneZa.Lis.Business.ModifyApplyAction;
using RenneZa.Lis.Business.PatientInfoAction;
using RenneZa.Lis.Business.ProjectAction;
using RenneZa.Lis.Business.QueryPatientAction;
using RenneZa.Lis.Business.ReceivedPatientAction;
using RenneZa.Lis.Business.RemarkInfoAction;
using RenneZa.Lis.Business.ReturnApplyAction;
using RenneZa.Lis.Business.SampleTubeAction;
using RenneZa.Lis.Business.SendHisChargeAction;
using RenneZa.Lis.Business.UpdateApplyPatientInfoAction;
using RenneZa.Lis.Business.UpdateApplyProjectInfoAction;
using RenneZa.Lis.Business.UpdateChargeStateAction;
using RenneZa.Lis.Business.UpdateStateAction;
using RenneZa.Lis.Business.ViewModel.tcl;
using RenneZa.Lis.CAPI.Books;
using RenneZa.Lis.CAPI.Check;
using RenneZa.Lis.CAPI.Group.Bean;
using RenneZa.Lis.Collection.DeptAction;
using RenneZa.Lis.Collection.InstrumentAction;
using RenneZa.Lis.Couchbase;
using RenneZa.Lis.FrmCharge;
using RenneZa.Lis.FrmCheckCharge;
using RenneZa.Lis.FrmCheckPatient;
using RenneZa.Lis.FrmDatagridColumnSort;
using RenneZa.Lis.FrmDictSample;
using RenneZa.Lis.FrmDictStatisticsWorkload;
using RenneZa.Lis.FrmExemplarInfo;
using RenneZa.Lis.FrmExportUrl;
using RenneZa.Lis.FrmRemarkMgr;
using RenneZa.Lis.FrmRemarkMgrV2;
using RenneZa.Lis.FrmRetestInfo;
using RenneZa.Lis.FrmSamplePrint;
using RenneZa.Lis.FrmSampleTubeChoose;
using RenneZa.Lis.FrmSetting;
using RenneZa.Lis.FrmSpecimenFind;
using RenneZa.Lis.FrmWebViewer;
using RenneZa.Lis.Models;
using RenneZa.Lis.Models.Db;
using RenneZa.Lis.Models.Print;
using RenneZa.Lis.Third;
using RenneZa.Lis.Valid;
using RenneZa.His.YiBao;
using RenneZa.Lis.Agreement;
using RenneZa.Lis.Business.CheckCollectDetailAction;
using RenneZa.Lis.Valid.Check;
using RenneZa.Lis.Utils;
using RenneZa.Lis.Pdf.Manager;
using RenneZa.NetUtils;
using RenneZa.Lis.CAPI.Output;
using RenneZa.Lis.Couchbase.Manager;
using RenneZa.Api.V2.Models;
using RenneZa.Api.V2.Convert;
using RenneZa.Lis.Business.GroupTubeFieldAction;
using RenneZa.Lis.Business.PrintBcQueryAction;
using RenneZa.Api.V2;
using RenneZa.Lis.Business.LisPrintAction;
using RenneZa.Lis.Business.PrintBcReportAction;
using Microsoft.Win32;
using RenneZa.Lis.Business.UpdateBarcodeAction;
using RenneZa.Lis.Business.ReceiptAction;
using RenneZa.Lis.NetReceipt;
using RenneZa.Lis.Business.AppSampleLbAction;
using RenneZa.Print;
using System.Windows.Threading;
using RenneZa.Cs.Sockets;
using RenneZa.Cs.Sockets.Hub;
using RenneZa.Lis.Business.ComPIECEService.Action;
using RenneZa.Lis.Business.ComPIECEService.Param;
using RenneZa.Lis.Business.UpdateApplyMailAction;
using System.Runtime.CompilerServices;
using Mysoft.Map.Extensions;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.Lis.Business.LoginLogAction;
using RenneZa.Lis.FrmPrintBcConfig;

#endregion Using Directives

namespace RenneZa.Lis.Business.ViewModel
{
    partial class ApplyModel : ListViewModel<ExpandoObject>
    {
        public async Task AddApplyQueryHisInfo(string applyCode)
        {
            //检查his申请单是否存在
            var hisData = await LisApiUtils.QueryApplyInfo(applyCode, "", "", "");
            // Both a null and an empty result count as an unknown barcode.
            if (hisData == null || hisData.Count == 0)
            {
                throw new Exception("HIS中无此条码!");
            }
            // This flag is always false on this path.
            bool todayQuery = false;
            try
            {
                // IsAddApply stays true while the bill is built and saved. It is cleared on both
                // success and failure. A missing barcode throws before this point, so the flag is
                // left untouched.
                IsAddApply = true;
                // The current patient and bill are replaced before AddApplyAction fills them from
                // the HIS record. Sex starts at 1 until that record overrides it.
                ApplyBillModel.Patient = new PatientInfo() { Sex = 1 };
                // Sampling time defaults to five minutes before now; for example, 10:00 gives
                // 09:55.
                ApplyBillModel.ApplyInfo = new ApplyBill() { SamplingTime = DateTime.Now.AddMinutes(-5) };

                // Only the first HIS record is used; any further matches are ignored.
                await AddApplyAction(hisData[0]);
                await SaveApplyInfo(todayQuery);
                IsAddApply = false;
            }
            catch (Exception e)
            {
                IsAddApply = false;
                // Callers get a new plain Exception that carries only the message text, not the
                // original exception type or stack trace.
                throw new Exception(e.Message);
            }
        }


        /// <summary>
        /// The method is async void, so the caller cannot await it. An exception from
        /// ChangeApplyState is not returned to the caller.
        /// </summary>
        public async void SetApplyState(string value)
        {
            await ChangeApplyState(value);
        }

        /// <summary>
        /// The method is async void, like SetApplyState, so the caller cannot await ReportPrinted
        /// or catch its exceptions.
        /// </summary>
        public async void ReportPrintState()
        {
            await ReportPrinted();
        }

    }
}
