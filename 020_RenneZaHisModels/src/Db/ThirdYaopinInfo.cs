/*
 * Holds one third-party drug dictionary record as a flat set of string properties that
 * Newtonsoft.Json reads and writes. The class declares no fields: every getter calls GetString and
 * every setter calls SetValue, both inherited from DictionaryModel, so the values live in the base
 * type's storage. Each property carries [JsonProperty], which makes Newtonsoft.Json include it in
 * serialization. No property validates, parses or defaults its value here. Only UpdateDate adds a
 * custom JSON converter.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 第三方药品信息
    /// </summary>
    public class ThirdYaopinInfo : DictionaryModel
    {
        /// <summary>
        /// 药品编码
        /// </summary>
        [JsonProperty]
        public string DrugCode
        {
            // GetString and SetValue get no key or name argument, so DictionaryModel decides which
            // stored entry this property maps to. Every property below repeats the same pair, so a
            // new property needs only this same two-line body.
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 通用名拼音缩写
        /// </summary>
        [JsonProperty]
        public string Syclsh
        {
            // Syclsh is stored apart from CommonNameChinese, and nothing in this class fills one
            // from the other, so callers must keep them in step.
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// This property and many after it have no XML summary. They still serialize like the
        /// documented ones because each carries [JsonProperty].
        /// </summary>
        [JsonProperty]
        public string DrugName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// DrugClassifyCode and DrugClassifyName are independent setters, and nothing here ties the
        /// code to its name, so a caller changing one must set the other too.
        /// </summary>
        [JsonProperty]
        public string DrugClassifyCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string DrugClassifyName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// The sub-classification pair is stored apart from the DrugClassify pair above, and no
        /// check here confirms that the sub code belongs under DrugClassifyCode.
        /// </summary>
        [JsonProperty]
        public string DrugClassifySubCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string DrugClassifySubName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Like every code/name pair in this class, the GxClassify values are plain text with no
        /// lookup behind them.
        /// </summary>
        [JsonProperty]
        public string GxClassifyCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string GxClassifyName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 通用名
        /// </summary>
        [JsonProperty]
        public string CommonNameChinese
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string CommonNameEnglish
        {
            // The English name is separate from CommonNameChinese, and nothing here translates or
            // derives one from the other.
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 通用名编码
        /// </summary>
        [JsonProperty]
        public string CommonNameCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// The SgyjClassify code and name follow the same unlinked code/name pattern.
        /// </summary>
        [JsonProperty]
        public string SgyjClassifyCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string SgyjClassifyName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 药剂分类编码(“分类”维护)
        /// </summary>
        [JsonProperty]
        public string JxClassifyCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 药剂分类（“分类”维护)
        /// </summary>
        [JsonProperty]
        public string JxClassifyName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string Specs
        {
            // Specs is free text, while ZjSpecsClassifyCode below carries a separate
            // classification code.
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 中药规格分类编码是一个[8位 数字类型] 的分类编码 按照三级位数组合 1 2 2 总共8位
        /// 通过中药规格分类编码可以获取不同的 规格类型 转化系数 单位
        /// </summary>
        [JsonProperty]
        public string ZjSpecsClassifyCode
        {
            // The value is held as a string, so nothing here checks its length or that it is all
            // digits. Any splitting into segments happens in code that reads it.
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// EnterPriseName and EnterPriseCode are stored independently, and no lookup connects the
        /// code to the name.
        /// </summary>
        [JsonProperty]
        public string EnterPriseName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string EnterPriseCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 批准文号
        /// </summary>
        [JsonProperty]
        public string ApprovalNumber
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// ConverFactor is text, so arithmetic needs the caller to parse it. An empty or
        /// non-numeric value fails at that parse, not at assignment here.
        /// </summary>
        [JsonProperty]
        public string ConverFactor
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string ConverFactorCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Ssxm, Remark and Material are plain text with no format imposed by this class.
        /// </summary>
        [JsonProperty]
        public string Ssxm
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string Remark
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string Material
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// MinPackUnit and MinAgentiaUnit are unit labels only. No conversion between them is done
        /// here.
        /// </summary>
        [JsonProperty]
        public string MinPackUnit
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string MinAgentiaUnit
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// HelpCode is its own stored value, separate from Syclsh.
        /// </summary>
        [JsonProperty]
        public string HelpCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// JavaDateTimeConvert governs how this value is read from and written to JSON, while the
        /// property itself stays a string. Changing the property type would have to match what that
        /// converter accepts and produces.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(RenneZa.Common.Converter.JavaDateTimeConvert))]
        public string UpdateDate
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 包装系数
        /// </summary>
        [JsonProperty]
        public string Pack
        {
            // The packaging coefficient is text like ConverFactor and ConverNumber, so any
            // multiplication needs parsing first.
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// The JyClassify pair follows the same unlinked code/name pattern as the other
        /// classification pairs.
        /// </summary>
        [JsonProperty]
        public string JyClassifyCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string JyClassifyName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string QualityLayer
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// The property named Type is an ordinary string like the rest. Its allowed values are not
        /// constrained here.
        /// </summary>
        [JsonProperty]
        public string Type
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// The KjywCode and KjywName pair is stored without any link between code and name.
        /// </summary>
        [JsonProperty]
        public string KjywCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string KjywName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// IsInfusion is a flag held as text, and this class defines no true or false values, so
        /// readers must agree on the encoding.
        /// </summary>
        [JsonProperty]
        public string IsInfusion
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string DrugStockUnitCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string DrugStockUnitName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// ConverNumber sits between the stock-unit and room-unit pairs but is only stored text. No
        /// unit conversion happens in this class.
        /// </summary>
        [JsonProperty]
        public string ConverNumber
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string DrugRoomUnitCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string DrugRoomUnitName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// SmallDosage is text, and its unit is presumably carried by the MeterUnit pair that
        /// follows. This class does not combine them.
        /// </summary>
        [JsonProperty]
        public string SmallDosage
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string MeterUnitCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string MeterUnitName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Price, PriceMin and PriceMax are all strings, so any numeric parsing or comparison among
        /// the three is left to code that reads them.
        /// </summary>
        [JsonProperty]
        public string Price
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string PriceMin
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string PriceMax
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string YbPayRefere
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 发票项目编码
        /// </summary>
        [JsonProperty]
        public string InvoiceProjectCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 发票项目名称
        /// </summary>
        [JsonProperty]
        public string InvoiceProjectName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 核算医学项目编码
        /// </summary>
        [JsonProperty]
        public string HsyxProjectCode
        {
            // The Hsyx and Hsex code/name pairs are distinct properties with separate storage.
            // Setting one pair does not change the other.
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 核算医学项目名称
        /// </summary>
        [JsonProperty]
        public string HsyxProjectName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 核实医学项目编码
        /// </summary>
        [JsonProperty]
        public string HsexProjectCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 核实医学项目名称
        /// </summary>
        [JsonProperty]
        public string HsexProjectName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Aliases occupy four fixed slots, so a fifth alias would need a new property rather than
        /// a list entry.
        /// </summary>
        [JsonProperty]
        public string Alias1
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string Alias2
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string Alias3
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string Alias4
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string DrugSignCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string DrugSignName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// SignVitamin, SignHormone and SignDrugMonitor are flags stored as text with no encoding
        /// defined here.
        /// </summary>
        [JsonProperty]
        public string SignVitamin
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string SignHormone
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        [JsonProperty]
        public string SignDrugMonitor
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 是否启用
        /// </summary>
        [JsonProperty]
        public string UseFlag
        {
            // No default is applied to UseFlag here, so code that filters on it decides how an
            // unset value is treated.
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string CenterProjectCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string CenterProjectName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// The hospital-level code and name, like the center-project pair above, are kept as
        /// independent strings.
        /// </summary>
        [JsonProperty]
        public string HospitalLevelCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string HospitalLevelName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string CoreType
        {
            // CoreType ends the record and uses the same storage path as every other property.
            get { return GetString(); }
            set { SetValue(value); }
        }
    }
}
