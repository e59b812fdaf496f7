using System.Collections.Generic;
using RenneZa.Common.Util;

namespace RenneZa.Api.V2
{
    /// <summary>
    /// Service addresses that the program's settings file (his.config) may override. A key that
    /// is not set there, or a settings file not loaded yet, gives the built-in route.
    /// </summary>
    internal static class Setting
    {
        private static readonly Dictionary<string, string> Defaults = new Dictionary<string, string>
        {
            { "HisServiceRequestUrl", "His/" },
            { "API_DICT_CASE_TMPL_URL", "Api/Emr/DictCaseTmpl/" },
            { "API_DICT_CASE_TMPL_CONTENT_URL", "Api/Emr/DictCaseTmplContent/" },
        };

        public static string GetValue(string key)
        {
            var value = HisConfigurationUtil.Config?.GetAppSettingsItemValue(key);
            if (string.IsNullOrEmpty(value))
            {
                Defaults.TryGetValue(key, out value);
            }
            return value;
        }
    }
}

namespace RenneZa.Api.V2.Common
{
    /// <summary>
    /// Another name of <see cref="Setting"/>, used as Common.Config.Get(key).
    /// </summary>
    internal static class Config
    {
        public static string Get(string key)
        {
            return Setting.GetValue(key);
        }
    }
}

namespace RenneZa.Api.V2.Emr.Api
{
    /// <summary>
    /// Setting keys of the record service addresses.
    /// </summary>
    internal static class AppSetting
    {
        public const string API_DICT_CASE_TMPL_URL = "API_DICT_CASE_TMPL_URL";
        public const string API_DICT_CASE_TMPL_CONTENT_URL = "API_DICT_CASE_TMPL_CONTENT_URL";
    }
}
