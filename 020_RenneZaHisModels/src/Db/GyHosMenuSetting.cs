/*
 * Models one hospital menu entry as a property bag on DictionaryModel. Id and PId pair an entry
 * with its parent entry, OrderNo carries its sort position, and Right holds a numeric permission
 * value. Each property reads and writes the base store under its own name, and Json.NET serializes
 * every one marked JsonProperty, with dates and flags routed through the Java converters.
 */
namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// The four flag properties go through JavaBoolConvert for JSON, while in memory they are
    /// ordinary bools. IsShow, IsOnlyOne and IsNode are non-nullable and read with GetBool.
    /// IsPucker is a bool? read with an as cast, so a stored object that is not a boxed bool, such
    /// as an int, comes back null, and callers must treat null apart from false. MenuId and
    /// CreateDate follow the same nullable pattern with long? and DateTime?.
    /// </summary>
    public class GyHosMenuSetting : Common.Model.DictionaryModel
    {
        /// <summary>
        ///  /医院CODE
        /// </summary>

        [Newtonsoft.Json.JsonProperty]
        public string HospitalCode { get => this.GetString(nameof(this.HospitalCode)); set => this.SetValue(value, nameof(this.HospitalCode)); }

        /// <summary>
        /// ////自动ID
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public long Id { get => this.GetLong(nameof(this.Id)); set => this.SetValue(value, nameof(this.Id)); }

        /// <summary>
        /// ////父菜单ID
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public long PId { get => this.GetLong(nameof(this.PId)); set => this.SetValue(value, nameof(this.PId)); }

        /// <summary>
        /// //菜单编码
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public long? MenuId { get => this.GetValue(nameof(this.MenuId)) as long?; set => this.SetValue(value, nameof(this.MenuId)); }

        /// <summary>
        /// /菜单名称
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string Name { get => this.GetString(nameof(this.Name)); set => this.SetValue(value, nameof(this.Name)); }

        /// <summary>
        /// //菜单图标
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string Icon { get => this.GetString(nameof(this.Icon)); set => this.SetValue(value, nameof(this.Icon)); }

        /// <summary>
        /// //菜单权限码
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public long Right { get => this.GetLong(nameof(this.Right)); set => this.SetValue(value, nameof(this.Right)); }

        /// <summary>
        /// ///创建时间
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [Newtonsoft.Json.JsonConverter(typeof(Common.Converter.JavaDateTimeConvert))]
        public System.DateTime? CreateDate { get => this.GetValue(nameof(this.CreateDate)) as System.DateTime?; set => this.SetValue(value, nameof(this.CreateDate)); }

        /// <summary>
        /// //菜单排序
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public long OrderNo { get => this.GetLong(nameof(this.OrderNo)); set => this.SetValue(value, nameof(this.OrderNo)); }

        /// <summary>
        /// 0 不显示 1显示
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [Newtonsoft.Json.JsonConverter(typeof(Common.Converter.JavaBoolConvert))]
        public bool IsShow { get => this.GetBool(nameof(this.IsShow)); set => this.SetValue(value, nameof(this.IsShow)); }

        /// <summary>
        /// 0 独立 1 可子类
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [Newtonsoft.Json.JsonConverter(typeof(Common.Converter.JavaBoolConvert))]
        public bool IsOnlyOne { get => this.GetBool(nameof(this.IsOnlyOne)); set => this.SetValue(value, nameof(this.IsOnlyOne)); }

        /// <summary>
        /// 0 本院 1集团
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [Newtonsoft.Json.JsonConverter(typeof(Common.Converter.JavaBoolConvert))]
        public bool? IsPucker { get => this.GetValue(nameof(this.IsPucker)) as bool?; set => this.SetValue(value, nameof(this.IsPucker)); }

        /// <summary>
        /// 0 功能 1 节点type
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [Newtonsoft.Json.JsonConverter(typeof(Common.Converter.JavaBoolConvert))]
        public bool IsNode { get => this.GetBool(nameof(this.IsNode)); set => this.SetValue(value, nameof(this.IsNode)); }
        /// <summary>
        /// The empty constructor lets Json.NET create the object before its setters fill the store.
        /// No defaults are assigned here, so initial values depend only on what the base returns
        /// for keys that were never set.
        /// </summary>
        public GyHosMenuSetting() { }
    }
}
