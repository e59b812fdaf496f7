using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;

namespace RenneZa.His.MenZhen
{
    /// <summary>Outcome of a background job of the outpatient screens.</summary>
    public class BackgroundEventArgs
    {
        public bool Result { get; set; }

        /// <summary>What the job read (e.g. the ID card's fields).</summary>
        public Dictionary<string, object> Data { get; set; } = new Dictionary<string, object>();

        public string ErrorMessage { get; set; }
    }

    /// <summary>A background job: the message shown while it runs, its time limit and its work.</summary>
    public class DoWorkEventArgs
    {
        public DoWorkEventArgs(string message, int timeoutMilliseconds, Func<BackgroundEventArgs> work)
        {
            Message = message;
            Timeout = timeoutMilliseconds;
            Work = work;
        }

        public string Message { get; }
        public int Timeout { get; }
        public Func<BackgroundEventArgs> Work { get; }
    }

    /// <summary>Runs the outpatient screens' slow jobs (card reads, look-ups) off the UI thread.</summary>
    public static class BackgroundHelperForMz
    {
        /// <summary>Runs the job; one that overruns its time limit ends with a timeout message.</summary>
        public static async Task<BackgroundEventArgs> DoWork(DoWorkEventArgs args)
        {
            var job = Task.Run(() =>
            {
                try { return args.Work(); }
                catch (Exception ex) { return new BackgroundEventArgs { Result = false, ErrorMessage = ex.Message }; }
            });
            var done = await Task.WhenAny(job, Task.Delay(args.Timeout));
            if (done != job) return new BackgroundEventArgs { Result = false, ErrorMessage = args.Message + "超时" };
            return await job;
        }

        /// <summary>Runs a check and returns its answer; a failing check answers false.</summary>
        public static async Task<bool> LoadingRun(Func<Task<bool>> check)
        {
            try { return await check(); }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message);
                return false;
            }
        }
    }

    /// <summary>Reads the second-generation ID card on the desk's reader (IDCardReader / IDCard.Port settings).</summary>
    public static class PopMessageUtilForMz
    {
        public static BackgroundEventArgs ReadIdCard()
        {
            var reader = ICCardUtil.New(HisConfiguration.GetConfig("IDCardReader", ""));
            IdCardInfo card = null;
            reader.ReadICCardComplete += (info, port) => card = info;
            reader.ReadICCard(HisConfiguration.GetIntConfig("IDCard.Port", 0));
            if (card == null) return new BackgroundEventArgs { Result = false, ErrorMessage = "未读取到身份证" };
            return new BackgroundEventArgs
            {
                Result = true,
                Data = new Dictionary<string, object>
                {
                    ["name"] = card.Name,
                    ["identity_code"] = card.IDC,
                    ["address"] = card.Address,
                }
            };
        }
    }

    /// <summary>性别</summary>
    public enum Sex
    {
        Unknown = 0,
        Male = 1,
        Female = 2
    }

    /// <summary>What an ID card number tells.</summary>
    public static class IdCardExtension
    {
        /// <summary>Leading digits of this city's ID numbers (上海).</summary>
        public const string LOCAL_PREFIX = "31";

        /// <summary>0: a valid number of this city; 1: a valid number of elsewhere; -1: not valid.</summary>
        public static int CheckIdCard(this string idNo)
        {
            if (!HisUtils.CheckIdentityCardNumber(idNo).IsSuccess) return -1;
            return idNo.StartsWith(LOCAL_PREFIX) ? 0 : 1;
        }

        /// <summary>The sex code of the number ("1" male, "2" female), "" when not valid.</summary>
        public static string GetIdCardSex(this string idNo)
        {
            var r = HisUtils.CheckIdentityCardNumber(idNo);
            return r.IsSuccess ? r.SexCode : "";
        }

        public static DateTime GetIdCardBirth(this string idNo)
        {
            var r = HisUtils.CheckIdentityCardNumber(idNo);
            return r.IsSuccess ? DateTimeUtil.GetDateTime(r.BirthDate) : DateTime.Now;
        }

        public static Sex GetSex(this string idNo)
        {
            return (Sex)NumberUtil.ToInt(GetIdCardSex(idNo), 0);
        }
    }
}
