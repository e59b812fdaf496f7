/*
 * Reads and writes HIS system parameters held in the His.his.SysParam dictionary, keyed by
 * parameter ID as text or by parameter name, and looks up report codes in His.his.ModuleReportMap.
 * The ID-based reader and the report lookup return a caller-given default when the map is null,
 * the key is absent or an exception occurs. The Have* checks compare a stored value with an
 * expected one. Encrypted values use DES with the same key on write and read. AuditToken asks the
 * server whether the login token is still valid for an interface module.
 */
using System;
using System.Threading.Tasks;
using RenneZa.Common.Network;
using RenneZa.Common.Util;
using Renneza.Service.Client;

namespace RenneZa.His.Common
{
    public class HisModule
    {
        /// <summary>
        /// 医技申请取医嘱数据的类别（住院，同 AreaRecognizeEachOther 的 mzOrZy "2"）
        /// </summary>
        public static readonly string YiJi = "2";

        /// <summary>
        /// HIS系统的数据工程文件 (a BribeFen project file beside the exe, named as the other .twf project files)
        /// </summary>
        public static readonly string HisSystem = "HisSystem.twf";

        /// <summary>
        /// 门诊收费医保结算"线上/线下"发票选择的本地设置键
        /// </summary>
        public const string MenZhen_ShouFei_YSMZ_IsOnlineInvoice = "MenZhen_ShouFei_YSMZ_IsOnlineInvoice";

        /// <summary>
        /// 是否处理特殊的会计小敏参数
        /// </summary>
        /// <param name="moduleId">当前模块</param>
        /// <param name="value">参数比较的值</param>
        /// <param name="defaultVal">默认值</param>
        public static bool HaveSplerParam(int moduleId, string value, string defaultVal = "")
        {

            // SYS_PA_100322 is checked first, and SYS_PA_100299 only when it does not match, so a
            // match in either parameter gives true.
            var b = HaveHisParam(moduleId, HisSysParam.SYS_PA_100322, value, defaultVal);
            if (b == false)
            {
                b = HaveHisParam(moduleId, HisSysParam.SYS_PA_100299, value, defaultVal);
            }
            return b;
        }
        /// <summary>
        /// 提供模块系统参数是否包含可能的值
        /// </summary>
        /// <param name="moduleId">当前模块</param>
        /// <param name="paramId">系统参数ID</param>
        /// <param name="value">可能值（开关参数省略时为 "1"）</param>
        /// <param name="defaultValue">默认值</param>
        /// <param name="isEncrypt">是否加密</param>
        public static bool HaveHisParam(long moduleId, int paramId, string value = "1", string defaultValue = "", bool isEncrypt = false)
        {
            // A null or blank expected value always yields false, even when the stored value is
            // also blank.
            if (string.IsNullOrWhiteSpace(value))
            {
                return false;
            }

            // Comparison is ordinal and case-sensitive, so stored "1" matches "1" but " 1" does
            // not. A missing parameter is compared with defaultValue, so passing defaultValue "1"
            // makes a switch default to on.
            return value.Equals(HisParam(moduleId, paramId, defaultValue, isEncrypt));
        }

        /// <summary>
        /// 提供模块系统参数（按参数名）是否包含可能的值：同一参数表，以参数名为键，缺省时比较默认值
        /// </summary>
        public static bool HaveHisParam(string moduleId, string paramName, string value = "1", string defaultValue = "")
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return false;
            }
            // A key that is present with a null value becomes "" rather than defaultValue.
            string paramValue = His.his.SysParam != null && paramName != null && His.his.SysParam.ContainsKey(paramName)
                ? His.his.SysParam[paramName]?.ToString() ?? ""
                : defaultValue;
            return value.Equals(paramValue);
        }

        /// <summary>
        /// HIS系统参数
        /// </summary>
        public static string HisParam(long moduleId, int paramId, string defaultValue = "", bool isEncrypt = false)
        {
            try
            {
                // The ID is looked up as text, so 100322 is found under the key "100322".
                if (His.his.SysParam == null || !His.his.SysParam.ContainsKey(paramId.ToString()))
                {
                    return defaultValue;
                }
                string val = His.his.SysParam[paramId.ToString()]?.ToString() ?? "";
                if (isEncrypt)
                {
                    // This uses the same key as SetHisParam, so a value saved with isEncrypt true
                    // reads back correctly only with isEncrypt true.
                    return DeEncryption.DecodeDES(val, "renneza.his");
                }
                return val;
            }
            catch
            {
                // Any exception, including a decryption failure, yields defaultValue.
                return defaultValue;
            }
        }

        /// <summary>
        /// HIS系统参数，转换为 T（参数不存在或无法转换时为默认值）
        /// </summary>
        public static T HisParam<T>(long moduleId, int paramId, T defaultValue)
        {
            // Passing null as the default separates a missing parameter from a stored empty
            // string. For T = int, "" makes ChangeType throw, and defaultValue is returned.
            string paramValue = HisParam(moduleId, paramId, null);
            if (paramValue == null)
            {
                return defaultValue;
            }
            try
            {
                // "12" converted to int gives 12, while "abc" throws and falls back to
                // defaultValue.
                return (T)Convert.ChangeType(paramValue, typeof(T));
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// 设置模块系统参数的值
        /// </summary>
        /// <param name="paramId">系统参数ID</param>
        /// <param name="value">参数值</param>
        /// <param name="isEncrypt">是否加密保存</param>
        public static void SetHisParam(int paramId, string value, bool isEncrypt = false)
        {
            if (isEncrypt)
            {
                value = DeEncryption.EncryptDes(value, "renneza.his");
            }
            // The value is written into the in-memory SysParam dictionary, so later HisParam calls
            // see the new value.
            if (His.his.SysParam.ContainsKey(paramId.ToString()))
            {
                His.his.SysParam[paramId.ToString()] = value;
            }
            else
            {
                His.his.SysParam.Add(paramId.ToString(), value);
            }
        }

        /// <summary>
        /// HIS报表编号
        /// </summary>
        public static string HisReport(int moduleId, string code, string defaultCode = "")
        {

            // Module 5 with code "A1" gives the key "5___A1", joined by three underscores.
            string key = $"{moduleId}___{code}";
            try
            {
                if (His.his.ModuleReportMap == null || !His.his.ModuleReportMap.ContainsKey(key))
                {
                    return defaultCode;
                }
                else
                {
                    return His.his.ModuleReportMap[key];
                }
            }
            catch
            {
                return defaultCode;
            }
        }

        /// <summary>
        /// 审核令牌校验：服务器确认当前登录令牌在该接口模块仍然有效 (0 = may go on; the refusal is shown here)
        /// </summary>
        /// <param name="module">接口模块</param>
        /// <returns>0 通过，1 服务器拒绝，-1 服务器无法访问</returns>
        public static async Task<int> AuditToken(APIModule module)
        {
            try
            {
                // Any response that completes without an exception counts as a pass, and the
                // response body is not read.
                await ServiceRequestV2.Get("/appCommon/decodeTokenNew").Arg("module", module.ToString()).RequestAsync();
                return 0;
            }
            catch (ServerException ex)
            {
                // A ServerException means the server answered with a refusal. Any other exception,
                // such as an unreachable server, returns -1. Both paths alert the user first, so
                // callers need not show a message.
                WdWinUtils.Alert($"审核令牌校验未通过：{ex.Message}", "提示");
                return 1;
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert($"审核令牌校验失败：{ex.Message}", "提示");
                return -1;
            }
        }
    }
}
