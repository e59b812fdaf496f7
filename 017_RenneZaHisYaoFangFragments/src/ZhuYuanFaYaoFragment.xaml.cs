using System;
using System.Linq;
using RenneZa.Common.Fragments;
using System.Windows;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using RenneZa.Common.Model.View;
using RenneZa.Common.Helper;
using RenneZa.His.Models.Db;
using RenneZa.Common.Command;
using RenneZa.His.Common.Command;
using System.Windows.Controls;
using RenneZa.His.Common;
using System.Windows.Resources;
using Renneza.Common.Util;
using RenneZa.His.Common.Helper;
using RenneZa.His.Models;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.View;
using Prism.Commands;
using Newtonsoft.Json;
using RenneZa.Api.V2;

namespace RenneZa.His.YaoFang.Fragments
{
    public partial class ZhuYuanFaYaoFragment : FragmentList
    {
        public static int MODULE_ID = 302000;

        public ZhuYuanFaYaoFragment() : base()
        {
            this.InitializeComponent();

            // Model comes from the XAML DataContext, so it exists only after InitializeComponent.
            this.Model.ModuleId = MODULE_ID;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // Fragment is set before YaoFangInit runs.
            this.Model.Fragment = this;
            this.Model.YaoFangInit();
        }

        protected override void InitialCommand()
        {
            this.Model.CommandLoad = new ActionCommand(OnCommandLoad, 500);
#if false // print: see OnCommandPrint below
            this.Model.CommandPrint = new ActionCommand(OnCommandPrint, 500);
#endif
            this.Model.CommandSubmit = new ActionCommand(this.Model.OnCommandSubmit, 1000);
            this.Model.CommandTracingRebinding = new ActionCommand(this.Model.TracingRebinding, 1000);
            this.Model.CommandGzHealthCodeVerify = new ActionCommand(this.Model.GzHealthCodeVerify, 500);
            this.Model.CommandYbQrCode = new ActionCommand(this.Model.YbQrCodeFaYao, 500);
            this.Model.CommandBindAgent = new ActionCommand(obj => this.Model.DrugSend(), 500);
            this.Model.CommandCfRowChanged = new DelegateCommand(async () => await this.Model.OnPrescriptionChange(null));

            this.Model.CommandDetailRowChanged = new DelegateCommand(async () => await Model.OnPrescriptionDetailChange(null));
        }


        #region Command
        private void OnCommandLoad(object obj)
        {
            this.Model.LoadYaoPinDatas("", "");
        }

#if false // Written against another version's print API that no part has (SetTouchSize, ZhongChuFangReportCode, HisConstant, SysConstantValue,
          // HisConfiguration.CurPrintIsSize/IsOpenWestern/WmFlag, the view model's MdtrtcertType, five prescription fields); the page's XAML binds no print command.
        private async void OnCommandPrint(object obj)
        {
            // The chosen paper size is saved before any report is built.
            HisConfiguration.SetConfig(HisConstant.PrintSizeType, this.Model.PrintSizeType);
            var list = this.Model.PrescriptionDatas.ToList().FindAll(x => x.IsSelected);

            if (list?.Count > 0)
            {
                foreach (var data in list)
                {
                    try
                    {
                        data.SetTouchSize();
                        data.SetTouchSize(true, HisConfiguration.CurPrintIsSize);

                        var parameters = data.ToDictionary();

                        parameters["diagName"] = parameters["diagName"]?.ToString() ?? "";
                        // Non-empty patient diagnosis names replace the prescription's own
                        // diagName, which is first turned from null to "".
                        parameters["diagName"] = string.IsNullOrEmpty(Model.PatientDiagNames) ? parameters["diagName"] : Model.PatientDiagNames;
                        // The report type is 3 when IsTuiReGe is 1, else YaofangType when
                        // IsOpenWestern is 1, else CfType.
                        var reportcode = HisUtils.ZhongChuFangReportCode(HisUtils.StrToInt32(data.ExtCf), HisUtils.StrToInt32(data.FuCount), data.IsTuiReGe==1? 3 : (HisConfiguration.IsOpenWestern == 1 ? data.YaofangType : data.CfType));
                        // The report code is kept unless exactly one of "WmFlag is 1" and
                        // "MdtrtcertType is 1" holds; only that mismatch reaches the check below.
                        if(!((HisConfiguration.WmFlag==1 && Model.MdtrtcertType == 1) || (HisConfiguration.WmFlag != 1 && Model.MdtrtcertType != 1)))
                        {
                            // Takes the first detail row, so at least one detail row must be
                            // loaded; any exception here is caught below and shown as a warning.
                            var nowCfNo = ((IList<ZyPrescriptionDetail>)Model.PrescriptionDetailDatas)[0].PrescriptNo;
                            // PrescriptionDatas is non-empty here, because the selected list was
                            // drawn from it.
                            var firstCfNo = this.Model.PrescriptionDatas.First().PrescriptNo;
                            if (!(nowCfNo.Equals(firstCfNo) && Model.HaveDrugJs(Model.PrescriptionDetailDatas)))
                            {
                                // The report code becomes "no" unless the first detail row belongs
                                // to the first prescription and HaveDrugJs holds for the details.
                                reportcode = "no";
                            }
                            else
                            {
                                var printType = SysConstant.CfPrintType;
                                if (SysConstantValue.DrugStorePrintJs.Equals(printType)) reportcode = "His.ZhuYuan.ZhongFaYao.CfI";
                            }
                        }
                        ReportHelper.PrintThrow(reportcode, parameters, Model.IsPreview, (val) =>
                        {

                        });
                    }
                    catch (System.Exception ex)
                    {
                        // A failure skips only this prescription; the loop goes on with the next
                        // one.
                        Messager.Warning($"报表初始化失败，{ex.Message}");
                    }
                }
            }
        }

#endif
        #endregion
        #region Method

        protected override bool OnFocusMoveOutside()
        {

            this.Model.BeginDateFocus = true;
            return true;
        }
        #endregion

        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // An empty selection leaves every IsSelected flag unchanged, so print still uses the
            // last non-empty selection.
            if (DataGrid?.SelectedItems?.Count > 0)
            {
                foreach (var item in this.Model.PrescriptionDatas)
                {
                    item.IsSelected = false;
                }
                foreach (YaoFangPrescription select in DataGrid.SelectedItems)
                {
                    select.IsSelected = true;
                }
            }
        }
    }
}
