using System.Collections.Generic;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeExportFgmVM : ListViewModel<object>
    {
        /// <summary>
        /// CSV style keys of the export (keys of CsvStyleMap, whose values are the sample file names).
        /// </summary>
        private const string emrToExcel = "emrToExcel", emrToExcelSingle = "emrToExcelSingle", emrToExcelChild = "emrToExcelChild";
        private const string emr2MetLife = "emr2MetLife", life2Emr = "life2Emr", emr2MetEtl = "emr2MetEtl", etl2Emr = "etl2Emr";
        private const string emr2Metlife2 = "emr2Metlife2", newKYEMR = "newKYEMR", newKYEMR2 = "newKYEMR2";

        /// <summary>
        /// The "all" entry of the filter maps: its label and its code (the code sent when no filter is chosen).
        /// </summary>
        private const string Types = "全部";
        private const string TypesCode = "";

        /// <summary>
        /// Column of the cached departments compared with the hospital code.
        /// </summary>
        private const string IsDisabled0 = "hospital_code";

        /// <summary>
        /// Sums one case's cost records into the row (CostSummary.Add) and returns the case's total.
        /// The summed categories start at zero.
        /// </summary>
        private decimal BuildN042Cost(List<PatientCostRec> costRecs, IDictionary<string, object> detail)
        {
            var summary = new CostSummary { detail = detail };
            detail["key_47806"] = 0m;
            detail["key_47688"] = 0m;
            costRecs?.ForEach(summary.Add);
            return summary.cost;
        }
    }

    /// <summary>
    /// Codes the front-page export compares with the hospital code and loads from the base dictionary.
    /// </summary>
    internal static class HisConstants
    {
        /// <summary>Hospital-code prefix of the hospitals that keep the three emrToExcel styles.</summary>
        public const string HIS_HOSP_CODE_JALVANEX = "JALVANEX";

        /// <summary>Hospital-code prefix of the hospitals shown the insurance upload panel instead of DIP/DRG.</summary>
        public const string HisCacheType75DicCodeZhuYuanFeiYongLeiXingYBQT = "YBQT";

        /// <summary>Base-dictionary group of the sexes.</summary>
        public const string HisCacheType9DicTypeSex = DictCode.Sex;

        /// <summary>Base-dictionary group of the condition on admission (as the front page loads it).</summary>
        public const string HisCacheType97DicTypeRuYuanBingQing = "诊疗级别";
    }

    /// <summary>
    /// DIP upload status codes and names of the export page's filters.
    /// </summary>
    internal static class HisInsurance
    {
        public const string TYPE_CODE_DIP_UPLOAD_STATUS_0 = "0";
        public const string TYPE_CODE_DIP_UPLOAD_STATUS_1 = "1";
        public const string TYPE_CODE_DIP_UPLOAD_STATUS_2 = "2";
        public const string TYPE_NAME_DIP_UPLOAD_STATUS_0 = "未上传";
        public const string TYPE_NAME_DIP_UPLOAD_STATUS_1 = "已上传";
        public const string TYPE_NAME_DIP_UPLOAD_STATUS_2 = "不能上传";
    }

    /// <summary>
    /// Keys of the facility and insurance-centre columns the KC21/KC22 exports fill in (upper case, as the
    /// export reads each field).
    /// </summary>
    internal static class PublicFields
    {
        public const string POINT_ORG_CODE = "POINT_ORG_CODE";
        public const string POINTORG_NAME = "POINTORG_NAME";
        public const string YBLEVEL = "YBLEVEL";
        public const string YBCENTERCODE = "YBCENTERCODE";
    }

    /// <summary>
    /// Keys of the stored front-page records (a record that has been saved carries its creation date).
    /// </summary>
    internal static class ModelConsts
    {
        public const string CreateDate = "CreateDate";
        public const string UpdateDate = "UpdateDate";
    }

    /// <summary>
    /// Messages of the front-page export page.
    /// </summary>
    internal static class MsgConsts
    {
        public const string PleaseSelectPatient = "请先选择病人";
    }
}
