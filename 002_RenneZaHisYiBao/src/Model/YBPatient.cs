using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RenneZa.His.YiBao.Model {
    /// <summary>
    /// 医保的病人基本信息(下载到本地)
    /// </summary>
    public class YBPatient {

        /// <summary>
        /// 医保用户编号
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 医疗类别(普通门诊参保地，大病门诊异地，异地(异地用户回参保地就医请选本项))
        /// </summary>
        public string MedicalTypeCode { get; set; }

        /// <summary>
        /// 证件类型
        /// </summary>
        public string IDType { get; set; }

        /// <summary>
        /// 证件号码
        /// </summary>
        public string IDNo { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 性别
        /// </summary>
        public string Sex { get; set; }

        /// <summary>
        /// 民族
        /// </summary>
        public string EthnicGroupCode { get; set; }

        /// <summary>
        /// 出生日期
        /// </summary>
        public DateTime BirthDay { get; set; }

        /// <summary>
        /// 帐户余额
        /// </summary>
        public string Balance { get; set; }

        /// <summary>
        /// 年龄
        /// </summary>
        public string Age { get; set; }

        /// <summary>
        /// 参保地区编码
        /// </summary>
        public string CenterCode { get; set; }

        /// <summary>
        /// 家系号
        /// </summary>
        public string FamilyCode { get; set; }

        /// <summary>
        /// 卡编码
        /// </summary>
        public string CardCode { get; set; }

        /// <summary>
        /// 地址
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// 联系方式
        /// </summary>
        public string Contact { get; set; }

        /// <summary>
        /// 险种类型(21--城镇职工基本医疗保险 22--城镇居民基本医疗保险  26--新农合)
        /// </summary>
        public string InsureType { get; set; }

        /// <summary>
        /// 工作单位
        /// </summary>
        public string WorkUnit { get; set; }

        /// <summary>
        /// 险种组
        /// </summary>
        public List<YBPatientGroup> Groups { get; set; } = new List<YBPatientGroup>();

        /// <summary>
        /// 是否低保对象（贫困户）
        /// </summary>
        public string PoorObject { get; set; }

        /// <summary>
        /// 大病保险的特定病种类别编码
        /// </summary>
        public string ChronicDiseaseCode { get; set; }

        /// <summary>
        /// 大病保险的特定病种类别名称
        /// </summary>
        public string ChronicDiseaseName { get; set; }

        /// <summary>
        /// 区域性质
        /// </summary>
        public int AreaType { get; set; }

        /// <summary>
        /// 单位类型（1	在职,2	离退休,3	城乡居民）
        /// </summary>
        public string PsnType { get; set; }

        /// <summary>
        /// 病种类型
        /// </summary>
        public string BingZhongType { get; set; }

        /// <summary>
        /// 病种名称
        /// </summary>
        public string BingZhong { get; set; }

        /// <summary>
        /// 病种代码
        /// </summary>
        public string BingZhongCode { get; set; }

        /// <summary>
        /// 医保返回来的参数原值
        /// </summary>
        [JsonExtensionData]
        public Dictionary<string, object> SourceData { get; set; } = new Dictionary<string, object>();

        /// <summary>
        /// 可通过其他属性名称，从SourceData中获取对应的值
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public object this[string key] {
            // A missing key throws KeyNotFoundException instead of returning null, so check
            // SourceData.ContainsKey first when a field may be absent. Keys are case-sensitive:
            // "name" and "Name" are different entries.
            get {
                // SourceData only holds returned fields that Json.NET could not match to a
                // declared property. A field that bound to Name, for example, is not in
                // SourceData, so this indexer will not find it.
                return SourceData[key];
            }
            // Adds the key or overwrites its value. Because SourceData is marked
            // JsonExtensionData, anything set here is written back out as a top-level field when
            // the patient is serialized.
            set {
                SourceData[key] = value;
            }
        }

        /// <summary>
        /// 参加职工生育保险号的随机数字
        /// </summary>
        public decimal[] RNArray { get; set; } = new decimal[10];

        /// <summary>
        /// 参加职工生育保险号的随机加密字符
        /// </summary>
        public string[] RCArray { get; set; } = new string[] { "", "", "", "", "", "", "", "", "", "" };

    }
}
