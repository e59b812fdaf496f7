/*
 * Holds the editable fields of a hospital authorization record for a modal edit dialog. Each field
 * is stored and read back through the base ModalViewModel under a string key equal to its property
 * name. Setters of the required fields store the value first and then run a check on that same
 * value, with a message keyed to the property, so each edit gets its own error. The timing fields
 * match the settings that ShowAuthFragmentVM reads from the authorization record to decide when
 * reminders start and how often they repeat.
 */
using System;
using RenneZa.Common.Fragments;
using System.Windows;
using RenneZa.Common.Model;
using RenneZa.His.Models.Db;
using RenneZa.Api.V2.His.Api;

namespace RenneZa.Admin.Fragments.Authorization
{
    public class EditAuthFragmentVM : ModalViewModel
    {

        public EditAuthFragmentVM()
            : base()
        {
            Title = "编辑医院授权";
            // Defaults to 1; ShowAuthFragmentVM reads the matching setting on the authorization
            // record as minutes, so a new record repeats its reminder every minute unless this is
            // changed.
            ShowInterval = 1;
        }

        [Validate]
        public String HospName
        {
            get
            {
                return GetString("HospName");
            }
            set
            {
                SetValue(value, "HospName");
                // IsNullOrEmpty rejects null and an empty string but lets a name made only of
                // spaces pass; the check runs only when the setter is called, so a field never
                // assigned is not checked here.
                Validate( () => {
                    return !String.IsNullOrEmpty(value);
                }, "医院名称不能为空", "HospName");
            }
        }
        [Validate]
        public String HospCode
        {
            get
            {
                return GetString("HospCode");
            }
            set
            {
                SetValue(value, "HospCode");
                Validate(() =>
                {
                    return !String.IsNullOrEmpty(value);
                }, "医院代码不能为空", "HospCode");
            }
        }
        public Boolean IsAuthEnable
        {
            get
            {
                return GetBool("IsAuthEnable");
            }
            set
            {
                SetValue(value, "IsAuthEnable");
            }
        }

        public DateTime? EndDate
        {
            get
            {
                return (DateTime?)GetValue("EndDate");
            }
            set
            {
                SetValue(value, "EndDate");
                // Only null fails; any date is accepted, even one that has already passed.
                Validate(() =>
                {
                    return (value != null);
                }, "截止日期不能为空", "EndDate");

            }
        }

        /// <summary>
        /// When the record's matching flag is set, ShowAuthFragmentVM opens its prompt on timer
        /// ticks once the reminder window has begun.
        /// </summary>
        public Boolean IsLockLogin
        {
            get
            {
                return GetBool("IsLockLogin");
            }
            set
            {
                SetValue(value, "IsLockLogin");
            }
        }

        [Validate]
        public String LoginAuthCode
        {
            get
            {
                return GetString("LoginAuthCode");
            }
            set
            {
                SetValue(value, "LoginAuthCode");
                Validate(() =>
                {
                    return !String.IsNullOrEmpty(value);
                }, "授权码不能为空", "LoginAuthCode");
            }
        }

        public Boolean IsShowMessage
        {
            get
            {
                return GetBool("IsShowMessage");
            }
            set
            {
                SetValue(value, "IsShowMessage");
            }
        }

        public int ShowInterval
        {
            get
            {
                return GetInt("ShowInterval");
            }
            set
            {
                SetValue(value, "ShowInterval");
            }
        }

        /// <summary>
        /// Number of days before EndDate at which checks begin: with EndDate 10 days away and
        /// BeforeDays 7, the reminder stays off for 3 more days.
        /// </summary>
        public int BeforeDays
        {
            get
            {
                return GetInt("BeforeDays");
            }
            set
            {
                SetValue(value, "BeforeDays");
            }
        }

        [Validate]
        public String ShowMessage
        {
            get
            {
                return GetString("ShowMessage");
            }
            set
            {
                SetValue(value, "ShowMessage");
                Validate(() =>
                {
                    return !String.IsNullOrEmpty(value);
                }, "显示信息不能为空", "ShowMessage");
            }
        }

        public String DipAuthCode
        {
            get
            {
                return GetString("DipAuthCode");
            }
            set
            {
                SetValue(value, "DipAuthCode");
            }
        }
    }
}
