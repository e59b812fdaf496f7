/*
 * Stores string settings in a local SQLite table keyed by key and group id, with typed read and
 * write helpers and a change notification. InitializeConfig must run first: it records the group
 * and opens the helper through HisLocalDB, creating the table if needed. Reads go through the
 * private one-argument GetConfig, which returns null while no helper exists, so the typed getters
 * fall back to their defaults. Writes and deletes run in a transaction and print failures to the
 * console instead of throwing. Set and delete raise OnHisConfigurationChanged after the commit and
 * swallow any exception from the handler.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using RenneZa.His.Common.DB;
using RenneZa.DB.SQLite;

namespace RenneZa.His.Common.Util
{
    public class HisConfiguration
    {
        /// <summary>
        /// 默认分组ID
        /// </summary>
        private static string _groupId = "his";
        /// <summary>
        /// 配置表表名
        /// </summary>
        private static readonly string _table = "config";

        /// <summary>
        /// 医保读卡：是否默认刷脸 (setting key)
        /// </summary>
        public const string YB_REGISTER_CARD = "YB_REGISTER_CARD";
        /// <summary>
        /// 配置数据库操作类
        /// </summary>
        private static SQLiteHelper _helper;

        /// <summary>
        /// 配置数据值变更事件
        /// </summary>
        public static HisConfigurationChangedEventHandle OnHisConfigurationChanged;
        /// <summary>
        /// Handlers receive only the args object; no sender is passed.
        /// </summary>
        public delegate void HisConfigurationChangedEventHandle(HisConfigurationChangedEventArgs args);

        /// <summary>
        /// 初始化配置管理器
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void InitializeConfig(string groupId = "his")
        {
            // The group is stored before the helper is opened, so it changes even if opening fails
            // and the wrapped exception below is thrown.
            _groupId = groupId;
            try
            {
                _helper = HisLocalDB.GetHelper(groupId);
                // UNIQUE(key, group_id) ON CONFLICT IGNORE makes a second insert for the same pair
                // silently do nothing. That is why SetConfig deletes the old row before inserting.
                _helper.Execute("CREATE TABLE IF NOT EXISTS config (key VARCHAR(50) NOT NULL, val TEXT, save_time TEXT, group_id VARCHAR(50), UNIQUE(key, group_id) ON CONFLICT IGNORE)");
            }
            catch (Exception ex)
            {
                throw new Exception("HisConfiguration 配置管理器初始化失败：" + ex.Message, ex);
            }
        }

        /// <summary>
        /// 获取布尔类型值
        /// </summary>
        /// <param name="key"></param>
        /// <param name="defaultVal"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetBoolConfig(string key, bool defaultVal = false)
        {
            var text = GetConfig(key);
            // bool.TryParse accepts "True" or "false" in any case, which matches what
            // SetConfig(key, bool) writes. A missing key or any other text gives defaultVal.
            if (!bool.TryParse(text, out bool result)) result = defaultVal;
            return result;
        }

        /// <summary>
        /// 获取数值类型配置信息
        /// </summary>
        /// <param name="key"></param>
        /// <param name="defaultVal"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetIntConfig(string key, int defaultVal = 10)
        {
            var text = GetConfig(key);
            // Missing or non-numeric text, such as "12a", yields defaultVal, which is 10 unless
            // the caller passes another value.
            if (!int.TryParse(text, out int result)) result = defaultVal;
            return result;
        }

        /// <summary>
        /// 获取指定配置Key的值
        /// </summary>
        /// <param name="key"></param>
        /// <param name="defaultVal">默认值</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetConfig(string key, string defaultVal = "")
        {
            // 查找值
            var text = GetConfig(key);
            // The one-argument call binds to the private overload, not back to this method. A
            // stored value that is only whitespace is treated as missing, just like null.
            if (string.IsNullOrWhiteSpace(text)) text = defaultVal;
            return text;
        }

        /// <summary>
        /// 获取指定配置Key的值
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetConfig(string key)
        {
            // 查找值
            return _helper?.ExecuteScalar<string>("SELECT val FROM " + _table + " WHERE key = '" + Escape(key) + "' AND group_id = '" + Escape(_groupId) + "' ");
        }

        /// <summary>
        /// SQL 字符串值转义
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string Escape(string value)
        {
            // Doubles single quotes so that a value like a'b stays one SQL string literal
            // ('a''b'). Null passes through as null.
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// 保存配置信息
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetConfig(string key, bool value)
        {
            // bool.ToString gives "True" or "False", which GetBoolConfig parses back.
            SetConfig(key, value.ToString());
        }

        /// <summary>
        /// 保存配置信息
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetConfig(string key, int value)
        {
            SetConfig(key, value.ToString());
        }

        /// <summary>
        /// 保存配置信息
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetConfig(string key, string value)
        {
            try
            {
                string oldValue = null;
                // The old value is read only when there is a subscriber, both for the equality
                // check and to pass in the event.
                if (OnHisConfigurationChanged != null) oldValue = GetConfig(key);
                _helper.BeginTransaction();
                // Delete then insert inside one transaction, because the table's ON CONFLICT
                // IGNORE would otherwise keep the old row.
                _helper.Execute("DELETE FROM " + _table + " WHERE key = '" + Escape(key) + "' AND group_id = '" + Escape(_groupId) + "'; ");
                // save_time is local time stored as text in the form yyyy-MM-dd HH:mm:ss.
                _helper.Insert(_table, new Dictionary<string, object> { { "key", key }, { "val", value }, { "save_time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") }, { "group_id", _groupId } });
                _helper.Commit();
                if (OnHisConfigurationChanged != null)
                {
                    // No event is raised when the value is unchanged; object.Equals also treats
                    // two nulls as equal.
                    if (object.Equals(oldValue, value)) return;
                    // Handler exceptions are swallowed here, so they never reach the outer catch
                    // and are not reported as a save failure.
                    try
                    {
                        OnHisConfigurationChanged(new HisConfigurationChangedEventArgs { Mode = HisConfigurationChangedMode.Set, Key = key, OldValue = oldValue, NewValue = value });
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                // This catch is also reached when InitializeConfig was never called: _helper is
                // null, so BeginTransaction throws, and the null-conditional skips the rollback.
                _helper?.Rollback();
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// 删除配置
        /// </summary>
        /// <param name="key"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DelConfig(string key)
        {
            try
            {
                string oldValue = null;
                // The Delete event below is raised even if no row existed; in that case OldValue
                // is null, and NewValue is never set.
                if (OnHisConfigurationChanged != null) oldValue = GetConfig(key);
                _helper.BeginTransaction();
                _helper.Execute("DELETE FROM " + _table + " WHERE key = '" + Escape(key) + "' AND group_id = '" + Escape(_groupId) + "'; ");
                _helper.Commit();
                if (OnHisConfigurationChanged != null)
                {
                    try
                    {
                        OnHisConfigurationChanged(new HisConfigurationChangedEventArgs { Mode = HisConfigurationChangedMode.Delete, Key = key, OldValue = oldValue });
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                _helper?.Rollback();
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// 删除所有的路径配置信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DelRunPathConfig(string version = "")
        {
            try
            {
                _helper.BeginTransaction();
                // Without a version, every row in this group whose value is 'runpath' is deleted.
                // Otherwise the extra val condition must also hold for a row to be deleted.
                if (string.IsNullOrEmpty(version))
                {
                    _helper.Execute("DELETE FROM " + _table + " WHERE val = 'runpath' AND group_id = '" + Escape(_groupId) + "'; ");
                }
                else
                {
                    _helper.Execute("DELETE FROM " + _table + " WHERE val = 'runpath' AND val <> '" + Escape(version) + "' AND group_id = '" + Escape(_groupId) + "'; ");
                }
                _helper.Commit();
            }
            catch (Exception ex)
            {
                _helper?.Rollback();
                Console.WriteLine(ex.Message);
            }
        }
    }

    /// <summary>
    /// 配置信息变更事件参数
    /// </summary>
    public class HisConfigurationChangedEventArgs : EventArgs
    {
        /// <summary>
        /// 操作模式
        /// </summary>
        public HisConfigurationChangedMode Mode { get; set; }
        /// <summary>
        /// 配置Key
        /// </summary>
        public string Key { get; set; }
        /// <summary>
        /// 旧值
        /// </summary>
        public object OldValue { get; set; }
        /// <summary>
        /// 新值
        /// </summary>
        public object NewValue { get; set; }
    }
}
