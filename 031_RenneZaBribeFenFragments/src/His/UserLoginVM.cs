/*
 * Login dialog view model: it builds the login account from the chosen organisation and user,
 * posts it with the hashed password to the integration login endpoint, and copies the returned
 * user, extension and hospital data into the shared His session object and its static flags.
 * OrganInfo must be assigned before UserInfo, because the account prefix is read from OrganCode
 * when UserInfo is set. Every outcome, including a failure while the session is being filled in,
 * is shown to the user as a message.
 */
using System;
using System.Windows.Input;
using Renneza.Service.Client;
using Renneza.Service.Client.Network;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.View;

namespace RenneZa.BribeFen.Fragments.His
{
    public class UserLoginVM : ModalViewModel
    {
        public UserLoginVM()
        {
            LoginCommand = new ActionCommand(OnLoginCommand, 500);
            ServiceVersion = ClientConstant.ServiceVersion;
        }

        public dynamic OrganInfo
        {
            get => GetValue("OrganInfo");
            set
            {
                // Setting OrganInfo also fills OrganCode and OrganName; a null value clears both.
                SetValue(value, nameof(OrganInfo));
                OrganCode = value?.OrgCode;
                OrganName = value?.OrgName;
            }
        }

        public dynamic UserInfo
        {
            get => GetValue("UserInfo");
            set
            {
                SetValue(value, nameof(UserInfo));
                // The account is the organisation code followed by the user's account, e.g. "H01"
                // and "admin" give "H01admin". OrganCode is read at this moment, so changing the
                // organisation later does not rebuild Account.
                Account = OrganCode + value?.Account;
                AccountText = value?.OrgName;
            }
        }

        public string OrganName
        {
            get => GetString("OrganName");
            set => SetValue(value, "OrganName");
        }

        public string OrganCode
        {
            get => GetString("OrganCode");
            set => SetValue(value, "OrganCode");
        }

        public string Account
        {
            get => GetString("Account");
            set => SetValue(value, "Account");
        }

        public string AccountText
        {
            get => GetString("AccountText");
            set => SetValue(value, "AccountText");
        }


        public string Password
        {
            get => GetString("Password");
            set => SetValue(value, "Password");
        }

        public ICommand LoginCommand
        {
            get => (ICommand)GetValue("LoginCommand");
            set => SetValue(value, "LoginCommand");
        }

        public string ServiceVersion
        {
            get => GetString("ServiceVersion");
            set => SetValue(value, "ServiceVersion");
        }

        private async void OnLoginCommand(object obj)
        {
            try
            {
                // The password is sent only as its hash from NetUtils.Md5, and the platform field
                // carries ServiceVersion.
                var loginInfo = await ServiceRequestV2.Post($"{ClientConstant.GetServiceBaseUrl("his")}/api/integration/login")
                    .Add("userAccount", Account, false)
                    .Add("md5pwd", NetUtils.Md5(Password, false), false)
                    .Add("hospOrg", "0", false)
                    .Add("ip", "", false)
                    .Add("platform", ServiceVersion,false)
                    .RequestOne<HisLogin>($"user/webLogin");
                // An exception thrown while the session is filled in is caught below as well, so
                // it shows as a failed login. Fields assigned before the throw stay set.
                InitLoginInfo(loginInfo, false);
                ShowSuccessMsg("登录成功");
            }
            catch (Exception ex)
            {
                // The error message appends the exception text to a fixed prefix.
                ShowErrorMsg($"登录失败(错误消息:{ex.Message}", IconType.Warning);
            }
        }

        private void InitLoginInfo(HisLogin loginInfo, bool updateOrgName)
        {
            // The static rights are replaced before any instance field is touched.
            RenneZa.His.Common.His.Right = loginInfo.Rights;
            var userInfo = loginInfo.UserInfo;
            // A missing UserExt becomes an empty instance, so the user-extension reads below get
            // defaults instead of throwing. UserInfo and HospitalInfo have no such guard.
            var userExt = loginInfo.UserExt ?? new UserExtInfo();
            var hospitalInfo = loginInfo.HospitalInfo;
            var his = (RenneZa.His.Common.His)RenneZa.His.Common.His.his;

            his.CoreType = hospitalInfo.HisCoreType;
            his.HospitalCode = userInfo.HospitalCode;
            his.HospitalName = hospitalInfo.HospitalName;
            his.PlatformCode = hospitalInfo.PtCode;
            his.OrganizationCode = hospitalInfo.CorpAccount;
            his.UserAccount = userInfo.UserAccount.Replace(his.HospitalCode, "");
            his.UserName = userInfo.Name;
            his.UserId = userInfo.UserId;
            his.PostName = userExt.PostName;
            his.DepartmentName = userExt.DepartmentName;
            his.DepartmentId = userExt.DepartmentId;
            // A null DoctorId is stored as 0 in the numeric field and as null in the string field.
            his.DoctorId = userExt.DoctorId ?? 0;
            his.DoctorIdString = userExt.DoctorId?.ToString();
            his.IsDoctor = "1".Equals(userExt.DoctorFlag);
            his.FpUser = userExt.FpUser;
            his.FpPassword = userExt.FpPassword;
            his.FpTzh = userExt.FpTzh;
            his.GWAccount = userExt.GWAccount;
            his.UserYbCode = userExt.UserYbCode;
            his.HospitalAddress = hospitalInfo.AddrFullName;
            his.OrgLevel = hospitalInfo.HospitalType;
            // A null DepartmentId parses as 0. A non-numeric value throws and ends the login as a
            // failure.
            his.DepartmentIdInt = long.Parse(userExt.DepartmentId ?? "0");
            var doctorTypeInt = 0;
            // Doctor and nurse gives 1, doctor only gives 2, and anything else gives 3, including
            // a nurse who is not a doctor.
            if ("1".Equals(userExt.DoctorFlag) &&
                "1".Equals(userExt.NurseFlag))
            {
                doctorTypeInt = 1;
            }
            else if ("1".Equals(userExt.DoctorFlag))
            {
                doctorTypeInt = 2;
            }
            else
            {
                doctorTypeInt = 3;
            }

            his.DoctorPostId = doctorTypeInt;
            // Split must be numeric text. A null or non-numeric value throws here, after the
            // fields above are already set.
            his.HospitalType = int.Parse(hospitalInfo.Split);
            his.Iswsj = "1".Equals(hospitalInfo.IsWsj);
            his.YBLevel = hospitalInfo.YbJb.ToString();
            his.YBCenterCode = hospitalInfo.AreaCode;
            his.HospitalLevel = hospitalInfo.HospitalType.ToString();
            his.ZYCostLevel = hospitalInfo.YbJb.ToString();
            his.MZCostLevel = hospitalInfo.MzFareJb;
            his.SuperiorHospitalCode = hospitalInfo.ParentCode;
            // If the hospital type yields empty text, the level defaults to "1" when Iswsj is set
            // and to "2" otherwise.
            if (string.IsNullOrEmpty(his.HospitalLevel))
            {
                if (his.Iswsj)
                {
                    his.HospitalLevel = "1";
                }
                else
                {
                    his.HospitalLevel = "2";
                }
            }

            // Only a FixedFlag that parses to 1 makes the user a hospital admin. A null flag gives
            // false, and non-numeric text throws.
            if (userInfo.FixedFlag != null)
            {
                RenneZa.His.Common.His.IsHospitalAdmin = int.Parse(userInfo.FixedFlag) == 1;
            }
            else
            {
                RenneZa.His.Common.His.IsHospitalAdmin = false;
            }

            his.HospitalYjCode = hospitalInfo.YjHospitalCode;
            // When true, the hospital name and user id are also persisted to configuration. The
            // only call shown passes false.
            if (updateOrgName)
            {
                HisConfiguration.SetConfig(CacheConstant.HospitalName, hospitalInfo.HospitalName);
                HisConfiguration.SetConfig(CacheConstant.LoginUserId, his.UserId.ToString());
            }

            his.CountryOrgCode = hospitalInfo.CountryOrgCode;
            his.CountryOrgName = hospitalInfo.CountryOrgName;
            his.PointOrgCode = hospitalInfo.PointOrgCode;
            his.PointOrgName = hospitalInfo.PointOrgName;
            his.YBHospitalCode = hospitalInfo.PointOrgCode;
            his.YBName = hospitalInfo.YbName;
            his.YBOperator = hospitalInfo.YbOperator;
            his.JobNumber = userExt.JobNumber;
            his.UserYbCode = string.IsNullOrWhiteSpace(his.UserYbCode) ? userExt.JobNumber : his.UserYbCode;
            his.ParentHosCode = hospitalInfo.ParentCode;
            his.UUID = hospitalInfo.Uuid;
            // The value is read from the dynamic hospital data by a dotted path, and the fixed
            // fallback text is used when that path gives nothing.
            his.MedinsTypeValue = DynamicUtil.TryGetDynamicData(hospitalInfo, "ext.整合His植入的字段.orgTypeName", "định dạng thống nhất chưa xác định").ToString();
        }
    }
}
