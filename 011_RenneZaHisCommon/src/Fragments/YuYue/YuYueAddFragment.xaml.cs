/*
 * Backs a modal dialog that registers a new reservation (预约登记) for a patient and posts it to the
 * service. The dialog class only loads its XAML, and its view model keeps the GyReservation record
 * and the lookup tables as named values through GetValue/SetValue. YuYueInfo must be set before
 * Init, which fills the sex, age-unit and reservation-type lists and defaults the type. Validate
 * checks the fields in a fixed order and stops at the first failure, then runs the base checks and
 * finally OnSave, so a passing validation is also the save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;

using RenneZa.Common.Constant;
using Newtonsoft.Json;
using Renneza.Service.Client;
using System.Web;
using System.Windows.Markup;
using System.Security.Cryptography;
using static RenneZa.His.Common.His;

namespace RenneZa.His.Common.Fragments.YuYue
{
    /// <summary>
    /// YuYueAddFragment.xaml 的交互逻辑
    /// </summary>
    public partial class YuYueAddFragment : DialogFragmentModal
    {
        public YuYueAddFragmentVM  ViewModel
        {
            get { return this.Model; }
        }
        public YuYueAddFragment()
        {
            InitializeComponent();
        }
      
    }

    /// <summary>
    /// 预约登记添加
    /// </summary>
    public class YuYueAddFragmentVM : ModalViewModel
    {
        public YuYueAddFragmentVM()
        {
            this.Title = "预约登记";
        }

        /// <summary>
        /// The record being edited and later posted; NewYuYueInfo builds one with default values.
        /// </summary>
        public GyReservation YuYueInfo
        {
            get { return (GyReservation)GetValue("YuYueInfo"); }
            set { SetValue(value, "YuYueInfo"); }
        }

        public Dictionary<string, string> SexList
        {
            get { return (Dictionary<string, string>)GetValue("SexList"); }
            set { SetValue(value, "SexList"); }
        }

        public Dictionary<string, string> AgeUnitMap { get { return (Dictionary<string, string>)GetValue("AgeUnitMap"); }
            set { SetValue(value, "AgeUnitMap"); }
        }
        public Dictionary<string, object> YuYueTypeMap { get { return (Dictionary<string, object>)GetValue("YuYueTypeMap"); }
                set { SetValue(value, "YuYueTypeMap"); } 
        }


        public string KeShiParams { get { return GetString("KeShiParams");
            }

            set { SetValue(value, "KeShiParams"); } }
        public string DoctorParams { get { return GetString("DoctorParams");
            }

            set { SetValue(value, "DoctorParams"); } 
        }


        public string AgeUnit { get { return GetString("AgeUnit");}
            set { SetValue(value, "AgeUnit"); }
        }

        public void Init()
        {
            try
            {
                if (YuYueInfo == null)
                {
                    throw new ArgumentException("未指定预约登记信息");
                }
                // Parameter string for the department selector, carrying the hospital code, with
                // single quotes written literally inside the string.
                this.KeShiParams ="{'HospitalCode': '"+his.HospitalCode+"','Scontain':true }";

                // Comma-separated parameters for the doctor selector: the hospital code, then
                // "New", then an empty last part.
                this.DoctorParams = his.HospitalCode + ",New,";
                // ToDictionary throws if the cached dictionary holds a repeated Id, and the catch
                // below turns that into the load-failure message.
                SexList = HisLocalCacheUtil.LoadBaseDict("BH02").ToDictionary(k => k.Id, v => v.Name);
                AgeUnitMap = HisLocalCacheUtil.LoadBaseDict("BH07").ToDictionary(k => k.Id, v => v.Name);
                // Keys are strings while YuYueInfo.Type is numeric, so the default Type 1
                // corresponds to key "1".
                YuYueTypeMap = new Dictionary<string, object>()
                {
                    { "1","初诊预约" } ,
                    { "2","复诊预约" } ,
                    { "3","特需预约" }
                };

                // A record with no type yet (0 or negative) defaults to 1.
                if (YuYueInfo.Type <= 0)
                {
                    YuYueInfo.Type = 1;
                }


            }
            catch (Exception ex)
            {
                // Errors, including the missing-record ArgumentException above, are shown to the
                // user rather than rethrown, so any list assigned before the failure stays in
                // place.
                ShowErrorMsg("加载初始化数据失败\r\n" + ex.Message, IconType.Error);
            }
        }

        public override bool Validate()
        {
            // Errors from an earlier attempt are cleared first, and each check adds one error tied
            // to a field name and returns at once, so only the first problem is reported.
            ClearError();
            if (string.IsNullOrEmpty(YuYueInfo.PatientName))
            {
                AddError("名称不能为空", "YuYuePatientNameField");
                return false;
            }
            if (string.IsNullOrEmpty(YuYueInfo.CardNo))
            {
                AddError("身份证号不能为空", "YuYueCardNoField");
                return false;
            }
            if (string.IsNullOrEmpty(YuYueInfo.PatientSex))
            {
                AddError("性别不能为空", "YuYueSexMingCnField");
                return false;
            }
            if (string.IsNullOrEmpty(YuYueInfo.Patientage))
            {
                AddError("年龄不能为空", "YuYuePatientageField");
                return false;
            }
            // Age must parse as a whole number above zero: "3.5" or "abc" fail here, and "0" fails
            // the next check.
            if (!int.TryParse(YuYueInfo.Patientage, out int age))
            {
                AddError("年龄必须为数字", "YuYuePatientageField");
                return false;
            }
            if(age <= 0)
            {
                AddError("年龄不能为0", "YuYuePatientageField");
                return false;
            }
            if  (string.IsNullOrEmpty(YuYueInfo.ContactNumber ))
            {
                AddError("电话号不能为空", "YuYueContactNumberField");
                return false;
            }
            var resDate = YuYueInfo.ReservationDate;
            // Rejects any time earlier than now and also any later time today, because both dates
            // then format to the same yyyy-MM-dd; a reservation a few hours ahead on the same day
            // fails, so only days from tomorrow on pass.
            if ( resDate < DateTime.Now || string.Equals(resDate.ToString("yyyy-MM-dd"), DateTime.Now.ToString("yyyy-MM-dd")))
            {
                AddError($"预约时间必须大于当前时间", "YuYueTypeField");
                return false;
            }

            // Base checks run only after all the field checks above pass.
            if (!base.Validate())
            {
                return false;
            }

            // Saving is part of validation, so true comes back only if the post succeeds.
            return OnSave();
        }

        public bool OnSave()
        {
            try
            {
               // A fresh Snowflake id is assigned on every call, so a retry after a failed post
               // sends the record under a new id.
               YuYueInfo.Id =RenneZa.Common.Util.SnowflakeTool.NextId();
                // Posts the whole record as JSON; any exception from building or sending the
                // request lands in the catch below.
                ServiceRequestV2.Post("App.GyReservation.app_add")
                   .Json()
                   .AddDataValues(YuYueInfo, true)
                   .Request();
                WdWinUtils.Alert("登记成功");
                return true;
            }
            catch (Exception ex)
            {
                // The failure is reported on the type field and false is returned, so Validate
                // fails as well.
                AddError("保存预约登记记录时失败\r\n" + ex.Message, "YuYueTypeField");
                return false;
            }
        }

        public static GyReservation NewYuYueInfo()
        {
            // Defaults for a new registration: the current hospital code, the revisit flag set,
            // and status and revisit count at zero; Type is left for Init to default.
            return new GyReservation()
            {
                HospitalCode = his.HospitalCode,
                IsReVisit = true,
                CardType = 1,
                Status = 0,
                RevisitNumber = 0,
                PatientageUnit = "1"

            };
        }

        
    }
}
