/*
 * View model and dialog for picking a department's staff: the view model loads doctor lists and a
 * head-staff name map from the local cache, scoped to the current department, and holds the chosen
 * names. Three of the selections are required and are re-checked for emptiness on every set. Init
 * must be called before the lists are bound, since the constructor only sets the title.
 */
using RenneZa.Common.Fragments;

namespace RenneZa.Emr.Main.Fragments.HuanZhe
{
    using System.Windows.Controls;
    using System.Collections.Generic;
    using System.Linq;
    using RenneZa.Common.Model;
    using RenneZa.Common.Model.View;
    using RenneZa.His.Common;
    using RenneZa.His.Common.HisCache;
    using System;

    public class PatientZhuanKeFgmVM : ModalViewModel
    {
        public PatientZhuanKeFgmVM()
        {
            Title = "ک=";
        }

        public List<CachedDoctor> KeShiDoctorList
        {
            get { return (List<CachedDoctor>)GetValue(); }
            set { SetValue(value); }
        }

        public List<CachedDoctor> TraineeDoctorList
        {
            get { return (List<CachedDoctor>)GetValue(); }
            set { SetValue(value); }
        }


        public List<object> ZhuYuanDoctorList
        {
            get { return (List<object>)GetValue(); }
            set { SetValue(value); }
        }

        /**
         * 科室护士对应的map
         */
        public Dictionary<object, object> KeShiNurseMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        [Validate]
        public string KeZhuRen
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                // SetValue runs before Validate, so an empty value is still stored and only
                // flagged as an error.
                Validate(() => !string.IsNullOrEmpty(value), "ۙݑػ", nameof(KeZhuRen));
            }
        }

        [Validate]
        public string ZhuRen
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                Validate(() => !string.IsNullOrEmpty(value), "ڃݑػ", nameof(ZhuRen));
            }
        }

        /// <summary>
        /// Unlike its neighbours, this selection has no Validate call and may stay empty.
        /// </summary>
        public string ZhuZiDoctor
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [Validate]
        public string ZhuYuanDoctor
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                Validate(() => !string.IsNullOrEmpty(value), "סԺҽ", nameof(ZhuYuanDoctor));
            }
        }

        public string TraineeDoctor
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
            }
        }

        public string Nurses
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
            }
        }

        public void Init()
        {
            try
            {
                //科主任列表改为取医师列表里科室id匹配的
                var doctorList = LocalCachedQuery<CachedDoctor>.New().Query();
                // Keeps only doctors whose DeptCode matches the current department and whose
                // IsDoctor is 1; a null cache result leaves the list null.
                KeShiDoctorList = doctorList?.FindAll(d => d.DeptCode == His.his.DepartmentIdInt && d.IsDoctor == 1);
                // Both properties get the same list instance, so both dropdowns show identical
                // entries.
                TraineeDoctorList = KeShiDoctorList;
                // Filled by a named cached SQL query keyed by the department id, not from
                // doctorList.
                ZhuYuanDoctorList = HisLocalCacheUtil.ListBySqlId("CachedDoctor.ListHeadByDeptCode", His.his.DepartmentId);

                // Keys are Id as text and values are names; this takes IsHead == 1 from every
                // department, and a repeated Id would make ToDictionary throw.
                KeShiNurseMap = doctorList?.FindAll(d => d.IsHead == 1).ToDictionary<CachedDoctor, object, object>(k => k.Id.ToString(), v => v.Name);

            }
            catch (System.Exception e1)
            {
               
                System.Console.WriteLine(e1.Message);
                // Rethrows with the original stack after printing the message.
                throw;
            }
        }
    }

    /// <summary>
    /// PatientZhuanKeFgm.xaml 的交互逻辑
    /// </summary>
    public partial class PatientZhuanKeFgm : DialogFragmentModal
    {
        public static int MODULE_ID = 906001;

        public PatientZhuanKeFgm()
        {
            InitializeComponent();

            // Tags the dialog's model with this module's id once the XAML is loaded.
            Model.ModuleId = MODULE_ID;
        }
    }
}
