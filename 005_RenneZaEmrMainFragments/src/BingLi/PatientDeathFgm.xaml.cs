/*
 * Shows a modal dialog for a patient's death record whose form is built and saved through a
 * data-management work engine. The fragment constructor hands itself and its report element to the
 * view-model. Init must run after that, because it reads Fragment.contentCtrl. Init runs the
 * "RunMoudle" work to fill that content control and keeps the WorkDriver it returns. Save and
 * print preview reuse that driver and interface. Save collects the form values and runs
 * "SaveObject". Selecting the second tab runs "Printing", remaps the collected values and fills a
 * report template.
 */
using RenneZa.Common.Model.View;
using RenneZa.Emr.Models.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using RenneZa.Common.Fragments;
using RenneZa.BribeFen.Fragments;
using RenneZa.Common.Command;
using RenneZa.Emr.Models.Model;
using BribeFen.TDataDriver;
using BribeFen.TDataWork;
using Axgregn6Lib;
using RenneZa.Common.Helper;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// PatientDeathFgm.xaml 的交互逻辑
    /// </summary>
    public partial class PatientDeathFgm : DialogFragmentModal
    {
        public static int MODULE_ID;
        public PatientDeathFgm()
        {
            InitializeComponent();

            Model.ModuleId = MODULE_ID;
            // Must happen before Init is called, since Init places the work's UI into this
            // fragment's contentCtrl.
            Model.Fragment = this;
            // Connects the view-model's report helper to this view's Report element, so preview
            // output appears there.
            Model.Report.Binding(Report);
        }
    }

    public class PatientDeathFgmVM : ModalViewModel
    {
        private TDataMgrFgmVM DataMgrFgmVm { get; set; }
        private TDataMgrInterface MgrInterface { get; set; }
        private PatientModel Patient { get; set; }
        private WorkDriver WorkDriver { get; set; }
        public ICommand SaveCommand
        {
            get { return (ICommand)GetValue("SaveCommand"); }
            set { SetValue(value, "SaveCommand"); }
        }
        public PatientDeathFgm Fragment { get; internal set; }
        public int TabSelectedIndex
        {
            get { return GetInt("TabSelectedIndex"); }
            set
            {
                SetValue(value, "TabSelectedIndex");
                // Index 1 is the second tab. Each switch to it rebuilds the preview from fresh
                // work results, not a cached copy.
                if (value == 1)
                {
                    PreviewPrinter();
                }
            }
        }
        public ReportHelper Report { get; set; }
        public PatientDeathFgmVM()
        {
            Title = "死亡记录详情";
            Report = ReportHelper.New();
            SaveCommand = new ActionCommand(OnSaveCommand, 500);
        }
        public void Init(PatientModel patient)
        {
            try
            {
                Patient = patient;
                var frag = new TDataMgrFgm();
                DataMgrFgmVm = frag.ViewModel;
                // The "MR" and "PatientDetail.Death" arguments select which configured work set
                // the manager loads. Later RunWork calls depend on this.
                DataMgrFgmVm.Init(HisModule.HisSystem, "MR", "PatientDetail.Death", typeof(PatientDeathFgmVM), "死亡记录");
                MgrInterface = DataMgrFgmVm.Interface;
                var dict = NewContext();
                dict["contentCtrl"] = Fragment.contentCtrl;
                // The work reads contentCtrl from the context and writes back a "WorkDriver"
                // entry, which is read next. If that entry is not a WorkDriver, the field becomes
                // null and a later save fails inside its catch.
                MgrInterface.RunWork("RunMoudle", dict);
                WorkDriver = dict["WorkDriver"] as WorkDriver;
            }
            catch (Exception e)
            {
                ShowErrorMsg("初始化失败：" + e.Message);
            }
        }
        private TDataWorkContext NewContext()
        {
            var dict = DataMgrFgmVm.NewContext();
            // Each work call receives the patient id as a string and the patient code, so saving
            // and printing target the same patient.
            dict["AppParams"] = new Dictionary<string, object>
            {
                {"PatientId", Patient.Id.ToString()},
                {"PatientCode", Patient.PatientCode},
            };
            return dict;
        }
        private void OnSaveCommand(object obj)
        {
            try
            {
                // ExcuteWork gathers the current form state. Its "contentCtrl" entry holds the
                // field values, and this becomes null if that entry is not a dictionary.
                var dict = WorkDriver.ExcuteWork()["contentCtrl"] as IDictionary<string, object>;
                var dict2 = NewContext();
                dict2["objValue"] = dict;
                MgrInterface.RunWork("SaveObject", dict2);
                ShowSuccessMsg("保存成功");
            }
            catch (Exception e)
            {
                ShowErrorMsg("保存失败：" + e.Message);
            }
        }
        private void PreviewPrinter()
        {
            try
            {
                var dict = NewContext();
                MgrInterface.RunWork("Printing", dict);
                IDictionary<string, object> nameValues;
                // When "Printing" leaves no usable PrintParams, an error is shown but preview
                // continues with an empty parameter set.
                if (!(dict["PrintParams"] is IDictionary<string, object> dictNameValue))
                {
                    nameValues = new Dictionary<string, object>();
                    ShowErrorMsg("打印数据收集失败！");
                }
                else
                    nameValues = dictNameValue;

                // NVPList maps a collected name to a report name. For example, if PrintParams
                // holds "X"=5 and NVPList holds "X"→"Y", then "Y"=5 is added and "X" is kept.
                foreach (var dv in dict["NVPList"] as IDictionary<string, object>)
                {
                    if (nameValues.TryGetValue(dv.Key, out var mappedValue))
                        nameValues[dv.Value.ToString()] = mappedValue;
                }
                Report.TemplateId = HisModule.HisReport(ModuleId, "BaoabtPrint", "");
                Report.LoadTemplate();
                Report.AddParams(nameValues);
                // An empty table is supplied, so the values in the preview come from the
                // parameters added above.
                Report.FillData(new DataTable());
            }
            catch (Exception e)
            {
                ShowErrorMsg("打印失败：" + e.Message);
            }
        }
    }
}
