using Newtonsoft.Json;
using System;
using RenneZa.Common.Model;
using RenneZa.Common.Converter;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// Model代理类型
    /// </summary>
    public class PwDrugDetail : DictionaryModel
    {
        /// <summary>
        /// 处方编号 RX_NO RxNo:rX_NO IDEN
        /// </summary>
        [JsonProperty]
        public String RxNo { get => GetString("RxNo"); set => SetValue(value, "RxNo"); }
        
        /// <summary>
        /// 挂号ID REGISTER_ID RegisterId:registerId CHAR
        /// </summary>
        [JsonProperty]
        public String RegisterId { get => GetString("RegisterId"); set => SetValue(value, "RegisterId"); }
        
        /// <summary>
        /// 医院编码 HOSPITAL_CODE HospitalCode:hospitalCode VDAR
        /// </summary>
        [JsonProperty]
        public String HospitalCode { get => GetString("HospitalCode"); set => SetValue(value, "HospitalCode"); }
        
        /// <summary>
        /// 医嘱ID MED_LIST_CODG MedListCodg:medListCodg VDAR
        /// </summary>
        [JsonProperty]
        public String MedListCodg { get => GetString("MedListCodg"); set => SetValue(value, "MedListCodg"); }

        /// <summary>
        /// 机构医嘱ID FIXMEDINS_HILIST_ID FixmedinsHilistId:fixmedinsHilistId VDAR
        /// </summary>
        [JsonProperty]
        public String FixmedinsHilistId { get => GetString("FixmedinsHilistId"); set => SetValue(value, "FixmedinsHilistId"); }

        /// <summary>
        /// 院内制剂标志 HOSP_PREP_FLAG HospPrepFlag:hospPrepFlag CHAR
        /// </summary>
        [JsonProperty]
        public String HospPrepFlag { get => GetString("HospPrepFlag"); set => SetValue(value, "HospPrepFlag"); }
        
        /// <summary>
        /// 处方药品类别编码 RX_ITEM_TYPE_CODE RxItemTypeCode:rxItemTypeCode VDAR
        /// </summary>
        [JsonProperty]
        public String RxItemTypeCode { get => GetString("RxItemTypeCode"); set => SetValue(value, "RxItemTypeCode"); }
        
        /// <summary>
        /// 处方药品类别名称 RX_ITEM_TYPE_NAME RxItemTypeName:rxItemTypeName VDAR
        /// </summary>
        [JsonProperty]
        public String RxItemTypeName { get => GetString("RxItemTypeName"); set => SetValue(value, "RxItemTypeName"); }
        
        /// <summary>
        /// 中药类别名称 TCMDRUG_TYPE_NAME TcmdrugTypeName:tcmdrugTypeName VDAR
        /// </summary>
        [JsonProperty]
        public String TcmdrugTypeName { get => GetString("TcmdrugTypeName"); set => SetValue(value, "TcmdrugTypeName"); }
        
        /// <summary>
        /// 中药类别代码 TCMDRUG_TYPE_CODE TcmdrugTypeCode:tcmdrugTypeCode VDAR
        /// </summary>
        [JsonProperty]
        public String TcmdrugTypeCode { get => GetString("TcmdrugTypeCode"); set => SetValue(value, "TcmdrugTypeCode"); }
        
        /// <summary>
        /// 草药每剂煎煮加工要求 TCMHERB_FOOTE
        /// </summary>
        [JsonProperty]
        public String TcmherbFoote { get => GetString("TcmherbFoote"); set => SetValue(value, "TcmherbFoote"); }
        
        /// <summary>
        /// 医疗目录类型代码 MEDN_TYPE_CODE MednTypeCode:mednTypeCode VDAR
        /// </summary>
        [JsonProperty]
        public String MednTypeCode { get => GetString("MednTypeCode"); set => SetValue(value, "MednTypeCode"); }
        
        /// <summary>
        /// 医疗目录类型 MEDN_TYPE_NAME MednTypeName:mednTypeName VDAR
        /// </summary>
        [JsonProperty]
        public String MednTypeName { get => GetString("MednTypeName"); set => SetValue(value, "MednTypeName"); }
        
        /// <summary>
        /// 主医疗机构发药标志 MAIN_MEDC_FLAG MainMedcFlag:mainMedcFlag CHAR
        /// </summary>
        [JsonProperty]
        public String MainMedcFlag { get => GetString("MainMedcFlag"); set => SetValue(value, "MainMedcFlag"); }
        
        /// <summary>
        /// 急救标志 URGT_FLAG UrgtFlag:urgtFlag CHAR
        /// </summary>
        [JsonProperty]
        public String UrgtFlag { get => GetString("UrgtFlag"); set => SetValue(value, "UrgtFlag"); }
        
        /// <summary>
        /// 基药标志 BAS_MEDN_FLAG BasMednFlag:basMednFlag CHAR
        /// </summary>
        [JsonProperty]
        public String BasMednFlag { get => GetString("BasMednFlag"); set => SetValue(value, "BasMednFlag"); }
        
        /// <summary>
        /// 重点药品标志 IMP_DRUG_FLAG ImpDrugFlag:impDrugFlag CHAR
        /// </summary>
        [JsonProperty]
        public String ImpDrugFlag { get => GetString("ImpDrugFlag"); set => SetValue(value, "ImpDrugFlag"); }
        
        /// <summary>
        /// 药品商品名 DRUG_PROD_NAME DrugProdName:drugProdName VDAR
        /// </summary>
        [JsonProperty]
        public String DrugProdName { get => GetString("DrugProdName"); set => SetValue(value, "DrugProdName"); }
        
        /// <summary>
        /// 药品通用名 DRUG_GENNAME DrugGenname:drugGenname VDAR
        /// </summary>
        [JsonProperty]
        public String DrugGenname { get => GetString("DrugGenname"); set => SetValue(value, "DrugGenname"); }
        
        /// <summary>
        /// 药品剂型 DRUG_DOS_FORM DrugDosForm:drugDosForm VDAR
        /// </summary>
        [JsonProperty]
        public String DrugDosForm { get => GetString("DrugDosForm"); set => SetValue(value, "DrugDosForm"); }
        
        /// <summary>
        /// 药品规格 DRUG_SPEC DrugSpec:drugSpec VDAR
        /// </summary>
        [JsonProperty]
        public String DrugSpec { get => GetString("DrugSpec"); set => SetValue(value, "DrugSpec"); }
        
        /// <summary>
        /// 生产厂家名称 PRDR_NAME PrdrName:prdrName VDAR
        /// </summary>
        [JsonProperty]
        public String PrdrName { get => GetString("PrdrName"); set => SetValue(value, "PrdrName"); }
        
        /// <summary>
        /// 用药途径代码 MEDC_WAY_CODG MedcWayCodg:medcWayCodg VDAR
        /// </summary>
        [JsonProperty]
        public String MedcWayCodg { get => GetString("MedcWayCodg"); set => SetValue(value, "MedcWayCodg"); }

        /// <summary>
        /// 用药途径 MEDC_WAY_DSCR MedcWayDscr:medcWayDscr VDAR
        /// </summary>
        [JsonProperty]
        public String MedcWayDscr { get => GetString("MedcWayDscr"); set => SetValue(value, "MedcWayDscr"); }
        
        /// <summary>
        /// 用药起始时间 MEDC_BEGNTIME MedcBegntime:medcBegntime DATETIME
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime MedcBegntime { get => GetDateTime("MedcBegntime"); set => SetValue(value, "MedcBegntime"); }
        
        /// <summary>
        /// 用药截止时间 MEDC_ENDTIME MedcEndtime:medcEndtime DATETIME
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime MedcEndtime { get => GetDateTime("MedcEndtime"); set => SetValue(value, "MedcEndtime"); }
        
        /// <summary>
        /// 用药天数 MEDC_DAYS MedcDays:medcDays NUM
        /// </summary>
        [JsonProperty]
        public Decimal MedcDays { get => GetDecimal("MedcDays"); set => SetValue(value, "MedcDays"); }
        
        /// <summary>
        /// 药品单价 DRUG_PRIC DrugPric:drugPric DECI
        /// </summary>
        [JsonProperty]
        public Nullable<Decimal> DrugPric { get => (Decimal?)GetValue("DrugPric"); set => SetValue(value, "DrugPric"); }
        
        /// <summary>
        /// 药品金额 DRUG_SUMAMT DrugSumamt:drugSumamt DECI
        /// </summary>
        [JsonProperty]
        public Nullable<Decimal> DrugSumamt { get => (Decimal?)GetValue("DrugSumamt"); set => SetValue(value, "DrugSumamt"); }
        
        /// <summary>
        /// 数量 DRUG_CNT DrugCnt:drugCnt NUM
        /// </summary>
        [JsonProperty]
        public Decimal DrugCnt { get => GetDecimal("DrugCnt"); set => SetValue(value, "DrugCnt"); }
        
        /// <summary>
        /// 药品数量单位 DRUG_DOSUNT DrugDosunt:drugDosunt VDAR
        /// </summary>
        [JsonProperty]
        public String DrugDosunt { get => GetString("DrugDosunt"); set => SetValue(value, "DrugDosunt"); }
        
        /// <summary>
        /// 总量 DRUG_TOTLCNT DrugTotlcnt:drugTotlcnt VDAR
        /// </summary>
        [JsonProperty]
        public String DrugTotlcnt { get => GetString("DrugTotlcnt"); set => SetValue(value, "DrugTotlcnt"); }

        /// <summary>
        /// 总量单位 DRUG_TOTLCNT_EMP DrugTotlcntEmp:drugTotlcntEmp VDAR
        /// </summary>
        [JsonProperty]
        public String DrugTotlcntEmp { get => GetString("DrugTotlcntEmp"); set => SetValue(value, "DrugTotlcntEmp"); }

        /// <summary>
        /// 每次用量 SIN_DOSCNT SinDoscnt:sinDoscnt NUM
        /// </summary>
        [JsonProperty]
        public Decimal SinDoscnt { get => GetDecimal("SinDoscnt"); set => SetValue(value, "SinDoscnt"); }
        
        /// <summary>
        /// 每次用量单位 SIN_DOSUNT SinDosunt:sinDosunt VDAR
        /// </summary>
        [JsonProperty]
        public String SinDosunt { get => GetString("SinDosunt"); set => SetValue(value, "SinDosunt"); }
        
        /// <summary>
        /// 使用频次代码 USED_FRQU_CODG UsedFrquCodg:usedFrquCodg VDAR
        /// </summary>
        [JsonProperty]
        public String UsedFrquCodg { get => GetString("UsedFrquCodg"); set => SetValue(value, "UsedFrquCodg"); }
        
        /// <summary>
        /// 使用频次名称 USED_FRQU_NAME UsedFrquName:usedFrquName VDAR
        /// </summary>
        [JsonProperty]
        public String UsedFrquName { get => GetString("UsedFrquName"); set => SetValue(value, "UsedFrquName"); }
        
        /// <summary>
        /// 医院审批标志 HOSP_APPR_FLAG HospApprFlag:hospApprFlag CHAR
        /// </summary>
        [JsonProperty]
        public String HospApprFlag { get => GetString("HospApprFlag"); set => SetValue(value, "HospApprFlag"); }

        /// <summary>
        /// Json.NET builds the record through this parameterless constructor and then fills each
        /// [JsonProperty] member through its setter, so every value passes through SetValue on the
        /// way in.
        /// </summary>
        public PwDrugDetail()
        {
        }

        [JsonProperty]
        public string YzThing { get => GetString(); set => SetValue(value); }
    }
}
