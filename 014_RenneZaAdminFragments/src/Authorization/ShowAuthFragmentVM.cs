/*
 * Checks the hospital's authorization record and, once its window has begun, shows a modal prompt
 * that can demand the stored code before work continues. All state is static and shared. Show
 * calls Init, which fetches the record, recomputes the window against a corrected clock and
 * schedules a single DispatcherTimer whose ticks call Show again. A false dialog result shuts the
 * application down, and the Showing flag stops a second prompt from opening while one is up.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using System.Windows;
using System.Windows.Threading;
using RenneZa.His.Models.Db;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.Common;
using RenneZa.Common;

namespace RenneZa.Admin.Fragments.Authorization
{
    public class ShowAuthFragmentVM : ModalViewModel
    {
        //正在显示中，确保只显示一次
        static Boolean Showing = false;

        static DateTime BeginDate = DateTime.MaxValue;
        static DateTime EndDate = DateTime.MaxValue;
        static Boolean AuthEnable = false;
        static DispatcherTimer AuthTimer = null;
        static GyHospAuthorization AuthInfo = null;
        static TimeSpan TimeOffset;

        /// <summary>
        /// Local time corrected by the offset measured in Init, so it tracks HisUtils.GetDate: if
        /// the local clock runs 5 minutes ahead, the offset is 5 minutes and is subtracted; before
        /// Init runs, this is plain local time.
        /// </summary>
        static DateTime SysDateTimeNow 
        { 
            get {
                return DateTime.Now - TimeOffset;
            }
        }
        static String AuthCode = "";

        public ShowAuthFragmentVM()
        {
            Title = "授权验证";
            IsNeedAuth = true;
            LoginAuthCode = "";
        }

        public String LoginAuthCode
        {
            get
            {
                return GetString("LoginAuthCode");
            }
            set
            {
                SetValue(value, "LoginAuthCode");
            }
        }

        public String ShowMessage
        {
            get
            {
                return GetString("ShowMessage");
            }
            set
            {
                SetValue(value, "ShowMessage");
            }
        }
        public int   LeftDays
        {
            get
            {
                return GetInt("LeftDays");
            }
            set
            {
                SetValue(value, "LeftDays");
            }
        }

        public Boolean IsNeedAuth
        {
            get
            {
                return GetBool("IsNeedAuth");
            }
            set
            {
                SetValue(value, "IsNeedAuth");
            }
        }


        /// <summary>
        /// Passes at once when no code is needed; otherwise compares against the code cached by the
        /// last Init using case-sensitive ordinal equality, and clears old errors first so that
        /// only one mismatch error remains.
        /// </summary>
        public override bool Validate()
        {
            if (IsNeedAuth)
            {
                if (AuthCode.Equals(LoginAuthCode) == false)
                {
                    ClearError();
                    AddError("授权码不匹配", "LoginAuthCode");
                    return false;
                }
            }

            ClearError();
            return true;
        }

        static async public Task Show(int from = 0)
        {
            try
            {
                await Init();
                if (AuthEnable)
                {
                    // Timer ticks pass 0 and open the prompt only for a locked login; a caller
                    // passing 1 also gets it once the end date has passed.
                    if (from == 1)
                    {
                        // MustShow becomes the prompt's IsNeedAuth, so the code is demanded only
                        // after the end date; before that, the prompt just informs.
                        if (AuthInfo.Islocklogin || MustShow)
                        {
                            ShowMessageDialog(MustShow);
                        }
                    }
                    else
                    {
                        if (AuthInfo.Islocklogin)
                        {
                            ShowMessageDialog(MustShow);
                        }
                    }
                }
            }
            catch (Exception Exx1)
            {
                Console.WriteLine(Exx1.Message);
                Showing = false;
            }

        }

        static async private Task Init()
        {
            AuthInfo = await GyHospAuthorizationApi.GetHospitalAuth(His.Common.His.his.HospitalCode);
            AuthEnable = (AuthInfo != null);

            if (AuthEnable)
            {
                TimeOffset = DateTime.Now - HisUtils.GetDate();
                EndDate = AuthInfo.EndDate;
                BeginDate = EndDate.AddDays(-1 * AuthInfo.BeforeDays);
                
                // The record must be enabled, and the corrected clock must have reached EndDate
                // minus BeforeDays; otherwise AuthEnable is false and Show opens nothing.
                AuthEnable = AuthInfo.IsauthEnable && BeginDate <= SysDateTimeNow;
                AuthCode = AuthInfo.LoginauthCode;
                MustShow = SysDateTimeNow > EndDate;
            }
            
            // Created once; each tick calls Show(0), which runs Init again, so every tick
            // refetches the record and recomputes the interval.
            if (AuthTimer == null)
            {
                AuthTimer = new DispatcherTimer();
                AuthTimer.Tick += async (sender, args) =>
                {
                    await Show(0);
                };
                AuthTimer.Start();
            }

            if (AuthEnable)
            {
                if (AuthInfo.IsShowMessage ||
                    MustShow)
                {
                    //关闭定时器，按设置的间隔分钟数显示
                    AuthTimer.IsEnabled = false;
                    AuthTimer.Interval = TimeSpan.FromMinutes(AuthInfo.ShowInterval);

                }
                else
                {
                    //关闭定时器,1小时后再试试
                    AuthTimer.IsEnabled = false;
                    AuthTimer.Interval = TimeSpan.FromHours(1);
                }
            }
            else
            {
                //关闭定时器,1小时后再试试
                AuthTimer.IsEnabled = false;
                AuthTimer.Interval = TimeSpan.FromHours(1);
            }
            // Turning the timer off, setting Interval and turning it on again restarts the
            // countdown from now: ShowInterval minutes while a message or code is due, otherwise
            // one hour.
            AuthTimer.IsEnabled = true;

        }

        static Boolean MustShow = false;
        static private void ShowMessageDialog(Boolean isNeedAuth = true)
        {
            if (Showing) return; //只显示一次
            Showing = true;
            ShowAuthFragment dlg = new ShowAuthFragment();
            dlg.Model.IsNeedAuth = isNeedAuth;
            dlg.Model.ShowMessage = AuthInfo.ShowMessage;
            // Days truncates toward zero, so 2.5 days left shows as 2, and half a day past the end
            // shows as 0.
            dlg.Model.LeftDays = (EndDate - SysDateTimeNow).Days;
            FragmentDialogWindow window = new FragmentDialogWindow(dlg, null);
            // Only an explicit false result exits the application; true or null lets it keep
            // running.
            if (window.ShowDialog() == false)
            {
                Application.Current.Shutdown();
            }
            Showing = false;
        }
    }
}
