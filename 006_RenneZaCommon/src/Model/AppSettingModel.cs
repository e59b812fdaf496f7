/*
 * Binds the abstract storage hooks of AppConfigModel to the appSettings section, reading and
 * writing entries by key.
 */
using System.Configuration;

namespace RenneZa.Common.Model
{
    /// <summary>
    /// AppSetting 节点的配置
    /// </summary>
    public class AppSettingModel : AppConfigModel
    {
        protected override string GetConfigurationValue(Configuration cfg, string propertyName)
        {
            var element = cfg.AppSettings.Settings[propertyName];
            // A missing key or a null value reads as the empty string, which the base class treats
            // as unset and does not decrypt.
            if (element == null)
                return "";
            return element.Value ?? "";
        }

        protected override void SetConfigurationValue(Configuration cfg, string propertyName, string value)
        {
            var element = cfg.AppSettings.Settings[propertyName];
            // Adds a new entry when the key is absent; otherwise it overwrites the existing value
            // in place.
            if (element == null)
            {
                cfg.AppSettings.Settings.Add(propertyName, value);
                return;
            }
            element.Value = value;
        }
    }
}
