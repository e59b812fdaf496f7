using System;
using System.Configuration;
using System.IO;
using RenneZa.Common.Model;
using RenneZa.Common.Util;
using Xunit;

namespace RenneZa.Common.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void HisConfig_MissingKeyIsNull_SavedValueSurvivesAndDefaultCopyRestores()
        {
            string name = "his-test-" + Guid.NewGuid().ToString("N") + ".config";
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
            try
            {
                HisConfigurationUtil.InitializeConfig(name);
                Assert.True(File.Exists(path));
                Assert.Null(HisConfigurationUtil.Config.GetAppSettingsItemValue("HospitalCode"));

                HisConfigurationUtil.Config.UpdateAppSettingsItemValue("HospitalCode", "H001");
                HisConfigurationUtil.Config.UpdateAppSettingsItemValue("HospitalCode", "H002");
                HisConfigurationUtil.Config.Save();

                File.Delete(path);
                HisConfigurationUtil.InitializeConfig(name);
                Assert.Equal("H002", HisConfigurationUtil.Config.GetAppSettingsItemValue("HospitalCode"));
            }
            finally
            {
                File.Delete(path);
                File.Delete(path + ".Default");
            }
        }

        [Fact]
        public void AppConfig_StoresEncryptedAndReadsBackPlain()
        {
            string url = "http://127.0.0.1:" + new Random().Next(1024, 65535) + "/";
            string path = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).FilePath;
            string original = File.Exists(path) ? File.ReadAllText(path) : null;
            try
            {
                var config = new AppConfig();
                Assert.Equal("", config.ExtSetting);
                Assert.False(config.IsSystemOpenStart);

                config.ApiUrl = url;
                config.IsLinuxSvr = true;
                config.Save();

                var file = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                Assert.NotEqual(url, file.AppSettings.Settings["ApiUrl"].Value);
                Assert.Equal("true", file.AppSettings.Settings["IsLinuxSvr"].Value);

                var reread = new AppConfig();
                Assert.Equal(url, reread.ApiUrl);
                Assert.True(reread.IsLinuxSvr);
            }
            finally
            {
                if (original != null) File.WriteAllText(path, original); else File.Delete(path);
            }
        }
    }
}
