/*
 * Describes one medical-insurance dictionary item: codes, names, pinyin and wubi shortcut codes, a
 * medical type and an enabled flag, all held in the inherited DictionaryModel storage. Most
 * properties pass their own name as the storage key to GetString or SetValue. The last three pass
 * no key and rely on what the parameterless base overloads use. IsUse is the only non-string
 * field, and it goes through JavaBoolConvert when serialized.
 */
using System;
using System.Text;
using Newtonsoft.Json;
using RenneZa.Common.Model;
using RenneZa.Common.Converter;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    ///  医保字典目录
    /// </summary>
    public class YbDictSub : DictionaryModel
    {
        /// <summary>
        /// 医保中心编码
        /// </summary>
        [JsonProperty]
        public string YbCenterCode
        {
            get { return base.GetString("YbCenterCode"); }
            set { SetValue(value, "YbCenterCode"); }
        }

        /// <summary>
        /// 项目编码
        /// </summary>
       [JsonProperty]
        public string SubCenterCode
        {
            get { return base.GetString("SubCenterCode"); }
            set { SetValue(value, "SubCenterCode"); }
        }

        /// <summary>
        /// 备注
        /// </summary>
       [JsonProperty]
        public string Memo
        {
            get { return base.GetString("Memo"); }
            set { SetValue(value, "Memo"); }
        }

        /// <summary>
        /// 名称
        /// </summary>
       [JsonProperty]
        public string SubName
        {
            get { return base.GetString("SubName"); }
            set { SetValue(value, "SubName"); }
        }

        /// <summary>
        /// 自付标志null 全自付，否则自付比例
        /// </summary>
       [JsonProperty]
        public string WsjCode
        {
            // The value is kept as text, so any arithmetic on the self-pay ratio must parse it
            // first.
            get { return base.GetString("WsjCode"); }
            set { SetValue(value, "WsjCode"); }
        }

        /// <summary>
        /// 医疗类型
        /// </summary>
       [JsonProperty]
        public string YlType
        {
            get { return base.GetString("YlType"); }
            set { SetValue(value, "YlType"); }
        }

        /// <summary>
        /// 拼音简码
        /// </summary>
       [JsonProperty]
        public string PyCode
        {
            get { return base.GetString("PyCode"); }
            set { SetValue(value, "PyCode"); }
        }

        /// <summary>
        /// 五笔简码
        /// </summary>
       [JsonProperty]
        public string WbCode
        {
            get { return base.GetString("WbCode"); }
            set { SetValue(value, "WbCode"); }
        }

        /// <summary>
        /// 是否停用(0启用，-1停用）
        /// </summary>
        [JsonConverter(typeof(JavaBoolConvert))]
        [JsonProperty]
        public Boolean? IsUse
        {
            // This is an unboxing cast, so the stored value must be a boxed bool or null. Any
            // other stored type, such as an int loaded from raw data, throws InvalidCastException
            // here.
            get { return (bool?)base.GetValue("IsUse"); }
            set { SetValue(value, "IsUse"); }
        }
       

        /// <summary>
        /// Unlike the properties above, YCode, YName and YlTypeName give no key name. Their storage
        /// key is whatever the parameterless GetString and SetValue overloads supply, so a typo
        /// check against a literal key is not possible here.
        /// </summary>
        [JsonProperty]
        public string YCode { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string YName { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string YlTypeName { get => GetString(); set => SetValue(value); }
    }
}
