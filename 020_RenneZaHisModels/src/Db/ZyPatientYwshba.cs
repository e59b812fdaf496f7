using System;
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 住院病人意外伤害备案: one accident-injury filing of an inpatient. Each value is kept under the property's own name.
    /// The names are those DbDataConvert.ParseCamelCase gives the keys the filing (2507) savers hand in (PSN_NO -> PsnNo).
    /// </summary>
    public class ZyPatientYwshba : DictionaryModel
    {
        [JsonProperty]
        public string DEINID { get => GetString(); set => SetValue(value); }

        // The GuiZhou and HeiLongJiang filing forms (DCLA_SOUC ... MEMO)
        [JsonProperty]
        public string DclaSouc { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string Insutype { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string PsnNo { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string PsnInsuRltsId { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string PsnCertType { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string Certno { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string PsnName { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string Gend { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string Naty { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? Brdy { get => (DateTime?)GetValue(); set => SetValue(value); }
        [JsonProperty]
        public string Tel { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string Addr { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string InsuAdmdvs { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string EmpNo { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string EmpName { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string MdtrtareaAdmdvs { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string FixmedinsCode { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string FixmedinsName { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string HospLv { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? AdmTime { get => (DateTime?)GetValue(); set => SetValue(value); }
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? TrumTime { get => (DateTime?)GetValue(); set => SetValue(value); }
        [JsonProperty]
        public string TrumSite { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string TrumRea { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string ChkPayFlag { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string AgnterName { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string AgnterCertType { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string AgnterCertno { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string AgnterTel { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string AgnterAddr { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string AgnterRlts { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? Begndate { get => (DateTime?)GetValue(); set => SetValue(value); }
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? Enddate { get => (DateTime?)GetValue(); set => SetValue(value); }
        [JsonProperty]
        public string Memo { get => GetString(); set => SetValue(value); }

        // The record keys the GuiZhou savers add (ID, YID, YREG_NO, UPDATTIME, ACTIVE, OPERID)
        [JsonProperty]
        public string Id { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string Yid { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string YregNo { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? Updattime { get => (DateTime?)GetValue(); set => SetValue(value); }
        [JsonProperty]
        public string Active { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public long? Operid { get => (long?)GetValue(); set => SetValue(value); }

        // The LiaoNing filing form (PSNO ... REMARK); its INSUTYPE, TEL, ADDR, ADMTIME, TRUMTIME, TRUMSITE and TRUMREA fill the properties above
        [JsonProperty]
        public string Psno { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string No { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string Insuresid { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string Rylb { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string Idno { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string Name { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string Ryxb { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string Nation { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? Birth { get => (DateTime?)GetValue(); set => SetValue(value); }
        [JsonProperty]
        public string Admdvs { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string Billopercode { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string Billopername { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string Trmtareaadmdvs { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string Mdinscode { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string Mdinsname { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string Nwbrecla { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string Psnbearpayflag { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string Backer { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string Backerrylb { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string Backeridno { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string Backertel { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string Backeraddr { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string Backerrelation { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? Begntime { get => (DateTime?)GetValue(); set => SetValue(value); }
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? Endtime { get => (DateTime?)GetValue(); set => SetValue(value); }
        [JsonProperty]
        public string Remark { get => GetString(); set => SetValue(value); }

        // The record keys the LiaoNing savers add, besides Id
        [JsonProperty]
        public string 个人备案序号 { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string 医院编码 { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public string 医保编码 { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? 录入时间 { get => (DateTime?)GetValue(); set => SetValue(value); }
        [JsonProperty]
        public string 备案标志 { get => GetString(); set => SetValue(value); }
        [JsonProperty]
        public long? 录入人 { get => (long?)GetValue(); set => SetValue(value); }
    }
}
