/*
 * Translates hospital (HIS) dictionary codes and names into their IDRS equivalents using an
 * in-memory table, and also declares a service-result type and an exception type. Init loads every
 * mapping row once and keys it by the HIS dictionary id and code. ConvertCode and ConvertName read
 * that table under a shared lock. If Init has not run, or no row matches, they hand back the
 * caller's own value unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;

namespace RenneZa.ThirdParty.Interface.IDRS.Api
{
    public class IDRSSeviceResult
    {
        public bool result { get; set; }

        public string desc { get; set; }

        public string id { get; set; }

        public string errorCode { get; set; }

        public string errorName { get; set; }
    }

    /// <summary>
    /// Carries only a message; no extra fields are added beyond the base exception.
    /// </summary>
    public class IDRSException : Exception
    {
        public IDRSException(string msg) : base(msg)
        {
        }
    }

    /// <summary>
    /// IDRS 字典转换工具
    /// 应用启动时调用 <see cref="Init"/> 预热映射缓存
    /// </summary>
    public static class IdrsDictConvert
    {
        #region His字典id常量

        /// <summary>
        /// These values form the first half of each cache key, so they must equal the HisDictId
        /// stored in the mapping rows. Leading zeros count: "0016" and "16" are different keys.
        /// </summary>
        public static class HisDictId
        {
            public const string IdCardType = "194";       // 证件类型
            public const string Gender = "195";            // 性别
            public const string Nation = "197";            // 民族
            public const string MaritalStatus = "200";     // 婚姻状况
            public const string Nationality = "196";       // 国籍
            public const string Education = "201";         // 学历
            public const string NultitudeType = "0016";   // 多重感染
            public const string CaseType = "5";            // 病例报告卡类型
            public const string CaseCategory = "56";       // 病例分类
            public const string BsTransmission = "0019"; // 性病渠道
            public const string DirectDeathDiag = "0020"; // 直报诊断
            public const string DiscoveryMode = "0021";     // 病例发现方式-住院发现
            public const string ContactType = "18";        // 因机制（住院来源）
            public const string DiscoveryMode2 = "0023";   // 病例发现方式-门诊发现
            public const string DiscoveryMode3 = "0028";   // 病例发现方式-死亡报告
            public const string PayMethod = "1539";        // 支付方式
            public const string SpecimenCategory = "1540"; // 检测标本
            public const string DrugDosageUnit = "1549";   // 药物剂量单位
            public const string DiseaseProgression = "1606"; // 病程进展
            public const string ResidenceAddr = "0014";     // 户籍地址
            public const string CurrentAddr = "0015";       // 常住地址
            public const string CheckCategory = "1534";     // 检验分类
            public const string CheckItem = "008";        // 检验项目
            public const string ExamResult = "0010";       // 检验结果
            public const string CheckResult = "1536";      // 检验项目细类
        }

        #endregion

        // 缓存映射数据: key=his_dict_id + "|" + his_code
        private static Dictionary<string, ThirdIdrsDictMapping> _mappings;

        /// <summary>
        /// 初始化缓存，应用启动时调用
        /// </summary>
        public static async Task Init()
        {
            var mappings = await ThirdIdrsDictMappingApi.ListMapping();
            // A null result becomes an empty table rather than leaving the cache null. If two rows
            // share the same id|code key, ToDictionary throws and the old cache stays assigned.
            _mappings = (mappings ?? new List<ThirdIdrsDictMapping>())
                .ToDictionary(m => m.HisDictId + "|" + m.HisDictCode, m => m);
        }

        /// <summary>
        /// 按字典id和code取转换结果(code)
        /// </summary>
        public static string ConvertCode(string hisDictId, string hisCode)
        {
            // An empty or null code skips the lookup and is returned as is.
            if (string.IsNullOrEmpty(hisCode))
                return hisCode;

            lock (_lock)
            {
                // Example: ConvertCode(HisDictId.Gender, "1") looks up the key "195|1". If that
                // key is absent, or Init has not run, it returns "1".
                if (_mappings != null && _mappings.TryGetValue(hisDictId + "|" + hisCode, out var mapping))
                    return mapping.DictCode;
            }
            return hisCode;
        }

        /// <summary>
        /// 按字典id和code取转换结果(name)
        /// </summary>
        public static string ConvertName(string hisDictId, string hisCode, string hisName)
        {
            // Unlike ConvertCode, the fallback here is the caller's own name, not the code.
            if (string.IsNullOrEmpty(hisCode))
                return hisName;

            lock (_lock)
            {
                if (_mappings != null && _mappings.TryGetValue(hisDictId + "|" + hisCode, out var mapping))
                    return mapping.DictName;
            }
            return hisName;
        }

        /// <summary>
        /// Serializes the reads in both Convert methods on one shared object.
        /// </summary>
        private static readonly object _lock = new object();
    }
}
