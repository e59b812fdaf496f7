/*
 * Shows a patient's diagnoses as a list of checkable items and keeps Diagnosis equal to the names
 * of the selected items joined by semicolons. Setting PatientCode looks up a patient id, and
 * assigning that id to PatientId makes the control reload DiagList, which then rebuilds Diagnosis.
 * BusType chooses which service each step calls, and changing it does not reload anything, so it
 * must be set before PatientCode or PatientId. Errors in either async step are written to the
 * console and not passed on.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Newtonsoft.Json;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common.Command;
using RenneZa.Emr.Models.Db;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;


namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// ZhenDuanListControl.xaml 的交互逻辑
    /// </summary>
    public partial class ZhenDuanListControl : UserControl
    {
        public static readonly DependencyProperty DiagListProperty =
            DependencyProperty.Register("DiagList", typeof(ObservableCollection<DiagnosisItem>), typeof(ZhenDuanListControl),
                new PropertyMetadata(null));

        /// <summary>
        /// The default is 0, not null, and the change callback runs only when the value really
        /// changes, so setting the same id again does not reload the list.
        /// </summary>
        public static readonly DependencyProperty PatientIdProperty =
            DependencyProperty.Register("PatientId", typeof(long?), typeof(ZhenDuanListControl),
                new PropertyMetadata(0L, OnPatientIdChanged));

        /// <summary>
        /// The change callback fires only for a new value, so setting the same code twice does not
        /// look up the id again.
        /// </summary>
        public static readonly DependencyProperty PatientCodeProperty =
            DependencyProperty.Register("PatientCode", typeof(string), typeof(ZhenDuanListControl),
                new PropertyMetadata("", OnPatientCodeChanged));

        public static readonly DependencyProperty BusTypeProperty =
            DependencyProperty.Register("BusType", typeof(string), typeof(ZhenDuanListControl),
                new PropertyMetadata(""));

        /// <summary>
        /// 诊断文本初始化
        /// </summary>
        public static readonly DependencyProperty DiagnosisProperty =
            DependencyProperty.Register("Diagnosis", typeof(string), typeof(ZhenDuanListControl),
                new PropertyMetadata(""));
        public ZhenDuanListControl()
        {
            // The registered default is null, so each instance gets its own collection here,
            // before InitializeComponent, so that XAML bindings find a non-null list.
            DiagList = new ObservableCollection<DiagnosisItem>();
            InitializeComponent();
        }

        public ObservableCollection<DiagnosisItem> DiagList
        {
            get => (ObservableCollection<DiagnosisItem>)GetValue(DiagListProperty);
            set => SetValue(DiagListProperty, value);
        }

        public long? PatientId
        {
            get => (long?)GetValue(PatientIdProperty);
            set => SetValue(PatientIdProperty, value);
        }
        //更新诊断列表控件的DiagList属性
        private static void OnPatientIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ZhenDuanListControl)?.RefreshDiagList();
        }

        public string PatientCode
        {
            get => (string)GetValue(PatientCodeProperty);
            set => SetValue(PatientCodeProperty, value);
        }

        public string BusType
        {
            get => (string)GetValue(BusTypeProperty);
            set => SetValue(BusTypeProperty, value);
        }
        //个人诊断时，通过诊断签点击条，设置patientId
        private static void OnPatientCodeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ZhenDuanListControl)?.SetPatientIdByCode();
        }

        /// <summary>
        /// Converts a patient code into PatientId, and setting PatientId then starts
        /// RefreshDiagList through its change callback.
        /// </summary>
        private async void SetPatientIdByCode()
        {
            try
            {
                // An empty or null code leaves PatientId unchanged.
                if (!string.IsNullOrEmpty(PatientCode))//个人诊断时，诊断签点击条，除了设置PatientCode，PatientId没有设置
                {
                    if ("InPatient".Equals(BusType))
                    {
                        // For in-patients the id comes from a base-data service call.
                        PatientId =
                            await ServiceRequestV2.Get("RenneZa.HIS.BaseData.api/PatientHome/GetHomePatientIdByCode").Arg("patientCode", PatientCode).RequestOne<long>("GET");
                    }
                    else
                    {
                        // If the reply does not parse as a long, PatientId keeps its old value and
                        // no reload happens.
                        if (long.TryParse(await PatientInfoApi.GetPatientIdByCode(His.Common.His.his.HospitalCode, PatientCode), out var result))
                        {
                            PatientId = result;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// 诊断列表初始化
        /// </summary>
        private async void RefreshDiagList()
        {
            try
            {
                // Cleared first, so a null PatientId or a failed request leaves an empty list.
                DiagList.Clear();
                if (PatientId != null)
                {
                    if ("InPatient".Equals(BusType))
                    {
                        //获取该病人的诊断列表
                        await PatientDiagnosisRecApi.List(PatientId.Value, false);
                        //向gms查询数据
                        foreach (var zd in await ServiceRequestV2
                            .Get("Renneza.Gms.Patient.Diagnosis.API/PatientDiagnosis/GetDiagByPatientId")
                            .Arg("patientId", PatientId.Value)
                            .Arg("tenantCode", RenneZa.His.Common.His.his.HospitalCode)
                            .RequestList<MzDiagRecord>("GET"))
                        {
                            // Only the ICD name is copied, and each item starts selected.
                            DiagList.Add(new DiagnosisItem { Name = zd.IcdName, IsSelected = true });
                        }
                    }
                    else
                    {
                        var dataList = await PatientDiagnosisRecApi.List(PatientId.Value, false);
                        // If the first request (flag false) returns nothing, the same request is
                        // repeated with the flag true.
                        if (!dataList.Any())
                        {
                            dataList = await PatientDiagnosisRecApi.List(PatientId.Value, true);
                        }
                        // The JSON round trip copies the records into DiagnosisItem objects by
                        // matching property names; fields with no match keep their defaults.
                        foreach (var zd in JsonConvert.DeserializeObject<List<DiagnosisItem>>(JsonConvert.SerializeObject(dataList)))
                        {
                            // Every loaded item starts selected, so Diagnosis first lists all
                            // names.
                            zd.IsSelected = true;
                            DiagList.Add(zd);
                        }
                    }
                }
                // Rebuilds the text right after loading, because adding items does not run the
                // checkbox command.
                UpdateDiagnosis(null);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        public string Diagnosis
        {
            get => (string)GetValue(DiagnosisProperty);
            set => SetValue(DiagnosisProperty, value);
        }
        /// <summary>
        /// 执行CheckBoxCommand命令，更改诊断列表控件的Diagnosis属性
        /// </summary>
        public ICommand CheckBoxCommand => new ActionCommand(UpdateDiagnosis, 500);

        /// <summary>
        /// The parameter is not used, so both the command and RefreshDiagList can call this method.
        /// </summary>
        private void UpdateDiagnosis(object parameter)
        {
            var diags = DiagList.ToList().FindAll(zd => zd.IsSelected).Select(zd => zd.Name);
            // For items A (selected), B (not selected) and C (selected), Diagnosis becomes "A;C".
            // With no selected items it becomes an empty string.
            Diagnosis = string.Join(";", diags);
        }
    }
}
