/*
 * Shows a patient's department consultation records in a modal. The fragment's constructor stores
 * the department and patient codes on its model, and once the fragment has loaded it calls
 * InitDatas. InitDatas builds lookup maps for status, department names and doctor names, then
 * fetches the consult list from the service. Any failure is shown in a message box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// Each property reads and writes its value through GetValue/SetValue, under a string key equal
    /// to the property's name.
    /// </summary>
    public class DeptConsultRecordViewModel : ModalViewModel
    {
        public Dictionary<object, object> DeptMap
        {
            get
            {
                return (Dictionary<object, object>)GetValue("DeptMap");
            }
            set
            {
                SetValue(value, "DeptMap");
            }
        }
        public Dictionary<object, object> UserMap
        {
            get
            {
                return (Dictionary<object, object>)GetValue("UserMap");
            }
            set
            {
                SetValue(value, "UserMap");
            }
        }
        public Dictionary<object, object> StatusMap
        {
            get
            {
                return (Dictionary<object, object>)GetValue("StatusMap");
            }
            set
            {
                SetValue(value, "StatusMap");
            }
        }
        public List<ZyDeptConsult> Consults
        {
            get
            {
                return (List<ZyDeptConsult>)GetValue("Consults");
            }
            set
            {
                SetValue(value, "Consults");
            }
        }

        /// <summary>
        /// Set by the fragment constructor, then read by InitDatas for the request, so it must be
        /// set before loading.
        /// </summary>
        public string DeptCode { get; set; }

        public string PatientCode { get; set; }

        /// <summary>
        /// async void, so callers cannot await it. The maps are filled before the await, so they
        /// already exist when Consults is set.
        /// </summary>
        internal async void InitDatas()
        {
            try
            {
                Loading?.Show();
                StatusMap = new Dictionary<object, object>() { { 1, "已回复" }, { 0, "待回复"} };
                // ToDictionary throws on a duplicate DeptCode; the catch reports it, and Consults
                // is then never fetched.
                DeptMap = HisLocalCacheUtil.LoadTableAllData(HisLocalCacheUtil.Department).ToDictionary(k => k.DeptCode, v => v.DeptName);
                UserMap = HisLocalCacheUtil.LoadTableAllData(HisLocalCacheUtil.Doctor_Info).ToDictionary(k => k.DoctCode, v => v.DoctName);

                this.Consults = await ServiceRequestV2.Get(ApiNames.Zy.Advice.GetConsults).Arg("deptCode", DeptCode).Arg("patientCode", PatientCode).RequestList<ZyDeptConsult>();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            // Placed after the catch so the loading indicator is hidden whether loading
            // succeeded or threw.
            Loading?.Hide();
        }
    }

    public partial class DeptConsultRecordFragment : FragmentModal
    {
        public DeptConsultRecordFragment(string dept, string patient)
        {
            InitializeComponent();

            this.Model.DeptCode = dept;
            this.Model.PatientCode = patient;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);

            // Not awaited: the load handler returns before the consults arrive.
            this.Model.InitDatas();
        }
    }
}
