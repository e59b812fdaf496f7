/*
 * Gives derived settings classes typed get and set helpers over configuration entries, each keyed
 * by the calling property's name, with optional DES encryption of the value alone or of both key
 * and value. Reads go through a per-instance dictionary that is filled from the configuration on
 * first access. Writes only update that dictionary and raise a change notification. Save then
 * pushes cached entries back, either through the derived SetConfigurationValue hook and
 * Configuration.Save or by editing the file's XML. The dictionary holds stored forms, so encrypted
 * entries sit in it encrypted and under their encrypted keys.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;
using RenneZa.Common.Util;

namespace RenneZa.Common.Model
{
    /// <summary>
    /// Unless a subclass assigns them, encryptionLevel stays None and userLevel stays
    /// ConfigurationUserLevel.None. With None, overloads without a level and shortcuts given null
    /// store plain text, and ConfigurationUserLevel.None opens the executable's own config file.
    /// </summary>
    public abstract class AppConfigModel : ValidateModel
    {
        /// <summary>
        /// DES密钥
        /// </summary>
        private const string DesKey = "YOUR_KEY";

        /// <summary>
        /// 编码
        /// </summary>
        protected System.Text.Encoding encoding;

        /// <summary>
        /// 加密级别
        /// </summary>
        public enum EncryptionLevel
        {
            /// <summary>
            /// 不支持加密
            /// </summary>
            None = 0,
            /// <summary>
            /// 加密Value
            /// </summary>
            Value = 10,
            /// <summary>
            /// 加密Value和Key
            /// </summary>
            KeyAndValue = 20
        }

        /// <summary>
        /// 加密级别
        /// </summary>
        protected EncryptionLevel encryptionLevel;

        /// <summary>
        /// 获取当前应用程序配置文件
        /// </summary>
        protected Configuration Configuration
        {
            // Opens the configuration anew on each access, so Save keeps one instance in a local
            // for both reading the path and saving.
            get { return ConfigurationManager.OpenExeConfiguration(userLevel); }
        }

        /// <summary>
        /// 获取配置文件的类型
        /// </summary>
        protected abstract string GetConfigurationValue(Configuration cfg, string propertyName);
        /// <summary>
        /// 设置配置文件的类型
        /// </summary>
        protected abstract void SetConfigurationValue(Configuration cfg, string propertyName, string value);

        /// <summary>
        /// 当前用户级别
        /// </summary>
        protected ConfigurationUserLevel userLevel;

        /// <summary>
        /// 缓存
        /// </summary>
        protected Dictionary<string, string> keyValues;

        protected AppConfigModel()
        {
            encoding = System.Text.Encoding.UTF8;
            // Entries are never removed or reloaded, so changes made to the file after a key's
            // first read are not seen by this instance.
            keyValues = new Dictionary<string, string>();
        }

        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        protected string DesEncrypt(string value)
        {
            // Uses the class-wide DesKey; KeyAndValue lookups find an entry only if the name
            // encrypts to the same text it was saved under.
            return DeEncryption.DesEncrypt(value, DesKey);
        }

        /// <summary>
        /// DES解密算法
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        protected string DesDecrypt(string value)
        {
            try
            {
                return DeEncryption.DesDecrypt(value, DesKey);
            }
            catch (Exception)
            {
                // A value that fails to decrypt, such as plain text typed into the file by hand,
                // is returned as stored instead of throwing.
                return value;
            }
        }

        /// <summary>
        /// 从缓存中读取值，该值无需加密，也无需解密
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        protected string GetCacheValue(string propertyName)
        {
            // The first read of a key goes to the configuration; later reads come from the
            // dictionary, including values set but not yet saved.
            if (!keyValues.ContainsKey(propertyName))
                keyValues[propertyName] = GetConfigurationValue(Configuration, propertyName);
            return keyValues[propertyName];
        }

        /// <summary>
        /// 设置缓存的值，该值无需加密
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="value"></param>
        protected void SetCacheValue(string propertyName, string value)
        {
            // Only the cache changes; the file is untouched until Save.
            keyValues[propertyName] = value;
        }

        /// <summary>
        /// 读取字符
        /// </summary>
        /// <param name="propertyName">配置文件中的键</param>
        /// <returns></returns>
        protected string GetValue([CallerMemberName]string propertyName = "")
        {
            // 使用当前类的加密级别
            return GetValue(encryptionLevel, propertyName);
        }

        /// <summary>
        /// 读取字符
        /// </summary>
        /// <param name="encryptionLevel">指定加密级别</param>
        /// <param name="propertyName">配置文件中的键</param>
        /// <returns></returns>
        protected string GetValue(EncryptionLevel encryptionLevel, [CallerMemberName]string propertyName = "")
        {
            // The lookup uses the encrypted name so it matches the key written by SetValue at the
            // same level.
            if (encryptionLevel == EncryptionLevel.KeyAndValue)
                propertyName = DesEncrypt(propertyName);
            var v = GetCacheValue(propertyName);
            // Empty means absent or cleared, so it is returned without decrypting; both Value (10)
            // and KeyAndValue (20) pass the >= check.
            if (v.Length > 0 && encryptionLevel >= EncryptionLevel.Value)
                v = DesDecrypt(v);
            return v;
        }

        /// <summary>
        /// 设置字符
        /// </summary>
        /// <param name="value">值</param>
        /// <param name="propertyName">配置文件中的键</param>
        protected void SetValue(string value, [CallerMemberName]string propertyName = "")
        {
            // 使用当前类的加密级别
            SetValue(value, encryptionLevel, propertyName);
        }

        /// <summary>
        /// 设置字符
        /// </summary>
        /// <param name="value">值</param>
        /// <param name="encryptionLevel">加密级别</param>
        /// <param name="propertyName">配置文件中的键</param>
        protected void SetValue(string value, EncryptionLevel encryptionLevel, [CallerMemberName]string propertyName = "")
        {
            // Keeps the plain name so the change notification reports the property, not its
            // encrypted key.
            var pn = propertyName;
            if (encryptionLevel == EncryptionLevel.KeyAndValue)
                propertyName = DesEncrypt(propertyName);
            // Empty strings stay empty so reads see them as unset; value must not be null, since
            // its Length is read.
            if (value.Length > 0 && encryptionLevel >= EncryptionLevel.Value)
                value = DesEncrypt(value);
            SetCacheValue(propertyName, value);
            // The notification fires on every call, even when the stored value is unchanged.
            OnPropertyChanged(pn);
        }

        /// <summary>
        /// 重新写入配置文件
        /// </summary>
        public virtual void Save(bool isWithRemark = false)
        {
            var config = Configuration;
            // This path loads the file as XML and updates value attributes in place, leaving other
            // nodes, comments included, as loaded.
            if (isWithRemark)
            {
                var fn = config.FilePath;
                XmlDocument doc = new XmlDocument();
                doc.Load(fn);
                var nodes = doc.GetElementsByTagName("appSettings");
                if (nodes != null && nodes.Count >= 1)
                {
                    // Only the first appSettings element is scanned, and only entries already
                    // present in it are updated; cached keys with no matching node are not added
                    // on this path.
                    foreach (XmlNode node in nodes[0])
                    {
                        // Comments are skipped since they have no key attribute.
                        if (node.NodeType == XmlNodeType.Comment)
                            continue;
                        var att = node.Attributes["key"];
                        if (keyValues.ContainsKey(att.Value))
                        {
                            var att2 = node.Attributes["value"];
                            keyValues.TryGetValue(att.Value, out string s);
                            att2.Value = s;
                        }
                    }
                }

                doc.Save(fn);
                // Returns early so the Configuration.Save path below does not run as well.
                return;
            }
            // Writes every cached key, including ones that were only read, back through the
            // derived class's hook, then saves the configuration object.
            foreach (var p in keyValues.Keys)
                SetConfigurationValue(config, p, keyValues[p]);
            config.Save();
        }

        #region 快捷读取

        /// <summary>
        /// 读取字符串
        /// </summary>
        /// <param name="encryption">加密级别</param>
        /// <param name="propertyName">配置文件中的键</param>
        /// <returns></returns>
        protected string GetString(EncryptionLevel? encryption = null, [CallerMemberName]string propertyName = "")
        {
            // A null level falls back to the class-wide encryptionLevel; an explicit level
            // overrides it for this call only.
            var e = encryption ?? encryptionLevel;
            return GetValue(e, propertyName);
        }

        /// <summary>
        /// 设置字符串
        /// </summary>
        /// <param name="value">值</param>
        /// <param name="encryption">加密级别</param>
        /// <param name="propertyName">配置文件中的键</param>
        protected void SetString(string value, EncryptionLevel? encryption = null, [CallerMemberName]string propertyName = "")
        {
            var e = encryption ?? encryptionLevel;
            SetValue(value, e, propertyName);
        }

        /// <summary>
        /// 读取布尔值
        /// </summary>
        /// <param name="encryption">加密级别</param>
        /// <param name="propertyName">配置文件中的键</param>
        /// <returns></returns>
        protected bool GetBool(EncryptionLevel? encryption = null, [CallerMemberName]string propertyName = "")
        {
            var e = encryption ?? encryptionLevel;
            // Exact, case-sensitive match: "True" or "1" reads as false, as does a missing entry.
            return GetValue(e, propertyName) == "true";
        }

        /// <summary>
        /// 设置布尔值
        /// </summary>
        /// <param name="value">值</param>
        /// <param name="encryption">加密级别</param>
        /// <param name="propertyName">配置文件中的键</param>
        protected void SetBool(bool value, EncryptionLevel? encryption = null, [CallerMemberName]string propertyName = "")
        {
            var e = encryption ?? encryptionLevel;
            SetValue(value ? "true" : "false", e, propertyName);
        }

        /// <summary>
        /// 读取整数值
        /// </summary>
        /// <param name="encryption">加密级别</param>
        /// <param name="propertyName">配置文件中的键</param>
        /// <returns></returns>
        protected int GetInt(EncryptionLevel? encryption = null, [CallerMemberName]string propertyName = "")
        {
            var e = encryption ?? encryptionLevel;
            // An empty or non-numeric value leaves i at 0, so missing entries read as 0.
            int.TryParse(GetValue(e, propertyName), out int i);
            return i;
        }

        /// <summary>
        /// 设置整数值
        /// </summary>
        /// <param name="value"></param>
        /// <param name="encryption">加密级别</param>
        /// <param name="propertyName">配置文件中的键</param>
        protected void SetInt(int value, EncryptionLevel? encryption = null, [CallerMemberName]string propertyName = "")
        {
            var e = encryption ?? encryptionLevel;
            SetValue(value.ToString() ?? "", e, propertyName);
        }

        /// <summary>
        /// 读取数组
        /// </summary>
        /// <param name="propertyName">配置文件中的键</param>
        /// <returns></returns>
        protected string[] GetArray([CallerMemberName]string propertyName = "")
        {
            // Always uses the class-wide encryptionLevel. Splits on ';' and drops empty parts, so
            // "a;;b;" gives ["a", "b"] and an empty entry gives an empty array.
            return GetValue(propertyName).Split(';').Where(i => i.Length > 0).ToArray();
        }

        /// <summary>
        /// 设置数组值
        /// </summary>
        /// <param name="value"></param>
        /// <param name="propertyName">配置文件中的键</param>
        protected void SetArray(string[] value, [CallerMemberName]string propertyName = "")
        {
            // Null and empty arrays both store "", which reads back as an empty array; items
            // containing ';' would come back split.
            if (value == null || value.Length == 0)
            {
                SetValue("", propertyName);
                return;
            }
            SetValue(string.Join(";", value), propertyName);
        }


        #endregion

    }
}
