using System;
using System.Configuration;
using System.IO;
using System.Text;

namespace RenneZa.Common.Util
{
    /// <summary>
    /// 需要注意:
    /// 在web项目中, 如果只用了his.config中的配置项, his.config文件需要拷贝到bin目录, 且his.config的属性修改为复制到输出目录
    /// </summary>
    public class HisConfigurationUtil
    {
        private static HisConfigurationUtil cn;
        private static Configuration co;

        public static HisConfigurationUtil Config { get => cn; private set => cn = value; }
        private static Configuration _Config { get => co; set => co = value; }

        /// <summary>
        /// 初始化配置文件
        /// 如果配置文件不存在, 则从[配置文件名.Default]复制. 如果[配置文件名.Default]不存在, 则在bin目录下创建一个空白的配置文件
        /// </summary>
        /// <param name="fileName">文件名</param>
        public static void InitializeConfig(string fileName = "his.config")
        {
            // The path is relative to the application base directory, not the working directory,
            // so "his.config" resolves to the file beside the executable or in bin.
            string configPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
            if (!File.Exists(configPath))
            {
                if (File.Exists(configPath + ".Default"))
                {
                    File.Copy(configPath + ".Default", configPath, true);
                }
                else
                {
                    CreateEmptyFile(configPath);
                }
            }
            ExeConfigurationFileMap exeMap = new ExeConfigurationFileMap
            {
                ExeConfigFilename = configPath
            };
            try
            {
                _Config = ConfigurationManager.OpenMappedExeConfiguration(exeMap, ConfigurationUserLevel.None);
            }
            catch (Exception e)
            {
                // 打开失败再尝试使用空白配置文件, 再打开失败向上抛出
                Console.WriteLine(e.Message);
                // The retry replaces whatever the existing file held with the blank skeleton, so
                // unreadable settings are lost rather than kept.
                CreateEmptyFile(configPath);
                _Config = ConfigurationManager.OpenMappedExeConfiguration(exeMap, ConfigurationUserLevel.None);
            }
            // Each call replaces the singleton, but every instance reads the same static
            // Configuration.
            Config = new HisConfigurationUtil();
        }

        private static void CreateEmptyFile(string file)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<?xml version=\"1.0\" encoding=\"utf-8\" ?>")
                .AppendLine()
                .Append("<configuration>")
                .AppendLine()
                .Append("  <appSettings>")
                .AppendLine()
                .Append("  </appSettings>")
                .AppendLine()
                .Append("</configuration>")
                .AppendLine();
            File.WriteAllText(file, sb.ToString());
        }

        public string GetAppSettingsItemValue(string key)
        {
            // Returns null when the key is absent, and never throws for a missing key.
            return _Config.AppSettings.Settings[key]?.Value;
        }

        public void UpdateAppSettingsItemValue(string key, string value)
        {
            var element = _Config.AppSettings.Settings[key];
            if (element == null)
            {
                // A new key is added and an existing key is overwritten, so repeated updates never
                // create duplicate keys.
                _Config.AppSettings.Settings.Add(key, value);
            }
            else
            {
                element.Value = value;
            }
        }

        public void Save()
        {
            _Config.Save();
            // The saved file also overwrites ".Default", so if the main file is later deleted,
            // InitializeConfig restores these latest values.
            File.Copy(_Config.FilePath, _Config.FilePath + ".Default", true);
        }
    }
}
