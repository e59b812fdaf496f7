using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.View;
using Renneza.Service.Client;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// Message templates of the station menu.
    /// </summary>
    internal static class ErrorMsg
    {
        /// <summary>
        /// A required person (the argument names whom) is not set for the patient.
        /// </summary>
        public const string E003 = "未找到患者的执行{0}";
    }

    /// <summary>
    /// The logged-in user as the station menu reads it: Load copies the session's (His.his) id and name.
    /// </summary>
    internal class UserCommon
    {
        public static readonly UserCommon Instance = new UserCommon();

        public long UserId { get; private set; }

        public string Name { get; private set; }

        public void Load()
        {
            UserId = RenneZa.His.Common.His.his.UserId;
            Name = RenneZa.His.Common.His.his.UserName;
        }
    }

    /// <summary>
    /// Patient type of the medical-technology (YiJi) pages opened from the ward: Init sets the inpatient type.
    /// </summary>
    internal class YiJiCommon
    {
        public static readonly YiJiCommon Instance = new YiJiCommon();

        /// <summary>
        /// 1 outpatient, 2 inpatient; null until Init.
        /// </summary>
        public int? PatientType { get; private set; }

        public void Init()
        {
            PatientType = 2;
        }
    }

    /// <summary>
    /// The patient chosen in the station menu and its type, handed to the menu's subscriber.
    /// </summary>
    public class SelectedPatientEventArgs
    {
        public ZhuYuanRegisterInfo PatientInfo { get; set; }

        public int PatientType { get; set; }
    }

    /// <summary>
    /// Names of the parameters of the vital-signs query.
    /// </summary>
    internal static class ServiceParamName
    {
        public const string PatientIds = "patientIds";
        public const string TargetDate = "targetDate";
        public const string SignsType = "signsType";
    }

    /// <summary>
    /// One recorded vital sign of a patient (date yyyy-MM-dd, time HH:mm).
    /// </summary>
    public class YiZhuSignsInfo
    {
        public string PatientId { get; set; }
        public string RecDate { get; set; }
        public string RecTime { get; set; }
        public string SignsValue { get; set; }
    }

    /// <summary>
    /// Result of the skin-test order sync.
    /// </summary>
    public class ZyTrScrSyncYizhuReuslt
    {
        public bool? Success { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// Batch temperature entry: the checked patients with their latest temperature; saving posts the entered
    /// values as the patients' temperature readings of the current minute.
    /// </summary>
    internal class SavePatientBodyHeatFragment : FragmentModal
    {
        private readonly List<ZhuYuanRegisterInfo> patients;

        public SavePatientBodyHeatFragment(List<ZhuYuanRegisterInfo> patients)
        {
            this.patients = patients;
            DataContext = new ModalViewModel { Title = "批量体温" };
            Content = new DataGrid
            {
                ItemsSource = patients,
                AutoGenerateColumns = false,
                Columns =
                {
                    new DataGridTextColumn { Header = "床号", Binding = new System.Windows.Data.Binding("BedNo"), IsReadOnly = true },
                    new DataGridTextColumn { Header = "姓名", Binding = new System.Windows.Data.Binding("Name"), IsReadOnly = true },
                    new DataGridTextColumn { Header = "体温", Binding = new System.Windows.Data.Binding("BodyTemperature") },
                },
            };
        }

        protected override async void OnCommandSubmit(object obj)
        {
            var now = DateTime.Now;
            var rows = patients.Where(p => !string.IsNullOrWhiteSpace(p.BodyTemperature)).Select(p => new YiZhuSignsInfo
            {
                PatientId = p.RegisterId,
                RecDate = now.ToString("yyyy-MM-dd"),
                RecTime = now.ToString("HH:mm"),
                SignsValue = p.BodyTemperature,
            }).ToList();
            try
            {
                await ServiceRequestV2.Post("/ZyNursing/SavePatientSigns").Add(ServiceParamName.SignsType, "Ty").Add("signs", rows).RequestAsync();
                ParentFragment?.FragmentClose(this);
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message);
            }
        }
    }

    public partial class StationMenuViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// Raised when the nurse has entered orders for a patient (the patient and its type).
        /// </summary>
        public Action<SelectedPatientEventArgs> ActionSubmited { get; set; }
    }
}

namespace RenneZa.His.ZhuYuan.Fragments.TryScreen
{
    /// <summary>
    /// One order sent to the skin-test sync: order number and text, medical flag, registration, status.
    /// </summary>
    public class YizhuModel
    {
        public long Yz { get; set; }
        public string YzText { get; set; }
        public string YzYlbz { get; set; }
        public string ZyId { get; set; }
        public int Status { get; set; }
    }
}
