using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using BribeFen.TDataDriver;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class UploadCostDetailToFenlaZoMgrFgmVM : ListViewModel<object>, IYbProcessMessage
    {
        /// <summary>
        /// The keys under which the page's properties are stored (GetValue/SetValue): each is the
        /// property's own name, as the view model's other properties are keyed.
        /// </summary>
        private static class ViewProps
        {
            public const string BeginProperty = nameof(Begin);
            public const string CaseSettingsCommandProperty = nameof(CaseSettingsCommand);
            public const string CleanCommandProperty = nameof(CleanCommand);
            public const string CommandPageProperty = nameof(CommandPage);
            public const string CostTypeMapProperty = nameof(CostTypeMap);
            public const string CostTypeProperty = nameof(CostType);
            public const string DoctorIdProperty = nameof(DoctorId);
            public const string DoctorMapProperty = nameof(DoctorMap);
            public const string EndProperty = nameof(End);
            public const string IsReuploadEnableProperty = nameof(IsReuploadEnable);
            public const string IsYjEnableProperty = nameof(IsYjEnable);
            public const string KeShiIdProperty = nameof(KeShiId);
            public const string KeShiMapProperty = nameof(KeShiMap);
            public const string KeyProperty = nameof(Key);
            public const string Mgr3501Property = nameof(Mgr3501);
            public const string Mgr3503Property = nameof(Mgr3503);
            public const string Mgr3505Property = nameof(Mgr3505);
            public const string PatientListProperty = nameof(PatientList);
            public const string PatientProperty = nameof(Patient);
            public const string PatientUploadListProperty = nameof(PatientUploadList);
            public const string SearchCommandProperty = nameof(SearchCommand);
            public const string SelectedPatientUploadProperty = nameof(SelectedPatientUpload);
            public const string SellectAllCommandProperty = nameof(SellectAllCommand);
            public const string ServiceMapProperty = nameof(ServiceMap);
            public const string ServiceUploadStatusMapProperty = nameof(ServiceUploadStatusMap);
            public const string SexMapProperty = nameof(SexMap);
            public const string TimeTypeProperty = nameof(TimeType);
            public const string TypeMapProperty = nameof(TypeMap);
            public const string TypeProperty = nameof(Type);
            public const string UpdateStatusMapProperty = nameof(UpdateStatusMap);
            public const string UpdateStatusProperty = nameof(UpdateStatus);
            public const string UploadCommandProperty = nameof(UploadCommand);
        }

        /// <summary>
        /// Told by the insurance panel when a cost-detail upload has finished: the list reloads at
        /// the current page.
        /// </summary>
        void IYbProcessMessage.OnYBUploadCostDetailOk()
        {
            ShowErrorMsg("明细上传成功", IconType.Success);
            GoLoadDataAsync(this.PageIndex);
        }

        void IYbProcessMessage.OnYBMessageProcess(string msg)
        {
            this.ShowErrorMsg(msg, IconType.Info);
        }

        /// <summary>
        /// 上传参数设置: the settings dialog is filled from SYS_PA_100324 and saved back to it
        /// (.6's ApplyNodeConfig, SaveConfigAsync and ExecuteSubmit do the steps).
        /// </summary>
        private void OnCaseSettingsCommand(object obj)
        {
            string configJson = HisModule.HisParam(base.ModuleId, HisSysParam.SYS_PA_100324, "", false);

            var data = new WorkDriverManager();
            data.LoadWork("UploadPatientSettings", typeof(EditUploadSettingsFgm), "business.xml", Encoding.UTF8);

            var fgm = new EditUploadSettingsFgm()
            {
                Width = double.NaN,
                Height = double.NaN
            };
            var work = data.GetWork("EditUploadSettingsVm");
            // SaveConfigAsync stores the node bound here, read back from the input under this name.
            work.BindingView("ConfigJson", fgm.mainPanel).InitDataDriver(node => ApplyNodeConfig(fgm, configJson, node));
            work.OnSubmitEvent = input => SaveConfigAsync(input, work);

            var dialog = new FragmentDialogWindow(fgm);
            fgm.ActionSubmited = m => ExecuteSubmit(work, dialog, fgm.Model);
            dialog.ShowDialog();
        }

        /// <summary>
        /// The data of one upload record: the cost-detail services (YjServiceIds) send the visit's
        /// cost rows (outpatient when the record's MzOrZy is 1), one YjUploadMode each, under "Data";
        /// every other service sends the visit's cost items read by UploadSingle.
        /// </summary>
        private async Task<Dictionary<string, object>> DoFee(object patient, YbGyPriberixUpload up)
        {
            if (YjServiceIds.Contains(up.ServiceId))
            {
                Dictionary<string, object> costs = up.MzOrZy == 1
                    ? await uploadOutCostDetail(patient)
                    : await uploadInpatientCostDetail(patient);
                return new Dictionary<string, object> { ["Data"] = costs["costs"] };
            }
            return await UploadSingle(patient);
        }
    }
}
