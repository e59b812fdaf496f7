/*
 * Static helpers for the HIS client: age and birth-date arithmetic, reporting of the local network
 * identity, the server date with a cached platform date, ID card, age and phone checks, printer
 * listing, medical-insurance code selection, login-log posting and doctor lookups. The methods
 * mostly stand alone. Several read shared state on His.his (PlatformDate, HospitalCode) or system
 * parameters through HisModule.HisParam. SexList is filled on the first GetSexName call and then
 * kept for the process, while every doctor lookup reloads the list through HisLocalCacheUtil for
 * the current hospital code. GetYbMatchItemByCode is async void: it writes its result onto the
 * caller's item, or clears JMYaoPing, only after its request completes.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Text;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Shell;
using RenneZa.Common;
using RenneZa.Common.Util;
using RenneZa.His.Common.Util;
using RenneZa.DB;
using Renneza.Service.Client;
using RenneZa.Common.Converter;
using RenneZa.His.Common.HisCache;
using System.Net;
using System.Net.NetworkInformation;
using System.Web;
using Microsoft.Win32;
using System.Windows.Forms;

namespace RenneZa.His.Common
{
    /// <summary>
    /// 公用方法类
    /// </summary>
    public partial class HisUtils
    {

        /// <summary>
        /// 1.1.1医保缓存表
        /// </summary>
        public static System.Data.DataTable JMYaoPing;

        /// <summary>
        /// 查询日期短格式
        /// </summary>
        public static String DateFomatShort;

        /// <summary>
        /// 查询日期长格式
        /// </summary>
        public static String DateFomatLong;

        // 缓存批注
        private static List<object> DEPT_LIST = null;

        /// <summary>
        /// Filled on the first GetSexName call that gets a list back, and not reset anywhere here,
        /// so later dictionary changes are not seen until restart.
        /// </summary>
        private static List<HisCache.CachedBaseDict> SexList;
        private static List<HisCache.CachedDoctor> DoctorList;

        // 错误日志
        private static readonly ILog ErrorLog = LogUtil.GetErrorLogger(typeof(HisUtils));

        /// <summary>
        /// 滚动文字显示
        /// </summary>
        public static Action<string> ScrollTextAction;

        private static readonly Dictionary<string, object> DoctorQmImageMap = new Dictionary<string, object>();

        #region 年龄计算

        /// <summary>
        /// 计算年龄  
        /// </summary>
        /// <param name="csrq">出生日期(日期格式)</param>
        /// <param name="ageUnit">年龄单位</param>
        /// <returns>年龄数字类型   </returns>
        public static string GetBrAge(object csrq, out int ageUnit)
        {
            // RI is the default unit, kept when parsing fails and for ages under one month.
            ageUnit = (int)RenneZa.His.Common.Enums.AgeUnit.RI;
            try
            {
                DateTime time = DateTime.Now;
                // Concatenating with "" turns a null argument into an empty string, so TryParse
                // fails and "未知" is returned instead of throwing.
                if (!DateTime.TryParse(csrq + "", out time))
                {
                    ageUnit = (int)RenneZa.His.Common.Enums.AgeUnit.RI;
                    return "未知";
                }
                // Whole days elapsed. A birth date in the future gives a negative count, which
                // flows through the branches below unchanged.
                int days = (DateTime.Now - time).Days;
                //大于1岁的,用年龄计算
                int age = days / 365;
                if (age > 0)
                {
                    ageUnit = (int)RenneZa.His.Common.Enums.AgeUnit.SUI;
                    // days / 365 ignores leap days, so it can count a year whose birthday has not
                    // yet arrived. If going back age years from today still lands before the birth
                    // date, the count drops by one.
                    if (DateTime.Today.AddYears(-age) < time) age--;
                    return age.ToString();
                }
                //一年内的
                int day = days % 365;
                // Under one year, days equals day, and months are approximated as 30.5 days. For
                // example, 70 days gives 70 / 30.5 = 2.29, so "2" with unit YUE. 20 days gives 0
                // months, so "20" is returned with unit RI.
                if ((int)(day / 30.5) > 0)
                {
                    ageUnit = (int)RenneZa.His.Common.Enums.AgeUnit.YUE;
                    return ((int)(day / 30.5)).ToString();
                }
                else
                {
                    return day.ToString();
                }
            }
            catch { }
            return "未知";
        }

        /// <summary>
        /// 根据出生日期计算年龄  
        /// </summary>
        /// <param name="age">年龄数值</param>
        /// <param name="ageUnit">年龄单位</param>
        /// <returns></returns>
        public static string GetAge(int age, string ageUnit)
        {
            // Maps the unit code produced by GetBrAge, the AgeUnit value as a string, to a suffix.
            // A blank or unrecognised unit falls back to years.
            if (string.IsNullOrWhiteSpace(ageUnit))
            {
                return string.Format("{0}岁", age);
            }

            if (string.Equals(((int)RenneZa.His.Common.Enums.AgeUnit.SUI).ToString(), ageUnit))
            {
                return string.Format("{0}岁", age);
            }

            if (string.Equals(((int)RenneZa.His.Common.Enums.AgeUnit.YUE).ToString(), ageUnit))
            {
                return string.Format("{0}月", age);
            }

            if (string.Equals(((int)RenneZa.His.Common.Enums.AgeUnit.RI).ToString(), ageUnit))
            {
                return string.Format("{0}天", age);
            }

            return string.Format("{0}岁", age);
        }

        /// <summary>
        /// 根据年龄计算出生日期
        /// </summary>
        /// <param name="AgeYear">年</param>
        /// <param name="AgeMonth">月</param>
        /// <param name="AgeDay">日</param>
        /// <returns>返回出生日期</returns>
        public static DateTime GetBirth(string AgeYear, string AgeMonth, string AgeDay)
        {
            // Starts from the current date and time and subtracts days, then months, then years.
            // Each part is skipped when it is blank, not an integer, or not positive. For example,
            // year "3", month "2" and day "" give now minus two months minus three years. The time
            // of day is kept.
            DateTime date = DateTime.Now;
            try
            {
                // int.Parse only runs after TryParse has succeeded, so it cannot fail on format.
                // An out-of-range result from the Add calls is rethrown by the catch below.
                if (!string.IsNullOrEmpty(AgeDay) && int.TryParse(AgeDay, out _) && int.Parse(AgeDay) > 0)
                {
                    //日
                    date = date.AddDays(-int.Parse(AgeDay));
                }
                if (!string.IsNullOrEmpty(AgeMonth) && int.TryParse(AgeMonth, out _) && int.Parse(AgeMonth) > 0)
                {
                    //月 
                    date = date.AddMonths(-int.Parse(AgeMonth));
                }
                if (!string.IsNullOrEmpty(AgeYear) && int.TryParse(AgeYear, out _) && int.Parse(AgeYear) > 0)
                {
                    //年
                    date = date.AddYears(-int.Parse(AgeYear));
                }
            }
            catch (Exception) { throw; }
            return date;
        }

        #endregion

        /// <summary>
        /// 获取线程及本机使用系统信息
        /// </summary>
        /// <returns></returns>
        public static string GetUseOpInfo()
        {
            // The IP entries are appended with no separator between them, followed by the MAC list
            // and the public IP. Building this string blocks on the network request in GetIP.
            string useOpInfo = "";
            //线程信息
            IPAddress[] ipArray = GetLocalIp();
            if (ipArray != null)
            {
                for (int i = 0; i < ipArray.Length; i++)
                {
                    useOpInfo += "线程IP" + (i + 1).ToString() + "：" + ipArray[i].ToString();
                }
            }
            //网卡信息
            useOpInfo += "，网卡：" + GetMACAddress();
            useOpInfo += "，公网IP：" + GetIP();
            return useOpInfo;
        }

        /// <summary>
        /// 获取本机MAC地址
        /// </summary>
        /// <returns></returns>
        public static string GetMACAddress()
        {
            StringBuilder sb = new StringBuilder(500);
            NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();
            // Only interfaces that are up and are not loopback contribute. Each MAC is followed by
            // a space, so the result ends with a trailing space when any interface matched.
            foreach (NetworkInterface ni in interfaces)
            {
                bool isUp = ni.OperationalStatus == OperationalStatus.Up;
                //环回适配器必须排除
                bool isLoopback = ni.NetworkInterfaceType == NetworkInterfaceType.Loopback;
                if (isUp && !isLoopback)
                {
                    // The regex puts a dash after every two characters, and Remove drops the final
                    // dash. For example, "001A2B3C4D5E" becomes "00-1A-2B-3C-4D-5E-" and then
                    // "00-1A-2B-3C-4D-5E".
                    string addr = Regex.Replace(ni.GetPhysicalAddress().ToString(), @"(.{2})", "$1-");
                    String mac = addr.Remove(addr.Length - 1);
                    sb.Append(mac).Append(" ");
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// 获取本地IP列表
        /// </summary>
        /// <returns></returns>
        public static IPAddress[] GetLocalIp()
        {
            // All addresses registered for this host name, which can include IPv6 entries.
            return Dns.GetHostAddresses(Dns.GetHostName());
        }

        /// <summary>
        /// 获取公网IP
        /// </summary>
        /// <returns></returns>
        public static string GetIP()
        {
            string ip = "";
            try
            {
                // The whole response body is returned as text, without any parsing.
                // Encoding.Default is the system's ANSI code page.
                WebRequest webRequest = WebRequest.Create(new Uri("http://20171122.ip138.com/ic.asp"));
                StreamReader sr = new StreamReader(webRequest.GetResponse().GetResponseStream(), Encoding.Default);
                ip = sr.ReadToEnd();
            }
            catch
            {
                // On any failure the first local address is used instead, or an empty string when
                // the host has none.
                IPAddress[] arrIP = GetLocalIp();
                if (arrIP.Length > 0)
                {
                    ip = arrIP[0].ToString();
                }
            }

            return ip;
        }

        #region 处方日限价

        /// <summary>
        /// 处方日限价
        /// </summary>
        /// <param name="begdt">开始日期</param>
        /// <param name="enddt">结束日期</param>
        /// <param name="days">限价天数</param>
        /// <param name="info">抛出错误信息</param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public static bool PDLimitDate(DateTime begdt, DateTime enddt, int days, string info)
        {
            // Compares the absolute number of whole days between the two dates. For example, with
            // days 3, dates 3 days apart pass and 4 days apart throw. The method never returns
            // false: callers learn of a violation only through the exception, whose message embeds
            // info.
            if (Math.Abs((enddt - begdt).Days) > days)//Math(a-b),这是相减的绝对值
            {
                throw new Exception("您实际使用了" + info + "的时间范^重，请修正！");
            }
            return true;
        }

        #endregion

        #region 判断国家药品基本药品标识，医保物价类别
        /// <summary>
        /// 判断国家药品基本药品标识，医保物价类别
        /// </summary>
        /// <returns></returns>
        public static bool PDIsZcy(int moduleId, String ypname, String kindcode)
        {
            #region 判断国家药品基本药品标识，医保物价类别
            // True only when parameter SYS_PA_100085 for this module is not "1", kindcode is "3",
            // and ypname is none of the four listed names. Instance Equals is called on kindcode
            // and ypname, so both must be non-null.
            if (!(HisModule.HisParam(moduleId, HisSysParam.SYS_PA_100085)).Equals("1") && kindcode.Equals("3")
                                    && !ypname.Equals("洗衣粉")
                                     && !ypname.Equals("碱面")
                                     && !ypname.Equals("酵母粉")
                                    && !ypname.Equals("食用色素"))
            {
                return true;
            }
            return false;
            #endregion
        }
        #endregion

        #region 获取服务器时间
        /// <summary>
        /// 查询当前系统时间
        /// 优先取his.PlatformDate, 与本机时间同一天时不会请求服务器
        /// 否则发送请求查询当前时间
        /// </summary>
        /// <returns></returns>
        public static DateTime GetDate()
        {
            // If the local clock shows the same calendar day as the cached PlatformDate, the local
            // time is returned and no request is made.
            DateTime localDate = His.his.PlatformDate;
            DateTime currentDate = DateTime.Now;
            if ((currentDate.Year == localDate.Year && currentDate.Month == localDate.Month && currentDate.Day == localDate.Day))
                return currentDate;

            DateTime gotDate = localDate;
            try
            {
                // The server answers with epoch milliseconds in the Java convention. Storing the
                // converted value in PlatformDate lets later calls on the same day skip the
                // request.
                gotDate = JavaDateTimeConvert.ParseJavaTimeMillis(ServiceRequestV2
                    .Get(ServiceUrlHis.SysDateTime)
                    .Request("", true, 1)
                    .ResponseEntity
                    .One<long>("", true));

                His.his.PlatformDate = gotDate;
            }
            catch { }
            // If the request fails, the stale PlatformDate is returned and the cache is left
            // unchanged, so the next call tries again.
            return gotDate;
        }
        #endregion

        #region 证件验证

        /// <summary>
        /// 验证身份证号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static ValidateIdNumberResult CheckIdentityCardNumber(string value)
        {
            // Every early exit returns this object with only the fields set so far. Wi holds the
            // per-position weights for the first 17 digits of an 18-digit number.
            ValidateIdNumberResult result = new ValidateIdNumberResult();
            string[] Wi = new string[] { "7", "9", "10", "5", "8", "4", "2", "1", "6", "3", "7", "9", "10", "5", "8", "4", "2" };
            if (string.IsNullOrEmpty(value))
            {
                return result;
            }
            if (value.Length != 15 && value.Length != 18)
            {
                return result;
            }
            if (value.Length == 15)
            {
                string id = value;
                // 15-digit form: a non-zero first digit, five more digits, a two-digit year, month
                // 01–12, a day pattern, and three sequence digits.
                if (!Regex.Match(id, @"^[1-9]\d{5}\d{2}((0[1-9])|(10|11|12))(([0-2][1-9])|10|20|30|31)\d{3}$").Success)
                {
                    return result;
                }
                // Year, month and day come from positions 6–7, 8–9 and 10–11. Substring(14) takes
                // only the last digit, whose parity decides sex below.
                string year = id.Substring(6, 2);
                string month = id.Substring(8, 2);
                string day = id.Substring(10, 2);
                string sequence = id.Substring(14);
                // A 15-digit number carries a two-digit year, so "19" is prefixed and every year
                // lands in the 1900s.
                if (!Regex.Match("19" + year, @"^(?:(?:1[89])|(?:[2-9]\d))\d{2}$").Success)
                {
                    return result;
                }
                // Rejects impossible month–day pairs such as 0230 or 0431. The pair 0229 passes
                // for any year, and a non-leap 29 February is caught by the TryParse below.
                if (!Regex.Match(month + day, @"^(?:(?:(?:0[13578])|(?:1[02]))31|(?:(?:0[1,3-9])|(?:1[0-2]))(?:29|30)|(?:0[1-9]|1[0-2])(?:0[1-9]|1\d|2[0-8])|0229)$").Success)
                {
                    return result;
                }
                if (!Regex.Match(day, @"^(?:0[1-9]|[12][0-9]|3[01])$").Success)
                {
                    return result;
                }

                // 性别
                if (new ObjectConverter(sequence).ToInt() % 2 == 0)
                {
                    result.Sex = "女";
                    result.SexCode = "2";
                }
                else
                {
                    result.Sex = "男";
                    result.SexCode = "1";
                }
                string katalogueBirth = string.Format("19{0}-{1}-{2}", year, month, day);
                DateTime newdate = DateTime.Now;
                if (DateTime.TryParse(katalogueBirth, out newdate))
                {
                    // Round-trip check: the parsed date must reproduce the same year, month and
                    // day before BirthDate is set and IsSuccess becomes true.
                    if (new ObjectConverter("19" + year).ToInt() != newdate.Year || new ObjectConverter(month).ToInt() != newdate.Month || new ObjectConverter(day).ToInt() != newdate.Day)
                    {
                        return result;
                    }
                    result.BirthDate = katalogueBirth;
                    result.IsSuccess = true;
                }
                return result;
            }
            if (value.Length == 18)
            {
                string id = value;
                string valuenum = id.Substring(0, 17);
                // Only the first 17 characters are pattern-checked. The century may be 18, 19 or
                // 20 here, but a later check narrows it.
                if (!Regex.Match(valuenum, @"^[1-9]\d{5}(18|19|20)\d{2}((0[1-9])|(10|11|12))(([0-2][1-9])|10|20|30|31)\d{3}$").Success)
                {
                    return result;
                }
                int iSum = 0;
                // Accumulates digit × weight into iSum.
                for (int i = 0; i < 17; i++)
                {
                    iSum += new ObjectConverter(valuenum[i]).ToInt() * new ObjectConverter(Wi[i]).ToInt();
                    //性别
                    if (i == 16 && new ObjectConverter(valuenum[i]).ToInt() % 2 == 0)
                    {
                        result.Sex = "女";
                        result.SexCode = "2";
                    }
                    else
                    {
                        result.Sex = "男";
                        result.SexCode = "1";
                    }
                }
                // Year, month and day come from positions 6–9, 10–11 and 12–13.
                string year = id.Substring(6, 4);
                string month = id.Substring(10, 2);
                string day = id.Substring(12, 2);
                // Only 19xx and 20xx years are accepted, so an 18xx century that passed the first
                // pattern fails here.
                if (!Regex.Match(year, @"^((19|20)[0-9]{2})$").Success)
                {
                    return result;
                }
                if (!Regex.Match(month + day, "^(?:(?:(?:0[13578])|(?:1[02]))31|(?:(?:0[1,3-9])|(?:1[0-2]))(?:29|30)|(?:0[1-9]|1[0-2])(?:0[1-9]|1\\d|2[0-8])|0229)$").Success)
                {
                    return result;
                }
                if (!Regex.Match(day, @"^(?:0[1-9]|[12][0-9]|3[01])$").Success)
                {
                    return result;
                }

                string katalogueBirth = string.Format("{0}-{1}-{2}", year, month, day);
                DateTime newdate = DateTime.Now;
                if (DateTime.TryParse(katalogueBirth, out newdate))
                {
                    if (new ObjectConverter(year).ToInt() != newdate.Year || new ObjectConverter(month).ToInt() != newdate.Month || new ObjectConverter(day).ToInt() != newdate.Day)
                    {
                        return result;
                    }
                    result.BirthDate = katalogueBirth;
                    result.IsSuccess = true;
                }
                return result;
            }
            return result;

        }

        /// <summary>
        /// 判断年龄合法性
        /// </summary>
        /// <param name="age"></param>
        /// <returns></returns>
        public static bool IsAge(string age)
        {
            // Accepts integer strings from 1 to 200 inclusive. Blank, non-integer, zero, negative
            // and larger values return false.
            if (string.IsNullOrWhiteSpace(age))
            {
                return false;
            }

            if (!NumberUtil.StrIsInt(age))
            {
                return false;
            }

            int ageValue = NumberUtil.ToInt(age);
            if (ageValue <= 0 || ageValue > 200)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 电话和手机号码的验证
        /// </summary>
        /// <param name="str_handset"></param>
        /// <returns></returns>
        public static bool IsPhoneNo(string str_handset)
        {
            // Accepts a landline (0 plus 2–3 digits, an optional dash or space, and 8–9 digits
            // starting 1–9), a 400/800 number, or an 11-digit number starting with 1 with an
            // optional +86 or 0086 prefix. Regex.IsMatch throws on a null argument.
            return Regex.IsMatch(str_handset, @"^(?:(?:0\d{2,3}[- ]?[1-9]\d{7,8})|(?:[48]00[- ]?[1-9]\d{6})|(?:(?:(?:\+|00)86)?1\d{10})|(?:(((13[0-9])|(15[^4,\\D])|(18[0,5-9]))\d{8}))|(?:(((13[0-9])|(15[0-9])|(18[0-9]))\d{8})))$");
        }
        #endregion

        #region 打印机
        /// <summary>
        /// 获取所有打印机名
        /// </summary>
        /// <returns>成功后返回所有打印机名称，列表类型</returns>
        public static List<string> GetAllPrinter()
        {
            List<string> printerList = new List<string>();
            try
            {
                // On failure an alert is shown and the names collected before the error are still
                // returned.
                foreach (var item in PrinterSettings.InstalledPrinters)
                {
                    printerList.Add(item.ToString());
                }
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(e.Message, "出错啦");
            }
            return printerList;
        }

        #endregion

        /// <summary>
        /// 获取电子发票链接
        /// 找不到时返回空字符串
        /// </summary>
        /// <returns></returns>
        public static string GetElectronicInvoiceParam()
        {
            var param = HisModule.HisParam(150000, HisSysParam.SYS_PA_100071);
            if (string.IsNullOrWhiteSpace(param))
            {
                return "";
            }

            try
            {
                // The parameter is read as semicolon-separated and the second segment is returned.
                // For example, "a;b;c" gives "b". With fewer than two segments the index exception
                // is caught and "" is returned.
                var values = param.Split(';');
                return values[1];
            }
            catch
            {
            }

            return "";
        }

        /// <summary>
        /// 根据性别编码查找性别名称
        /// 找不到则返回#
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public static string GetSexName(string val)
        {
            try
            {
                // Loaded only while SexList is null, so a failed or null load is retried on the
                // next call.
                if (SexList == null)
                {
                    SexList = HisLocalCacheUtil.LoadBaseDict(BaseDictConstant.Xingbie);
                }

                // The dictionary is rebuilt on every call. Duplicate Ids, or a null list, throw
                // inside the try and yield "#".
                Dictionary<string, string> allSex = SexList
                    .ToDictionary(k => k.Id, v => v.Name);
                if (string.IsNullOrWhiteSpace(val))
                {
                    return "#";
                }

                // A blank code yields "#", a known code its name, and an unknown code is returned
                // as it was passed in.
                if (allSex.ContainsKey(val))
                {
                    return allSex[val];
                }

                return val;
            }
            catch
            {
            }

            return "#";
        }

        #region 一般用途公共接口
        /// <summary>
        /// 获取医保编码
        /// </summary>
        public static string GetYbCode()
        {
            // A non-empty SYS_PA_100176 parameter overrides everything. Otherwise the prefix of
            // His.his.HospitalCode picks a constant, and YbCodeConstant.XichangCode is used when
            // no prefix matches.
            var code = HisModule.HisParam(990000, HisSysParam.SYS_PA_100176);
            if (!string.IsNullOrEmpty(code))
            {
                return code;
            }

            var xianCode = His.his.HospitalCode;
            if (xianCode.StartsWith(HisOtherConstant.CaiyuanXian))
            {
                return YbCodeConstant.CaiyuanCode;
            }
            else if (xianCode.StartsWith(HisOtherConstant.NingyuanXian))
            {
                return YbCodeConstant.NingyuanCode;
            }
            else if (xianCode.StartsWith(HisOtherConstant.WuyuanXian))
            {
                return YbCodeConstant.TongDeCode;
            }
            else
            {
                return YbCodeConstant.XichangCode;
            }
        }

        /// <summary>
        /// 获取药品医保编码
        /// </summary>
        /// <param name="isSettingYbCode"></param>
        /// <param name="isSettingYbName"></param>
        public static async void GetYbMatchItemByCode(string code, 
            dynamic settingItem, 
            bool isSettingYbCode=false,
            bool isSettingYbName=false, 
            int patientYbCode = 0
            )
        {
            // A blank code clears the shared JMYaoPing table and returns without any request.
            if (string.IsNullOrWhiteSpace(code))
            {
                HisUtils.JMYaoPing = null;
                return;
            }

            int ybcode = NumberUtil.ToInt(YbCodeConstant.XichangCode);
            // With an item to fill, the code is chosen from the decimal prefix of patientYbCode:
            // 61, 620 and 622 each select a constant. The default 0 matches none, so XichangCode
            // is kept. Without an item, GetYbCode decides.
            if (settingItem != null)
            {

                if (patientYbCode.ToString().StartsWith("61"))
                    ybcode = NumberUtil.ToInt(YbCodeConstant.CaiyuanCode);
                else if (patientYbCode.ToString().StartsWith("620"))
                    ybcode = NumberUtil.ToInt(YbCodeConstant.NingyuanCode);
                else if (patientYbCode.ToString().StartsWith("622"))
                    if (string.IsNullOrEmpty(patientYbCode.ToString()))
                    {
                        ybcode = NumberUtil.ToInt(YbCodeConstant.XichangCode);
                    }
                    else
                    {
                        ybcode = NumberUtil.ToInt(YbCodeConstant.TongDeCode);
                    }
            }
            else
            {
                ybcode = NumberUtil.ToInt(HisUtils.GetYbCode());
            }

            // The request carries the organisation code, the item code and the chosen ybcode.
            var req = ServiceRequestV2
                .Get(ServiceUrlHis.YaopinKucun + "/getYbYaopinByCode")
                .AddOrgCode()
                .Arg("code", code)
                .Arg("ybcode", ybcode)
                .Request()
                ;
            // Being async void, the method returns to its caller at this await. The item is
            // updated later, and any exception after this point goes to the synchronization
            // context rather than to the caller.
            var match = await req.ResponseEntity.OneAsync<ItemMatchModel>("item");
            if (match != null)
            {
                // The flags choose what is copied onto the dynamic item. YbMatchObj is set only
                // together with the name.
                if (isSettingYbCode)
                {
                    settingItem.YbCode = match.ZflxCode;
                }
                if (isSettingYbName)
                {
                    settingItem.YbName = match.ZflxName;
                    settingItem.YbMatchObj = match;
                }
            }
            else
            {
                // When nothing matches, the item is left untouched and only JMYaoPing is cleared.
                HisUtils.JMYaoPing = null;
            }
        }
        #endregion

        #region 退出程序保存登录日志
        /// <summary>
        /// 保存登录日志
        /// </summary>
        /// <param name="isLogin"></param>
        public static void SaveLoginLog(bool isLogin = true)
        {
            try
            {
                // The configured local IP setting is passed to NetworkUtil, and the non-empty
                // addresses are joined with SysConstant.SplitText.
                var ipAddrss = NetworkUtil.LocalIPAddress(
                    HisConfiguration.GetConfig(CacheConstant.LocalIpAddress));

                StringBuilder ipAdrBuilder = new StringBuilder(50);
                foreach (var ip in ipAddrss)
                {
                    if (!string.IsNullOrEmpty(ip))
                        ipAdrBuilder.Append(ip)
                                    .Append(SysConstant.SplitText);
                }
                // Shortening by one removes the trailing separator, which strips it completely
                // only when SplitText is a single character.
                if (ipAdrBuilder.Length > 0)
                    ipAdrBuilder.Length -= 1;

                string mockSentBillNo = "";
                // Only when His.IsWeiHuOrg is true is mockSentBillNo filled, as
                // userId_userName_org from configuration. Otherwise it is sent empty.
                if (His.IsWeiHuOrg)
                {
                    var org = HisConfiguration.GetConfig(CacheConstant.HospitalCode);
                    var userId = HisConfiguration.GetConfig(CacheConstant.LoginUserId);
                    var userName = HisConfiguration.GetConfig(CacheConstant.LoginUserName);
                    mockSentBillNo = userId + "_" + userName + "_" + org;
                }

                ServiceRequestV2
                 .Post(ServiceUrlHis.L_SaveLoginLog)
                 .Add("ip", ipAdrBuilder.ToString(), false)
                 .Add("mac", NetworkUtil.LocalMACAddress(), false)
                 .Add("isLogin", isLogin, false)
                 .Add("mockSentBillNo", mockSentBillNo, false)
                 .Request("", true, 1);
            }
            catch (Exception e)
            {
                 // Failures are only written to the console, so a missing login log does not
                 // interrupt the caller.
                 Console.WriteLine( e.Message);
            }
           
        }
        #endregion

        #region 缓存接口
        /// <summary>
        /// 根据ID查找医生工号
        /// 找不到则返回 defultValue
        /// </summary>
        /// <param name="id"></param>
        /// <param name="defultValue"></param>
        /// <returns></returns>
        public static string FindJobNumberById(string id, string defultValue = "")
        {
            // A null or empty id returns the default without loading the doctor list.
            if (string.IsNullOrEmpty(id))
            {
                return defultValue;
            }

            // The doctor list is loaded for the current hospital on every call. Ids are compared
            // after NumberUtil.ToLong on both sides, so different text forms of the same number
            // match. The first match wins, and a null list yields null through ?. and so the
            // default.
            var doctor = HisLocalCacheUtil
                .LoadDoctorList(His.his.HospitalCode)
                ?.Find(f => NumberUtil.ToLong(f.Id) == NumberUtil.ToLong(id)); 
            if (doctor != null)
            {
                // A doctor found with a null JobCode also yields the default.
                return doctor.JobCode ?? defultValue;
            }

            return defultValue;
        }

        /// <summary>
        /// 根据ID查找医生身份证号
        /// 找不到则返回 defultValue
        /// </summary>
        /// <param name="id"></param>
        /// <param name="defultValue"></param>
        /// <returns></returns>
        public static string FindDoctorCardNoById(string id, string defultValue = "")
        {
            if (string.IsNullOrEmpty(id))
            {
                return defultValue;
            }

            // Same lookup as the job-number method, returning IdNo, or the default when the id is
            // blank, nothing is found or IdNo is null.
            var findObj = HisLocalCacheUtil
                .LoadDoctorList(His.his.HospitalCode)
                ?.Find(f => NumberUtil.ToLong(f.Id) == NumberUtil.ToLong(id));
            if (findObj != null)
            {
                return findObj.IdNo ?? defultValue;
            }

            return defultValue;
        }

        /// <summary>
        /// 根据ID查找医师资格证编号
        /// 找不到则返回 defultValue
        /// </summary>
        /// <param name="id"></param>
        /// <param name="defultValue"></param>
        /// <returns></returns>
        public static string FindDoctorCertificateNoById(string id, string defultValue = "")
        {
            if (string.IsNullOrEmpty(id))
            {
                return defultValue;
            }

            // Same lookup, returning CertificateCode, or the default when the id is blank, nothing
            // is found or the code is null.
            var doctor = HisLocalCacheUtil
                .LoadDoctorList(His.his.HospitalCode)
                ?.Find(f => NumberUtil.ToLong(f.Id) == NumberUtil.ToLong(id));
            if (doctor != null)
            {
                return doctor.CertificateCode ?? defultValue;
            }

            return defultValue;
        }

        /// <summary>
        /// 根据ID查找医生信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static CachedDoctor FindDoctorById(string id)
        {
            // No blank-id check here. Null is returned when nothing matches or the list is null.
            return HisLocalCacheUtil
                .LoadDoctorList(His.his.HospitalCode)
                ?.Find(f => NumberUtil.ToLong(f.Id) == NumberUtil.ToLong(id));
        }

        /// <summary>
        /// 根据登录账号查找医生信息
        /// </summary>
        /// <param name="userAccount"></param>
        /// <returns></returns>
        public static CachedDoctor FindDoctorByUserAccout(string userAccount)
        {
            // Exact, case-sensitive comparison of the login account. The first match wins.
            return HisLocalCacheUtil
               .LoadDoctorList(His.his.HospitalCode)
               ?.Find(f => f.UserAcct == userAccount);
        }

        /// <summary>
        /// 根据医生名，查找医生对象
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static CachedDoctor FindDoctorByName(string name)
        {
            // Exact name comparison. When doctors share a name, the first in list order is
            // returned.
            return HisLocalCacheUtil
                .LoadDoctorList(His.his.HospitalCode)
                ?.Find(f => f.Name == name);
        }

        /// <summary>
        /// 根据ID查找医生姓名
        /// 找不到则返回 defultValue
        /// </summary>
        /// <param name="id"></param>
        /// <param name="defultValue"></param>
        /// <returns></returns>
        public static string FindDoctorNameById(string id, string defultValue = "")
        {
            if (string.IsNullOrEmpty(id))
            {
                return defultValue;
            }

            // Same lookup, returning Name, or the default when the id is blank, nothing is found
            // or the name is null.
            var doctor = HisLocalCacheUtil
                .LoadDoctorList(His.his.HospitalCode)
                ?.Find(f => NumberUtil.ToLong(f.Id) == NumberUtil.ToLong(id));
            if (doctor != null)
            {
                return doctor.Name ?? defultValue;
            }

            return defultValue;
        }
        #endregion
    }
}
