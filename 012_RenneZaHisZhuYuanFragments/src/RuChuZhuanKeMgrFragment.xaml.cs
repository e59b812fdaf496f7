/*
 * Holds a modal fragment for admission, discharge and department transfer, plus part of its view
 * model and a bed-summary model. The constructor stamps the module id and a back-reference onto
 * the view model before initialising it. Yuyue confirms with the user, loads the bed's
 * registration record and copies it into a new reservation for the selected department. It then
 * pushes a reservation-add fragment onto the fragment stack. SetYbSzhInfo builds a YB service from
 * a numeric id, and only if that service allows it, edits the inpatient record it builds from the
 * cost domain. PatientBedSummery keeps its counters in a name-keyed dictionary model.
 */
using RenneZa.His.ZhuYuan.Fragments.Cost;
using RenneZa.His.ZhuYuan.Api;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Interfaces;
using RenneZa.Common.Model;
using RenneZa.Common.Util;
using RenneZa.Emr.Models;
using RenneZa.His.Common;
using RenneZa.His.Common.Fragments;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Dip;
using RenneZa.His.Dip.Fragments;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
using RenneZa.His.ZhuYuan.Fragments.PatientInfo;
using RenneZa.ThirdParty.Interface.Utils;
using RenneZa.His.Common.Fragments.YuYue;
using RenneZa.Lis.Agreement.Model;
using RenneZa.His.YiJi.Fragments;
using RenneZa.ThirdParty.Api;
using log4net;
using RenneZa.Api.V2.His.Api;
using RenneZa.ThirdParty.Interface;

namespace RenneZa.His.ZhuYuan.Fragments
{
    /// <summary>
    /// 住院管理
    ///     --> 入出转科管理
    ///        --> 入出转科管理
    /// </summary>
    public partial class RuChuZhuanKeMgrFragment : FragmentModal
    {
        /// <summary>
        /// Copied into Model.ModuleId by the constructor; since the field is static and writable,
        /// changing it affects only fragments constructed afterwards.
        /// </summary>
        public static int MODULE_ID = 802000;
        /// <summary>
        /// Hides the base member with a getter-only view of base.Switcher; code holding a
        /// FragmentModal reference still sees the base member.
        /// </summary>
        public new IFragmentSwitcher Switcher { get => base.Switcher; }

        public RuChuZhuanKeMgrFragment()
        {
            InitializeComponent();
            // ModuleId and the fragment reference are assigned before Model.Init is called, so
            // both are already set when Init runs.
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
            Model.Init();
        }
    }

    public partial class RuChuZhuanKeMgrFragmentVM : ModalViewModel
    {
        /// <summary>
        /// Asks for confirmation, reads the registration for Bed.RegisterId, fills a fresh
        /// reservation from it and opens the reservation editor with that data.
        /// </summary>
        public async Task Yuyue()
        {
            if (WdWinUtils.AskYesNo("确定预约到该科室吗?") != MessageBoxResult.Yes)
            {
                return;
            }
            // The patient result is dereferenced below without a null check.
            ZyRegisterInfoModel patient = await ZyRegisterInfoApi.GetModel(His.Common.His.his.HospitalCode, Bed.RegisterId);
            GyReservation model = YuYueAddFragmentVM.NewYuYueInfo();

            model.ReservationNo = patient.RegisterId;
            // Booked for the same clock time one day ahead, e.g. a call at 09:30 on the 4th yields
            // 09:30 on the 5th.
            model.ReservationDate = DateTime.Now.AddDays(1);
            model.Type = 2;
            // A null ZyDoctorId leaves DoctorId null.
            model.DoctorId = patient.ZyDoctorId?.ToString();
            // Looks up the cached doctor list by ZyDoctorIdLong; the name is null when the list is
            // null or has no matching id.
            model.DoctorName = HisLocalCacheUtil.LoadDoctorList(His.Common.His.his.HospitalCode)?.Find(e => e.Id == patient.ZyDoctorIdLong)?.Name;
            // The department comes from the view model's KeShiId and KeShi, not from the patient
            // record.
            model.DeptId = KeShiId.ToString();
            model.DeptName = KeShi;
            model.PatientNo = patient.RegisterId;
            model.PatientName = patient.Name;
            model.PatientSex = patient.Sex;
            model.PyCode = PyWbCode.getPyCode(patient.Name, 9);
            model.WbCode = PyWbCode.getWbCode(patient.Name, 9);
            // Takes the first non-empty value of Telephone, then EmpTel; otherwise HkTel, even if
            // that is empty too.
            model.ContactNumber = !string.IsNullOrEmpty(patient.Telephone) ? patient.Telephone :
                                    !string.IsNullOrEmpty(patient.Telephone) ? patient.Telephone :
                                    !string.IsNullOrEmpty(patient.EmpTel) ? patient.EmpTel : patient.HkTel;

            // Takes the first non-empty value of Address, EmpName and HkAddress; otherwise
            // Telephone.
            model.ContactAddress = !string.IsNullOrEmpty(patient.Address) ? patient.Address :
                                    !string.IsNullOrEmpty(patient.EmpName) ? patient.EmpName :
                                    !string.IsNullOrEmpty(patient.HkAddress) ? patient.HkAddress : patient.Telephone;

            model.CardNo = patient.IdNo;
            model.IcdCode = patient.LeaveDiagCode;
            model.IcdName = patient.LeaveDiagName;
            // The slots are tried in order and the first one that parses wins, e.g. unparseable
            // age[0] with age[1] "5" gives "5" and 月; a failed TryParse writes 0, so if no slot
            // parses the result is "0" with 岁.
            string[] age = PatientInfoFgmVM.ConvertToAge(patient.Age);
            int tempAge = 1;
            string ageUnit = "岁";
            if (int.TryParse(age[0], out tempAge))
            {
                ageUnit = "岁";
            }
            else if (int.TryParse(age[1], out tempAge))
            {
                ageUnit = "月";
            }
            else if (int.TryParse(age[2], out tempAge))
            {
                ageUnit = "天";
            }
            model.Patientage = tempAge.ToString();
            model.PatientageUnit = ageUnit;

            // The editor receives the prepared model and is initialised before it is pushed, so it
            // opens already filled.
            var fragment = new YuYueAddFragment();
            fragment.ViewModel.YuYueInfo = model;
            fragment.ViewModel.Init();
            Fragment.FragmentStackPush(new FragmentHolder(fragment, false), -1);
        }

        /// <summary>
        /// 生辰化用医保设置
        /// </summary>
        private static async Task SetYbSzhInfo(string ybId, YBContextVM vm, CostDomain domain, string zhuYuanNo)
        {
            try
            {
                // A non-numeric ybId throws here and ends up in the catch below.
                int hospitalCode = int.Parse(ybId);
                // With vm null the context is null and is still passed on to YBService.New.
                var context = vm?.NewContext(null);
                var yBService = YBService.New(hospitalCode, context, true);
                // Returns quietly when the service does not support editing inpatient details,
                // before any patient data is built.
                if (!yBService.CanEditZhuYuanPatientInfo())
                {
                    return;
                }
                YBZhuYuanPatient patient = await ZhuYuanCostApi.BuildYBPatientWithProperty(domain, zhuYuanNo);
                // InitBuss runs with the patient's AreaType before the edit call.
                yBService.InitBuss(patient.AreaType, patient);
                yBService.EditZhuYuanPatientInfo(patient);
            }
            catch (Exception ex)
            {

                // Every failure, including the parse, is shown as an alert with the exception
                // message rather than passed up to the caller.
                WdWinUtils.Alert("设置医保信息失败!" + ex.Message);
            }
        }
    }

    /// <summary>
    /// Each counter is read with GetInt and written with SetValue under its own property name.
    /// </summary>
    public class PatientBedSummery : DictionaryModel
    {
        public PatientBedSummery()
        {
        }
        public int Total
        {
            get
            {
                return GetInt(nameof(Total));
            }
            set
            {
                SetValue(value, nameof(Total));
            }
        }

        public int EmptyBed
        {
            get
            {
                return GetInt(nameof(EmptyBed));
            }
            set
            {
                SetValue(value, nameof(EmptyBed));
            }
        }

        public int TodayRuYuan
        {
            get
            {
                return GetInt(nameof(TodayRuYuan));
            }
            set
            {
                SetValue(value, nameof(TodayRuYuan));
            }
        }

        public int TodayChuYuan
        {
            get
            {
                return GetInt(nameof(TodayChuYuan));
            }
            set
            {
                SetValue(value, nameof(TodayChuYuan));
            }
        }

        public int BingWei
        {
            get
            {
                return GetInt(nameof(BingWei));
            }
            set
            {
                SetValue(value, nameof(BingWei));
            }
        }

        public int BingJi
        {
            get
            {
                return GetInt(nameof(BingJi));
            }
            set
            {
                SetValue(value, nameof(BingJi));
            }
        }

        public int HuLiTe
        {
            get
            {
                return GetInt(nameof(HuLiTe));
            }
            set
            {
                SetValue(value, nameof(HuLiTe));
            }
        }

        public int HuLi1
        {
            get
            {
                return GetInt(nameof(HuLi1));
            }
            set
            {
                SetValue(value, nameof(HuLi1));
            }
        }

        public int HuLi2
        {
            get
            {
                return GetInt(nameof(HuLi2));
            }
            set
            {
                SetValue(value, nameof(HuLi2));
            }
        }

        public int HuLi3
        {
            get
            {
                return GetInt(nameof(HuLi3));
            }
            set
            {
                SetValue(value, nameof(HuLi3));
            }
        }
    }
}
