/*
 * Holds the application's settings as properties backed by appSettings entries, each stored under
 * its own property name, which CallerMemberName supplies. Reads and writes go through the base
 * class helpers. Those helpers cache values and apply the encryption level chosen per property.
 * Nothing reaches the file until Save is called. A single shared instance is exposed through
 * Config.
 */
namespace RenneZa.Common.Model
{
    public class AppConfig : AppSettingModel
    {
        /// <summary>
        /// Created once when the type is first used and returned by Config; an instance built with
        /// new has its own cache and reads the file again.
        /// </summary>
        private static readonly AppConfig _instance = new AppConfig();

        /// <summary>
        /// AppConfig 实例
        /// </summary>
        public static AppConfig Config
        {
            get { return _instance; }
        }

        /// <summary>
        /// 读取Key或者修改Key时，程序配置的UpdateUrl
        /// 如果在修改Key之后重新保存UpdateUrl，请创建一个新的AppConfig实例再保存
        /// </summary>
        public string UpdateUrl
        {
            get
            {
                // The key is the property name, "UpdateUrl", and the stored value is
                // DES-encrypted; an empty value is stored and returned as empty, without
                // encryption.
                return GetString(EncryptionLevel.Value);
            }
            set
            {
                SetString(value, EncryptionLevel.Value);
            }
        }

        /// <summary>
        /// 读取Key或者修改Key时，程序配置的ApiUrl
        /// 如果在修改Key之后重新保存ApiUrl，请创建一个新的AppConfig实例再保存
        /// </summary>
        public string ApiUrl
        {
            get
            {
                return GetString(EncryptionLevel.Value);
            }
            set
            {
                SetString(value, EncryptionLevel.Value);
            }
        }

        /// <summary>
        /// 读取Key或者修改Key时，程序配置的GroupIds
        /// 如果在修改Key之后重新保存GroupIds，请创建一个新的AppConfig实例再保存
        /// </summary>
        public string GroupIds
        {
            get
            {
                return GetString(EncryptionLevel.Value);
            }
            set
            {
                SetString(value, EncryptionLevel.Value);
            }
        }

        /// <summary>
        /// 系统是否开机启动
        /// </summary>
        public bool IsSystemOpenStart
        {
            get
            {
                // Stored as the literal "true" or "false" in plain text; any other stored text
                // reads as false.
                return GetBool(EncryptionLevel.None);
            }
            set
            {
                SetBool(value, EncryptionLevel.None);
            }
        }

        /// <summary>
        /// Linux服务器本地保存PDF后台服务
        /// </summary>
        public bool IsLinuxSvr
        {
            get
            {
                return GetBool(EncryptionLevel.None);
            }
            set
            {
                SetBool(value, EncryptionLevel.None);
            }
        }

        public string ExtSetting
        {
            get
            {
                return GetString(EncryptionLevel.None);
            }
            set
            {
                SetString(value, EncryptionLevel.None);
            }
        }

        public string ExtSettingEncryption
        {
            get
            {
                return GetString(EncryptionLevel.Value);
            }
            set
            {
                SetString(value, EncryptionLevel.Value);
            }
        }

        /// <summary>
        /// With KeyAndValue even the entry's key is the encrypted form of "MacheInfoKey", so the
        /// file shows neither the name nor the value in plain text.
        /// </summary>
        public string MacheInfoKey
        {
            get
            {
                return GetString(EncryptionLevel.KeyAndValue);
            }
            set
            {
                SetString(value, EncryptionLevel.KeyAndValue);
            }
        }
    }
}
